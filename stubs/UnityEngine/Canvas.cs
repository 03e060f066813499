// Stand-in for UnityEngine.Canvas and CanvasGroup (the Unity engine is not available here): they keep their
// state and draw nothing. Enabling or disabling a Canvas sends OnCanvasHierarchyChanged to the UI components
// under it, as Unity does.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField]
        private Camera m_Camera;

        public Camera worldCamera
        {
            get { return m_Camera; }
            set { m_Camera = value; }
        }

        internal override void onEnabledChanged()
        {
            if (!gameObject.activeInHierarchy || gameObject.isPrefab)
            {
                return;
            }
            foreach (UIBehaviour behaviour in GetComponentsInChildren<UIBehaviour>())
            {
                if (isAlive(behaviour))
                {
                    behaviour.canvasHierarchyChanged();
                }
            }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float m_Alpha = 1f;

        [SerializeField]
        private bool m_BlocksRaycasts = true;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool blocksRaycasts
        {
            get { return m_BlocksRaycasts; }
            set { m_BlocksRaycasts = value; }
        }
    }
}
