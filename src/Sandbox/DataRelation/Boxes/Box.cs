/*
 * Box is a transient carrier whose sub-items hold fish and plants. The add methods store items
 * through addSubItem, and the getters filter getSubItems by type, building a new list on each
 * call.
 */
using System.Collections.Generic;
using System.Linq;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Modules.Inventory.Data;
using Sandbox.DataRelation.Data;

namespace Sandbox.DataRelation.Boxes
{
    public class Box : CarrierTransient<Box>
    {
        //############################################################
        //Inventory
        //############################################################
        public override bool saveRelations => true;
        public override bool skipSaveLoadIfConnectAsClient => true;

        public void addFish(Fish _fish)
        {
            addSubItem(_fish);
        }

        public List<ITransient> getFish()
        {
            var _fishType = typeof(Fish);
            // This compares exact types rather than using 'is', so a subclass of Fish is not
            // counted; the plant filter works the same way.
            return getSubItems().Where(_item => _item.GetType() == _fishType).ToList();
        }

        public void addPlant(Plant _plant)
        {
            addSubItem(_plant);
        }

        public List<ITransient> getPlants()
        {
            var _plantType = typeof(Plant);
            return getSubItems().Where(_item => _item.GetType() == _plantType).ToList();
        }
    }
}
