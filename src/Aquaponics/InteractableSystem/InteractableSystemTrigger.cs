/*
 * Turns the local player's view and interact input into focus, click and hold events on scene
 * objects. Each frame, Update sphere-casts from the main camera and selects a hit by the priority
 * number of its collider tag. It calls onFocus on an IFocusable there and advances any running
 * hold. Losing the target clears focus and cancels the hold. The three interact actions start
 * either a hold or a click, depending on the interaction that fired the callback. Their cancel
 * callbacks end the hold, and a hold completes in Update once elapsed time reaches the holdable's
 * duration.
 */
using Aquaponics.InteractableSystem;
using RENNOVIA.ProgressView;
using Quantum;
using Quantum.Core.Objects;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Interactions;

namespace Aquaponics.InteractableSystem
{
    public class InteractableSystemTrigger : QuantumNetworkBehaviour
    {
        [SerializeField] private LayerMask               focusLayer;
        [SerializeField] private float                   raycastDistance;
        /// <summary>
        /// Reused buffer; the non-allocating cast fills at most 10 hits, and any further hits are
        /// not considered.
        /// </summary>
        private readonly         RaycastHit[]            rayCastHitsAllocations = new RaycastHit[10];
        private                  Camera                  focusCamera;
        /// <summary>
        /// Stored so getHitDistance can measure the focused hit.
        /// </summary>
        private                  RaycastHit              currentHit;
        private                  IFocusable              currentFocus;
        private                  bool                    holdStarted;
        private                  float                   holdElapsedTime;
        private                  IHoldable               currentHoldable;
        private                  float                   currentHoldDuration;
        private                  EInteractionType        currentHoldInteractionType;

        protected override void onStart()
        {
            base.onStart();
            // Read once; if there is no main camera at start, input and Update only log a warning
            // from then on.
            focusCamera = Camera.main;
        }

        public override void OnStartLocalPlayer()
        {
            base.OnStartLocalPlayer();

            // Subscribed only for the local player. OnDestroy removes the handlers
            // unconditionally, which is harmless for handlers never added.
            InputManager.Player.Interact.performed += onStartInteract;
            InputManager.Player.InteractAlt.performed += onStartInteract;
            InputManager.Player.InteractAlt2.performed += onStartInteract;

            InputManager.Player.Interact.canceled += onCancelInteract;
            InputManager.Player.InteractAlt.canceled += onCancelInteract;
            InputManager.Player.InteractAlt2.canceled += onCancelInteract;
        }

        private void OnDestroy() {
            
            InputManager.Player.Interact.performed -= onStartInteract;
            InputManager.Player.InteractAlt.performed -= onStartInteract;
            InputManager.Player.InteractAlt2.performed -= onStartInteract;
 
            InputManager.Player.Interact.canceled -= onCancelInteract;
            InputManager.Player.InteractAlt.canceled -= onCancelInteract;
            InputManager.Player.InteractAlt2.canceled -= onCancelInteract;

        }
        
        private void onStartInteract(InputAction.CallbackContext _context)
        {
            if (isLocalPlayer == false) {
                return;
            }
            
            if (focusCamera == null) {
                Debug.LogWarning("Camera Not Found");
                return;
            }

            EInteractionType _interactionType = getInteractionType(_context.action);
            if (isHitObject(out RaycastHit _hit)) 
            {
                // One action can carry both interactions, and the interaction reported in the
                // callback decides between hold and click.
                if (_context.interaction is HoldInteraction) {
                    tryPerformHoldAction(_hit, _interactionType);
                    
                } else if (_context.interaction is PressInteraction) { 
                    tryPerformClickAction(_hit, _interactionType);
                }
            }
        }
        
        /// <summary>
        /// Unknown actions map to None.
        /// </summary>
        private static EInteractionType getInteractionType(InputAction _inputAction) 
        {
            EInteractionType _interactionType = EInteractionType.None;
            if (_inputAction == InputManager.Player.Interact) 
            {
                _interactionType = EInteractionType.Main;
                
            } else if (_inputAction == InputManager.Player.InteractAlt) {
                _interactionType = EInteractionType.Alt;
                
            } else if (_inputAction == InputManager.Player.InteractAlt2) {
                _interactionType = EInteractionType.Alt2;
            }

            return _interactionType;
        }
        
        private void tryPerformHoldAction(RaycastHit _hit, EInteractionType _interactionType)
        {
            if (_hit.transform.TryGetComponent(out IHoldable _holdable)) {
                
                // Cancels any running hold first, so its holdable receives onCancelHold before the
                // new one starts.
                resetHoldable();
                
                holdStarted = true;
                holdElapsedTime = 0;

                currentHoldable = _holdable;
                currentHoldDuration = _holdable.getHoldDurationSeconds();
                currentHoldInteractionType = _interactionType;
                _holdable.onStartHold(_interactionType);
            }
        }

        private void tryPerformClickAction(RaycastHit _hit, EInteractionType _interactionType) 
        { 
            if (_hit.transform.TryGetComponent(out IClickable _clickable)) 
            {
                _clickable.onClick(_interactionType);

                // Clearing focus turns off the outline and cancels any hold; the next Update
                // refocuses if the player is still looking at the object.
                clearFocus();
            }
        }

