/*
 * Runs a chapter-based plot tree in which each key moves from Inactive to Active to Completed to
 * Claimed, with statuses, variables and a finished flag stored as attributes in PlotTreeTransient.
 * init stores the database and builds a successor graph from each chapter's first keys; start then
 * loads or creates the saved state and activates keys, so data stays null until start runs.
 * triggerAction checks active keys whose action matches against their completion variable, and
 * claim turns a Completed key into Claimed and moves on to successor keys or the next chapter.
 * Each transition is passed on to the registered subscribers, and start and claim actions go to
 * the action implementers.
 */
using QuantumModules.BatchLoads;
using System;
using System.Collections.Generic;
using UnityEngine;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.ServerRequest.EventTracker;
using Quantum.Core.Common;
using Quantum.Core.Data.Transient;
using Newtonsoft.Json.Linq;
using Quantum.Core;

namespace Quantum.Seed.Modules.PlotTree
{
    /// <summary>
    /// Single shared instance, so every caller sees the same registrations, graph and loaded state.
    /// </summary>
    public class PlotTreeSystem : Singleton<PlotTreeSystem>, IPlotTreeSystem
    {
        /// <summary>
        /// Duplicates are allowed here, so an implementer added twice runs each start and complete
        /// action twice.
        /// </summary>
        private List<IPlotActionImplementer> plotActionImplementers = new();
        /// <summary>
        /// Kept free of duplicates by addSubscriber, and emptied only by init.
        /// </summary>
        private List<IPlotTreeSubscriber> subscribers = new();
        /// <summary>
        /// Maps each key to the keys directly after it, built from the database links reachable
        /// from chapter first keys. getNextKeys hands out this same dictionary.
        /// </summary>
        private readonly Dictionary<string, List<string>> plotGraphs = new();

        private PlotTreeDatabase plotTreeDatabase;
        private IPlotTreeTransient data;

        /// <summary>
        /// Clears both registration lists, so subscribers and implementers added before init are
        /// dropped. It must run before start, which uses the graph and database.
        /// </summary>
        public void init(PlotTreeDatabase _plotTreeDatabase)
        {
            plotTreeDatabase = _plotTreeDatabase;
            plotActionImplementers.Clear();
            subscribers.Clear();
            generatePlotGraphs();
        }

        /// <summary>
        /// Resumes saved progress. Active keys only need their actions registered again, because
        /// the active-action set lives in a field and not in attributes. With no Active keys but
        /// some Completed ones, nothing is done until the player claims. With neither, the tree is
        /// either finished or resumes at the first chapter that still has unclaimed keys.
        /// </summary>
        private void loadPlotTree()
        {
            List<string> activeKeys = getActiveKeys();
            if (activeKeys.Count > 0)
            {
                foreach (string keyID in activeKeys)
                {
                    enableActionToDo(keyID);
                }
            }
            else if (getCompletedKeys().Count == 0)
            {
                checkIsPlotTreeFinished();
                if (!isFinished())
                {
                    tryActivateFirstUnfinishedChapter();
                }
            }
        }

        /// <summary>
        /// Scans chapters in database order and stops at the first one with any unclaimed key. Only
        /// its first keys that are still Inactive are activated, so Active, Completed or Claimed
        /// first keys are left alone.
        /// </summary>
        private void tryActivateFirstUnfinishedChapter()
        {
            List<string> chapters = plotTreeDatabase.getChapters();
            foreach (string chapterName in chapters)
            {
                if (!isChapterFinished(chapterName))
                {
                    List<string> firstKeys = getFirstKeysInChapter(chapterName);
                    foreach (string firstKey in firstKeys)
                    {
                        if (data.getStatus(firstKey) == EPlotStatus.Inactive)
                        {
                            activateKey(firstKey);
                        }
                    }
                    // Returns even when no key was activated, so later unfinished chapters are
                    // never looked at here.
                    return;
                }
            }
        }

        public void addSubscriber(IPlotTreeSubscriber _plotTreeSubscriber)
        {
            if (!subscribers.Contains(_plotTreeSubscriber))
            {
                subscribers.Add(_plotTreeSubscriber);
            }
        }

        /// <summary>
        /// No duplicate check, unlike addSubscriber; removal drops only one occurrence.
        /// </summary>
        public void addActionImplementer(IPlotActionImplementer _plotActionImplementer)
        {
            plotActionImplementers.Add(_plotActionImplementer);
        }

