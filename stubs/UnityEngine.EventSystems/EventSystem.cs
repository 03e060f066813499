// Stand-in for UnityEngine.EventSystems.EventSystem (the Unity engine is not available here): the enabled
// event systems, the current one, and the selected GameObject. There is no input module: the host delivers
// clicks by calling the handlers (e.g. Button.OnPointerClick) itself.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> eventSystems = new List<EventSystem>();

        private GameObject selected;

        // The first enabled event system, as in Unity; null when there is none.
        public static EventSystem current => eventSystems.Count > 0 ? eventSystems[0] : null;

        public GameObject currentSelectedGameObject => selected;

        public void SetSelectedGameObject(GameObject selected)
        {
            this.selected = selected;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            eventSystems.Add(this);
        }

        protected override void OnDisable()
        {
            eventSystems.Remove(this);
            base.OnDisable();
        }
    }
}
