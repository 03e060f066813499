using Quantum.Seed.Modules.Language;
using TMPro;
using UnityEngine;

namespace Quantum.Seed.Extensions
{
    public static class TransformExtension
    {
        /// <summary>
        /// Sets the first text below the transform to the translated text; does nothing if there is
        /// none.
        /// </summary>
        public static void translateChild(this Transform _transform, string _text)
        {
            TMP_Text text = _transform.GetComponentInChildren<TMP_Text>();
            if (text != null)
            {
                text.SetText(_text.translate());
            }
        }
    }
}
