/*
 * Keeps one full-screen fader alive across scene loads and offers static coroutines that fade it
 * in or out over fadeDuration seconds. getInstance finds the fader lazily. Awake keeps the first
 * instance and destroys any duplicate. fade animates the CanvasGroup alpha and blocks raycasts
 * while it runs; callers can poll IsFading.
 */
using System.Collections;
using UnityEngine;

namespace Quantum.Seed.Modules.ScreenFaders
{
    public class ScreenFader : MonoBehaviour
    {
        private static ScreenFader           instance;
        [SerializeField] protected CanvasGroup faderCanvasGroup;
        [SerializeField] protected float       fadeDuration = 1f;
        protected                  bool        fading       = false;

        public static ScreenFader getInstance()
        {
            if (instance == null) instance = FindObjectOfType<ScreenFader>();
            return instance;
        }

        public static bool IsFading => getInstance().fading;

        private void Awake()
        {
            // When a later scene holds a second fader, that fader is destroyed here, so the one
            // kept from the first scene stays the single instance.
            if (getInstance() != this)
            {
                Destroy(gameObject);
            }
            else
            {
                DontDestroyOnLoad(gameObject);
            }
        }

        protected IEnumerator fade(float _finalAlpha, CanvasGroup _canvasGroup)
        {
            fading = true;
            _canvasGroup.blocksRaycasts = true;

            // The speed is set so the whole fade takes fadeDuration whatever the starting alpha.
            // From 0.25 to 1 with a duration of 1, the speed is 0.75 per second and the fade lasts
            // 1 s.
            float _fadeSpeed = Mathf.Abs(_canvasGroup.alpha - _finalAlpha) / fadeDuration;

            while (!Mathf.Approximately(_canvasGroup.alpha, _finalAlpha))
            {
                _canvasGroup.alpha =
                    Mathf.MoveTowards(_canvasGroup.alpha, _finalAlpha, _fadeSpeed * Time.deltaTime);
                yield return null;
            }

            // The alpha is snapped to the exact target, because Approximately may end the loop a
            // little short of it.
            _canvasGroup.alpha = _finalAlpha;
            fading             = false;
            _canvasGroup.blocksRaycasts = false;
        }

        public static void setAlpha(float _alpha)
        {
            var _canvasGroup = getInstance().faderCanvasGroup;
            _canvasGroup.alpha = _alpha;
        }

        public static IEnumerator fadeSceneIn()
        {
            var _canvasGroup = getInstance().faderCanvasGroup;
            yield return getInstance().StartCoroutine(getInstance().fade(0f, _canvasGroup));
            // The fader is deactivated only after the fade finishes, so the fully transparent
            // overlay no longer sits over the scene.
            _canvasGroup.gameObject.SetActive(false);
        }

        public static IEnumerator fadeSceneOut()
        {
            var _canvasGroup = getInstance().faderCanvasGroup;
            // The fader is activated before fading, so the overlay can be seen while its alpha
            // rises.
            _canvasGroup.gameObject.SetActive(true);
            yield return getInstance().StartCoroutine(getInstance().fade(1f, _canvasGroup));
        }
    }
}