        private void onCancelInteract(InputAction.CallbackContext _obj) {
            resetHoldable();
        }

        private void resetHoldable() {
            if (currentHoldable != null) {
                currentHoldable.onCancelHold(currentHoldInteractionType);
                currentHoldable = null;
            }

            holdStarted = false;
            holdElapsedTime = 0;
        }

        private void Update()
        {
            if (isLocalPlayer == false) {
                return;
            }
            if (focusCamera == null) {
                Debug.LogWarning("Camera Not Found");
                return;
            }
            
            // Leaving every IFocusable, or hitting nothing, clears focus, so looking away cancels
            // a hold.
            if (isHitObject(out RaycastHit _hit) && focused(ref _hit)) 
            {
                if (holdStarted && currentHoldable != null) {
                    updateHoldProgress();
                }

                return;
            }

            clearFocus();
        }

        /// <summary>
        /// Example: a 1.5 s duration reports 0.5 after 0.75 s. A zero duration performs on the
        /// first frame without dividing. After performing, clearFocus also calls onCancelHold on
        /// the same holdable through resetHoldable.
        /// </summary>
        private void updateHoldProgress()   
        {
            holdElapsedTime += Time.deltaTime;
            if (holdElapsedTime >= currentHoldDuration) 
            {
                currentHoldable.onPerformHold(currentHoldInteractionType);
                clearFocus();
            }
            else 
            {
                float _normalizedHoldProgress = Mathf.Clamp(holdElapsedTime / currentHoldDuration, 0, 1);
                currentHoldable.onUpdateHold(currentHoldInteractionType, _normalizedHoldProgress);
            }
        }

        private bool focused(ref RaycastHit _hit)
        {
            bool _hitFocusable = _hit.transform.TryGetComponent(out IFocusable _focusable);
            if (_hitFocusable) 
            {
                // Switching targets clears the old focus, which also cancels any hold in progress.
                if (currentFocus != null && _focusable != currentFocus) {
                    clearFocus();
                }
                
                currentHit = _hit;
                currentFocus = _focusable;
                
                float _hitDistance = getHitDistance();
                // onFocus is called every frame while the target stays under the view.
                currentFocus.onFocus(_hitDistance);
            }

            return _hitFocusable;
        }

        /// <summary>
        /// Measured from this object's position rather than the camera's, taking the nearer of the
        /// object's pivot and the hit point. Example: pivot 2.0 m and hit point 2.4 m give 2.0.
        /// </summary>
        private float getHitDistance() 
        {
            Vector3 _cameraPosition = transform.position;
            float _hitToCameraDistance = Vector3.Distance(currentHit.transform.position, _cameraPosition);
            float _hitPointToCameraDistance = Vector3.Distance(currentHit.point, _cameraPosition);

            float _hitDistance = _hitPointToCameraDistance;
            if (_hitToCameraDistance < _hitPointToCameraDistance) {
                _hitDistance = _hitToCameraDistance;
            }

            return _hitDistance;
        }

        private bool isHitObject(out RaycastHit _hit)
        {
            Transform _cameraTransform = focusCamera.transform;
            // When the player input map is disabled, nothing can be focused, clicked or held.
            if (InputManager.Player.enabled == false) {
                _hit = new RaycastHit();
                return false;
            }
            
            int _hitsCount = Physics.SphereCastNonAlloc(_cameraTransform.position, 0.05f, _cameraTransform.forward, rayCastHitsAllocations, raycastDistance, focusLayer);
            if (_hitsCount == 0) {
                _hit = new RaycastHit();
                return false;
            }
            
            determineSelectedHit(_hitsCount, out RaycastHit _selectedHit);

            _hit = _selectedHit;
            return true;
        }

        /// <summary>
        /// The lowest priority number wins, and the nearer hit breaks a tie. Example: priority 1 at
        /// 3 m beats priority 2 at 1 m.
        /// </summary>
        private void determineSelectedHit(int _numOfHits, out RaycastHit _hit) 
        {
            RaycastHit _selectedHit = new RaycastHit();
            int _selectedPriorityNumber = int.MaxValue;
            
            for (int i = 0; i < _numOfHits; i++) 
            {
                string _tag = rayCastHitsAllocations[i].collider.tag;
                int _priorityNumber = InteractablePriority.getPriorityNumber(_tag);
                
                if (_priorityNumber < _selectedPriorityNumber 
                    || (_priorityNumber == _selectedPriorityNumber && rayCastHitsAllocations[i].distance < _selectedHit.distance)) 
                {
                    _selectedHit = rayCastHitsAllocations[i];
                    _selectedPriorityNumber = _priorityNumber;
                }
            }
            
            _hit = _selectedHit;
        }

        private void clearFocus()
        {
            if (currentFocus != null) {
                currentFocus.onLostFocus();
                currentFocus = null;
                currentHit = new RaycastHit();
            }

            // Runs even when nothing was focused, so any pending hold is always cancelled.
            resetHoldable();
        }
    }
}
