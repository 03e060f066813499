/*
 * On Start, applies the assigned OutlineConfig, or a default one when none is set, and then
 * disables the component if autoHideOnStart is set.
 */
using UnityEngine;

namespace QuickOutlineExtensions
{
	public class QuantumOutline : Outline
	{	
		[SerializeField] private bool autoHideOnStart = true;
		[SerializeField] private OutlineConfig outlineConfig;

		void Start()
		{
			if(outlineConfig != null)
			{
				this.setupOutline(outlineConfig);
			} else {
				this.setupWithDefaultOutlineConfig();
			}

			if(autoHideOnStart)
			{
				this.hide();
			}
		}

        private void hide()
        {
            base.enabled = false;
        }
    }
}
