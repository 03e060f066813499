using System;
using System.Linq;
using Aquaponics.Npc;
using Aquaponics.Rack;
using Aquaponics.Tests.Game;
using TMPro;
using UnityEngine;
using Aquaponics.Player;
using Quantum.Seed.Facades;
using Xunit;

namespace Aquaponics.Tests.Store
{
    /// <summary>
    /// The store day as the script plays it: a new game, shelves stocked from the story's harvest
    /// boxes, prices edited at the tags, the store opened at its door.
    /// </summary>
    public abstract class StoreFixture : GameFixture
    {
        protected RackManager rackManager => UnityEngine.Object.FindObjectOfType<RackManager>();

        protected int money => Seed.Player.toHFS().getMoney();

        /// <summary>A new game with Random seeded, so customers decide the same way each run.</summary>
        protected void startStoreDay()
        {
            startNewGame();
            UnityEngine.Random.InitState(1);
        }

        /// <summary>The story (InitGame) has laid out the harvest boxes; the player fills the first shelf from the first (bok choy).</summary>
        protected void stockFirstShelf()
        {
            run("goto InitBoxPoint1");
            run("action Player/Interact");
            run("wait 1");
            run("goto ShelfSpot1");
            run("action Player/Interact");
            run("wait 1.5");
        }

        protected void setPrice(int _price)
        {
            run("goto PriceTagSpot1");
            run("action Player/Interact");
            run("wait 0.3");
            run("type EditPriceTag/priceTagInputStepper/inputNumber_text " + _price);
            run("click EditPriceTag/submit_btn");
            run("wait 0.3");
        }

        protected RackObject firstShelf()
        {
            return rackManager.getRacks().OrderBy(r => r.transform.position.x).First();
        }

        protected OnlineNpc[] customers()
        {
            return UnityEngine.Object.FindObjectsOfType<OnlineNpc>();
        }

        /// <summary>Lets the game run until the condition holds, half a second at a time.</summary>
        protected void waitUntil(Func<bool> _condition, float _maxSeconds, string _what)
        {
            for (float t = 0f; t < _maxSeconds && !_condition(); t += 0.5f)
            {
                run("wait 0.5");
            }
            Assert.True(_condition(), _what);
        }

        protected static string texts(string _name)
        {
            GameObject go = GameObject.Find(_name);
            return string.Join(" | ", go.GetComponentsInChildren<TMP_Text>(true).Select(t => t.text));
        }
    }
}
