/*
 * Holds an animator at speed zero, then after a random delay of zero to maxTime seconds rebinds it
 * to its default pose and sets it running. Start, setAnimator and startAnimateRandom each schedule
 * that restart, and awake first fills a null animator from the children.
 */
namespace Aquaponics.AnimatorRandomizer
{
	using UnityEngine;
	using Quantum.Core.Objects;

	public class AnimatorStartRandomizer : MonoObject
	{
		[Header("auto try to set on Awake if null")]
		[SerializeField]
		private Animator animator;

		[SerializeField]
		private float maxTime = 2f;

		protected override void onAwake()
		{
			base.onAwake();
			if (animator == null)
			{
				setAnimator(GetComponentInChildren<Animator>());
			}
		}

		protected override void onStart()
		{
			base.onStart();
			tryRestartAnimate();
		}

		public void setAnimator(Animator _animator)
		{
			this.animator = _animator;
			tryRestartAnimate();
		}

		public void startAnimateRandom()
		{
			tryRestartAnimate();
		}

		private void tryRestartAnimate()
		{
			if (animator == null) return;

			animator.speed = 0;
			// Invoke looks the method up by name, so renaming startAnimate stops the restart
			// without a compile error.
			Invoke(nameof(startAnimate), Random.Range(0f,maxTime));
		}

		private void startAnimate()
		{
			animator.speed = 1;
			animator.Rebind();
			if (animator.isActiveAndEnabled)
			{
				animator.Update(0);
			}
		}
	}
}
