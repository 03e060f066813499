/*
 * Sell storage for fish, with capacity split across flock managers gathered on wake, each holding
 * up to storageCountPerNFlockManager units. Adding a fish takes the first manager with room, wraps
 * the fish in a new flock container from that manager, places the container by its child index and
 * registers it as a flock unit before the base list records the fish. Removing reverses this: the
 * base list drops the fish, then its flock unit is taken off every manager.
 */
using System.Collections.Generic;
using System.Linq;
using Aquaponics.FishFlock;
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.StorageSell
{
    public class FishSellStorage : SellStorage
    {
        [SerializeField]
        private List<IFlockManager> flockManagers;
        [SerializeField]
        private int storageCountPerNFlockManager = 1;
        [SerializeField]
        private int maxColumn = 2;

        protected override void onAwake()
        {
            base.onAwake();
            
            flockManagers = new List<IFlockManager>(GetComponentsInChildren<IFlockManager>());
        }

        public override void add(GameObject _object)
        {
            // Bails out once the recorded count reaches getMaxStorageCount, before any container
            // is created.
            if (!isStorageExist())
            {
                return;
            }
            
            Transform container = getContainer();
            // getContainer returns a manager's own transform, so the manager is read back off it;
            // with no manager under capacity nothing is created and the fish is not recorded.
            if (container != null && container.TryGetComponent(out IFlockManager flockManager))
            {
                GameObject flockContainer = flockManager.createFishContainer();
                flockContainer.transform.position = container.transform.position;
                flockContainer.transform.localRotation = Quaternion.Euler(0f, 90, 0f) ;
                _object.transform.SetParent(flockContainer.transform);
                _object.transform.localPosition = Vector3.zero;
                _object.transform.localRotation =  Quaternion.Euler(0f, 90, 0f) ;
                    
                // Positioning runs after the fish is parented, and reads the container's index
                // among the manager's children.
                flockContainer.transform.localPosition = getInitLocalPositionFish(flockContainer.transform, container);
                    
                IFlockUnit flockUnit = flockContainer.GetComponent<IFlockUnit>();
                flockManager.addUnit(flockUnit);
                    
                // base.add runs last and only on success, so the recorded count matches the units
                // handed to managers.
                base.add(_object);
            }
        }
        
        private Vector3 getInitLocalPositionFishRandom(Transform _flockObject, Transform _container)
         {
             Vector3 initPos = _flockObject.transform.localPosition;
             
             Vector2 xPosition = new Vector2(-15, 18f);
             Vector2 zPosition = new Vector2(-9, 9f);
 
             int randomX = Random.Range((int)xPosition.x, (int)xPosition.y);
             int randomZ = Random.Range((int)zPosition.x, (int)zPosition.y);
 
             initPos.x = randomX * 1f / 100f;
             initPos.z = randomZ * 1f / 100f;
             
             return initPos;
         }

        /// <summary>
        /// Places a flock container along z by its child index under _container, keeping x and y;
        /// returns its current local position when it is not a child. With an even
        /// storageCountPerNFlockManager and maxColumn 2, indexes 0, 1, 2, 3 give z 0.075, -0.075,
        /// 0.15, 0; with an odd one they give 0, -0.1, 0.1, 0.
        /// </summary>
        protected virtual Vector3 getInitLocalPositionFish(Transform _flockObject, Transform _container)
        {
            int index = -1;
            
            // The index counts every child of _container, not only flock containers.
            for( int i = 0; i < _container.childCount; i++ )
            {
                if( _container.GetChild(i) == _flockObject )
                {
                    index = i;
                    break;
                }
            }

            if (index == -1)
            {
                return _flockObject.transform.localPosition;
            }
            
            Vector3 initPos = _flockObject.transform.localPosition;

            bool isStorageCountPerNFlockManagerIsEven = storageCountPerNFlockManager % 2 == 0;
            float offsetZPosition = 0;
            
            if (isStorageCountPerNFlockManagerIsEven)
            {
                float unitOffset = 0.075f;
                if (index % 2 == 0)
                {
                    // Even indexes go to positive z and odd indexes to negative z, each step one
                    // unitOffset further out until the modulo by maxColumn wraps.
                    offsetZPosition = (index / 2 % maxColumn + 1) * unitOffset;
                }
                else
                {
                    offsetZPosition = (index / 2 + 1) % maxColumn * -1 * unitOffset;
                }
            }
            else
            {
                float unitOffset = 0.1f;
                if (index == 0)
                {
                    offsetZPosition = 0f;
                }
                else if (index % 2 == 0)
                {
                    offsetZPosition = (index / 2 % maxColumn) * unitOffset;
                }
                else
                {
                    offsetZPosition = (index / 2 + 1) % maxColumn * -1 * unitOffset;
                }
            }
            
            initPos.z = offsetZPosition;
            
            return initPos;
        }

        public override void remove(GameObject _object)
        {
            base.remove(_object);
            
            // The flock unit is read off the parent before detaching, since afterwards the parent
            // is gone.
            IFlockUnit flockUnit = _object.transform.parent.GetComponent<IFlockUnit>();
            _object.transform.SetParent(null);
            
            if (flockUnit != null)
            {
                // Every manager is asked, as the one owning the unit is not tracked.
                removeUnit(flockUnit);
            }
        }
        
        private void removeUnit(IFlockUnit _flockUnit)
        {
            foreach (IFlockManager flockManager in flockManagers)
            {
                flockManager.removeUnit(_flockUnit);
            }
        }

        public override Transform getContainer()
        {
            IFlockManager flockManager = getEmptyFlockManager();
            return flockManager != null ? flockManager.getGameObject().transform : null;
        }

        /// <summary>
        /// Lists one entry per free slot: a manager holding 1 unit with capacity 3 appears twice.
        /// </summary>
        public override List<Transform> getContainers()
        {
            List<IFlockManager> emptyFlockManagers = getEmptyFlockManagers();
            List<Transform> containers = new List<Transform>();

            foreach (IFlockManager flock in emptyFlockManagers)
            {
                int countEmpty = storageCountPerNFlockManager - flock.getAllUnit().Count;
                for (int i = 0; i < countEmpty; i++)
                {
                    containers.Add(flock.getGameObject().transform);
                }
            }
            
            return containers;
        }

        private IFlockManager getEmptyFlockManager()
        {
            return flockManagers.Find(t => t.getAllUnit().Count < storageCountPerNFlockManager); 
        }
        
        private List<IFlockManager> getEmptyFlockManagers()
        {
            return flockManagers.Where(_flock => _flock.getAllUnit().Count < storageCountPerNFlockManager)
                .ToList();
        }

        public override int getMaxStorageCount()
        {
            return flockManagers.Count * storageCountPerNFlockManager;
        }

        public override EStorageSellType getStorageType()
        {
            return EStorageSellType.Fish;
        }
    }
}
