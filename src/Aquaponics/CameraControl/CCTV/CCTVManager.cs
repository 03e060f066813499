/*
 * Cycles the view through a list of CCTV virtual cameras each time the toggle input is performed,
 * enabling one camera at a time and then turning them all off before starting again. Awake gives
 * every camera the same priority and disables them all, Start subscribes to the toggle action, and
 * OnDestroy unsubscribes.
 */
using System.Collections.Generic;
using Quantum.Core.Objects;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Aquaponics.CameraControl.CCTV
{
    public class CCTVManager : MonoObject
    {
        [SerializeField]
        private List<CCTVObject> cctvObjects;
        [SerializeField]
        private int cctvPriority = 50;  // change for other cctv priority

        /// <summary>
        /// A value of -1 means no CCTV camera is shown; otherwise it is the index of the enabled
        /// camera.
        /// </summary>
        int currentCCTV = -1;

        protected override void onAwake()
        {
            base.onAwake();

            init();
        }

        protected override void onStart()
        {
            base.onStart();

            InputManager.Camera.ToggleCCTVCamera.performed += OnToggleCCTVCamera;
        }

        private void OnDestroy()
        {
            InputManager.Camera.ToggleCCTVCamera.performed -= OnToggleCCTVCamera;
        }

        private void OnToggleCCTVCamera(InputAction.CallbackContext _obj)
        {
            lookCCTVRoundRobin();
        }

        void init()
        {
            foreach (CCTVObject item in cctvObjects)
                item.setPriority(cctvPriority);
                
            deactiveCCTV();
        }

        void deactiveCCTV()
        {
            disableAllCCTV();

            currentCCTV = -1;
        }
        void disableAllCCTV()
        {
            foreach (CCTVObject item in cctvObjects)
                item.setVCamEnabled(false);
        }

        void lookCCTVRoundRobin()
        {
            // With three cameras, presses move the index to 0, 1 and 2, then to 3, which is out of
            // range, so all cameras are disabled and the index resets to -1. An empty list simply
            // stays off.
            currentCCTV++;

            if (currentCCTV < cctvObjects.Count)
                lookCCTV(currentCCTV);
            else
                deactiveCCTV();
        }

        void lookCCTV(int _index)
        {
            disableAllCCTV();
            
            cctvObjects[_index].setVCamEnabled(true);
        }
    }
}
