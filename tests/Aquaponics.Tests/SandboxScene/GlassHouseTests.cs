/*
 * Tests the glass house item flow in the hosted sandbox. Item actions deploy, update and remove a
 * random growbed, and a single InteractableBox appears with the first bed. Number keys deploy a
 * bed of a given entry. A save made with P comes back when the scene is hosted again with the same
 * random seed. Every action gets a short wait before its objects are looked up by type.
 */
using System.Linq;
using Quantum.Core.Data.Transient;
using Sandbox.DataRelation;
using Sandbox.DataRelation.Boxes;
using Sandbox.DataRelation.Data;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.SandboxScene
{
    public class GlassHouseTests : SandboxFixture
    {
        /// <summary>
        /// Order is not relied on; indexing is used only when one bed exists.
        /// </summary>
        private static DeployableItem[] beds()
        {
            return Object.FindObjectsOfType<DeployableItem>();
        }

        [Fact]
        public void DeployUpdateAndRemoveGrowbedsWithTheBox()
        {
            hostSandbox();
            run("action Item/DeployRandomItem");
            run("wait 0.2");
            DeployableItem bed = Assert.Single(beds());
            Growbed data = bed.getData();
            Assert.Equal(5, data.getFish().Count);
            Assert.Equal(5, data.getPlants().Count);
            // The bed object is placed at the position stored in its data.
            Assert.Equal(data.getPosition(), bed.transform.position);
            Assert.Equal("ID: " + data.getId() + " | Code: " + data.getRandomCode(), text("titleText"));
            InteractableBox box = Assert.Single(Object.FindObjectsOfType<InteractableBox>());
            Assert.Equal("BOX | ID: " + box.getData().getId(), box.transform.Find("titleText").GetComponent<TMPro.TMP_Text>().text);

            // The code is kept so the update below can be shown to assign a different one, which
            // the title then displays.
            int? code = data.getRandomCode();
            run("action Item/UpdateRandomItem");
            run("wait 0.2");
            Assert.NotEqual(code, bed.getData().getRandomCode());
            Assert.Contains("Code: " + bed.getData().getRandomCode(), text("titleText"));

            run("action Item/RemoveRandomItem");
            run("wait 0.2");
            Assert.Empty(beds());
            // Removal also empties the GlassHouseInventory.
            Assert.Empty(Object.FindObjectOfType<GlassHouseInventory>().getItems());
        }

        [Fact]
        public void SecondDeployKeepsTheOneBoxAndUpdateOrRemoveWithNoBedDoNothing()
        {
            hostSandbox();
            // With no bed deployed, update and remove leave the scene unchanged.
            run("action Item/UpdateRandomItem");
            run("action Item/RemoveRandomItem");
            run("wait 0.1");
            Assert.Empty(beds());
            run("action Item/DeployRandomItem");
            run("wait 0.1");
            run("action Item/DeployRandomItem");
            run("wait 0.1");
            Assert.Equal(2, beds().Length);
            // The second deploy reuses the existing box instead of making another.
            Assert.Single(Object.FindObjectsOfType<InteractableBox>());
        }

        [Fact]
        public void DebugKeysDeployOneBedOfThatEntry()
        {
            hostSandbox();
            run("key 2");
            run("wait 0.1");
            DeployableItem bed = Assert.Single(beds());
            // Key 2 deploys the entry with persistent id 2 and name "Growbed 2".
            Assert.Equal(2, bed.getData().getPersistentId());
            Assert.Equal("Growbed 2", bed.getData().getName());
            run("key 1");
            run("wait 0.1");
            Assert.Contains(beds(), b => b.getData().getPersistentId() == 1);
        }

        [Fact]
        public void SavedBedsAndBoxComeBackWhenTheSlotIsLoadedAgain()
        {
            hostSandbox();
            run("action Item/DeployRandomItem");
            run("wait 0.2");
            int? code = beds()[0].getData().getRandomCode();
            // P saves the slot with the deployed bed and box.
            run("key P");
            run("wait 0.1");

            // The same seed picks the same slot; every saved bed and box is deployed again.
            player.stop();
            BaseTransient.destroyAllInstances();
            hostSandbox();
            Assert.Contains(beds(), b => b.getData().getRandomCode() == code);
            // Each loaded Growbed transient has a deployed bed, and there is exactly one box.
            Assert.Equal(Transient<Growbed>.count(), beds().Length);
            Assert.Equal(1, Transient<global::Sandbox.DataRelation.Boxes.Box>.count());
            Assert.Single(Object.FindObjectsOfType<InteractableBox>());
        }
    }
}