        public bool removeActionImplementer(IPlotActionImplementer _plotActionImplementer)
        {
            return plotActionImplementers.Remove(_plotActionImplementer);
        }

        /// <summary>
        /// Rebuilds the graph from scratch starting at every chapter's first keys. Keys that cannot
        /// be reached through next-plot links from a first key get no entry.
        /// </summary>
        private void generatePlotGraphs()
        {
            plotGraphs.Clear();

            var chapters = plotTreeDatabase.getChapters();
            var batch = new BasicBatchLoad(1);
            batch.load(chapters.Count, (_i) =>
            {
                List<string> firstKeysInChapter = getFirstKeysInChapter(chapters[_i]);
                foreach (string firstKey in firstKeysInChapter)
                {
                    generateGraphFromKey(firstKey);
                }
            });
        }

        /// <summary>
        /// Depth-first walk. Every key reached gets an entry, even a key with no successors, and
        /// each successor is appended once. Visited keys are not skipped, so a shared descendant is
        /// walked again from each parent, and the next-plot links must form no cycle.
        /// </summary>
        private void generateGraphFromKey(string _key)
        {
            if (!plotGraphs.ContainsKey(_key))
            {
                plotGraphs.Add(_key, new List<string>());
            }

            List<string> nextPlots = plotTreeDatabase.getNextPlotsKey(_key);
            // Leaf keys keep their empty list, so tryGenerateNextActivePlots finds them and
            // reports that nothing was activated.
            if (nextPlots.Count == 0)
            {
                return;
            }

            var batch = new BasicBatchLoad(5);
            batch.load(nextPlots.Count, (i) =>
            {
                if (!plotGraphs[_key].Contains(nextPlots[i]))
                {
                    plotGraphs[_key].Add(nextPlots[i]);
                }
                generateGraphFromKey(nextPlots[i]);
            });
        }

        /// <summary>
        /// With saved state, it resumes through loadPlotTree; otherwise it creates fresh state and
        /// activates the first chapter's first keys. Steam setup and the replay of stats run in
        /// both cases, after data is set.
        /// </summary>
        public void start()
        {
            if (PlotTreeTransient.isNotEmpty())
            {
                data = PlotTreeTransient.first(null);
                loadPlotTree();
            }
            else
            {
                data = PlotTreeTransient.make(null);
                startFirstKeys();
            }

            initSteamStatsAndAchievements();
            checkAchievementOnLoadGame();
        }

        /// <summary>
        /// Pushes the stat for every Claimed key again on each start, so the stat values follow the
        /// saved progress.
        /// </summary>
        private void checkAchievementOnLoadGame()
        {
            List<string> keys = getClaimedKeys();
            foreach (string key in keys)
            {
                updateStats(key);
            }
        }

        /// <summary>
        /// Uses only the first chapter in database order. An empty chapter list activates nothing.
        /// </summary>
        private void startFirstKeys()
        {
            List<string> chapterNames = getChapters();
            if (chapterNames.Count > 0)
            {
                List<string> firstKeys = getFirstKeysInChapter(chapterNames[0]);
                foreach (string key in firstKeys)
                {
                    activateKey(key);
                }
            }
        }

        public List<string> getChapters()
        {
            return plotTreeDatabase.getChapters();
        }

        public List<string> getActiveKeys()
        {
            return data.getActiveKeys();
        }

        public List<string> getCompletedKeys()
        {
            return data.getCompletedKeys();
        }

        private List<string> getClaimedKeys()
        {
            return data.getClaimedKeys();
        }

        /// <summary>
        /// The status is written first so that the completion check in enableActionToDo finds this
        /// key among the active keys. A key whose variable already meets its goal, for example a
        /// goal of "&gt;= 5" with the variable at 7, becomes Completed within this call.
        /// </summary>
        private void activateKey(string _key)
        {
            data.setKeyStatus(_key, (int)EPlotStatus.Active);
            runStartSystemAction(_key);
            publishOnKeyActivated(_key);
            enableActionToDo(_key);
        }

        /// <summary>
        /// Registers the key's action name and at once checks every active key sharing that action,
        /// so keys already satisfied complete without waiting for triggerAction.
        /// </summary>
        private void enableActionToDo(string _key)
        {
            var actionToDo = plotTreeDatabase.getActionToDo(_key);
            data.addActiveAction(actionToDo);
            trySetAnyCompletedByAction(actionToDo);
        }

        /// <summary>
        /// Fires after the start action has run and before the key's action is registered.
        /// </summary>
        private void publishOnKeyActivated(string _key)
        {
            foreach (var subscriber in subscribers)
            {
                subscriber.onPlotKeyActivated(_key);
            }
        }

