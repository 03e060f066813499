/*
 * Once activated, scales a child outline's width back and forth between pulseScale.x and
 * pulseScale.y times a base width given by the caller, without stopping. getOriginalWidth hands
 * that base width back.
 */
using Quantum.Core.Objects;
using UnityEngine;

namespace QuickOutlineExtensions
{
	public class PulseWidthOutline : MonoObject
	{
		[SerializeField] private Vector2 pulseScale = new Vector2(0.5f, 2f);
		[SerializeField] private float pulseSpeed = 1.2f;
		private float timer;
		private Outline outline;
		private bool pulseActive;
		private float originalWidth;

		protected override void onAwake()
		{
			base.onAwake();
			if(outline == null){
				outline = GetComponentInChildren<Outline>();
			}
		}
        public void activatePulse(float _originalWidth)
        {
			pulseActive = true;
			originalWidth = _originalWidth;
			timer = 0;
        }
		public float getOriginalWidth()
		{
			return originalWidth;
		}
		void Update()
		{
			if(!pulseActive || outline == null){
				return;
			}
			this.timer += Time.deltaTime * pulseSpeed; 
		    float width = Mathf.Lerp(pulseScale.x, pulseScale.y, Mathf.PingPong(timer, 1));
			// With originalWidth 4 and the default scale of 0.5 to 2, the width swings between 2
			// and 8.
			outline.OutlineWidth = originalWidth * width;
		}
	}
}
