/*
 * Networked construction site built from an ordered list of steps, each holding one part. On awake
 * each step's part gets a key equal to its index plus one. Whenever transient data is set, parts
 * the data reports as attached are shown and the rest hidden, and colliders are rebuilt. Every
 * part that is not attached, is allowed to attach and is not already shown gets a copy at the
 * deploy point, plus a material-swapped silhouette linked back to this item. Callbacks report each
 * deployed copy and, once the data says all steps are done, completion.
 */
using Quantum.Core.Common;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using Quantum.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

using Mirror;
using Quantum.Seed.Modules.Sound;


namespace Aquaponics.ConstructionSystem
{
    public class ConstructionItem : QuantumNetworkBehaviour, IConstructionItem
    {
        [SerializeField]
        private Transform               deployPoint;
        
        [SerializeField]
        protected List<ConstructionStepPersistent>   steps;
        
        [SerializeField]
        private Material                silhouetteMaterial;
        
        
        
        /// <summary>
        /// Stored as ITransient but read back through getData as IConstructionItemTransient, so
        /// anything stored must implement that interface or the cast throws.
        /// </summary>
        private ITransient              data;
        /// <summary>
        /// At most one silhouette exists. Cloning a new one destroys the previous one, and it is
        /// removed when an update deploys nothing.
        /// </summary>
        private GameObject              silhouetteObject;
        private IConstructionItemListener   constructionItemListener;
        private Action<IConstructionItem, IConstructionPart>    actionOnClonePartDeployed;
        private Action<IConstructionItem>                       actionOnCompleted;
        
        protected List<IConstructionPart>   constructionParts   = new List<IConstructionPart>();
        
        
        protected override void onAwake()
        {
            base.onAwake();
            
            // Data is still null at this point, so the updateItemDisplay call inside returns
            // early; parts are shown or hidden only after setData.
            initConstructionParts();
        }


        protected virtual void initConstructionParts()
        {
            constructionParts   = new List<IConstructionPart>();

            for (int _i = 0; _i < steps.Count; _i++)
            {
                IConstructionPart   _part   = steps[_i].getConstructionPart();
                
                // Keys start at 1: the step at index 0 gets key 1, index 2 gets key 3. All attach
                // checks against the data use these keys.
                _part.setPartKey(_i + 1);
                constructionParts.Add(_part);
            }

            updateItemDisplay();
        }


        public override void OnStartServer()
        {
            base.OnStartServer();
            
            // The listener is notified only if it was set before the server started.
            constructionItemListener?.onConstructionItemStartServer(this);
        }


        [Server]
        public void server_setData(IConstructionItemTransient _data)
        {
            // When no server is running, this logs a warning and returns without applying the
            // data.
            if (!NetworkServer.active)
            {
                Debug.LogWarning("[Server] function 'System.Void " +
                    "Aquaponics.ConstructionSystem.ConstructionItem::server_setData(Aquaponics.ConstructionSystem.IConstructionItemTransient)' called when server was not active");
                return;
            }
            
            setData(_data);
        }


        public void setData(ITransient _data)
        {
            ITransient  _oldData    = data;
            data                    = _data;

            onDataUpdated(_oldData, data);
        }
        
        
        public void setConstructionItemListener(IConstructionItemListener   _listener)
        {
            constructionItemListener    = _listener;
        }


        public virtual List<ConstructionStepPersistent> getSteps()
        {
            return steps;
        }


        public int getPersistentId()
        {
            return data.getPersistentId();
        }
        
        public IConstructionItemTransient getData()
        {
            return (IConstructionItemTransient)data;
        }
        
        
        private void onDataUpdated(ITransient   _oldData,
                                   ITransient   _newData)
        {
            // Null data leaves both the display and the completion check untouched.
            if (_newData != null)
            {
                updateItemDisplay();
                triggerIfCompleted();
            }
        }
        
        
        public void setActionOnClonePartDeployed(Action<IConstructionItem, IConstructionPart> _actionOnClonePartDeployed)
        {
            actionOnClonePartDeployed   = _actionOnClonePartDeployed;
        }
        
        
        public void setActionOnCompleted(Action<IConstructionItem>  _actionOnCompleted)
        {
            actionOnCompleted   = _actionOnCompleted;
        }

