/*
 * Tests the earlier glass house scene's ItemRegistrar, which keeps its spawned objects in a map
 * keyed per item. The Item actions deploy, update and remove beds through it. It also tests
 * TransientTransferTest, which periodically replaces its Fish data with a new instance of the same
 * id and colours its renderer with it.
 */
using Quantum.Core.Data.Transient;
using Sandbox.DataRelation;
using Sandbox.DataRelation.Data;
using Sandbox.DataRelation.Old;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.SandboxScene
{
    public class OldItemManagerTests : SandboxFixture
    {
        [Fact]
        public void TheEarlierGlassHouseDeploysUpdatesAndRemoves()
        {
            hostSandbox(Host.Scenes.SANDBOX_OLD);
            ItemRegistrar registrar = Object.FindObjectOfType<ItemRegistrar>();
            run("action Item/DeployRandomItem");
            run("wait 0.1");
            GameObject bed = Assert.Single(registrar.getSpawnedObjects()).Value;
            Growbed data = bed.GetComponent<DeployableItem>().getData();
            Assert.StartsWith("OldGrowbed", data.getName());
            // Beds in this scene start with between 1 and 19 fish.
            Assert.InRange(data.getFish().Count, 1, 19);

            int? code = data.getRandomCode();
            run("action Item/UpdateRandomItem");
            run("wait 0.1");
            Assert.NotEqual(code, bed.GetComponent<DeployableItem>().getData().getRandomCode());

            run("action Item/RemoveRandomItem");
            run("wait 0.1");
            Assert.Empty(registrar.getSpawnedObjects());
            // Unity's bool conversion makes a destroyed GameObject test false.
            Assert.False(bed);
        }

        [Fact]
        public void TheTransferTestRecoloursItsFishEveryTwoSeconds()
        {
            hostSandbox();
            TransientTransferTest test = Object.FindObjectOfType<TransientTransferTest>();
            Fish first = Assert.IsType<Fish>(test.getData());
            // 2.1 s passes one two-second period.
            run("wait 2.1");
            Fish second = Assert.IsType<Fish>(test.getData());
            Assert.NotSame(first, second);
            // A new instance with the same id, whose colour the renderer now shows.
            Assert.Equal(second.getId(), first.getId());
            Assert.Equal(second.getColor(), test.GetComponent<Renderer>().material.color);
        }
    }
}
