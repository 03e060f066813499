using System.Linq;
using Aquaponics.AquaponicsGrowbed;
using Aquaponics.Box;
using Aquaponics.Box.Data;
using Aquaponics.Commodity;
using Aquaponics.InteractableGrowbed;
using EditPrioritize;
using Hydroponic.EmployeeSystem;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Staff
{
    public class FarmerTaskTests : StaffFixture
    {
        /// <summary>
        /// A new game with a seed box, a fry box and a growbed kit bought from the tablet, the kit built and the
        /// growbed moved by the player to a free spot: farmers are offered only growbeds moved once.
        /// </summary>
        private InteractableGrowbedItem startWithGrowbed()
        {
            Random.InitState(1);
            startNewGame();
            buy(_kit: true, _seedBoxes: 1, _fryBoxes: 1);
            buildKit();
            moveGrowbed();
            return Object.FindObjectOfType<InteractableGrowbedItem>();
        }

        /// <summary>A hired farmer takes the bought seed box and plants its seedlings in the empty growbed.</summary>
        [Fact]
        public void HiredFarmerPlantsFromTheSeedBoxIntoTheEmptyGrowbed()
        {
            InteractableGrowbedItem growbed = startWithGrowbed();
            OnlineEmployee budi = hire(1);
            Assert.Equal(EEmployeeAction.Move, budi.getData().getCurrentAction());

            // Walk to the box, take it, walk to the bed, plant a seedling per 1.6 s (planting 70), put the rest back.
            waitFor(budi, EEmployeeAction.Rest, 20f);
            AquaponicsGrowbedTransient bed = (AquaponicsGrowbedTransient)growbed.getTransient();
            Assert.Equal(4, bed.getCommodities().Cast<CommodityTransient>().Count(c => c.getCommodityType() == ECommodityType.Plant));
            BoxObject seedBox = Object.FindObjectsOfType<BoxObject>().Single(b => b.getBoxType() == EBoxType.Seed && b.getCommodityType() == ECommodityType.Plant);
            Assert.Equal(4, seedBox.getTransient().getSubItems().Count);
            Assert.Null(seedBox.getOwner());
            Assert.False(growbed.isOwnerExist());
        }
    
        /// <summary>
        /// The task choice by priority: with an infected seedling and the fish tank empty beside the
        /// fry box, the farmer's first priority decides (as the prioritize popup sets it before the
        /// hire): Maintenance first (the default) removes the infected plant, Planting first stocks fry.
        /// </summary>
        [Theory]
        [InlineData(0, EEmployeeAction.RemoveInfectedCommodity)]
        [InlineData(1, EEmployeeAction.TakeBox)]
        public void TheFirstActivePriorityWithATaskIsTaken(int _firstPriority, EEmployeeAction _firstAction)
        {
            InteractableGrowbedItem growbed = startWithGrowbed();
            // The player plants four seedlings (half the seed box) in the first plant spot and puts the box back.
            run("goto SeedBox(Clone)");
            run("aim SeedBox(Clone)/Interactable");
            run("action Player/Interact");
            run("wait 1");
            run("goto Growbed(Clone)");
            run("aim PlantSlot1");
            run("action Player/Interact");
            run("wait 2");
            run("goto SeedBoxDeployPoint_2");
            run("aim SeedBoxDeployPoint_2");
            run("action Player/ReleaseCarryingObject");
            run("wait 1");
            CommodityTransient seedling = growbed.GetComponentsInChildren<InteractableCommodity>()[0].getTransient();
            seedling.setHealth(5f);
            seedling.setGrowthPercent(0.2f);
            run("wait 1.5");
            Assert.True(seedling.isSick());

            EditPrioritizeView popup = Object.FindObjectOfType<EditPrioritizeView>(true);
            popup.showPopup(1, "Budi", null, null);
            run("select priority1/dropdown " + _firstPriority);
            run("wait 0.1");
            popup.GetComponentsInChildren<UnityEngine.UI.Button>().First(b => b.name == "ok_btn").onClick.Invoke();
            OnlineEmployee budi = hire(1);

            Assert.Equal(EEmployeeAction.Move, budi.getData().getCurrentAction());
            Assert.Equal(_firstAction, budi.getData().peekNextAction().getAction());
            Assert.True(growbed.isOwnerExist());
        }
    }
}
