/*
 * Enumerates event tracker keys. ENTER_GAME is the only member and has the default value zero.
 */
namespace Sandbox.DataRelation.EventTracker
{
    public enum EventTrackerKey
    {
        ENTER_GAME
    }
}
