/*
 * An asset that pairs a plot key with a sprite. PlotImageDatabase compares getKey with the
 * requested key and returns getImage.
 */
using UnityEngine;
using Quantum.Core.Data;
using Quantum.Core.Data.Transient;
using Quantum.Core.Data.Persistent;
using UnityEngine.Serialization;

namespace Quantum.Seed.Modules.PlotTree
{
	[CreateAssetMenu(fileName = "PlotImage", menuName = "Hydroponics/PlotImageData")]
	public class PlotImagePersistent : ScriptableObjectPersistent
	{
		[SerializeField] private string plot_key;
		[SerializeField] private Sprite image;

		public string getKey()
		{
			return plot_key;
		}

		public Sprite getImage()
		{
			return image;
		}
    }
}
