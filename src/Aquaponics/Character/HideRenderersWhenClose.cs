/*
 * Turns off every child renderer while the player is closer than hideDistance and turns them back
 * on once it moves away. The distance is checked every 0.2 seconds from a coroutine started in
 * onStart.
 */
using System.Collections;
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.Character
{
    public class HideRenderersWhenClose : MonoObject
    {
        [SerializeField]
        private Transform player;
        [SerializeField]
        private float hideDistance = 1.7f;

        private Renderer[] renderers;
        private bool isHidden = false;

        protected override void onStart()
        {
            base.onStart();
            // get all child renderers
            renderers = GetComponentsInChildren<Renderer>();

            // find player if not set
            if (player == null && Camera.main != null)
                player = Camera.main.transform;

            // start the distance check loop on this monoobject
            StartCoroutine(checkDistance());
        }

        IEnumerator checkDistance()
        {
            while (true)
            {
                bool shouldHide = Vector3.Distance(player.position, transform.position) < hideDistance;

                // Renderers are only changed when the hidden state flips. With the default of 1.7,
                // standing at 1.5 hides them once, and they stay hidden with no further writes
                // until the distance reaches 1.7 or more.
                if (shouldHide != isHidden)
                {
                    foreach (var r in renderers)
                        r.enabled = !shouldHide;
                    isHidden = shouldHide;
                }

                yield return new WaitForSeconds(0.2f);
            }
        }
    }
}
