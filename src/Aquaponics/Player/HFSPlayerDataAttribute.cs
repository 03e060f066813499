/*
 * Defines string keys for player data attributes. The money and last_selling_price values match
 * the literal keys used by the player data and factory classes.
 */
using Quantum.Seed.Modules.Player.Data;

namespace Aquaponics.Player
{
	public class HFSPlayerDataAttribute : PlayerDataAttribute
	{
		public const string MONEY = "money";
		public const string LAST_SELLING_PRICE = "last_selling_price";
		public const string IS_STORE_OPEN = "is_store_open";
		public const string IS_STORE_SIGN_OPEN = "is_store_sign_open";
		public const string EMPLOYEE_PRIORITIZE_STATS = "employee_prioritize_stats";
		public const string EMPLOYEE_ACTIVE_PRIORITIES = "employee_active_priorities";
	}
}
