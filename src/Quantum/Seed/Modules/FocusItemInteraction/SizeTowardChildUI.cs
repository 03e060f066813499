/*
 * Each frame in LateUpdate, resizes its own RectTransform to the child's sizeDelta plus offset.
 * For example, a 120×30 child with a 20×10 offset gives 140×40. Using LateUpdate means changes
 * made to the child during Update are picked up in the same frame.
 */
using UnityEngine;

namespace Quantum.Seed.Modules.FocusItemInteraction
{
    public class SizeTowardChildUI : MonoBehaviour
    {
        [SerializeField] private RectTransform childTransform;
        private                  RectTransform rectTransform;
        [SerializeField] private Vector2       offset;

        private void Awake()
        {
            this.rectTransform = this.GetComponent<RectTransform>();
        }

        private void LateUpdate()
        {
            this.updateSize();
        }

        private void updateSize()
        {
            var targetSize = this.childTransform.sizeDelta + offset;
            this.rectTransform.sizeDelta = targetSize;
        }
    }
}
