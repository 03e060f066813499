using System;
using Quantum.Core.Common;
using Quantum.Seed.Modules.Sound;
using UnityEngine.UI;

namespace Quantum.Seed.Extensions
{
    public static class ButtonExtension
    {
        /// <summary>
        /// Adds a click listener; with _playSound the clip at _soundPath plays as an SFX first.
        /// </summary>
        public static void OnClick(this Button _button, Action _onClick, bool _playSound = false, string _soundPath = null)
        {
            _button.onClick.AddListener(() =>
            {
                if (_playSound && !string.IsNullOrEmpty(_soundPath))
                {
                    DDOLSingleton<SoundManager>.getInstance().playOneShot(SoundCategory.SFX, _soundPath);
                }
                _onClick();
            });
        }
    }
}
