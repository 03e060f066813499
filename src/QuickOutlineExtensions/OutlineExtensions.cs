/*
 * Copies outline color, width and mode from an OutlineConfig asset onto an Outline component. The
 * name-based overloads get a config from getOutlineConfig and pass it to the config overload,
 * which does the copying. getOutlineConfig loads a config from Resources the first time a name is
 * requested and keeps it in a static dictionary. A null config only logs a message and leaves the
 * outline unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuickOutlineExtensions
{
    [CreateAssetMenu(fileName = "OutlineConfig", menuName = "QuickOutline/OutlineConfig")]
    public class OutlineConfig : ScriptableObject
    {
        [ColorUsage(true, true)]
        [SerializeField]
        private Color color;

        [SerializeField]
        private float width;

        [SerializeField]
        private Outline.Mode outlineMode;
        
        public Color Color => color;

        public float Width => width;

        public Outline.Mode OutlineMode => outlineMode;
    }

    public static class OutlineExtensions
    {
        private const string DEFAULT_OUTLINE = "DefaultOutline";

        /// <summary>
        /// Shared by every caller while the static class lives. Only successfully loaded configs
        /// are stored, so a name that fails to load triggers a new Resources.Load on every call.
        /// </summary>
        private static Dictionary<string, OutlineConfig> outlineConfig = new();

        public static void setupWithDefaultOutlineConfig(this Outline outline)
        {
            setupOutline(outline, DEFAULT_OUTLINE);
        }

        public static void setupOutline(this Outline _outline, string _outlineName)
        {
            var _config = getOutlineConfig(_outlineName);
            setupOutline(_outline, _config);
        }

        public static void setupOutline(this Outline _outline, OutlineConfig _config)
        {
            if (_config != null)
            {
                _outline.OutlineColor = _config.Color;
                _outline.OutlineWidth = _config.Width;
                _outline.OutlineMode = _config.OutlineMode;

                // Returning here skips the log, so the three properties are either all written or
                // none are.
                return;
            }

            Debug.Log("OutlineConfig is null");
        }

        private static OutlineConfig getOutlineConfig(string _outlineName)
        {
            if (!outlineConfig.ContainsKey(_outlineName))
            {
                var _loadedConfig = Resources.Load<OutlineConfig>(_outlineName);
                if (_loadedConfig != null)
                {
                    outlineConfig[_outlineName] = _loadedConfig;
                }
            }

            if (outlineConfig.ContainsKey(_outlineName))
            {
                return outlineConfig[_outlineName];
            }

            return null;
        }
    }
}
