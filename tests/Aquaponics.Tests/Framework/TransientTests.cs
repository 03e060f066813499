using System.Linq;
using Aquaponics.Box.Data;
using Aquaponics.Character;
using Aquaponics.Commodity;
using Aquaponics.Npc.Data;
using Aquaponics.Rack.Data;
using Mirror;
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;
using Sandbox.DataRelation.Data;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Framework
{
    /// <summary>
    /// The transient registries are static, so every test touching them runs in this collection.
    /// </summary>
    public class TransientTests
    {
        public TransientTests()
        {
            BaseTransient.destroyAllInstances();
        }

        [Fact]
        public void RegistryGivesIncreasingIdsPerTypeAndTracksOnlyTrackedInstances()
        {
            Fish first = Fish.make();
            Fish second = Fish.make();
            Fish standalone = Fish.make(null, false);
            Plant plant = Plant.make();

            Assert.Equal(new[] { 1, 2 }, Transient<Fish>.getInstances().Keys);
            Assert.Equal(3, standalone.getId());
            Assert.Equal(1, plant.getId());
            Assert.Equal(2, Fish.count());
            Assert.Same(first, Transient<Fish>.first());

            second.destroy(false);
            Assert.Equal(1, Fish.count());

            Transient<Fish>.destroyInstances();
            Assert.True(Fish.isEmpty());
            Assert.Equal(1, Fish.make().getId());
            Assert.IsType<RackTransient>(Transient<TransientFactory>.make(typeof(RackTransient)));
            Assert.Equal(1, RackTransient.count());
        }

        [Fact]
        public void VectorsQuaternionsAndEnumsGoThroughJson()
        {
            RackTransient rack = RackTransient.make();
            rack.setPosition(new Vector3(1f, 2f, 3f));
            rack.setRotation(new Quaternion(0f, 0.6f, 0f, 0.8f));
            rack.setCommodityQualityState(ECommodityQualityState.Special);

            JObject json = rack.toJson();
            Assert.Equal(2f, json["position"]["y"].Value<float>());
            RackTransient copy = RackTransient.make(JObject.Parse(json.ToString()), false);

            Assert.Equal(new Vector3(1f, 2f, 3f), copy.getPosition());
            Assert.Equal(new Quaternion(0f, 0.6f, 0f, 0.8f), copy.getRotation());
            Assert.Equal(ECommodityQualityState.Special, copy.getCommodityQualityState());
            Assert.Equal(new Vector3(4f, 5f, 6f), JToken.FromObject(new Vector3(4f, 5f, 6f)).ToObject<Vector3>());
            Assert.Equal(0, copy.getAttribute<int>("missing"));
            Assert.Null(copy.getAttribute<string>("missing"));
        }

        [Fact]
        public void RelationsAndSubItemsAreKeptThroughToJsonAndLoad()
        {
            BoxTransient box = BoxTransient.make();
            CommoditySellTransient goods = CommoditySellTransient.make(null, true, 4);
            box.addSubItem(goods);
            NpcTransient npc = NpcTransient.make();
            npc.setEquipment(EquipmentTransient.make(null, true, 7));
            npc.addBuyShopItem(CommoditySellTransient.make(null, true, 5));

            JObject boxJson = box.toSaveJson();
            JObject npcJson = npc.toSaveJson();
            BaseTransient.destroyAllInstances();
            BoxTransient loadedBox = (BoxTransient)BaseTransient.loadTransient(typeof(BoxTransient), boxJson);
            NpcTransient loadedNpc = (NpcTransient)BaseTransient.loadTransient(typeof(NpcTransient), npcJson);

            Assert.Equal(box.getId(), loadedBox.getId());
            Assert.Equal(4, loadedBox.getSubItems().Single().getPersistentId());
            Assert.Equal(4, loadedBox.getCommodityId());
            Assert.Equal(7, loadedNpc.getEquipment().getPersistentId());
            Assert.Equal(5, loadedNpc.getBuyedShopItems().Single().getPersistentId());
            Assert.Equal(3, CommoditySellTransient.count() + EquipmentTransient.count());
        }

        [Fact]
        public void SetupKeepsLoadedValuesAndFillsOnlyMissingOnes()
        {
            RackTransient loaded = RackTransient.make(new JObject { { "always_show_outline", true }, { "commodity_id", 9 } }, true);
            RackTransient fresh = RackTransient.make();

            Assert.True(loaded.isAlwaysShowOutline());
            Assert.Equal(9, loaded.getCommodityId());
            Assert.False(fresh.isAlwaysShowOutline());
            Assert.Equal(-1, fresh.getCommodityId());
            Assert.Equal(-1, fresh.getCustomerId());
        }

        [Fact]
        public void SkipSaveLoadTypesAreLeftOutOfWhatASaveHolds()
        {
            Fish.make();
            RackTransient.make();
            Fish.make();

            var saved = BaseTransient.getTrackedTypes()
                .SelectMany(BaseTransient.getInstances)
                .Cast<BaseTransient>()
                .Where(_transient => !_transient.skipSaveLoad)
                .ToList();

            Assert.IsType<RackTransient>(saved.Single());
            Assert.Equal(2, Fish.count());
        }

        [Fact]
        public void TransientGoesThroughANetworkWriterAndReader()
        {
            Fish tracked = Fish.make();
            tracked.setColor(Color.red);
            Fish standalone = Fish.make(null, false);
            standalone.setColor(new Color(0f, 0.5f, 1f, 1f));
            NetworkWriter writer = new NetworkWriter();
            writer.writeTransient(tracked);
            writer.writeTransient(standalone);
            writer.writeTransient(null);

            NetworkReader reader = new NetworkReader(writer.ToArray());
            Assert.Same(tracked, reader.readTransient());
            Fish copy = (Fish)reader.readTransient();
            Assert.Null(reader.readTransient());

            Assert.NotSame(standalone, copy);
            Assert.Equal(standalone.getId(), copy.getId());
            Assert.Equal(new Color(0f, 0.5f, 1f, 1f), copy.getColor());
            Assert.Equal(1, Fish.count());
        }
    }
}