        /// <summary>
        /// The same action string goes to every implementer, and each one decides whether it
        /// handles that name.
        /// </summary>
        private void runStartSystemAction(string _key)
        {
            string action = plotTreeDatabase.getOnStartSystemAction(_key);
            foreach (var plotActionImplementer in plotActionImplementers)
            {
                runAction(plotActionImplementer, action);
            }
        }

        /// <summary>
        /// Splits on ':' into a name and parameters, for example "give:sword:3" gives the name
        /// "give" and the parameters ["sword","3"]. An empty string or "-" means no action, and
        /// implementers are not called.
        /// </summary>
        private void runAction(IPlotActionImplementer _plotActionImplementer, string _action)
        {
            if (string.IsNullOrEmpty(_action) || _action == "-") return;

            string[] dataSplit = _action.Split(':');
            string actionName = dataSplit[0];

            var actionParams = new List<string>();
            for (int j = 1; j < dataSplit.Length; j++)
            {
                actionParams.Add(dataSplit[j]);
            }

            _plotActionImplementer.runAction(actionName, actionParams);
        }

        public List<string> getKeysInChapter(string _chapterName)
        {
            return plotTreeDatabase.getKeysInChapter(_chapterName);
        }

        /// <summary>
        /// Builds the suffix that makes a variable unique per parameter set. Null gives no suffix,
        /// and ["wolf","forest"] gives ":wolf:forest", so "kill" becomes "kill:wolf:forest". An
        /// empty list gives "kill:", which is a different variable from "kill".
        /// </summary>
        private static string getCombineParams(List<string> _params)
        {
            if (_params == null) return "";

            return ":" + string.Join(":", _params);
        }

        /// <summary>
        /// Subscribers receive the value read back from storage under the combined name, not the
        /// raw argument.
        /// </summary>
        public void setVariable(string _variable, int _value, List<string> _params = null)
        {
            string uniqueVariableName = _variable + getCombineParams(_params);

            data.setVariable(uniqueVariableName, _value);
            publishOnVariableUpdated(uniqueVariableName, data.getVariable(uniqueVariableName));
        }

        /// <summary>
        /// A missing variable counts as 0 before the addition. Changing a variable does not check
        /// completion; that happens only in triggerAction or when an action is registered.
        /// </summary>
        public void increaseVariable(string _variable, int _value, List<string> _params = null)
        {
            string uniqueVariableName = _variable + getCombineParams(_params);

            data.increaseVariable(uniqueVariableName, _value);
            publishOnVariableUpdated(uniqueVariableName, data.getVariable(uniqueVariableName));
        }

        /// <summary>
        /// Must be given the same parameters used when writing, or it reads another variable, which
        /// defaults to 0.
        /// </summary>
        public int getVariable(string _variable, List<string> _params = null)
        {
            return data.getVariable(_variable + getCombineParams(_params));
        }

        private void publishOnVariableUpdated(string _variable, int _value)
        {
            foreach (var subscriber in subscribers)
            {
                subscriber.onPlotVariableUpdated(_variable, _value);
            }
        }

        /// <summary>
        /// Does nothing when a version object exists and reports a demo build. Otherwise it sets
        /// the key's stat to its configured completion value.
        /// </summary>
        private void updateStats(string _key)
        {
            if (Facades.Seed.Version && Facades.Seed.Version.isDemoVersion())
            {
                return;
            }

            string stats = plotTreeDatabase.getStatsID(_key);
            int achievementCompleteValue = plotTreeDatabase.getAchievementCompleteValue(_key);
            Facades.Seed.Steam.setStat(stats, achievementCompleteValue);
        }

        /// <summary>
        /// Ignored unless the action is in the active set. When at least one key completes, the set
        /// is rebuilt from the keys still Active, so actions whose keys have all completed stop
        /// matching.
        /// </summary>
        public void triggerAction(string _actionName)
        {
            if (data.isActionActive(_actionName) && trySetAnyCompletedByAction(_actionName))
            {
                refreshActiveActions();
            }
        }

        /// <summary>
        /// The static stats and achievements classes get this instance before the facade loads
        /// them.
        /// </summary>
        private void initSteamStatsAndAchievements()
        {
            PlotTreeSteamStats.setPlotTreeSystem(this);
            PlotTreeSteamAchievements.setPlotTreeSystem(this);

            Facades.Seed.Steam.load<PlotTreeSteamAchievements, PlotTreeSteamStats>();
        }

