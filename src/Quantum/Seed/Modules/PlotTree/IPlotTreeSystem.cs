/*
 * Declares the public contract of a plot-tree service. It has calls to initialise from a
 * PlotTreeDatabase, register subscribers and action implementers, and start. Callers can query
 * keys, chapters, per-key fields and statuses, and read or change integer variables. They can also
 * trigger actions by name and claim keys.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Quantum.Seed.Modules.PlotTree
{
    public interface IPlotTreeSystem
    {
        void init(PlotTreeDatabase _plotTreeDatabase);
        void addSubscriber(IPlotTreeSubscriber _plotTreeSubscriber);
        void addActionImplementer(IPlotActionImplementer _plotActionImplementer);
        /// <summary>
        /// Unlike addActionImplementer, this returns a bool, so callers get a result back from
        /// removal.
        /// </summary>
        bool removeActionImplementer(IPlotActionImplementer _plotActionImplementer);
        void start();

        List<string> getActiveKeys();
        List<string> getCompletedKeys();
        List<string> getChapters();
        List<string> getKeysInChapter(string _chapterName);
        string getLatestChapterName();
        int getLatestChapterNumber();
        /// <summary>
        /// The optional _params list defaults to null in all three variable methods, so callers may
        /// omit it.
        /// </summary>
        void setVariable(string _variable, int _value, List<string> _params = null);
        void increaseVariable(string _variable, int _value, List<string> _params = null);
        int getVariable(string _variable, List<string> _params = null);
        
        void triggerAction(string _actionName);

        /// <summary>
        /// The outcome comes through string callbacks rather than a return value, and both
        /// callbacks default to null.
        /// </summary>
        void claim(string _key, Action<string> _onSuccessClaim = null, Action<string> _onFailedClaim = null);

        string getTitle(string _key);
        string getDesc(string _key);
        string getActionToDo(string _key);
        string getCompleteVariable(string _key);
        int getCompleteValue(string _key);
        List<string> getPrerequisites(string _key);
        bool isInActiveChapter(string _key);
        List<List<string>> getKeysPerLevel(string _chapterName, string _emptyReplace);
        Dictionary<string, List<string>> getNextKeys();
        EPlotStatus getStatus(string _key);
        string getRewardInfo(string _key);

        List<string> getActiveChapters();
        int getIdChapter(string _chapter);
        bool isFinished();
    }
}
