/*
 * Shows a door as two sets of GameObjects, one active while the door is closed and one while it is
 * open, and swaps between them when openDoor or closeDoor is called. On start, each object gets an
 * Outline and, if it has none, an InteractableObject that reports focus and clicks back to this
 * component. Clicks do not change the door's state; they are forwarded through OnClickDoor so
 * subscribers decide whether to open or close it. The pulse methods hand an object's Outline to a
 * PulseWidthOutline while it pulses and return it to the interactable afterwards.
 */
using Aquaponics.FocusItemInteraction;
using Aquaponics.InteractableSystem;
using QuickOutlineExtensions;
using Quantum.Core.Objects;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Aquaponics.FarmStore
{
    public class DoorObject : MonoObject, IInteractableObjectListener
    {
        [SerializeField] private List<GameObject> closedObjects = new(); 
        [SerializeField] private List<GameObject> openedObjects = new();

        private bool open;
        private string doorName;

        /// <summary>
        /// Shared by every door object and overwritten by each initDoorObject call, so it holds the
        /// width of the last object set up; every pulse starts from this one value.
        /// </summary>
        private float defaultOutlineWidth;

        public event Action OnClickDoor;


        #region MonoBehaviour event
        protected override void onStart()
        {
            base.onStart();

            // Setup interactables settings.
            foreach (GameObject doorObject in closedObjects)
            {
                initDoorObject(doorObject);
            }
            foreach (GameObject doorObject in openedObjects)
            {
                initDoorObject(doorObject);
            }
        }
        #endregion

        #region private method
        /// <summary>
        /// Ensures an Outline exists, applies the default config, records its width and disables
        /// it. An object that already has an InteractableObject keeps it as it is, so it gets
        /// neither this listener nor this outline.
        /// </summary>
        private void initDoorObject(GameObject _doorObject)
        {
            Outline outline = _doorObject.GetComponent<Outline>();
            if (outline == null)
            {
                outline = _doorObject.AddComponent<Outline>();
            }
            outline.setupWithDefaultOutlineConfig();

            defaultOutlineWidth = outline.OutlineWidth;
            outline.enabled = false;

            if (!_doorObject.GetComponent<InteractableObject>())
            {
                InteractableObject interactableObject = _doorObject.AddComponent<InteractableObject>();
                interactableObject.setFocusDistance(10);
                interactableObject.setInteractableObjectListener(this);
                interactableObject.setOutlineComponent(outline);
            }
        }
        #endregion

        #region pulse
        /// <summary>
        /// Pulses only objects that are currently active, which is the set for the current open
        /// state. Objects shown later by openDoor or closeDoor do not pulse until this is called
        /// again.
        /// </summary>
        public void activatePulse()
        {
            foreach (GameObject doorObject in closedObjects)
            {
                if (doorObject.activeSelf)
                {
                    activateDoorPulse(doorObject);
                }
            }
            foreach (GameObject doorObject in openedObjects)
            {
                if (doorObject.activeSelf)
                {
                    activateDoorPulse(doorObject);
                }
            }
        }

        public void removePulse()
        {
            foreach (GameObject doorObject in closedObjects)
            {
                removeDoorPulse(doorObject);
            }
            foreach (GameObject doorObject in openedObjects)
            {
                removeDoorPulse(doorObject);
            }
        }

        private void activateDoorPulse(GameObject _doorObject)
        {
            PulseWidthOutline pulseWidthOutline;
            // If the object is already pulsing, setup is skipped and the existing pulse is only
            // reactivated.
            if (!_doorObject.TryGetComponent(out pulseWidthOutline))
            {
                if (_doorObject.TryGetComponent<InteractableObject>(out InteractableObject interactableObject))
                {
                    // Clearing the interactable's outline reference hands the Outline to the
                    // pulse. removeDoorPulse gives it back.
                    interactableObject.setOutlineComponent(null);
                }
                if (_doorObject.TryGetComponent<Outline>(out Outline outline))
                {
                    outline.enabled = true;
                }
                pulseWidthOutline = _doorObject.AddComponent<PulseWidthOutline>();
            }

            pulseWidthOutline.activatePulse(defaultOutlineWidth);
        }

        /// <summary>
        /// Objects without a PulseWidthOutline are skipped, so removePulse can run over both lists
        /// whichever objects were pulsing.
        /// </summary>
        private void removeDoorPulse(GameObject _doorObject)
        {
            if (_doorObject.TryGetComponent(out PulseWidthOutline pulseWidthOutline))
            {
                if (_doorObject.TryGetComponent(out Outline outline))
                {
                    // Restores the width the pulse recorded before it changed the outline, then
                    // hides the outline again.
                    outline.OutlineWidth = pulseWidthOutline.getOriginalWidth();
                    outline.enabled = false;
                }
                if (_doorObject.TryGetComponent<InteractableObject>(out InteractableObject interactableObject))
                {
                    // If the object has no Outline, outline is null here and the interactable is
                    // left with no outline.
                    interactableObject.setOutlineComponent(outline);
                }
                Destroy(pulseWidthOutline);
            }
        }

        #endregion

        #region interactable
        public void setDoorName(string _doorName)
        {
            doorName = _doorName;
        }

        public void onFocus(float _distance)
        {}

        public void onLostFocus()
        {}

        /// <summary>
        /// The interaction type is ignored, and open is not changed here.
        /// </summary>
        public void onClick(EInteractionType _interactionType)
        {
            OnClickDoor?.Invoke();
        }

        /// <summary>
        /// The text depends on the current state. doorName stays null until setDoorName is called.
        /// </summary>
        public string getFocusedMessage()
        {
            if (isOpen())
            {
                return OverlayInfoCreator.getClickToCloseTheDoor(doorName);
            }
            else
            {
                return OverlayInfoCreator.getClickToOpenTheDoor(doorName);
            }
        }
        #endregion

        public void openDoor()
        {
            open = true;
            updateDoorVisual();
        }

        public void closeDoor()
        {
            open = false;
            updateDoorVisual();
        }

        /// <summary>
        /// Exactly one set is active at a time: with open true, openedObjects are shown and
        /// closedObjects hidden.
        /// </summary>
        private void updateDoorVisual()
        {
            foreach (var doorObject in openedObjects)
            {
                doorObject.SetActive(open);
            }
            foreach (var doorObject in closedObjects)
            {
                doorObject.SetActive(!open);
            }
        }

        public bool isOpen()
        {
            return open;
        }

        /// <summary>
        /// Objects without an InteractableObject are left unchanged.
        /// </summary>
        public void setInteractable(bool _interactable)
        {
            foreach (var doorObject in closedObjects)
            {
                if (doorObject.TryGetComponent(out InteractableObject interactableObject))
                {
                    interactableObject.setActive(_interactable);
                }
            }
            foreach (var doorObject in openedObjects)
            {
                if (doorObject.TryGetComponent(out InteractableObject interactableObject))
                {
                    interactableObject.setActive(_interactable);
                }
            }
        }
    }
}
