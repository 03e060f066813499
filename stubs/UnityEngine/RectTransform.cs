// Stand-in for UnityEngine.RectTransform (the Unity engine is not available here): a Transform that keeps
// its rectangle's size; there is no layout.
// How a GameObject gets one: a GameObject is created with a plain Transform; AddComponent<RectTransform>()
// (directly, or through [RequireComponent(typeof(RectTransform))] on Graphic and Canvas) swaps it for a
// RectTransform in place (GameObject.becomeRectTransform): same parent, sibling position, children and local
// pose, and the old Transform counts as destroyed. Instantiate gives the copy of a RectTransform object a
// RectTransform too. So do it before keeping references to the object's transform.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        internal RectTransform()
        {
        }

        internal void copyRect(RectTransform source)
        {
            sizeDelta = source.sizeDelta;
        }
    }
}
