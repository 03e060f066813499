/*
 * Provides a debug canvas that drives the plot tree system by hand. F9 shows it, and buttons wired
 * in onAwake set variables, trigger actions, claim rewards, and print active, completed and
 * chapter listings into a text area. onStart hides the canvas, takes the PlotTreeSystem singleton
 * and forces the cursor visible. refreshSystem reloads the database and reinitialises that
 * singleton with a DebugPlotActionImplementer. Messages in infoTxt clear three seconds after being
 * shown, and while the canvas is shown it holds the OpenGlobalConfirmation player state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Aquaponics.InputSystem;
using Aquaponics.Player;
using QFSW.QC;
using Quantum.Core.Common;
using Quantum.Core.View;
using Quantum.Seed.Extensions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Quantum.Seed.Modules.PlotTree
{
    public class PlotTreeTester : CanvasView
    {
        /// <summary>
        /// Loaded, and handed to the system, only by refreshSystem.
        /// </summary>
        [SerializeField] private PlotTreeDatabase plotTreeDatabase;
        
        [Header("UI Test")] 
        [SerializeField] private TMP_InputField resultAreaInputTxt;
        [SerializeField] private TextMeshProUGUI infoTxt;
        [SerializeField] private Button refreshBtn;
        [SerializeField] private Button showAllActiveBtn;
        [SerializeField] private Button showAllChapterBtn;
        
        [Header("Variable")] 
        [SerializeField] private TMP_InputField variableNameTxt;
        [SerializeField] private TMP_InputField variableValueTxt;
        [SerializeField] private Button updateVariableBtn;
        
        [Header("Action")] 
        [SerializeField] private TMP_InputField actionToDoTxt;
        [SerializeField] private Button triggerActionBtn;
        
        [Header("Chapter")] 
        [SerializeField] private TMP_InputField chapterTxt;
        [SerializeField] private Button showChapterPrerequisites;
        
        [Header("Claim")] 
        [SerializeField] private TMP_InputField claimTxt;
        [SerializeField] private Button claimBtn;
        
        [Header("Auto")]
        [SerializeField] private Button autoCompleteBtn;
        [SerializeField] private Button autoClaimBtn;

        /// <summary>
        /// Set in onStart and again in refreshSystem; every display and action handler reads
        /// through it.
        /// </summary>
        private IPlotTreeSystem plotTreeSystem;
        
        protected override void onAwake()
        {
            base.onAwake();
            
            updateVariableBtn.OnClick(onClickUpdateVariable);
            triggerActionBtn.OnClick(onClickTriggerAction);
            showChapterPrerequisites.OnClick(onShowChapterPrerequisites);
            claimBtn.OnClick(onClickClaim);
            
            refreshBtn.OnClick(onClickRefreshSystem);
            showAllActiveBtn.OnClick(onClickShowAllActive);
            showAllChapterBtn.OnClick(onClickShowAllChapter);
            
            autoCompleteBtn.OnClick(onClickAutoComplete);
            autoClaimBtn.OnClick(onClickAutoClaim);


            // Starts with an empty info line, regardless of the text set in the scene.
            clearInfoText();
        }

        private void onClickClaim()
        {
            var key = claimTxt.text;
            claimKey(key);
        }

        /// <summary>
        /// The returned Task is not awaited, so this handler returns before loading finishes. The
        /// "..." marker appears only once the system has started.
        /// </summary>
        void onClickRefreshSystem()
        {
            refreshSystem();
        }
        
        void onClickShowAllActive()
        {
            printAllActivePlotTree();
        }
        
        void onClickShowAllChapter()
        {
            printAllChapterWithKeys();
        }
        
        
        protected override async void onStart()
        {
            base.onStart();

            // Assigns the base class's canvas field from the first child Canvas.
            canvas = GetComponentInChildren<Canvas>();
            
            hide();
            plotTreeSystem = PlotTreeSystem.getInstance();
            
            
            // For Debug only, Force Show Cursor
            var cursorManager = CursorLockSwitcher.getInstance();
            cursorManager.forceShowCursor(true);
        }

        private void Update()
        {
            // This key only shows the canvas; nothing in this class hides it on a key press.
            if (Input.GetKeyDown(KeyCode.F9))
            {
                show();
            }
        }

        /// <summary>
        /// Awaits the load so that init receives a loaded database. The debug action implementer is
        /// added before start runs.
        /// </summary>
        private async Task refreshSystem()
        {
            await plotTreeDatabase.load();
            plotTreeSystem = PlotTreeSystem.getInstance();
            plotTreeSystem.init(plotTreeDatabase);
            
            plotTreeSystem.addActionImplementer(new DebugPlotActionImplementer());
            
            plotTreeSystem.start();
            resultAreaInputTxt.text = "...";
        }

        private void printAllActivePlotTree()
        {
            resultAreaInputTxt.text = getActivePlots();
        }
        
        private string getAllActivePlotTree()
        {
            // Each key yields two lines, for example "[k1] Title | Desc" and then "    act | score
            // (3/5)". Here 3 is the current value of the key's completion variable and 5 is its
            // complete value.
            var activeKeys = plotTreeSystem.getActiveKeys();
            var result = "== Active Plot Tree\n";
            foreach (var key in activeKeys)
            {
                var title = plotTreeSystem.getTitle(key);
                var desc = plotTreeSystem.getDesc(key);
                var action = plotTreeSystem.getActionToDo(key);

                var completedVariable = plotTreeSystem.getCompleteVariable(key);
                var completedValue = plotTreeSystem.getCompleteValue(key);
                var currentVariable = plotTreeSystem.getVariable(completedVariable);
                
                result += $"[{key}] {title} | {desc}\n" +
                          $"    {action} | {completedVariable} ({currentVariable}/{completedValue})\n";
            }
            return result;
        }

        /// <summary>
        /// Despite its name, activeKeys here holds the result of getCompletedKeys, with one line
        /// printed per key.
        /// </summary>
        private string getAllCompletedPlotTree()
        {
            var activeKeys = plotTreeSystem.getCompletedKeys();
            var result = "== Completed Plot Tree\n";
            foreach (var key in activeKeys)
            {
                var title = plotTreeSystem.getTitle(key);
                var desc = plotTreeSystem.getDesc(key);
                result += $"[{key}] Title: {title} | Desc: {desc}";
                result += "\n";
            }
            return result;
        }

        private void printAllChapterWithKeys()
        {
            // Writes a header for each chapter followed by its keys, indented three spaces. With
            // no chapters, the text area is left empty.
            var chapters = plotTreeSystem.getChapters();
            var result = "";
            foreach (var chapter in chapters)
            {
                result += $"== Chapter: {chapter}\n";
                var keys = plotTreeSystem.getKeysInChapter(chapter);
                foreach (var key in keys)
                {
                    result += $"   key: {key}" + "\n";
                }
            }
            resultAreaInputTxt.text = result;
        }

        private void onClickUpdateVariable()
        {
            var variable = variableNameTxt.text;
            var value = variableValueTxt.text;
            // Only whole numbers parse. For example, "7" sets the variable and reports the value
            // read back, while "7.5" or "" reports "value error" and changes nothing. The listing
            // is reprinted either way.
            if(updatePlotTreeVariable(value, variable))
            {
                var newValue = plotTreeSystem.getVariable(variable);
                showInfoText($"update variable {variable} = {newValue}");
            }
            else
            {
                showInfoText($"value error");
            }
            printAllActivePlotTree();
        }
        
        /// <summary>
        /// Takes the value before the variable name, the reverse of the order setVariable uses.
        /// </summary>
        private bool updatePlotTreeVariable(string _value, string _variable)
        {
            if (int.TryParse(_value, out int numericValue))
            {
                plotTreeSystem.setVariable(_variable, numericValue);
                return true;
            }
            return false;
        }
        
        private void onClickTriggerAction()
        {
            var action = actionToDoTxt.text;
            triggerAction(action);
        }

        private void triggerAction(string _actionName)
        {
            // Reprints right after triggering, so the listing shows the state after the action.
            plotTreeSystem.triggerAction(_actionName);
            printAllActivePlotTree();
        }

        private string getActivePlots()
        {
            return (getAllActivePlotTree() + "\n") +
                   getAllCompletedPlotTree();
        }

        private void onShowChapterPrerequisites()
        { 
            var chapterName = chapterTxt.text;
            generateGroups(chapterName);
        }

        private void generateGroups(string _chapterName)
        {
            var results = "";
            var generateResult = generateKeysPerLevel(_chapterName);
            results += generateResult;
            
            resultAreaInputTxt.text = results;
        }

        
        /// <summary>
        /// Prints the keys grouped by level from getKeysPerLevel, passing "{EMPTY}" as its ignore
        /// filter, and lists under each key its successors from getNextKeys. For example, level 0
        /// holding A with next keys B and C gives "level = 0\nA\n  --&gt; B\n  --&gt; C\n\n". A key
        /// with no entry in the map prints alone.
        /// </summary>
        private string generateKeysPerLevel(string _chapterName)
        {
            string ignoreFilter = "{EMPTY}";
            List<List<string>> keysPerLevel = plotTreeSystem.getKeysPerLevel(_chapterName, ignoreFilter);

 
            Dictionary<string, List<string>> nextKeys = plotTreeSystem.getNextKeys();

            string result = "";
            for (int i = 0; i < keysPerLevel.Count; i++)
            {
                result += $"level = {i}";
                foreach (var key in keysPerLevel[i])
                {
                    result += $"\n{key}";
                    if (nextKeys.TryGetValue(key, out List<string> nextKeyList))
                    {
                        foreach (var nextKey in nextKeyList)
                        {
                            result += $"\n  --> {nextKey}";
                        }
                    }
                }
                result += "\n\n";
            }
            
            return result;
        }
        
        
        private void claimKey(string _key)
        {
            // The outcome arrives through the two callbacks; this method prints nothing itself.
            plotTreeSystem.claim(_key, onSuccessClaim, onFailedClaim);
        }

        private void onSuccessClaim(string _key)
        {
            var rewardInfo = plotTreeSystem.getRewardInfo(_key);
            showInfoText($"You have successfully claimed {rewardInfo} from {_key}!");
            
            // Reprints the listing 3 seconds after the message; nameof keeps the Invoke target
            // name in step with the method.
            Invoke(nameof(printAllActivePlotTree), 3);
        }

        private void onFailedClaim(string _key)
        {
            // Only Inactive, Active and Claimed produce a message; any other status leaves the
            // info line unchanged.
            var status = plotTreeSystem.getStatus(_key);
            if (status == EPlotStatus.Inactive)
            {
                showInfoText($"No active plot with key {_key}");
            }
            else if (status == EPlotStatus.Active)
            {
                showInfoText($"Plot {_key} is still active!");
            }
            else if (status == EPlotStatus.Claimed)
            {
                showInfoText($"Plot {_key} has already been claimed!");
            }
        }

        private void showInfoText(string _errorText)
        {
            infoTxt.text = _errorText;
            // Each call schedules its own clear, so a pending clear from an earlier call can wipe
            // a newer message before its full 3 seconds.
            Invoke(nameof(clearInfoText), 3);
        }

        private void clearInfoText()
        {
            infoTxt.text = "";
        }
        
        
        
        
        
        
        /// <summary>
        /// Completes the first active key by setting its completion variable straight to its
        /// complete value, then triggering its action, which also reprints the listing.
        /// </summary>
        private void onClickAutoComplete()
        {
            var activeKeys = plotTreeSystem.getActiveKeys();
            if (activeKeys.Count > 0)
            {
                var firstKey = activeKeys[0];
                var variable = plotTreeSystem.getCompleteVariable(firstKey);
                var completeValue = plotTreeSystem.getCompleteValue(firstKey);
                var action = plotTreeSystem.getActionToDo(firstKey);
                
                plotTreeSystem.setVariable(variable, completeValue);
                triggerAction(action);
            }
            else
            {
                showInfoText("No Active Plot Key");
            }
        }

        private void onClickAutoClaim()
        {
            // Claims the first completed key; success or failure is reported through the same
            // callbacks as a manual claim.
            var activeKeys = plotTreeSystem.getCompletedKeys();
            if (activeKeys.Count > 0)
            {
                var firstKey = activeKeys[0];
                claimKey(firstKey);
            }
            else
            {
                showInfoText("No Completed Plot Key");
            }
        }

        protected override void onShow()
        {
            base.onShow();

            // The state added here is removed in onHide, so this pair keeps it in step with
            // showing and hiding.
            PlayerStateManager.getInstance().addActiveState(EPlayerState.OpenGlobalConfirmation);
        }

        protected override void onHide()
        {
            base.onHide();
            PlayerStateManager.getInstance().removeActiveState(EPlayerState.OpenGlobalConfirmation);
        }
    }
}
