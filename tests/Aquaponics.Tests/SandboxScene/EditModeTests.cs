/*
 * Tests edit mode on a deployed growbed in the hosted sandbox. deployAndAim deploys one random
 * item, moves the local player to it and aims at it. It then sends a mouse position so the prompt
 * text updates. Item/EnterEditMode toggles edit mode, picking the item up for the local player.
 * The tests check that colour change and the fish and plant transfer to the box work only while
 * the item is held. They also check that a second item cannot be entered meanwhile.
 */
using System.Linq;
using Quantum.Seed.Modules.FSandbox;
using Sandbox.DataRelation;
using Sandbox.DataRelation.Boxes;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.SandboxScene
{
    public class EditModeTests : SandboxFixture
    {
        private DeployableItem deployAndAim()
        {
            hostSandbox();
            run("action Item/DeployRandomItem");
            // The wait gives the deploy time to spawn the bed before it is looked up by type.
            run("wait 0.2");
            DeployableItem bed = Object.FindObjectOfType<DeployableItem>();
            run("goto " + bed.name);
            run("aim " + bed.name);
            // A mouse position action runs the aim handling, so the message reflects the aimed
            // item.
            run("action Mouse/MousePosition");
            return bed;
        }

        [Fact]
        public void LockColourAndTransferFishAndPlantsToTheBox()
        {
            DeployableItem bed = deployAndAim();
            Assert.Equal("Press V to enter edit mode.", text("message"));

            run("action Item/EnterEditMode");
            ISandboxItem item = bed.GetComponent<ISandboxItem>();
            Assert.True(item.isPickedUp());
            // While held, the item's owner is the local player's NetworkIdentity.
            Assert.Same(localPlayer().GetComponent<Mirror.NetworkIdentity>(), item.getOwner());
            run("action Mouse/MousePosition");
            Assert.StartsWith("Press B to change color.", text("message"));

            Color before = bed.GetComponent<Renderer>().material.color;
            run("action EditMode/ChangeColor");
            Assert.NotEqual(before, bed.GetComponent<Renderer>().material.color);

            run("action EditMode/TransferFish");
            run("action EditMode/TransferPlant");
            run("wait 0.1");
            // Each transfer moves one of the five fish and five plants a new bed has, so 5 - 1 = 4
            // of each remain and the box holds one of each.
            Assert.Equal("Fish:4", text("fishText"));
            Assert.Equal("Plants:4", text("plantText"));
            global::Sandbox.DataRelation.Boxes.Box box = Object.FindObjectOfType<InteractableBox>().getData();
            Assert.Single(box.getFish());
            Assert.Single(box.getPlants());

            // The same action again leaves edit mode, dropping the item and clearing its owner.
            run("action Item/EnterEditMode");
            Assert.False(item.isPickedUp());
            Assert.Null(item.getOwner());
        }

        [Fact]
        public void WithoutEditModeKeysChangeNothing()
        {
            DeployableItem bed = deployAndAim();
            Color before = bed.GetComponent<Renderer>().material.color;
            run("action EditMode/ChangeColor");
            run("action EditMode/TransferFish");
            run("wait 0.1");
            Assert.Equal(before, bed.GetComponent<Renderer>().material.color);
            // All five fish remain, so the transfer did nothing outside edit mode.
            Assert.Equal(5, bed.getData().getFish().Count);
        }

        [Fact]
        public void AnotherItemCannotBeEditedWhileOneIsHeld()
        {
            DeployableItem first = deployAndAim();
            run("action Item/EnterEditMode");
            run("action Item/DeployRandomItem");
            run("wait 0.2");
            DeployableItem second = Object.FindObjectsOfType<DeployableItem>().First(b => b != first);
            // goto and aim take an object name, and the new name makes them reach this bed rather
            // than the first.
            second.name = "SecondBed";
            run("goto SecondBed");
            run("aim SecondBed");
            run("action Mouse/MousePosition");
            Assert.Equal("Cannot edit this item. Leave edit mode first.", text("message"));
            run("action Item/EnterEditMode");
            // Entering edit mode on the second bed is refused while the first is held.
            Assert.False(second.GetComponent<ISandboxItem>().isPickedUp());
        }
    }
}
