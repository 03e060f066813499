// Stand-in for UnityEngine's Animator, StateMachineBehaviour, AnimatorStateInfo, AnimationEvent and AnimatorClipInfo (the Unity engine is not available here): no animation plays; the Animator keeps its parameters.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [SerializeField]
        private float m_Speed = 1f;

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return floats.TryGetValue(name, out float value) ? value : 0f;
        }

        // Back to the first pose: parameters return to their defaults, as in Unity.
        public void Rebind()
        {
            bools.Clear();
            floats.Clear();
        }

        public void Update(float deltaTime)
        {
        }
    }

    public struct AnimatorStateInfo
    {
    }

    public struct AnimatorClipInfo
    {
        public float weight { get; set; }
    }

    public sealed class AnimationEvent
    {
        public AnimatorClipInfo animatorClipInfo { get; set; }
    }

    // No state machine runs here, so these callbacks are never called by the stand-in.
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
