/*
 * Represents one construction step: the key of the part it installs and the keys of parts that
 * must be attached first. Both values are stored as attributes and registered for multiplayer
 * sync, while save/load skips this transient. Prerequisites are written as a JArray and converted
 * back to List<int> on every read.
 */
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;
using Quantum.Utils;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Aquaponics.ConstructionSystem
{
    /// <summary>
    /// Shared attribute key names, so readers and writers of a step use identical strings.
    /// </summary>
    public class ConstructionStepAttribute
    {
        public const string PART_KEY = "part_key";
        public const string PREREQUISITES = "prerequisites";
    }
    
    public class ConstructionStepTransient: Transient<ConstructionStepTransient>,
        IConstructionStepTransient
    {
        public override bool skipSaveLoad => true;

        protected override void setup()
        {
            base.setup();

            setMultiplayerAttributeKeys( new List<string>()
            {
                ConstructionStepAttribute.PART_KEY,
                ConstructionStepAttribute.PREREQUISITES
            });
        }

        public void setPartKey(int _partKey)
        {
            setAttribute(ConstructionStepAttribute.PART_KEY, _partKey);
        }

        public int getPartKey()
        {
            return getAttribute<int>(ConstructionStepAttribute.PART_KEY);
        }

        public void setPrerequisites(List<int> _prerequisites)
        {
            // The list is copied into a new JArray, so changing the caller's list afterward does
            // not affect the stored value. An empty list stores an empty array.
            JArray prerequisites = new JArray();
            foreach (var prerequisite in _prerequisites)
            {
                prerequisites.Add(prerequisite);
            }

            setAttribute(ConstructionStepAttribute.PREREQUISITES, prerequisites);
        }

        public List<int> getPrerequisites()
        {
            return getAttribute<JArray>(ConstructionStepAttribute.PREREQUISITES).toList<int>();
        }
    }
}
