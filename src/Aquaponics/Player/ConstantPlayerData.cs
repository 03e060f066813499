/*
 * INIT_MONEY is a public const, inlined into callers at compile time, so changing it needs those
 * callers rebuilt.
 */
namespace Aquaponics.Player
{
    public static class ConstantPlayerData
    {
        public const int INIT_MONEY = 500;
    }
}
