/*
 * Returns the local player to its start position after it falls too far. FixedUpdate watches the
 * height. A coroutine fades the screen out, waits, moves the player, and fades back in, and a flag
 * blocks a second respawn while one is running.
 */
using System;
using System.Collections;
using Mirror;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.ScreenFaders;
using UnityEngine;

namespace Aquaponics.Player
{
	public class RespawnManager : QuantumNetworkBehaviour
	{
		private bool isFalling;

		private Vector3 initialPosition;

		private int counterRespawn;

		protected override void onStart()
		{
			base.onStart();
			// The position at start is both the height reference and the respawn target.
			initialPosition = ((Component)this).transform.position;
		}

		private void OnDrawGizmos()
		{
			Debug.DrawRay(((Component)this).transform.position, Vector3.down, Color.magenta);
		}

		private void FixedUpdate()
		{
			// With a start height of 5, a respawn starts once y drops below -15. isFalling stays
			// true until the player has been moved, so the check does not start a second
			// coroutine.
			if (((NetworkBehaviour)this).isLocalPlayer && !isFalling && ((Component)this).transform.position.y < initialPosition.y - 20f)
			{
				isFalling = true;
				doFadeToRespawn(initialPosition);
			}
		}

		private void doFadeToRespawn(Vector3 _position)
		{
			Action action = delegate
			{
				respawnPlayer(_position);
				isFalling = false;
			};
			((MonoBehaviour)this).StartCoroutine(respawnRoutine(action));
		}

		private IEnumerator respawnRoutine(Action _onCompletedFade)
		{
			// The extra IsFading loop covers a fade still running after fadeSceneOut returns. The
			// move then happens one second later, behind the faded screen.
			yield return ((MonoBehaviour)this).StartCoroutine(ScreenFader.fadeSceneOut());
			while (ScreenFader.IsFading)
			{
				yield return null;
			}
			yield return new WaitForSeconds(1f);
			_onCompletedFade?.Invoke();
			yield return ((MonoBehaviour)this).StartCoroutine(ScreenFader.fadeSceneIn());
		}

		private void respawnPlayer(Vector3 _targetPos)
		{
			((Component)this).transform.position = _targetPos;
		}
	}
}
