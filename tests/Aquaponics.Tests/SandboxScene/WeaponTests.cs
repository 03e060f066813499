/*
 * Drives the first-person sandbox through scripted commands to check that weapons can be picked
 * up, used on the enemy and dropped. Each test hosts the sandbox, walks and aims the local player
 * at objects found by name, fires, and then asserts on the held item's network identity, the
 * weapon's parent and position, and the enemy's HP label.
 */
using System.Linq;
using Aquaponics.FirstPersonSandbox;
using Mirror;
using Quantum.Seed.Modules.CoopHunting;
using Sandbox.DataRelation.CoopKilling;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.SandboxScene
{
    public class WeaponTests : SandboxFixture
    {
        private NetworkIdentity held()
        {
            // The held item as the local player's item-interaction component reports it; the drop
            // test expects null here once the gun is released.
            return localPlayer().GetComponent<SandboxItemInteraction>().getHeldItemIdentity();
        }

        /// <summary>Picks up the first weapon of that kind: walks up to it, aims, presses the pick-up.</summary>
        private T pickUp<T>() where T : Component
        {
            T weapon = Object.FindObjectsOfType<T>().First();
            // Renaming the first weapon found lets the goto and aim commands reach it by name;
            // which weapon that is depends on the order FindObjectsOfType returns.
            weapon.name = "Chosen";
            run("goto Chosen");
            run("aim Chosen");
            run("action Item/PickupItem");
            // The short wait lets the pick-up take effect before the caller checks what is held.
            run("wait 0.1");
            return weapon;
        }

        [Fact]
        public void PickUpAGunFireAtTheEnemyAndDropIt()
        {
            hostSandbox();
            Assert.Equal(10, Object.FindObjectsOfType<WeaponLogic>().Length);
            Gun gun = pickUp<Gun>();
            Assert.Same(gun.GetComponent<NetworkIdentity>(), held());
            Assert.Same(localPlayer().transform.Find("CameraPoint"), gun.transform.parent);

            run("goto Enemy");
            run("action Weapon/Fire");
            run("wait 1");
            // One shot takes the enemy from 100 to 90 HP.
            Assert.Equal("HP: 90", text("EnemyLabel"));

            run("goto DropSpot");
            run("aim DropSpot");
            // With the gun in hand, the same pick-up action aimed at the drop spot releases it.
            run("action Item/PickupItem");
            run("wait 0.1");
            Assert.Null(held());
            Assert.Null(gun.transform.parent);
            Assert.Equal(1f, gun.transform.position.y, 3);
        }

        [Fact]
        public void ASpearStrikesOnceAndFiringEmptyHandedDoesNothing()
        {
            hostSandbox();
            run("goto Enemy");
            run("action Weapon/Fire");
            run("wait 0.5");
            // With nothing held, Fire leaves the enemy at its full 100 HP.
            Assert.Equal("HP: 100", text("EnemyLabel"));

            pickUp<Spear>();
            run("goto Enemy");
            run("action Weapon/Fire");
            run("wait 0.5");
            // One spear strike takes 25 HP, so 100 falls to 75.
            Assert.Equal("HP: 75", text("EnemyLabel"));
        }
    }
}
