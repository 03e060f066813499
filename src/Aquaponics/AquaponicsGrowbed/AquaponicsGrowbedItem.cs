/*
 * Binds a growbed scene object to its aquaponics transient data and forwards that data's
 * growth-progress and maintenance events to a progress mediator. It also exposes the object's
 * transform, game object and two serialized storages. setTransient subscribes the handlers, and
 * both handlers call the mediator. The mediator must therefore be set through
 * setGrowbedProgressViewMediator before either event fires. OnDestroy removes the same handlers
 * from whichever transient is held at that moment.
 */
using Aquaponics.AquaponicsGrowbed.Storage;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.AquaponicsGrowbed
{
    public class AquaponicsGrowbedItem : MonoObject, IAquaponicsGrowbedItem
    {
        [Header("Storages")]
        [SerializeField]
        private AquaponicsPlantStorage plantStorage;

        [SerializeField]
        private AquaponicsFishStorage fishStorage;

        private IAquaponicsGrowbedTransient transient;

        private IGrowbedProgressMediator growbedProgressMediator;

        public void setGrowbedProgressViewMediator(IGrowbedProgressMediator _growbedProgressMediator)
        {
            growbedProgressMediator = _growbedProgressMediator;
        }

        public void setTransient(ITransient _transient)
        {
            // A null argument only clears the reference; no handlers are attached in that case.
            if (_transient == null)
            {
                transient = null;
            }
            else
            {
                // The direct cast throws InvalidCastException if the argument is some other
                // ITransient type.
                transient = (IAquaponicsGrowbedTransient) _transient;
                transient.OnCommoditiesOnMediaGrowth += AquaponicsMediaTransient_OnCommodityOnMediaGrowth;
                transient.OnUpdateMaintenanceStatus += AquaponicsMediaTransient_OnUpdateMaintenanceStatus;
            }
        }

        private void AquaponicsMediaTransient_OnCommodityOnMediaGrowth(object _sender, float _percentageProgress)
        {
            // The percentage from the transient is passed on unchanged; growbedProgressMediator is
            // used without a null check, so it has to be set before the transient raises this
            // event.
            growbedProgressMediator.updateProgress(_percentageProgress);
        }

        private void AquaponicsMediaTransient_OnUpdateMaintenanceStatus(object _sender, bool _needMaintenance)
        {
            growbedProgressMediator.setWarningStatus(_needMaintenance);
        }

        public IAquaponicsGrowbedTransient getTransient()
        {
            return transient;
        }

        public Transform getTransform()
        {
            return transform;
        }

        public GameObject getGameObject()
        {
            return gameObject;
        }

        /// <summary>
        /// False while no transient is set, otherwise whatever the transient reports.
        /// </summary>
        public bool isDeployed()
        {
            IAquaponicsGrowbedTransient aquaponicsBed = getTransient();
            return aquaponicsBed != null && aquaponicsBed.isDeployed();
        }

        public IAquaponicsStorageItem getFishStorage()
        {
            return fishStorage;
        }

        public IAquaponicsStorageItem getPlantStorage()
        {
            return plantStorage;
        }

        public Vector3 getPosition()
        {
            return transform.position;
        }
        
        public Quaternion getRotation()
        {
            return transform.rotation;
        }

        /// <summary>
        /// The whole game object is the outline target, the same object getGameObject returns.
        /// </summary>
        public GameObject getOutlineObject()
        {
            return gameObject;
        }

        public void destroyObject()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Unsubscribes so the transient, which can outlive this component, stops calling into a
        /// destroyed object.
        /// </summary>
        private void OnDestroy()
        {
            if (transient != null)
            {
                transient.OnUpdateMaintenanceStatus -= AquaponicsMediaTransient_OnUpdateMaintenanceStatus;
                transient.OnCommoditiesOnMediaGrowth -= AquaponicsMediaTransient_OnCommodityOnMediaGrowth;
            }
        }
    }
}
