using Mirror;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.FSandbox.InputSystem;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Quantum.Seed.Modules.FSandbox.Strategies
{
    /// <summary>
    /// Places an item through a preview: while the local player holds it, a copy of the item
    /// (the screen clone) follows the point where the pointer meets the ground, and may be turned
    /// about Y; another copy is shown in hand. Dropping puts the item where the preview stands.
    /// </summary>
    public class CloneObjectStrategy : MonoObject, ISandboxItemInteractionStrategy
    {
        [SerializeField]
        protected LayerMask groundLayer = ~0;

        [SerializeField]
        protected float placementRange = 20f;

        [SerializeField]
        protected float rotateYStep = 45f;

        [SerializeField]
        protected Vector3 heldItemOffset = new Vector3(0.3f, -0.3f, 0.8f);

        /// <summary>
        /// Each press turns the preview by rotateYStep, backwards for a negative value.
        /// </summary>
        [SerializeField]
        protected InputAction rotateYInputAction = new InputAction("RotateY");

        protected GameObject screenClonedItem;
        protected GameObject heldClonedItem;

        private ISandboxItem placedItem;
        private FirstPersonSandboxInputSystem input;
        private readonly RaycastHit[] hits = new RaycastHit[32];

        protected override void onAwake()
        {
            base.onAwake();
            input = new FirstPersonSandboxInputSystem();
        }

        public LayerMask getGroundLayer()
        {
            return groundLayer;
        }

        /// <summary>
        /// The item stays where it is while its preview is placed.
        /// </summary>
        public virtual void server_pickUp(ISandboxItem _sandboxItem, NetworkIdentity _player)
        {
        }

        public virtual void rtcPickUp(ISandboxItem _sandboxItem, NetworkIdentity _player)
        {
            // Only the picking player's own process shows the previews.
            if (_player == null || !_player.isLocalPlayer)
            {
                return;
            }

            clearClones();
            createScreenItemClone(_sandboxItem);
            Camera _camera = Camera.main;
            createHeldItemClone(_sandboxItem, _camera != null ? _camera.transform : _player.transform);
            // Set after the copies are made, so the strategy copied along with the item (in a
            // clone) never counts as placing it.
            placedItem = _sandboxItem;
            rotateYInputAction.performed += onRotateY;
            rotateYInputAction.Enable();
        }

        /// <summary>
        /// Moves the item to the drop position, turned as its preview was when this process
        /// shows one.
        /// </summary>
        public virtual void server_drop(ISandboxItem _sandboxItem, Vector3 _position)
        {
            Transform _transform = _sandboxItem.getTransform();
            _transform.position = _position;
            if (screenClonedItem != null && placedItem == _sandboxItem)
            {
                _transform.rotation = screenClonedItem.transform.rotation;
            }
        }

        public virtual void rtcDrop(ISandboxItem _sandboxItem, Vector3 _position)
        {
            _sandboxItem.getTransform().position = _position;
            if (placedItem == _sandboxItem)
            {
                clearClones();
            }
        }

        private void Update()
        {
            if (placedItem == null || screenClonedItem == null)
            {
                return;
            }

            Camera _camera = Camera.main;
            if (_camera == null)
            {
                return;
            }

            Ray _ray = _camera.ScreenPointToRay((Vector3)input.Mouse.MousePosition.ReadValue<Vector2>());
            if (findGroundHit(_ray, out RaycastHit _hit))
            {
                placeItemAtHitPoint(_hit);
            }
        }

        /// <summary>
        /// The nearest ground hit that is not one of the previews themselves.
        /// </summary>
        private bool findGroundHit(Ray _ray, out RaycastHit _hit)
        {
            _hit = default;
            bool _found = false;
            int _count = Physics.RaycastNonAlloc(_ray.origin, _ray.direction, hits, placementRange, groundLayer);
            for (int i = 0; i < _count; i++)
            {
                Transform _hitTransform = hits[i].collider.transform;
                if (isPartOf(_hitTransform, screenClonedItem) || isPartOf(_hitTransform, heldClonedItem))
                {
                    continue;
                }

                if (!_found || hits[i].distance < _hit.distance)
                {
                    _hit = hits[i];
                    _found = true;
                }
            }

            return _found;
        }

        private static bool isPartOf(Transform _transform, GameObject _root)
        {
            if (_root == null)
            {
                return false;
            }

            for (Transform _current = _transform; _current != null; _current = _current.parent)
            {
                if (_current == _root.transform)
                {
                    return true;
                }
            }

            return false;
        }

        protected virtual void placeItemAtHitPoint(RaycastHit _hit)
        {
            screenClonedItem.transform.position = _hit.point;
        }

        protected virtual GameObject getItemCloneContainer(ISandboxItem _sandboxItem)
        {
            return _sandboxItem is SandboxItemLogic _itemLogic ? _itemLogic.getItemCloneContainer() : _sandboxItem.getGameObject();
        }

        protected virtual void createScreenItemClone(ISandboxItem _sandboxItem)
        {
            Transform _container = getItemCloneContainer(_sandboxItem).transform;
            screenClonedItem = Instantiate(_container.gameObject, _container.position, _container.rotation);
        }

        protected virtual void createHeldItemClone(ISandboxItem _sandboxItem, Transform _parent)
        {
            heldClonedItem = Instantiate(getItemCloneContainer(_sandboxItem), _parent, false);
            heldClonedItem.transform.localPosition = heldItemOffset;
            heldClonedItem.transform.localRotation = Quaternion.identity;
        }

        protected virtual void onRotateY(InputAction.CallbackContext _context)
        {
            if (screenClonedItem == null)
            {
                return;
            }

            float _direction = _context.ReadValue<float>() < 0 ? -1f : 1f;
            screenClonedItem.transform.Rotate(Vector3.up, _direction * rotateYStep);
        }

        private void clearClones()
        {
            rotateYInputAction.performed -= onRotateY;
            if (screenClonedItem != null)
            {
                Destroy(screenClonedItem);
            }

            if (heldClonedItem != null)
            {
                Destroy(heldClonedItem);
            }

            screenClonedItem = null;
            heldClonedItem = null;
            placedItem = null;
        }

        private void OnDestroy()
        {
            if (placedItem != null)
            {
                clearClones();
            }
        }
    }
}
