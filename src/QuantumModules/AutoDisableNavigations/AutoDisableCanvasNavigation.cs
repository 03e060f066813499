/*
 * Turns off directional UI navigation for the Selectables under a canvas while that canvas is
 * disabled, and restores each one's original navigation when it is enabled again. Start caches the
 * Selectables and their navigation settings, and OnCanvasHierarchyChanged applies canvas.enabled
 * to that cached set, skipping the exceptions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace QuantumModules.AutoDisableNavigations
{
	public class AutoDisableCanvasNavigation : UIBehaviour
	{
		[SerializeField] private Canvas canvas;
		[SerializeField] private List<Selectable> exceptions;

		private Selectable[] selectables;
		private Dictionary<Selectable, Navigation> initialNavigations = new Dictionary<Selectable, Navigation>();
		
		protected override void Start()
		{
			base.Start();
			
			if (!canvas)
			{
				canvas = GetComponent<Canvas>();
			}

			// Only active children present at Start are cached, so Selectables added later are
			// never touched.
			selectables = canvas.GetComponentsInChildren<Selectable>();
			foreach(Selectable target in selectables) {
				initialNavigations[target] = target.navigation;
			}
		}

		protected override void OnCanvasHierarchyChanged()
		{
			base.OnCanvasHierarchyChanged();
			this.setInteractableSelectables(canvas.enabled);
		}
		
		private void setInteractableSelectables(bool _status)
		{
			// Before Start runs there is no cache, so hierarchy changes are ignored.
			if(selectables == null || initialNavigations == null)
			{
				return;
			}
			
			foreach (Selectable selectable in selectables)
			{
				if(exceptions.Contains(selectable))
				{
					continue;
				}
				if(_status)
				{
					if(initialNavigations.TryGetValue(selectable, out var initialNav)) {
						selectable.navigation = initialNav;
					}
				}
				else
				{
					selectable.navigation = new Navigation()
					{
						mode = Navigation.Mode.None,
					};
				}
			}
		}
	}
}
