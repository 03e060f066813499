/*
 * Finds the interactable child object and routes its clicks to the management panel, which opens
 * the machine; focus callbacks do nothing and no focus message is given.
 */
using Aquaponics.InteractableSystem;
using Cinemachine;
using UnityEngine;

namespace Aquaponics.ObjectMachine.ManagementMachine.Scripts
{
    public class ManagementMachineView : MonoBehaviour, IInteractableObjectListener
    {
        [SerializeField]
        private ManagementPanel managementPanel;
        private IInteractableObject interactableObject;
        private void Start()
        {
            initInteractableObject();
        }
        private void initInteractableObject()
        {
            // Looks up the child only if none is set yet; if no child is found, clicks never reach
            // the panel.
            if (interactableObject == null)
            {
                interactableObject = GetComponentInChildren<IInteractableObject>();
            }

            if (interactableObject != null)
            {
                interactableObject.setInteractableObjectListener(this);
            }
        }
        public void onFocus(float _distance)
        {
        }
        public void onLostFocus()
        {
        }
        public void onClick(EInteractionType _interactionType)
        {
            managementPanel.openMachine();
        }
        public string getFocusedMessage()
        {
            return "";
        }
    }
}
