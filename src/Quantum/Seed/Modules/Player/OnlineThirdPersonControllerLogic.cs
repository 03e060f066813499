using Quantum.Core.Objects;
using UnityEngine;

namespace Quantum.Seed.Modules.Player
{
    /// <summary>
    /// Moves and turns the local player from the Player input map: Move walks along the body's
    /// facing (faster while Sprint is held), Look turns the body (yaw) and the first-person camera
    /// point (pitch), scaled by mouseSensitivity. The main camera follows the camera point.
    /// </summary>
    public class OnlineThirdPersonControllerLogic : QuantumNetworkBehaviour
    {
        private const float PITCH_LIMIT = 80f;

        [SerializeField] private Transform firstPersonCameraTransform;

        [SerializeField] private float moveSpeed = 2f;

        [SerializeField] private float sprintSpeed = 5f;

        [SerializeField] protected float mouseSensitivity = 1f;

        private float pitch;

        /// <summary>
        /// The point the first-person camera sits at; the player's own transform when none is set.
        /// </summary>
        public Transform getFirstPersonCameraTransform()
        {
            return firstPersonCameraTransform != null ? firstPersonCameraTransform : transform;
        }

        protected virtual void Update()
        {
            if (!isLocalPlayer)
            {
                return;
            }
            move();
            look();
        }

        protected virtual void LateUpdate()
        {
            if (!isLocalPlayer || Camera.main == null)
            {
                return;
            }
            Camera.main.transform.position = getFirstPersonCameraTransform().position;
        }

        private void move()
        {
            if (!InputManager.Player.Move.enabled)
            {
                return;
            }
            Vector2 input = InputManager.Player.Move.ReadValue<Vector2>();
            if (input == Vector2.zero)
            {
                return;
            }
            float speed = InputManager.Player.Sprint.ReadValue<float>() > 0f ? sprintSpeed : moveSpeed;
            Vector3 direction = transform.rotation * new Vector3(input.x, 0f, input.y);
            direction.y = 0f;
            if (direction.sqrMagnitude > 1f)
            {
                direction = direction.normalized;
            }
            transform.position += direction * speed * Time.deltaTime;
        }

        private void look()
        {
            if (!InputManager.Player.Look.enabled)
            {
                return;
            }
            Vector2 input = InputManager.Player.Look.ReadValue<Vector2>() * mouseSensitivity;
            if (input == Vector2.zero)
            {
                return;
            }
            transform.rotation = transform.rotation * Quaternion.Euler(0f, input.x, 0f);
            pitch = Mathf.Clamp(pitch - input.y, -PITCH_LIMIT, PITCH_LIMIT);
            Quaternion cameraRotation = transform.rotation * Quaternion.Euler(pitch, 0f, 0f);
            if (firstPersonCameraTransform != null)
            {
                firstPersonCameraTransform.rotation = cameraRotation;
            }
            if (Camera.main != null)
            {
                Camera.main.transform.rotation = cameraRotation;
            }
        }
    }
}
