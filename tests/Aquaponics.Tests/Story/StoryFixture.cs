using System.Linq;
using Aquaponics.Tests.Game;
using Quantum.Seed.Modules.PlotTree;
using TMPro;
using UnityEngine;

namespace Aquaponics.Tests.Story
{
    /// <summary>A new game with the demo plot tree started (one frame after the gameplay start).</summary>
    public abstract class StoryFixture : GameFixture
    {
        protected PlotTreeSystem tree => PlotTreeSystem.getInstance();

        protected void startStory()
        {
            startNewGame();
        }

        /// <summary>Claims the completed key from the tablet's My Story panel (its CLAIM button); the tablet stays open.</summary>
        protected void claimFromTablet()
        {
            run("action UI/ToggleTablet");
            run("click claim_btn");
            run("wait 0.5");
        }

        /// <summary>The texts of the live objects under the named one.</summary>
        protected static string texts(string _name)
        {
            GameObject go = GameObject.Find(_name);
            return string.Join(" | ", go.GetComponentsInChildren<TMP_Text>(true).Select(t => t.text));
        }

        protected static bool shownText(string _text)
        {
            return Object.FindObjectsOfType<TMP_Text>().Any(t => t.text == _text);
        }
    }
}