        public GameObject getSilhouetteObject()
        {
            return silhouetteObject;
        }

        protected void updateItemDisplay()
        {
            // Skipped while no data has been set or no steps exist.
            if (data == null || constructionParts.Count <= 0)
            {
                return;
            }
            
            IConstructionItemTransient  _data       = getData();

            foreach (ConstructionStepPersistent _stepPersistent in steps)
            {
                IConstructionPart   _constructionPart   = _stepPersistent.getConstructionPart();
                
                // An attached part is shown, and every other step part is hidden, including ones
                // still waiting to be attached.
                if (_data.isPartAttached(_constructionPart.getPartKey()))
                {
                    _constructionPart.getGameObject().SetActive(true);
                }
                else
                {
                    _constructionPart.getGameObject().SetActive(false);
                }
            }
            
            // Colliders are rebuilt after the visibility change so they match the visible parts.
            // Deployment runs last so it sees the final state.
            resetColliders();
            deployNextStepObject();
        }


        private void resetColliders()
        {
            AutoMeshCollider.combineMeshesAndColliders(gameObject, false);
        }


        [ClientRpc]
        public void rpcDestroyDeployedPartToAttach(int   _partKey)
        {
            // Walks deployPoint's children from last to first and destroys only the first child
            // whose own IConstructionPart carries the key; grandchildren are not checked.
            for (int _i = deployPoint.childCount - 1; _i >= 0; _i--)
            {
                Transform   _child  = deployPoint.GetChild(_i);

                if (_child.TryGetComponent(out IConstructionPart   _constructionPart) &&
                    _constructionPart.getPartKey() == _partKey)
                {
                    Destroy(_child.gameObject);
                    return;
                }
            }
        }


        public bool isPartAttached(IConstructionPart    _constructionPart)
        {
            return getData().isPartAttached(_constructionPart.getPartKey());
        }


        /// <summary>
        /// A limit of -1, the default used by updateItemDisplay, deploys every eligible part. With
        /// a limit of 2, the loop stops after the second deployed part.
        /// </summary>
        private void deployNextStepObject(int limitObjectDeployed = -1)
        {
            int                         _count          = 0;
            bool                        _hasObjectToQueue   = false;
            IConstructionItemTransient  _data           = getData();
            // GetComponentsInChildren without the include-inactive flag skips parts on inactive
            // objects, so hidden step parts never count as deployed.
            IConstructionPart[]         _deployedParts  = GetComponentsInChildren<IConstructionPart>();


            foreach (ConstructionStepPersistent _stepPersistent in steps)
            {
                IConstructionPart   _constructionPart   = _stepPersistent.getConstructionPart();
                int                 _partKey            = _constructionPart.getPartKey();
                
                if (_data.isPartAttached(_partKey))
                {
                    continue;
                }
                
                if (!_data.isAllowedToAttach(_partKey))
                {
                    continue;
                }

                // An active copy already under the deploy point keeps the same part from being
                // deployed again on later updates.
                if (isPartDeployed(_deployedParts, _partKey))
                {
                    continue;
                }
                
                _count++;
                _hasObjectToQueue   = true;
                deployObject(_constructionPart);

                if (limitObjectDeployed != -1)
                {
                    if (_count >= limitObjectDeployed)
                    {
                        break;
                    }
                }
            }
            
            // Any update that deploys nothing new removes the silhouette.
            if (!_hasObjectToQueue)
            {
                resetSilhouetteObject();
            }
        }


