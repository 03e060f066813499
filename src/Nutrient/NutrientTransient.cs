/*
 * Wraps a runtime nutrient instance whose state lives in string-keyed attributes of the Transient
 * base, exposed through typed getters and setters. setup registers the name, description and both
 * percentage effects as multiplayer attribute keys; the key, count, position and rotation are not
 * in that list. After saved data is loaded, an instance whose count is zero or below is destroyed.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;
using UnityEngine;

namespace Nutrient
{
    public class NutrientTransient : Transient<NutrientTransient>
    {
        private const string KEY = "key";
        private const string NAME = "nutrientName";
        private const string NUTRIENT_COUNT = "nutrientCount";
        private const string DESCRIPTION = "description";
        private const string NUTRIENT_PERCENTAGE_EFFECT = "nutrientPercentageEffect";
        private const string SPECIAL_COMMODITY_PERCENTAGE_EFFECT = "specialCommodityPercentageEffect";
        private const string POSITION = "position";
        private const string ROTATION = "rotation";
    
        public override bool saveRelations => true;

        protected override void setup()
        {
            base.setup();
            setMultiplayerAttributeKeys(new List<string>()
            {
                NAME, 
                DESCRIPTION, 
                NUTRIENT_PERCENTAGE_EFFECT, 
                SPECIAL_COMMODITY_PERCENTAGE_EFFECT
            });
        }

        /// <summary>
        /// The cast is a direct cast, so a transient of another type throws, and only a null one
        /// skips the count check.
        /// </summary>
        public override void mutateDataAfterLoad(ITransient _transient, JObject _data)
        {
            base.mutateDataAfterLoad(_transient, _data);

            var nutrientTransient = (NutrientTransient)_transient;
            if (nutrientTransient != null && nutrientTransient.getNutrientCount() <= 0)
            {
                _transient.destroy(false);
            }
        }

        public string getKey()
        {
            return getAttribute<string>(KEY);
        }

        public string getName()
        {
            return getAttribute<string>(NAME);
        }

        public string getDescription()
        {
            return getAttribute<string>(DESCRIPTION);
        }

        public float getNutrientPercentageEffect()
        {
            return getAttribute<float>(NUTRIENT_PERCENTAGE_EFFECT);
        }

        public float getSpecialCommodityPercentageEffect()
        {
            return getAttribute<float>(SPECIAL_COMMODITY_PERCENTAGE_EFFECT);
        }

        public int getNutrientCount()
        {
            return getAttribute<int>(NUTRIENT_COUNT);
        }

        /// <summary>
        /// Adds a signed delta and floors the result at zero. For example, count 2 with delta -5
        /// gives -3, stored as 0, while delta +3 gives 5.
        /// </summary>
        public void updateNutrientCount(int _updateCount)
        {
            int newCount = getNutrientCount() + _updateCount;
            if (newCount < 0)
            {
                newCount = 0;
            }
            setAttribute(NUTRIENT_COUNT, newCount);
        }

        /// <summary>
        /// Returns true at zero, and also below zero for counts written without
        /// updateNutrientCount.
        /// </summary>
        public bool isNutrientEmpty()
        {
            return getNutrientCount() <= 0;
        }
        
        /// <summary>
        /// Position and rotation are kept in the same attribute store as the other values.
        /// </summary>
        public void setPosition(Vector3 _position)
        {
            setAttribute(POSITION, _position);
        }

        public Vector3 getPosition()
        {
            return getAttribute<Vector3>(POSITION);
        }

        public void setRotation(Quaternion _rotation)
        {
            setAttribute(ROTATION, _rotation);
        }

        public Quaternion getRotation()
        {
            return getAttribute<Quaternion>(ROTATION);
        }
    }
}
