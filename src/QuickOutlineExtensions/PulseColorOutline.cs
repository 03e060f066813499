/*
 * Once activated, swings a child outline's colour back and forth between its colour at activation
 * and colorTarget, without stopping.
 */
using Quantum.Core.Objects;
using UnityEngine;

namespace QuickOutlineExtensions
{
	public class PulseColorOutline : MonoObject
	{
		[SerializeField] private Color colorTarget = Color.white;
		[SerializeField] private float pulseSpeed = 1.2f;
		private float timer;
		private Outline outline;
		private bool pulseActive;
		private Color originalColor;

		protected override void onAwake()
		{
			base.onAwake();
			if(outline == null){
				outline = GetComponentInChildren<Outline>();
			}
		}
		public void activatePulse()
		{
			pulseActive = true;
			// Calling this again mid-pulse takes the current blended colour as the new start.
			originalColor = outline.OutlineColor;
			timer = 0;
		}
		void Update()
		{
			if(!pulseActive || outline == null){
				return;
			}
			this.timer += Time.deltaTime * pulseSpeed; 
			// PingPong runs from 0 to 1 and back, so at pulseSpeed 1.2 each leg lasts about 0.83
			// seconds.
			Color newColor = Color.Lerp(originalColor, colorTarget, Mathf.PingPong(timer, 1));
			outline.OutlineColor = newColor;
		}
	}
}