        public List<IPlotNodeTransient> getAchievementPlots()
        {
            return plotTreeDatabase.getAchievementPlots();
        }

        /// <summary>
        /// Only Completed keys can be claimed; any other status calls the failure callback and
        /// changes nothing. The status is set to Claimed first, so the chapter and finished checks
        /// below count this key.
        /// </summary>
        public void claim(string _key, Action<string> _onSuccessClaim = null, Action<string> _onFailedClaim = null)
        {
            if (getCompletedKeys().Contains(_key))
            {
                data.setKeyStatus(_key, (int)EPlotStatus.Claimed);
                tryResetCompleteVariable(_key);
                runCompleteSystemAction(_key);
                updateStats(_key);
                publishOnKeyClaimed(_key);
                _onSuccessClaim?.Invoke(_key);

                // Progress follows from this: a finished chapter ends the tree if it is last or
                // opens the next chapter, and otherwise successor keys are tried.
                string chapter = plotTreeDatabase.getChapter(_key);
                if (isChapterFinished(chapter))
                {
                    if (isLastChapter(chapter))
                    {
                        checkIsPlotTreeFinished();
                        return;
                    }
                    else
                    {
                        activateNextChapter(chapter);
                    }
                }
                else if (!tryGenerateNextActivePlots(_key))
                {
                    checkIsPlotTreeFinished();
                }
            }
            else
            {
                _onFailedClaim?.Invoke(_key);
            }
        }

        /// <summary>
        /// An empty chapter list counts as last, so claim then only recomputes the finished flag.
        /// </summary>
        private bool isLastChapter(string _chapter)
        {
            List<string> chapters = plotTreeDatabase.getChapters();
            return chapters.Count == 0 || chapters[chapters.Count - 1] == _chapter;
        }

        /// <summary>
        /// getIdChapter is 1-based, so incrementing and then subtracting one gives the zero-based
        /// index of the following chapter. For example, the second chapter gives id 2, then 3, then
        /// chapterNames[2]. All variables are reset to 0 before the new first keys are activated,
        /// so they start from zero.
        /// </summary>
        private void activateNextChapter(string _currentChapter)
        {
            int currentIdChapter = getIdChapter(_currentChapter);
            List<string> chapterNames = plotTreeDatabase.getChapters();
            clearVariables();

            currentIdChapter++;
            string newChapter = chapterNames[currentIdChapter - 1];

            List<string> firstKeys = getFirstKeysInChapter(newChapter);
            foreach (string firstKey in firstKeys)
            {
                activateKey(firstKey);
            }
        }

        private void clearVariables()
        {
            data.clearVariables();
        }

        /// <summary>
        /// Stops at the first chapter with an unclaimed key and stores false. A chapter with no
        /// keys counts as finished. The completion event fires each time this runs with everything
        /// claimed, not only the first time.
        /// </summary>
        private void checkIsPlotTreeFinished()
        {
            List<string> chapters = getChapters();
            foreach (string chapter in chapters)
            {
                if (!isChapterFinished(chapter))
                {
                    data.setFinished(false);
                    return;
                }
            }

            data.setFinished(true);
            publishOnPlotTreeCompleted();
        }

        private void publishOnPlotTreeCompleted()
        {
            foreach (var subscriber in subscribers)
            {
                subscriber.onPlotTreeCompleted();
            }
        }

        /// <summary>
        /// The tracker event is sent before subscribers are told.
        /// </summary>
        private void publishOnKeyClaimed(string _key)
        {
            sendTrackerPlotTreeClaimed(_key);
            foreach (var subscriber in subscribers)
            {
                subscriber.onPlotKeyClaimed(_key);
            }
        }

        /// <summary>
        /// Sends the key's id and name with its 1-based chapter number, which is -1 when the
        /// chapter is not in the list.
        /// </summary>
        private void sendTrackerPlotTreeClaimed(string _plotKey)
        {
            int idPlot = plotTreeDatabase.getId(_plotKey);
            string chapter = plotTreeDatabase.getChapter(_plotKey);
            int chapterNumber = getIdChapter(chapter);

            var eventParameters = JObject.FromObject(new
            {
                id_plot = idPlot,
                plot_name = _plotKey,
                id_chapter = chapterNumber,
                chapter_name = chapter
            });

            Facades.Seed.Tracker.track(EPlotTreeEventTracker.PLOT_TREE_CLAIMED, eventParameters);
        }

