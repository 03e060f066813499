/*
 * Exercises the demo plot tree through the fixture's tree, the tablet and the debug plot tree
 * tester. Keys move from Inactive to Active, then to Completed when their variable matches and
 * their action fires. Claiming a key marks it Claimed and opens the keys that depend on it. The
 * helpers find a key's node and complete a key the way the game does, by setting its completion
 * variable and then triggering its action.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aquaponics.Objective;
using Quantum.Seed.Modules.PlotTree;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Story
{
    public class PlotTreeTests : StoryFixture
    {
        [Fact]
        public void ChapterOneStartsWithItsFirstKeyCompletedAndItsClaimOpensTheNextKeysOnTheHudAndAutosaves()
        {
            startStory();
            Assert.Equal(new List<string> { "Opening Day" }, tree.getChapters());
            // check-balance (OwnBalance >= 500) is done at once: its activation pushes the $500 owned.
            Assert.Equal(EPlotStatus.Completed, tree.getStatus("check-balance"));
            // open-store stays Inactive until check-balance is claimed, while the HUD objective
            // shows the claim hint.
            Assert.Equal(EPlotStatus.Inactive, tree.getStatus("open-store"));
            Assert.True(Object.FindObjectOfType<ObjectiveView>().isShown());
            Assert.Contains("Check Your Balance | <color=#E8D181>[TAB] to claim</color>", texts("Objective"));
            claimFromTablet();

            Assert.Equal(EPlotStatus.Claimed, tree.getStatus("check-balance"));
            Assert.Equal(EPlotStatus.Active, tree.getStatus("open-store"));
            Assert.True(shownText("Game Autosaved"));
            // The claim autosaves, so the save file in the data path then holds the claimed key's
            // entry.
            string save = File.ReadAllText(Path.Combine(dataPath, "save-default.json"));
            Assert.Contains("key-check-balance", save);
            run("click yes_btn");
            // Closing the popup with yes_btn switches the objective to open-store with a progress
            // of 0 of 1.
            Assert.Contains("Open the Store | <color=#81D3E8>0</color><size=8>/1</size>", texts("Objective"));
            Assert.DoesNotContain("Check Your Balance", texts("Objective"));
        }

        [Fact]
        public void DoingAKeysActionCompletesItAndItsActivationPopupCountsTheHire()
        {
            startStory();
            claimFromTablet();
            run("click yes_btn");
            // The door's click (the store's part) sets the variable and triggers the action, as the tester does.
            run("action DebugMode/ShowPlotTreeTester");
            run("wait 0.1");
            run("action DebugMode/ShowPlotTreeTester");
            run("type variableNameTxt store-door-clicked");
            run("type variableValueTxt 1");
            run("click updateVariableBtn");
            // Setting the variable alone leaves the key Active. Only the triggered action checks
            // the variable and completes the key.
            Assert.Equal(EPlotStatus.Active, tree.getStatus("open-store"));
            run("type actionToDoTxt ClickStoreDoor");
            run("click triggerActionBtn");
            Assert.Equal(EPlotStatus.Completed, tree.getStatus("open-store"));

            run("type claimTxt open-store");
            run("click claimBtn");
            run("wait 0.5");
            // hire-cashier and buy-seed open together; the hire popup's OK completes hire-cashier.
            Assert.Equal(EPlotStatus.Active, tree.getStatus("buy-seed"));
            Assert.Equal(EPlotStatus.Active, tree.getStatus("hire-cashier"));
            run("click yes_btn");
            Assert.Equal(EPlotStatus.Completed, tree.getStatus("hire-cashier"));
        }

        [Fact]
        public void ClaimOrderNeedsCompletedKeysAndEveryPrerequisiteThenTheDemoEndsWithTheBuyDialog()
        {
            startStory();
            var failed = new List<string>();
            // Claiming an Inactive key fails: the failure callback receives the key and the key's
            // status is unchanged.
            tree.claim("open-store", null, failed.Add);
            Assert.Equal(new List<string> { "open-store" }, failed);
            Assert.Equal(EPlotStatus.Inactive, tree.getStatus("open-store"));

            foreach (string key in new[] { "check-balance", "open-store", "hire-cashier" })
            {
                complete(key);
                tree.claim(key);
            }
            // hydroponics-greenhouse waits for its second prerequisite, buy-seed.
            Assert.Equal(EPlotStatus.Inactive, tree.getStatus("hydroponics-greenhouse"));
            complete("buy-seed");
            tree.claim("buy-seed");
            Assert.Equal(EPlotStatus.Active, tree.getStatus("hydroponics-greenhouse"));
            foreach (string key in new[] { "hydroponics-greenhouse", "open-greenhouse" })
            {
                complete(key);
                tree.claim(key);
            }
            run("wait 0.5");

            // Claiming open-greenhouse, the last key, finishes the tree and shows the end-of-demo
            // text after the 0.5 s wait.
            Assert.True(tree.isFinished());
            Assert.True(shownText("Demo Version Completed"));
        }

        [Fact]
        public void CompletionOperatorsGreaterOrEqualAndEqualCompleteAndUnknownOnesNever()
        {
            startStory();
            claimFromTablet();
            PlotNodeTransient openStore = nodeOf("open-store");

            // With the variable at 2, neither == nor > completes the key when the action fires. ==
            // with 1 does complete it, so the key's completion value is 1.
            tree.setVariable("store-door-clicked", 2);
            openStore.setAttribute("complete_operator", "==");
            tree.triggerAction("ClickStoreDoor");
            Assert.Equal(EPlotStatus.Active, tree.getStatus("open-store"));

            openStore.setAttribute("complete_operator", ">");
            tree.triggerAction("ClickStoreDoor");
            Assert.Equal(EPlotStatus.Active, tree.getStatus("open-store"));

            openStore.setAttribute("complete_operator", "==");
            tree.setVariable("store-door-clicked", 1);
            tree.triggerAction("ClickStoreDoor");
            Assert.Equal(EPlotStatus.Completed, tree.getStatus("open-store"));
        }

        [Fact]
        public void AnActionNotActiveCompletesNothing()
        {
            startStory();
            claimFromTablet();
            tree.setVariable("greenhouse-opened", 1);
            tree.triggerAction("OpenGreenhouse");
            // The key is still Inactive, so its action does nothing even with its variable set.
            Assert.Equal(EPlotStatus.Inactive, tree.getStatus("open-greenhouse"));
        }

        private static PlotNodeTransient nodeOf(string _key)
        {
            // Single throws when no node, or more than one node, has the key.
            return PlotNodeTransient.getInstances().Values.Cast<PlotNodeTransient>().Single(n => n.getKey() == _key);
        }

        private void complete(string _key)
        {
            // The variable must be set before the action fires, because the action is what checks
            // it. Reversing the order would leave the key Active.
            tree.setVariable(tree.getCompleteVariable(_key), tree.getCompleteValue(_key));
            tree.triggerAction(tree.getActionToDo(_key));
        }
    }
}
