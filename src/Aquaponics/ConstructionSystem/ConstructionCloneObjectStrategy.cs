/*
 * Specialises the sandbox clone-drop strategy for construction. While aiming, a ray hit on a
 * construction silhouette snaps the on-screen clone to the silhouette's exact position and
 * rotation and remembers that silhouette's construction item. Any other hit falls back to the base
 * placement and clears the remembered item. On drop, the base drop runs first. If an item was
 * snapped, the dropped object's part key and the item's network identity go to the construction
 * inventory to attach the part. setConstructionInventory must be called before any snapped drop,
 * because the attach goes through that inventory.
 */
using Quantum.Seed.Modules.FSandbox;

using Quantum.Seed.Modules.FSandbox.Strategies;
using Quantum.Core.Objects;
using Quantum.Core.Common;
using Quantum.Seed.Modules.Sound;

using UnityEngine;


namespace Aquaponics.ConstructionSystem
{
    public class ConstructionCloneObjectStrategy : CloneObjectStrategy
    {
        private IConstructionItem                   snappedConstructionItem;
        private ConstructionSystemInventory         constructionInventory;
        
        protected override void placeItemAtHitPoint(RaycastHit    _hit)
        {
            // The check is made on the hit transform itself, which is where ConstructionItem adds
            // its silhouette component.
            if (_hit.transform.TryGetComponent(out IConstructionSilhouette _constructionSilhouette))
            {
                GameObject      _silhouetteObject       = _constructionSilhouette.getGameObject();
                Vector3         _newItemPos             = _silhouetteObject.transform.position;
                
                snappedConstructionItem = _constructionSilhouette.getConstructionItem();

                screenClonedItem.transform.position     = _newItemPos;
                screenClonedItem.transform.rotation     = _silhouetteObject.transform.rotation;
            }
            else
            {
                // Cleared so that a drop after aiming away does not attach to a stale item.
                snappedConstructionItem = null;
                base.placeItemAtHitPoint(_hit);
            }
        }


        public void setConstructionInventory(ConstructionSystemInventory    _constructionInventory)
        {
            constructionInventory   = _constructionInventory;
        }
        
        
        public override void rtcDrop(ISandboxItem _sandboxItem, Vector3 _position)
        {
            base.rtcDrop(_sandboxItem, _position);

            if (snappedConstructionItem != null)
            {
                IConstructionPart   _constructionPart   = _sandboxItem.getGameObject().GetComponentInChildren<IConstructionPart>();

                constructionInventory.cmdAttachPart(snappedConstructionItem.getNetIdentity(), _constructionPart.getPartKey());
                DDOLSingleton<SoundManager>.getInstance().playOneShot("SFX", "Sounds/SFX/SFX_Zdep");
                
                // Destroy is deferred to the end of the frame, so the reset below still runs.
                Destroy(gameObject);

                snappedConstructionItem     = null;
            }
        }
        
        
        protected override GameObject getItemCloneContainer(ISandboxItem _sandboxItem)
        {
            // The first child is the clone container when the item has children; otherwise the
            // item's own object is used.
            if (_sandboxItem.getTransform().childCount > 0)
            {
                return _sandboxItem.getTransform().GetChild(0).gameObject;
            }
            
            return _sandboxItem.getGameObject();
        }


        /// <summary>
        /// Empty and without a base call, so this strategy creates no held clone.
        /// </summary>
        protected override void createHeldItemClone(ISandboxItem    _sandboxItem, Transform _parent)
        {
        }
    }
}
