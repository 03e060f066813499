// Stand-in for UnityEngine's Animator, StateMachineBehaviour, AnimatorStateInfo, AnimationEvent and AnimatorClipInfo (the Unity engine is not available here): no animation plays; the Animator keeps its parameters.
// In place of an AnimatorController asset, a scene may give the Animator states that follow a bool parameter
// (AddStateBehaviour): once a frame, a state whose bool turned true is entered and one whose bool turned false is
// exited, and the state's behaviours hear it (the carry poses end this way, detaching what the hand held).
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

        [SerializeField]
        private List<string> m_StateParameters = new List<string>();
        [SerializeField]
        private List<StateMachineBehaviour> m_StateBehaviours = new List<StateMachineBehaviour>();
        private readonly Dictionary<string, bool> states = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            if (m_StateParameters.Contains(name))
            {
                EngineLoop.OnFrameUpdate -= evaluateStates;
                EngineLoop.OnFrameUpdate += evaluateStates;
            }
        }

        /// <summary>A state of the controller, in the bool parameter's name, with a behaviour of its own.</summary>
        public void AddStateBehaviour(string parameter, StateMachineBehaviour behaviour)
        {
            m_StateParameters.Add(parameter);
            m_StateBehaviours.Add(behaviour);
        }

        private void evaluateStates()
        {
            EngineLoop.OnFrameUpdate -= evaluateStates;
            if (!isAlive(this))
            {
                return;
            }
            for (int i = 0; i < m_StateParameters.Count; i++)
            {
                string parameter = m_StateParameters[i];
                bool now = GetBool(parameter);
                bool was = states.TryGetValue(parameter + "#" + i, out bool value) && value;
                states[parameter + "#" + i] = now;
                if (now && !was)
                {
                    m_StateBehaviours[i].OnStateEnter(this, default, 0);
                }
                else if (!now && was)
                {
                    m_StateBehaviours[i].OnStateExit(this, default, 0);
                }
            }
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

    // Called only for the states a scene gave an Animator (AddStateBehaviour).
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
