/*
 * Looks up plot images among PlotImagePersistent assets by plot key. getImage returns a random
 * entry's image when the key is null or blank. Otherwise it returns the image of the first asset
 * whose key matches, or defaultImage when none matches.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Quantum.Core.Data.Persistent;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

namespace Quantum.Seed.Modules.PlotTree
{
    [CreateAssetMenu(menuName = "Hydroponics/PlotImageDatabase", fileName = "PlotImageDatabase")]
    public class PlotImageDatabase : PersistentDatabase<PlotImagePersistent>
    {
        [FormerlySerializedAs("_defaultImage")]
        [SerializeField] private Sprite defaultImage;

        private PlotImagePersistent getPersistentWithKey(string _key)
        {
            // If two assets share a key, the first one wins; the result is null when none matches.
            return scriptableObjectData.FirstOrDefault(_object => _object.getKey() == _key);
        }

        public Sprite getImage(string _plotKey = null)
        {
            if (string.IsNullOrWhiteSpace(_plotKey)) return getRandomImage(getScriptableObjectData());
            var _persistent = getPersistentWithKey(_plotKey);
            if (_persistent != null)
            {
                return _persistent.getImage();
            }

            return defaultImage;
        }

        private Sprite getRandomImage(List<ISerializableObjectPersistent> _persistents)
        {
            // The integer Random.Range leaves out the upper bound, so with 4 entries the index is
            // 0 to 3.
            var _index = Random.Range(0, _persistents.Count);
            return _persistents[_index].getAttribute<Sprite>("image");
        }
    }
}
