/*
 * Loads the plot tree from a TSV file in streaming assets and answers questions about its nodes by
 * key. setup chooses the file. loadData rebuilds the PlotNodeTransient instances, indexes them by
 * key in plotNodeTransients, then builds nextPlots, which reverses each node's prerequisites.
 * Every query reads those two dictionaries, so answers only reflect the tree once loadData has
 * finished. For unknown keys, the per-key getters return a neutral value: an empty string, an
 * empty list, -1, 0 or int.MinValue.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Quantum.Core.Data.Persistent;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Facades;

namespace Quantum.Seed.Modules.PlotTree
{
    [CreateAssetMenu(menuName = "Hydroponics/PlotTreeDatabase", fileName = "PlotTreeDatabase")]
    public class PlotTreeDatabase : PersistentDatabase<PlotTreePersistent>
    {
        private const string PLOT_TREE_TSV_PATH = "PlotTree.tsv";
        private const string PLOT_TREE_DEMO_TSV_PATH = "PlotTreeDemo.tsv";
        
        /// <summary>
        /// Looks up nodes by key. When two nodes share a key, the one enumerated last replaces the
        /// earlier one.
        /// </summary>
        private readonly Dictionary<string, IPlotNodeTransient> plotNodeTransients = new Dictionary<string, IPlotNodeTransient>();
        // <Key , list of keys referencing the key>
        private Dictionary<string, List<string>> nextPlots = new Dictionary<string, List<string>>();

        protected override void setup()
        {
            base.setup();

            var _tsvPath = PLOT_TREE_TSV_PATH;
            // Without a version object, the full tree file is used; with one, demo builds read
            // PlotTreeDemo.tsv instead.
            if (Facades.Seed.Version != null)
            {
                _tsvPath = Facades.Seed.Version.isDemoVersion() ? PLOT_TREE_DEMO_TSV_PATH : PLOT_TREE_TSV_PATH;
            }
            
            var filePath = Path.Combine(Application.streamingAssetsPath, _tsvPath);
            setTsvFilePath(filePath);
        }
        
        protected override async Task loadData()
        {
            await base.loadData();
            var _data =  getTsvData();
            Debug.Log($"NUM PLOT TREE DATA {_data.Count}");
            Transient<PlotNodeTransient>.destroyInstances();
            generateTransients<PlotNodeTransient>();
            // The index is cleared and refilled from getInstances after generation, so it holds
            // only the nodes produced by this load.
            plotNodeTransients.Clear();
            foreach (var _transient in Transient<PlotNodeTransient>.getInstances())
            {
                var _plotNodeTransient = (IPlotNodeTransient) _transient.Value;
                var _transientKey = _plotNodeTransient.getKey();
                plotNodeTransients[_transientKey] = _plotNodeTransient;
            }
            // This must run after the key index is filled, because it reads only
            // plotNodeTransients.
            generateNextPlots();
        }

        private void generateNextPlots()
        {
            // A new dictionary is made each time, so a reload drops the links from the earlier
            // data.
            nextPlots = new Dictionary<string, List<string>>();
            foreach (var _keyValuePair in plotNodeTransients)
            {
                foreach (var _preKeyValuePair in plotNodeTransients)
                {
                    // Every node is checked against every other node, n squared checks. Example:
                    // if C lists A and B as prerequisites, nextPlots[A] and nextPlots[B] both gain
                    // C. A prerequisite naming a key that no loaded node has never gets an entry.
                    if (_keyValuePair.Value.getPrerequisites().Contains(_preKeyValuePair.Key))
                    {
                        if (!nextPlots.ContainsKey(_preKeyValuePair.Key))
                        {
                            nextPlots.Add(_preKeyValuePair.Key, new List<string>());   
                        }
                        nextPlots[_preKeyValuePair.Key].Add(_keyValuePair.Key);
                    }
                }
            }
        }
        
        public IPlotNodeTransient getPersistentWithKey(string _key)
        {
            // Unknown keys give null. A null key makes TryGetValue throw ArgumentNullException, so
            // callers must pass a non-null key.
            if(plotNodeTransients.TryGetValue(_key, out var _plot))
            {
                return _plot;
            }

            return null;
        }

        public string getTitle(string _key)
        {
            return getPersistentWithKey(_key)?.getTitle() ?? "";
        }

        public string getDescription(string _key)
        {
            return getPersistentWithKey(_key)?.getDesc() ?? "";
        }

        public Dictionary<string, List<string>> getAllChaptersKeys()
        {
            var _result = new Dictionary<string, List<string>>();

            // Each chapter maps to its node keys. Chapters come in first-seen order, and
            // getKeysInChapter scans all nodes again for each chapter.
            var _chapters = getChapters();
            foreach (var _chapter in _chapters)
            {
                var _keys = getKeysInChapter(_chapter);
                _result.Add(_chapter, _keys);
            }

            return _result;
        }

        public List<IPlotNodeTransient> getAchievementPlots()
        {
            // The filter uses isAchievementBool, so only nodes whose is_achievement parses to 1
            // are included.
            return plotNodeTransients.Values.Where(_p => _p.isAchievementBool()).ToList();
        }
        
        public List<string> getKeysInChapter(string _chapterName)
        {
            var _result = new List<string>();
            foreach (var _keyValuePair in plotNodeTransients)
            {
                var _chapter = _keyValuePair.Value.getChapter();
                var _key = _keyValuePair.Value.getKey();
                if (_chapter == _chapterName)
                {
                    _result.Add(_key);
                }
            }
            return _result;
        }

        public List<string> getChapters()
        {
            var _result = new List<string>();

            foreach (var _keyValuePair in plotNodeTransients)
            {
                var _chapter = _keyValuePair.Value.getChapter();
                // The Contains check keeps each chapter once, in the order the nodes are
                // enumerated.
                if (!_result.Contains(_chapter))
                {
                    _result.Add(_chapter);
                }
            }
            
            return _result;
        }

        public string getActionToDo(string _key)
        {
            return getPersistentWithKey(_key)?.getActionToDo() ?? "";
        }

        public string getCompleteVariable(string _key)
        {
            return getPersistentWithKey(_key)?.getCompleteVariable() ?? "";
        }
        
        public string getCompleteOperator(string _key)
        {
            return getPersistentWithKey(_key)?.getCompleteOperator() ?? "";
        }

        public int getCompleteValue(string _key)
        {
            // Unknown keys and non-numeric values both give int.MinValue, the same as
            // PlotNodeTransient.getCompleteValueInt.
            if(int.TryParse(getPersistentWithKey(_key)?.getCompleteValue() ?? "", out int _value))
            {
                return _value;
            }
            return int.MinValue;
        }

        public List<string> getPrerequisites(string _key)
        {
            // For PlotNodeTransient nodes this is the node's cached list itself, so a caller's
            // changes alter that node's prerequisites.
            return getPersistentWithKey(_key)?.getPrerequisites() ?? new List<string>();
        }

        public string getRewardInfo(string _key)
        {
            return getPersistentWithKey(_key)?.getRewardInfo() ?? "";
        }

        public string getChapter(string _key)
        {
            return getPersistentWithKey(_key)?.getChapter() ?? "";
        }

        public List<string> getNextPlotsKey(string _key)
        {
            // The stored list is returned, not a copy. Unknown keys and nodes that no other node
            // depends on get a new empty list.
            if (nextPlots.TryGetValue(_key, out var _plots))
            {
                return _plots;
            }
            else
            {
                return new List<string>();
            }
        }

        public string getOnStartSystemAction(string _key)
        {
            return getPersistentWithKey(_key)?.getOnStartSystemAction() ?? "";
        }

        public string getOnCompleteSystemAction(string _key)
        {
            return getPersistentWithKey(_key)?.getOnCompleteSystemAction() ?? "";
        }

        public int getId(string _key)
        {
            // The node is cast to ITransient to read its persistent id; a missing key gives -1.
            return ((ITransient)getPersistentWithKey(_key))?.getPersistentId() ?? -1;
        }

        public string getStatsID(string _key)
        {
            return getPersistentWithKey(_key)?.getStatsID() ?? "";
        }

        public int getAchievementCompleteValue(string _key)
        {
            // Missing keys give 0; PlotNodeTransient nodes give 1.
            return getPersistentWithKey(_key)?.getAchievementCompleteValue() ?? 0;
        }
    }
}
