/*
 * Models a growbed as a carrier transient that holds Fish and Plant sub-items along with
 * attributes for position, rotation, name, thumbnail, prefab and a random code. Fish and plants
 * are added through addSubItem and read back by filtering getSubItems on exact runtime type.
 * Relations are saved, but save and load are skipped when connecting as a client. Only position,
 * name, prefab and random_code are registered as multiplayer attribute keys.
 */
using System.Collections.Generic;
using System.Linq;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Modules.Inventory.Data;
using UnityEngine;
using Random = UnityEngine.Random;
using Type = System.Type;

namespace Sandbox.DataRelation.Data
{
    public class Growbed : CarrierTransient<Growbed>
    {
        public override bool saveRelations => true;
        public override bool skipSaveLoadIfConnectAsClient => true;
        
        protected override void setup()
        {
            base.setup();

            setMultiplayerAttributeKeys(new List<string>
            {
                "position",
                "name",
                "prefab",
                "random_code",
            });
        }

        public void addFish(Fish _fish)
        {
            addSubItem(_fish);
        }

        /// <summary>
        /// This compares exact runtime types, so an instance of a subclass of Fish is not returned,
        /// and each call builds a new list.
        /// </summary>
        public List<ITransient> getFish()
        {
            Type _fishType = typeof(Fish);
            
            var _fish = getSubItems()
                .Where(_item => _item.GetType() == _fishType)
                .ToList();
                
            return _fish;
        }
        
        public void addPlant(Plant _plant)
        {
            addSubItem(_plant);
        }

        /// <summary>
        /// This uses the same exact-type filter as getFish, so only objects whose type is exactly
        /// Plant are returned.
        /// </summary>
        public List<ITransient> getPlants()
        {
            Type _plantType = typeof(Plant);
            
            var _plants = getSubItems()
                .Where(_item => _item.GetType() == _plantType)
                .ToList();
                
            return _plants;
        }
        
        public int? getRandomCode()
        {
            return getAttribute<int?>("random_code");
        }

        public void setRandomCode()
        {
            // Integer Random.Range excludes its upper bound, so the code is a value from 0 to
            // 9999, and each call picks a new one.
            setAttribute("random_code", Random.Range(0, 10000));
        }

        public void setPosition(Vector3 _position)
        {
            setAttribute("position", _position);
        }
        
        public Vector3 getPosition()
        {
            return getAttribute<Vector3>("position");
        }

        public void setRotation(Quaternion _rotation)
        {
            setAttribute("rotation", _rotation);
        }

        public Quaternion getRotation()
        {
            return getAttribute<Quaternion>("rotation");
        }
        
        public string getName()
        {
            return getAttribute<string>("name");
        }
    
        public Sprite getThumbnail()
        {
            return getAttribute<Sprite>("thumbnail");
        }
    
        public DeployableItem getPrefab()
        {
            return getAttribute<DeployableItem>("prefab");
        }
    }
}
