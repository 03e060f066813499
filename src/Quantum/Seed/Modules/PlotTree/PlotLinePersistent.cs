/*
 * A serialized row holding a chapter key and a sprite; PlotLineDatabase reads them under these
 * attribute names.
 */
using System;
using Quantum.Core.Data.Persistent;
using UnityEngine;
using UnityEngine.Serialization;

namespace Quantum.Seed.Modules.PlotTree
{
	[Serializable]
	public class PlotLinePersistent : SerializableObjectPersistent
	{
		[SerializeField] private string chapter_key;
		[SerializeField] private Sprite image;
    }
}
