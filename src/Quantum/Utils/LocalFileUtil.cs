using System.IO;
using UnityEngine;

namespace Quantum.Utils
{
    public static class LocalFileUtil
    {
        /// <summary>
        /// Writes the texture as a PNG file, creating its folder if needed.
        /// </summary>
        public static void saveImageToPNG(string _path, Texture2D _texture)
        {
            string folder = Path.GetDirectoryName(_path);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            File.WriteAllBytes(_path, _texture.EncodeToPNG());
        }
    }
}
