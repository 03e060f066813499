using System;
using System.Collections.Generic;
using UnityEngine;

namespace Quantum.Seed.Modules.LoadingScreen.Data
{
    /// <summary>
    /// The image shown while each scene loads.
    /// </summary>
    [CreateAssetMenu(menuName = "Quantum/LoadingScreen/LoadingImageDatabase", fileName = "LoadingImageDatabase")]
    public class LoadingImageDatabase : ScriptableObject
    {
        [Serializable]
        public class LoadingImage
        {
            public string sceneName;
            public Sprite image;
        }

        [SerializeField] private List<LoadingImage> images = new List<LoadingImage>();

        /// <summary>
        /// Null when the scene has no image.
        /// </summary>
        public Sprite getImage(string _sceneName)
        {
            LoadingImage loadingImage = images.Find(_image => _image.sceneName == _sceneName);
            return loadingImage != null ? loadingImage.image : null;
        }
    }
}
