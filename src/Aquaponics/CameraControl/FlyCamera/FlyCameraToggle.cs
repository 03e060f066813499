/*
 * Switches a fly camera GameObject on and off each time the ToggleFlyCamera input action is
 * performed, starting with it off.
 */
using UnityEngine;
using UnityEngine.InputSystem;

namespace Aquaponics.CameraControl.FlyCamera
{
    public class FlyCameraToggle : MonoBehaviour
    {
        [SerializeField]
        private GameObject flyCamera;

        private void Awake()
        {
            flyCamera.SetActive(false); // Ensure it's off at start
        }

        /// <summary>
        /// Subscribing in Start and unsubscribing in OnDestroy stops the handler from being called
        /// once this object is destroyed.
        /// </summary>
        private void Start()
        {
            InputManager.Camera.ToggleFlyCamera.performed += OnToggleFlyCamera;
        }

        private void OnDestroy()
        {
            InputManager.Camera.ToggleFlyCamera.performed -= OnToggleFlyCamera;
        }

        private void OnToggleFlyCamera(InputAction.CallbackContext _obj)
        {
            toggleCamera();
        }

        public void toggleCamera()
        {
            // The check uses activeInHierarchy, so an inactive parent makes this branch treat the
            // camera as off.
            if (flyCamera.activeInHierarchy)
            {
                flyCamera.SetActive(false); // Turn off Fly Cam
            }
            else
            {
                flyCamera.SetActive(true); // Turn on Fly Cam
            }
        }
    }
}
