// Stand-in for the LanreVel UI animation package's SelfAnimation (the package is not available here):
// the game names only its animation type.
namespace LanreVel.Component
{
    public class SelfAnimation
    {
        public enum SelfAnimType
        {
        }
    }
}
