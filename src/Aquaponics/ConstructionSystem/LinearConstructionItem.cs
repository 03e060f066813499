/*
 * A construction item that, when linearParts is filled, builds a strict chain: each part gets the
 * key index + 1 and a step that requires only the previous part, so parts must be attached in list
 * order. With an empty or null list it falls back to the base setup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Aquaponics.ConstructionSystem
{
    public class LinearConstructionItem : ConstructionItem
    {
        [SerializeField] private List<ConstructionPart> linearParts;
        
        protected override void initConstructionParts()
        {
            // init linierPart 
            if (linearParts != null && linearParts.Count > 0)
            {
                ConstructionPart beforePart = null;  
                
                // Both lists are replaced rather than appended to, so anything set earlier is
                // discarded.
                constructionParts = new List<IConstructionPart>();
                steps = new List<ConstructionStepPersistent>();
                for( int i=0; i < linearParts.Count;i++)
                {
                    var currPart = linearParts[i];
                    // For example, parts A, B and C get keys 1, 2 and 3. A has no prerequisite, B
                    // requires A, and C requires B.
                    currPart.setPartKey(i+1);
                    constructionParts.Add((IConstructionPart)currPart);

                    List<ConstructionPart> prerequisitesList = new List<ConstructionPart>();
                    if (beforePart != null)
                    {
                        prerequisitesList.Add(beforePart);
                    }

                    // create Step 
                    var step = new ConstructionStepPersistent(currPart, prerequisitesList);
                    steps.Add(step);
                    
                    beforePart = currPart;
                }

                // The display is refreshed only after both lists have been fully rebuilt.
                updateItemDisplay();
            }
            else
            {
                base.initConstructionParts();
            }
        }

        public override bool Weaved()
        {
            return true;
        }
    }
}
