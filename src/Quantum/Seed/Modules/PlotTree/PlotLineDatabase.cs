/*
 * Picks a sprite for a chapter from PlotLinePersistent entries, reading chapter_key and image by
 * attribute name. getImage returns defaultImage when the data list is null or no entry matches. It
 * picks a random entry when the chapter key is null or blank.
 */
using System.Linq;
using System.IO;
using System.Collections.Generic;
using Quantum.Core.Data.Persistent;
using Random = UnityEngine.Random;
using Sprite = UnityEngine.Sprite;
using UnityEngine;
using UnityEngine.Serialization;

namespace Quantum.Seed.Modules.PlotTree
{
	[CreateAssetMenu(menuName = "Hydroponics/PlotLineDatabase", fileName = "PlotLineDatabase")]
	public class PlotLineDatabase : PersistentDatabase<PlotLinePersistent>
	{
		[FormerlySerializedAs("_defaultImage")]
		[SerializeField] private Sprite defaultImage;

		public Sprite getImage(string _chapterKey = null)
		{
			var _persistentsList = getScriptableObjectData();
			if (_persistentsList is null) return defaultImage;
			if (string.IsNullOrWhiteSpace(_chapterKey)) return getRandomImage(_persistentsList);
			// The folder and extension are stripped, so a path like Plot/chapter1.tsv matches the
			// chapter_key chapter1.
			_chapterKey = Path.GetFileNameWithoutExtension(_chapterKey);
			foreach (var _persistent in _persistentsList
				.Where(_persistent => _persistent.getAttribute<string>("chapter_key") == _chapterKey))
			{
				// The method returns on the first match, so earlier entries win over later
				// duplicates.
				return _persistent.getAttribute<Sprite>("image");
			}

			return defaultImage;
		}

		public Sprite getDefaultImage()
		{
			return defaultImage;
		}

		private Sprite getRandomImage(List<ISerializableObjectPersistent> _persistents)
		{
			var _index = Random.Range(0, _persistents.Count);
			return _persistents[_index].getAttribute<Sprite>("image");
		}
	}
}
