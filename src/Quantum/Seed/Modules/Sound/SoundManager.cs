using System.Collections;
using System.Collections.Generic;
using Quantum.Core.Common;
using UnityEngine;

namespace Quantum.Seed.Modules.Sound
{
    /// <summary>
    /// Plays clips from Resources by category ("BGM", "SFX", "AMBIENT"). Each category has one
    /// source for play and playWithFade and its own volume, which scales what it plays.
    /// </summary>
    public class SoundManager : DDOLSingleton<SoundManager>
    {
        private const float FADE_DURATION = 1f;

        private readonly Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();
        private readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();
        private readonly Dictionary<string, float> clipVolumes = new Dictionary<string, float>();
        private readonly HashSet<string> unscaledCategories = new HashSet<string>();
        private readonly Dictionary<string, Coroutine> fades = new Dictionary<string, Coroutine>();

        /// <summary>
        /// Sets a category's volume (0 to 1); what the category is playing follows at once.
        /// </summary>
        public void setVolume(string _category, float _volume)
        {
            categoryVolumes[_category] = Mathf.Clamp01(_volume);
            if (sources.TryGetValue(_category, out AudioSource source) && !fades.ContainsKey(_category))
            {
                source.volume = getSourceVolume(_category);
            }
        }

        private float getCategoryVolume(string _category)
        {
            return categoryVolumes.TryGetValue(_category, out float volume) ? volume : 1f;
        }

        /// <summary>
        /// Plays the clip once over what the category plays. _stopCurrent stops that first.
        /// </summary>
        public void playOneShot(string _category, string _path, float _volume = 1f, bool _useCategoryVolume = true, bool _stopCurrent = false)
        {
            AudioSource source = getSource(_category);
            if (_stopCurrent)
            {
                source.Stop();
            }
            source.PlayOneShot(loadClip(_path), _useCategoryVolume ? _volume * getCategoryVolume(_category) : _volume);
        }

        /// <summary>
        /// Plays the clip on the category's source, in place of what it played.
        /// </summary>
        public void play(string _category, string _path, float _volume = 1f, bool _useCategoryVolume = true, bool loop = false)
        {
            stopFade(_category);
            AudioSource source = getSource(_category);
            clipVolumes[_category] = _volume;
            if (_useCategoryVolume)
            {
                unscaledCategories.Remove(_category);
            }
            else
            {
                unscaledCategories.Add(_category);
            }
            source.clip = loadClip(_path);
            source.loop = loop;
            source.volume = getSourceVolume(_category);
            source.Play();
        }

        /// <summary>
        /// Like play, but with fadeIn the volume rises from silence over a second. A clip the
        /// category is already playing goes on without restarting.
        /// </summary>
        public void playWithFade(string _category, string _path, float _volume = 1f, bool loop = false, bool fadeIn = false)
        {
            AudioSource source = getSource(_category);
            AudioClip clip = loadClip(_path);
            if (source.isPlaying && source.clip == clip)
            {
                return;
            }
            play(_category, _path, _volume, true, loop);
            if (fadeIn)
            {
                source.volume = 0f;
                fades[_category] = StartCoroutine(fadeVolume(_category, source));
            }
        }

        /// <summary>
        /// Plays the clip once at a point in the world, from a source made there for it.
        /// </summary>
        public void playAtPoint(string _category, AudioClip _clip, Vector3 _position, float _volume = 1f)
        {
            GameObject point = new GameObject("One shot audio");
            point.transform.position = _position;
            AudioSource source = point.AddComponent<AudioSource>();
            source.PlayOneShot(_clip, _volume * getCategoryVolume(_category));
            Destroy(point);
        }

        private IEnumerator fadeVolume(string _category, AudioSource _source)
        {
            float elapsed = 0f;
            while (elapsed < FADE_DURATION)
            {
                elapsed += Time.deltaTime;
                _source.volume = Mathf.Clamp01(elapsed / FADE_DURATION) * getSourceVolume(_category);
                yield return null;
            }
            fades.Remove(_category);
        }

        private void stopFade(string _category)
        {
            if (fades.TryGetValue(_category, out Coroutine fade))
            {
                StopCoroutine(fade);
                fades.Remove(_category);
            }
        }

        /// <summary>
        /// The volume of the clip played, scaled by the category's unless play said not to.
        /// </summary>
        private float getSourceVolume(string _category)
        {
            float volume = clipVolumes.TryGetValue(_category, out float clipVolume) ? clipVolume : 1f;
            return unscaledCategories.Contains(_category) ? volume : volume * getCategoryVolume(_category);
        }

        private AudioSource getSource(string _category)
        {
            if (!sources.TryGetValue(_category, out AudioSource source) || source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
                sources[_category] = source;
            }
            return source;
        }

        private static AudioClip loadClip(string _path)
        {
            return Resources.Load<AudioClip>(_path);
        }
    }
}