        private void resetSilhouetteObject()
        {
            if (silhouetteObject == null)
            {
                return;
            }
           
            
            Destroy(silhouetteObject);
            silhouetteObject    = null;
        }


        private bool isPartDeployed(IConstructionPart[] _constructionParts,
                                    int  _partKey)
        {
            foreach (IConstructionPart _part in _constructionParts)
            {
                if (_part.getPartKey() == _partKey
                    && _part.getGameObject().activeSelf)
                {
                    return true;
                }
            }

            return false;
        }


        private void deployObject(IConstructionPart _constructionPart)
        {
            // The copy is placed at deployPoint's local origin and then activated, because the
            // source step part may be hidden while unattached.
            GameObject          _deployedOb     = Instantiate(_constructionPart.getGameObject(), deployPoint);
            IConstructionPart   _deployedPart   = _deployedOb.GetComponentInChildren<IConstructionPart>(true);

            _deployedOb.transform.localPosition = Vector3.zero;
            // The key is set on the copy explicitly so that it matches the step part it was made
            // from.
            _deployedPart.setPartKey(_constructionPart.getPartKey());
            _deployedOb.SetActive(true);

            // Each deployed part replaces the silhouette, so when several are deployed in one pass
            // only the last one's silhouette remains.
            clonePartSilhouette(_constructionPart);
            
            actionOnClonePartDeployed?.Invoke(this, _deployedPart);
        }


        private void clonePartSilhouette(IConstructionPart    _constructionPart)
        {
            resetSilhouetteObject();
            
            GameObject          _deployedPartOb     = _constructionPart.getGameObject();
            // Copied at the step part's world position and rotation but parented to this item, so
            // it marks where the part sits once attached.
            UnityEngine.Object  _silhouetteObj      = Instantiate(_deployedPartOb, 
                                                             _deployedPartOb.transform.position,
                                                             _deployedPartOb.transform.rotation, 
                                                             transform);
            silhouetteObject                        = (GameObject)_silhouetteObj;
            
            silhouetteObject.transform.localScale   = _deployedPartOb.transform.localScale;

            // Only MonoBehaviours on the root object are removed; ones on children stay. Destroy
            // is deferred, so they still exist until the end of the frame.
            Component[] _components  = silhouetteObject.GetComponents<Component>();
            
            foreach (Component _component in _components)
            {
                if (_component is MonoBehaviour _behaviour)
                {
                    Destroy(_behaviour);
                }
            }

            Renderer[]  _renderers  = silhouetteObject.GetComponentsInChildren<Renderer>();
            
            foreach (Renderer _renderer in _renderers)
            {
                // Renderer.materials returns a copy of the array, so the filled array has to be
                // assigned back for the swap to take effect.
                Material[]  _materials  = _renderer.materials;
                
                for (int i = 0; i < _materials.Length; i++)
                {
                    _materials[i]           = silhouetteMaterial;
                }
                
                _renderer.materials = _materials;
            }


            // Colliders are combined with the flag set to true for the silhouette. Then a
            // ConstructionSilhouette pointing back to this item is added, which is what the clone
            // strategy looks for on a ray hit.
            AutoMeshCollider.combineMeshesAndColliders(silhouetteObject, true);

            ((IConstructionSilhouette)silhouetteObject.AddComponent<ConstructionSilhouette>())
                .setConstructionItem(this);

            if (silhouetteObject.TryGetComponent(out MeshRenderer  _meshRenderer2))
            {
                _meshRenderer2.enabled  = true;
            }

            // Activated explicitly because the copied step part may be inactive while unattached,
            // and the copy inherits that state.
            silhouetteObject.SetActive(true);
        }
        

        private bool isCompleted()
        {
            return getData().isAllStepCompleted();
        }


        private void triggerIfCompleted()
        {
            // Fires on every data update while all steps are complete, not only the first time.
            if (isCompleted())
            {
                actionOnCompleted?.Invoke(this);
            }
        }
    }
}
