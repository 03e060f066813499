/*
 * Lists the attribute names that PlotNodeTransient looks up on each plot node. PREREQUISITE_N is a
 * template: getPrerequisites replaces {N} with 1, 2, 3 and so on. It reads prerequisite_1,
 * prerequisite_2 and onward until a key is missing or holds "-". Renaming a value here changes
 * which attribute the matching getter reads.
 */
namespace Quantum.Seed.Modules.PlotTree
{
    public class PlotTreeAttribute
    {
        public const string ID                         = "id";
        public const string KEY                        = "key";
        public const string TITLE                      = "title";
        public const string DESC                       = "desc";
        public const string ON_START_SYSTEM_ACTION     = "on_start_system_action";
        public const string ACTION_TO_DO               = "action_to_do";
        public const string COMPLETE_VARIABLE          = "complete_variable";
        public const string COMPLETE_OPERATOR          = "complete_operator";
        public const string COMPLETE_VALUE             = "complete_value";
        public const string PREREQUISITE_N             = "prerequisite_{N}";
        public const string ON_COMPLETE_SYSTEM_ACTION  = "on_complete_system_action";
        public const string REWARD_INFO                = "reward_info";
        public const string CHAPTER                    = "chapter";
        public const string IS_ACHIEVEMENT             = "is_achievement";
        public const string UPGRADE_PRICE              = "upgrade_price";
        public const string UPGRADE_DESC               = "upgrade_desc";
    }
}
