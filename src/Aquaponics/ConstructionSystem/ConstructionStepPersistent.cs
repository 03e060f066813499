/*
 * Serializable record of one build step: the part it places and the parts that must already be
 * attached first. Both are edited as concrete ConstructionPart references and read back through
 * the IConstructionPart interface.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Aquaponics.ConstructionSystem {
    [System.Serializable]
    public class ConstructionStepPersistent {
        
        #region Fields
        [SerializeField] private ConstructionPart constructionPart;
        [SerializeField] private List<ConstructionPart> prerequisites = new List<ConstructionPart>();
        #endregion
        
        
        
        #region Constructor
        public ConstructionStepPersistent(ConstructionPart _constructionPart, List<ConstructionPart> _prerequisites = null) {
            constructionPart = _constructionPart;
            // A null prerequisite argument becomes an empty list, so getPrerequisites never has to
            // handle null.
            prerequisites = _prerequisites ?? new List<ConstructionPart>();
        }
        #endregion
        
        
        
        #region Public Methods
        public IConstructionPart getConstructionPart() {
            return constructionPart;
        }
        
        /// <summary>
        /// Returns a fresh copy, so callers adding or removing entries do not change the serialized
        /// list.
        /// </summary>
        public List<IConstructionPart> getPrerequisites() {
            return new List<IConstructionPart>(prerequisites);
        }
        #endregion
    }
}
