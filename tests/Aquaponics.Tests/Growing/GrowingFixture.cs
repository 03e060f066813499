using System.Linq;
using Aquaponics.AquaponicsGrowbed;
using Aquaponics.Commodity;
using Aquaponics.InteractableGrowbed;
using Aquaponics.Tests.Game;
using UnityEngine;

namespace Aquaponics.Tests.Growing
{
    /// <summary>A new game with the growing area's objects, driven by typed commands (kit, boxes and nutrients bought from the tablet).</summary>
    public abstract class GrowingFixture : GameFixture
    {
        protected InteractableGrowbedItem growbed;

        /// <summary>New game, then a small growbed kit bought, built on the loading dock and the growbed moved to a free spot.</summary>
        protected void startWithGrowbed()
        {
            // Seeded as the host's --seed does, so each run repeats (health at planting, sickness, special rolls).
            Random.InitState(1);
            startNewGame();
            buy(_kit: true);
            buildKit();
            moveGrowbed();
            growbed = Object.FindObjectOfType<InteractableGrowbedItem>();
        }

        protected AquaponicsGrowbedTransient growbedData => (AquaponicsGrowbedTransient)growbed.getTransient();

        protected InteractableCommodity[] commodities(ECommodityType _type)
        {
            return growbed.GetComponentsInChildren<InteractableCommodity>().Where(c => c.getTransient().getCommodityType() == _type).ToArray();
        }

        /// <summary>Takes a box lying in the world, as the player does: walk up, aim, Interact.</summary>
        protected void take(string _box)
        {
            run("goto " + _box);
            run("aim " + _box + "/Interactable");
            run("action Player/Interact");
            run("wait 1");
        }

        /// <summary>Clicks (Interact) on what is named, near the growbed.</summary>
        protected void clickAt(string _target, float _seconds = 2f)
        {
            run("goto Growbed(Clone)");
            run("aim " + _target);
            run("action Player/Interact");
            run("wait " + _seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>Buys a seed box and plants its seedlings in the growbed's plant spots.</summary>
        protected void plantSeeds()
        {
            buy(_seedBoxes: 1);
            take("SeedBox(Clone)");
            clickAt("PlantSlot1");
            putDownAt("SeedBoxDeployPoint_2");
        }

        protected void putDownAt(string _point)
        {
            run("goto " + _point);
            run("aim " + _point);
            run("action Player/ReleaseCarryingObject");
            run("wait 1");
        }

        private static bool shown(Component _part)
        {
            Canvas canvas = _part.GetComponentInParent<Canvas>();
            return canvas == null || canvas.enabled;
        }

        /// <summary>Under an object of that name, or that path end ("HUDMoney/money_txt").</summary>
        private static bool under(Transform _transform, string _name)
        {
            string[] names = _name.Split('/');
            for (Transform t = _transform; t != null; t = t.parent)
            {
                Transform part = t;
                int i = names.Length - 1;
                while (i >= 0 && part != null && part.name == names[i])
                {
                    part = part.parent;
                    i--;
                }
                if (i < 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The texts shown under the object of that name, joined by " | ".</summary>
        protected string text(string _name)
        {
            return string.Join(" | ", Object.FindObjectsOfType<TMPro.TMP_Text>()
                .Where(t => t.enabled && t.gameObject.activeInHierarchy && under(t.transform, _name) && shown(t))
                .Select(t => t.text));
        }
    }
}
