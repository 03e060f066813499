namespace Aquaponics.AquaponicsGrowbed
{
	/// <summary>
	/// Attribute keys; the value matches the storage ids key in the grow bed state.
	/// </summary>
	internal class EAquaponicsGrowbedItemTransientKey
	{
		public const string STORAGES = "storages"; // Field key for storages in the transient data
	}

	internal class EAquaponicsGrowbedManagerKey
	{
		public const string MEDIAS = "medias";
	}
}