        private void runCompleteSystemAction(string _key)
        {
            string action = plotTreeDatabase.getOnCompleteSystemAction(_key);
            foreach (var plotActionImplementer in plotActionImplementers)
            {
                runAction(plotActionImplementer, action);
            }
        }

        /// <summary>
        /// Removes the claimed key's completion variable unless an Active key uses the same
        /// variable. Completed keys that share it are not checked.
        /// </summary>
        private void tryResetCompleteVariable(string _key)
        {
            string completedVariable = plotTreeDatabase.getCompleteVariable(_key);
            if (isVariableUsedByActiveKeys(completedVariable))
            {
                return;
            }

            data.removeVariable(completedVariable);
        }

        private bool isVariableUsedByActiveKeys(string _completedVariable)
        {
            List<string> allActives = getActiveKeys();
            foreach (string key in allActives)
            {
                if (plotTreeDatabase.getCompleteVariable(key) == _completedVariable)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Activates each successor that is still Inactive and whose prerequisites are met, and
        /// reports whether any was activated. A key with no graph entry returns false.
        /// </summary>
        private bool tryGenerateNextActivePlots(string _key)
        {
            bool activatedAnyKey = false;
            if (plotGraphs.TryGetValue(_key, out List<string> nextKeys))
            {
                foreach (string nextKey in nextKeys)
                {
                    var plotStatus = data.getStatus(nextKey);
                    if (plotStatus == EPlotStatus.Inactive && isCanActivate(nextKey))
                    {
                        activateKey(nextKey);
                        activatedAnyKey = true;
                    }
                }
            }

            return activatedAnyKey;
        }

        /// <summary>
        /// Every prerequisite must be Claimed. A prerequisite in another chapter also needs its
        /// whole chapter Claimed, and a key with no prerequisites can always be activated.
        /// </summary>
        private bool isCanActivate(string _key)
        {
            List<string> prerequisites = getPrerequisites(_key);

            foreach (string prerequisite in prerequisites)
            {
                EPlotStatus plotStatus = data.getStatus(prerequisite);
                if (plotStatus != EPlotStatus.Claimed)
                {
                    return false;
                }

                if (!isInSameChapter(_key, prerequisite))
                {
                    string chapter = plotTreeDatabase.getChapter(prerequisite);
                    if (!isChapterFinished(chapter))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private bool isInSameChapter(string _keyA, string _keyB)
        {
            string chapterA = plotTreeDatabase.getChapter(_keyA);
            string chapterB = plotTreeDatabase.getChapter(_keyB);

            return chapterA == chapterB;
        }

        /// <summary>
        /// True only when every key in the chapter is Claimed, so an empty chapter counts as
        /// finished.
        /// </summary>
        private bool isChapterFinished(string _chapter)
        {
            List<string> keys = getKeysInChapter(_chapter);
            foreach (string key in keys)
            {
                if (data.getStatus(key) != EPlotStatus.Claimed)
                {
                    return false;
                }
            }

            return true;
        }

        public string getTitle(string _key)
        {
            return plotTreeDatabase.getTitle(_key);
        }

        public string getDesc(string _key)
        {
            return plotTreeDatabase.getDescription(_key);
        }

        public string getActionToDo(string _key)
        {
            return plotTreeDatabase.getActionToDo(_key);
        }

        public string getCompleteVariable(string _key)
        {
            return plotTreeDatabase.getCompleteVariable(_key);
        }

        public int getCompleteValue(string _key)
        {
            return plotTreeDatabase.getCompleteValue(_key);
        }

        public List<string> getPrerequisites(string _key)
        {
            return plotTreeDatabase.getPrerequisites(_key);
        }

        /// <summary>
        /// The key's chapter must have an Active or Completed key; chapters that are fully claimed
        /// or untouched do not count.
        /// </summary>
        public bool isInActiveChapter(string _key)
        {
            string chapter = plotTreeDatabase.getChapter(_key);
            return getActiveChapters().Contains(chapter);
        }

        /// <summary>
        /// Lays out a chapter in levels for display, as a breadth-first walk in which a key is
        /// placed only when all its prerequisites in the chapter are placed and its depth is at
        /// most the current level. A key that is not ready goes back in the queue and, unless
        /// _emptyReplace is "", leaves a placeholder.
        /// </summary>
        public List<List<string>> getKeysPerLevel(string _chapterName, string _emptyReplace)
        {
            List<string> mainKeys = getKeysInChapter(_chapterName);
            Dictionary<string, List<string>> prereqsMap = getPrerequisitesPerKeyInChapter(_chapterName);

            var unvisitedKeys = new List<string>(mainKeys);
            List<string> firstKeys = getFirstKeysInChapter(_chapterName);

            Dictionary<string, int> keyDepth = new Dictionary<string, int>();

            foreach (var firstKey in firstKeys)
            {
                keyDepth[firstKey] = 0;
            }

            var queue = new Queue<string>(firstKeys);
            int level = 0;
            var result = new List<List<string>>();

            // Example with A (no prerequisites), B (needs A) and C (needs A and B), using "x" as
            // placeholder: level 0 gives [A] and queues B and C at depth 1. Level 1 places B and
            // queues C again at depth 2. The earlier C has depth 2, which is greater than 1, so it
            // is requeued and leaves "x". Level 2 places C and skips its duplicates, giving
            // [[A],[B,"x"],[C]].
            while (queue.Count > 0)
            {
                result.Add(new List<string>());

                int size = queue.Count;

                for (int j = 0; j < size; j++)
                {
                    string key = queue.Dequeue();
                    // Keys queued more than once are skipped here after their first placement.
                    if (unvisitedKeys.Contains(key))
                    {
                        if (keyDepth[key] <= level && !isAnyPrerequisitesUnvisited(key, unvisitedKeys))
                        {
                            unvisitedKeys.Remove(key);
                            result[level].Add(key);
                            foreach (var unFullKey in unvisitedKeys)
                            {
                                if (prereqsMap[unFullKey].Contains(key))
                                {
                                    // Depth is set from the most recently placed prerequisite, so
                                    // a key waits for a level past that prerequisite.
                                    keyDepth[unFullKey] = keyDepth[key] + 1;
                                    queue.Enqueue(unFullKey);
                                }
                            }
                        }
                        else
                        {
                            queue.Enqueue(key);

                            if (_emptyReplace != "")
                            {
                                result[level].Add(_emptyReplace);
                            }
                        }
                    }
                }

                level++;
            }

            return result;
        }

        /// <summary>
        /// Returns the live graph, so changes by callers affect how this system activates successor
        /// keys.
        /// </summary>
        public Dictionary<string, List<string>> getNextKeys()
        {
            return plotGraphs;
        }

        public EPlotStatus getStatus(string _key)
        {
            return data.getStatus(_key);
        }

        public string getRewardInfo(string _key)
        {
            return plotTreeDatabase.getRewardInfo(_key);
        }

        /// <summary>
        /// Only keys still unvisited in the chapter count, so prerequisites from other chapters
        /// never block the layout.
        /// </summary>
        private bool isAnyPrerequisitesUnvisited(string _key, List<string> _unvisitedKeys)
        {
            List<string> prerequisites = getPrerequisites(_key);
            foreach (string prereq in prerequisites)
            {
                if (_unvisitedKeys.Contains(prereq))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A key listed twice in a chapter makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, List<string>> getPrerequisitesPerKeyInChapter(string _chapterName)
        {
            List<string> keys = getKeysInChapter(_chapterName);
            Dictionary<string, List<string>> requirementMap = new Dictionary<string, List<string>>();

            foreach (var key in keys)
            {
                List<string> prerequisite = getPrerequisites(key);
                requirementMap.Add(key, prerequisite);
            }

            return requirementMap;
        }

        /// <summary>
        /// A first key has no prerequisites, or only prerequisites in other chapters. For example,
        /// a key needing only a key from an earlier chapter is first in its own chapter.
        /// </summary>
        private List<string> getFirstKeysInChapter(string _chapter)
        {
            List<string> keys = getKeysInChapter(_chapter);
            Dictionary<string, List<string>> prereqsMap = getPrerequisitesPerKeyInChapter(_chapter);

            var firstKeys = new List<string>();

            foreach (var key in keys)
            {
                List<string> prereqs = prereqsMap[key];
                if (prereqs.Count == 0)
                {
                    firstKeys.Add(key);
                    continue;
                }

                bool isFound = false;
                foreach (var prereq in prereqs)
                {
                    if (keys.Contains(prereq))
                    {
                        isFound = true;
                        break;
                    }
                }

                if (!isFound)
                {
                    firstKeys.Add(key);
                }
            }

            return firstKeys;
        }

        /// <summary>
        /// Rebuilds the action set from the current Active keys, so keys that were just completed
        /// drop out. Each rebuild re-checks completion for every action.
        /// </summary>
        private void refreshActiveActions()
        {
            data.clearActiveActions();
            List<string> activeKeys = data.getActiveKeys();
            foreach (var activeKey in activeKeys)
            {
                enableActionToDo(activeKey);
            }
        }

        /// <summary>
        /// For each Active key with this action, its variable is compared with its goal. For
        /// example, with "wood" at 12 and a goal of "&gt;= 10", the key becomes Completed. The
        /// result is true if any key completed.
        /// </summary>
        private bool trySetAnyCompletedByAction(string _actionName)
        {
            List<string> activeKeys = data.getActiveKeys();
            bool anyKeyCompleted = false;
            foreach (var key in activeKeys)
            {
                if (plotTreeDatabase.getActionToDo(key) != _actionName)
                {
                    continue;
                }

                string variable = plotTreeDatabase.getCompleteVariable(key);
                string compareOperator = plotTreeDatabase.getCompleteOperator(key);
                int completeValue = plotTreeDatabase.getCompleteValue(key);

                int currentValue = data.getVariable(variable);
                if (isCompleted(currentValue, compareOperator, completeValue))
                {
                    setCompleteKey(key);
                    anyKeyCompleted = true;
                }
            }

            return anyKeyCompleted;
        }

        /// <summary>
        /// Only the status changes here; the action stays registered until the set is rebuilt.
        /// </summary>
        private void setCompleteKey(string _key)
        {
            data.setKeyStatus(_key, (int)EPlotStatus.Completed);
            publishOnKeyCompleted(_key);
        }

        private void publishOnKeyCompleted(string _key)
        {
            foreach (var subscriber in subscribers)
            {
                subscriber.onPlotKeyCompleted(_key);
            }
        }

        /// <summary>
        /// Only "&gt;=" and "==" are recognised, and any other operator never completes.
        /// </summary>
        private bool isCompleted(int _currentValue, string _completeOperator, int _completeValue)
        {
            return _completeOperator switch
            {
                ">=" => _currentValue >= _completeValue,
                "==" => _currentValue == _completeValue,
                _ => false
            };
        }

        /// <summary>
        /// Skips prerequisite and status checks, so even a Claimed key goes back to Active.
        /// </summary>
        public void forceActivateKey(string _key)
        {
            activateKey(_key);
        }

        /// <summary>
        /// Lists chapters with at least one Active key, then those with Completed keys, each once;
        /// the order follows the key lists and not the database.
        /// </summary>
        public List<string> getActiveChapters()
        {
            List<string> activeKeys = getActiveKeys();
            List<string> completedKeys = getCompletedKeys();
            List<string> activeChapters = new List<string>();

            foreach (string activeKey in activeKeys)
            {
                string chapter = plotTreeDatabase.getChapter(activeKey);
                if (!activeChapters.Contains(chapter))
                {
                    activeChapters.Add(chapter);
                }
            }

            foreach (string completedKey in completedKeys)
            {
                string chapter = plotTreeDatabase.getChapter(completedKey);
                if (!activeChapters.Contains(chapter))
                {
                    activeChapters.Add(chapter);
                }
            }

            return activeChapters;
        }

        /// <summary>
        /// 1-based position in the database chapter list, or -1 when absent.
        /// </summary>
        public int getIdChapter(string _chapter)
        {
            int idChapter = getChapters().IndexOf(_chapter);
            if (idChapter != -1)
            {
                return idChapter + 1;
            }

            return -1;
        }

        public bool isFinished()
        {
            return data.isFinished();
        }

        /// <summary>
        /// Takes the last chapter of getActiveChapters, or the last database chapter when no key is
        /// Active or Completed.
        /// </summary>
        public string getLatestChapterName()
        {
            List<string> activeChapters = getActiveChapters();
            string latestChapter = "";
            if (activeChapters.Count > 0)
            {
                latestChapter = activeChapters[activeChapters.Count - 1];
            }
            else
            {
                List<string> chapters = getChapters();
                latestChapter = chapters[chapters.Count - 1];
            }

            return latestChapter;
        }

        public int getLatestChapterNumber()
        {
            return getIdChapter(getLatestChapterName());
        }
    }

    /// <summary>
    /// Persistent store: a status is an int under "key-" plus the key, a variable under "var-" plus
    /// its name, and the finished flag under "completed". Registered action names are kept in a
    /// field, not in attributes.
    /// </summary>
    internal class PlotTreeTransient : Transient<PlotTreeTransient>, IPlotTreeTransient
    {
        private const string KEY_PREFIX = "key-";
        private const string VAR_PREFIX = "var-";
        private const string COMPLETED = "completed";

        private HashSet<string> activeActions = new HashSet<string>();

        /// <summary>
        /// Defaults the finished flag to false only when no saved value exists, so a loaded true is
        /// kept.
        /// </summary>
        protected override void setup()
        {
            base.setup();

            if (!hasAttribute(COMPLETED))
            {
                setFinished(false);
            }

            setMultiplayerAttributeKeys(new List<string>());
        }

        public void setKeyStatus(string _key, int _enumPlotStatus)
        {
            setAttribute(keyToAttribute(_key), _enumPlotStatus);
        }

        /// <summary>
        /// A key with no stored attribute reads as Inactive, and nothing is written by this read.
        /// </summary>
        public EPlotStatus getStatus(string _key)
        {
            string attributeName = keyToAttribute(_key);
            if (!hasAttribute(attributeName))
            {
                return EPlotStatus.Inactive;
            }

            return (EPlotStatus)getAttribute<int>(attributeName);
        }

        private static string keyToAttribute(string _key)
        {
            return KEY_PREFIX + _key;
        }

        private static string attributeToKey(string _attribute)
        {
            return _attribute.Replace(KEY_PREFIX, "");
        }

        /// <summary>
        /// Selects attributes whose name contains "key-" and whose int value equals the status. A
        /// new list is built on every call.
        /// </summary>
        private List<string> getKeysWithStatus(int _status)
        {
            List<string> activeKeys = new List<string>();
            Dictionary<string, JToken> attributes = getAttributes();
            foreach (var attribute in attributes)
            {
                if (attribute.Key.Contains(KEY_PREFIX))
                {
                    string key = attributeToKey(attribute.Key);
                    if ((int)attribute.Value == _status)
                    {
                        activeKeys.Add(key);
                    }
                }
            }

            return activeKeys;
        }

        public List<string> getActiveKeys()
        {
            return getKeysWithStatus((int)EPlotStatus.Active);
        }

        public List<string> getCompletedKeys()
        {
            return getKeysWithStatus((int)EPlotStatus.Completed);
        }

        public List<string> getClaimedKeys()
        {
            return getKeysWithStatus((int)EPlotStatus.Claimed);
        }

        public void setVariable(string _variable, int _value)
        {
            setAttribute(varToAttribute(_variable), _value);
        }

        private static string varToAttribute(string _key)
        {
            return VAR_PREFIX + _key;
        }

        private static string attributeToVar(string _attribute)
        {
            return _attribute.Replace(VAR_PREFIX, "");
        }

        /// <summary>
        /// A missing variable counts as 0, so the first increase stores just _value.
        /// </summary>
        public void increaseVariable(string _variable, int _value)
        {
            int currentValue = getVariable(_variable);
            setVariable(_variable, currentValue + _value);
        }

        /// <summary>
        /// A missing variable reads as 0 without creating it.
        /// </summary>
        public int getVariable(string _variable)
        {
            string attributeName = varToAttribute(_variable);
            if (!hasAttribute(attributeName))
            {
                return 0;
            }

            return getAttribute<int>(attributeName);
        }

        /// <summary>
        /// After removal, reads return 0 again.
        /// </summary>
        public void removeVariable(string _variable)
        {
            removeAttribute(varToAttribute(_variable));
        }

        /// <summary>
        /// Sets every "var-" attribute to 0 instead of removing it, which reads the same as a
        /// missing variable.
        /// </summary>
        public void clearVariables()
        {
            Dictionary<string, JToken> attributesCopy = getAttributes();
            foreach (var attribute in attributesCopy)
            {
                string key = attribute.Key;
                if (key.Contains(VAR_PREFIX))
                {
                    setAttribute(key, 0);
                }
            }
        }

        public void clearActiveActions()
        {
            activeActions.Clear();
        }

        public void setFinished(bool _finished)
        {
            setAttribute(COMPLETED, _finished);
        }

        /// <summary>
        /// Depends on setup having stored a default when no saved value was present.
        /// </summary>
        public bool isFinished()
        {
            return getAttribute<bool>(COMPLETED);
        }

        /// <summary>
        /// Stored in a set, so registering the same action from several keys keeps a single entry.
        /// </summary>
        public void addActiveAction(string _actionName)
        {
            activeActions.Add(_actionName);
        }

        public bool isActionActive(string _actionName)
        {
            return activeActions.Contains(_actionName);
        }
    }
}
