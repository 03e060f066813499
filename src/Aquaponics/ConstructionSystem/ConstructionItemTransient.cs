/*
 * Tracks the runtime state of a buildable item: a position, a rotation, and a JSON array "parts"
 * of attached part keys, all three synced in multiplayer. Construction steps are held as
 * sub-items. isAllowedToAttach finds the step for a part key and allows the attach only when every
 * prerequisite key already appears in parts. addPart records the attach, and isAllStepCompleted
 * reports whether every step's part is attached.
 */
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Modules.Inventory.Data;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Aquaponics.ConstructionSystem
{
    public class ConstructionItemTransient : CarrierTransient<ConstructionItemTransient>,
        IConstructionItemTransient
    {
        public override bool saveRelations => true;

        protected override void setup()
        {
            base.setup();

            initPartsIfEmpty();

            setMultiplayerAttributeKeys(new List<string>()
            {
                "position",
                "rotation",
                "parts"
            });
        }

        public void setPosition(Vector3 _position)
        {
            setAttribute("position", _position);
        }

        public Vector3 getPosition()
        {
            return getAttribute<Vector3>("position");
        }

        public void setRotation(Quaternion _rotation)
        {
            setAttribute("rotation", _rotation);
        }

        public Quaternion getRotation()
        {
            return getAttribute<Quaternion>("rotation");
        }

        public void addStep(IConstructionStepTransient _stepTransient)
        {
            addSubItem(_stepTransient);
        }

        /// <summary>
        /// The array is read, appended to and stored back. Duplicates are not checked, so adding a
        /// key twice stores it twice, and isPartAttached still returns true.
        /// </summary>
        public void addPart(int _partKey)
        {
            JArray parts = getParts();
            parts.Add(_partKey);

            setAttribute("parts", parts);
        }

        /// <summary>
        /// An item with no steps counts as complete.
        /// </summary>
        public bool isAllStepCompleted()
        {
            foreach (var subItem in getSteps())
            {
                int partKey = ((IConstructionStepTransient)subItem).getPartKey();
                if (!isPartAttached(partKey))
                {
                    return false;
                }
            }

            return true;
        }

        private void initPartsIfEmpty()
        {
            if (!hasAttribute("parts"))
            {
                setAttribute("parts", new JArray());
            }
        }

        public bool isPartAttached(int _partKey)
        {
            foreach (JToken jToken in getParts())
            {
                // Each stored token is converted to int before comparing, so the array must hold
                // integer values.
                if (_partKey == (int) jToken)
                {
                    return true;
                }
            }

            return false;
        }

        private JArray getParts()
        {
            // Creating the array first means reads never hit a missing "parts" attribute.
            initPartsIfEmpty();

            return getAttribute<JArray>("parts");
        }

        private List<ITransient> getSteps()
        {
            // This is an exact type match, so other sub-item types and any subclass of
            // ConstructionStepTransient are left out.
            var _stepType = typeof(ConstructionStepTransient);
            var steps =
                getSubItems().
                    Where(_item => _item.GetType() == _stepType).
                    ToList();
            return steps;
        }

        public bool isAllowedToAttach(int _partKey)
        {
            // The first step with a matching part key decides the result, and a step with no
            // prerequisites allows the attach at once. A key that matches no step is logged and
            // refused.
            foreach (IConstructionStepTransient  constructionStep in getSteps())
            {
                if (constructionStep.getPartKey() == _partKey)
                {
                    // cek apakah prerequsitenya sudah terisi semua
                    foreach (int prerequisite in constructionStep.getPrerequisites())
                    {
                        if (!isPartAttached(prerequisite))
                        {
                            return false;
                        }
                    }

                    return true;
                }
            }
            Debug.Log($"isAllowedToAttach {_partKey} | NOT FOUND");

            return false;
        }
    }
}
