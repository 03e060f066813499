/*
 * Holds a SelfAnimType value and a Kill, Playing or Paused state that starts as Playing.
 */
namespace LanreVel.Component
{
    public class SDemoControl
    {
        public enum State
        {
            Kill,
            Playing,
            Paused
        }

        public SelfAnimation.SelfAnimType m_SelfAnimType;
        public State m_State = State.Playing;
    }
}
