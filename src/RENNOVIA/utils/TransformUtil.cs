/*
 * Sets the text of the first TMP_Text on the transform or its children, and does nothing when none
 * is found.
 */
using TMPro;
using UnityEngine;

namespace RENNOVIA.utils
{
	public static class TransformUtil
	{
		public static void setChildText(this Transform _transform, string _text)
		{
			TMP_Text text = _transform.GetComponentInChildren<TMP_Text>();
			if(text != null) {
				text.SetText(_text);
			}
		}
	}
}
