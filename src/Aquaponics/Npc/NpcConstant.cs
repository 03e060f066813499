/*
 * Holds paired minimum and maximum counts for NPC shopping plans, bought commodities and rack
 * visits.
 */
using Quantum.Core.Data.Persistent;
using UnityEngine;

namespace Aquaponics.Npc
{
    public class NpcConstant
    {
        public const int MIN_NPC_SHOPPING_PLAN_COUNT = 3;
        public const int MAX_NPC_SHOPPIG_PLANN_COUNT = 5;

        public const int MIN_BUY_COMMODITY = 1;
        public const int MAX_BUY_COMMODITY = 3;
        
        public const int MIN_VISIT_RACK = 3;
        public const int MAX_VISIT_RACK = 7;
    }
}
