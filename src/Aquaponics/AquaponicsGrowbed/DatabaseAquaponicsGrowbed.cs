/*
 * Asset-backed table of growbed types that answers lookups by persistent id. Each lookup finds the
 * asset with that id. For the TSV-backed fields it then looks for a row in DatabaseGrowbed.tsv,
 * under streaming assets, whose "key" column equals the asset's key, and a matching row's value
 * wins over the asset's own field. For an unknown id the guarded getters return null, zero, false
 * or an empty string. The sprite getters and the name, description and price fallbacks need an id
 * that names an existing asset.
 */
namespace Aquaponics.AquaponicsGrowbed
{
	using UnityEngine;
	using Quantum.Core.Data.Persistent;
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using System.IO;
	using System.Linq;

	[CreateAssetMenu(fileName = "DatabaseGrowbed", menuName = "Aquaponics/Growbed/DatabaseGrowbed")]
	public class DatabaseAquaponicsGrowbed : PersistentDatabase<AquaponicsGrowbedPersistent>
	{
		private const string DATABASE_GROWBED_TSV_PATH = "DatabaseGrowbed.tsv";
		
		protected override void setup()
		{
			base.setup();
			// Application.streamingAssetsPath is the StreamingAssets folder, so the TSV is read as
			// a plain file next to the build.
			string tsvFilePath = Path.Combine(Application.streamingAssetsPath, DATABASE_GROWBED_TSV_PATH);
			setTsvFilePath(tsvFilePath);
		}

		protected override async Task loadData()
		{
			await base.loadData();
		}

		private IGenericPersistent getPersistentDataFromTSV(int _id)
		{
			// Returns null both for an unknown id and for a known id whose key has no TSV row, and
			// callers then fall back to the asset. If several rows share a key, the first one is
			// used.
			AquaponicsGrowbedPersistent growBedPersistent = getPersistentWithId(_id);
			if (growBedPersistent == null)
				return null;
			string key = growBedPersistent.getKey();
			return getTsvData().FirstOrDefault(_obj => _obj.getAttribute<string>("key") == key);
		}

		public GameObject getPrefab(int _idGrowbed)
		{
			AquaponicsGrowbedPersistent persistent = getPersistentWithId(_idGrowbed);
			return persistent != null ? persistent.getPrefab() : null;
		}

		private AquaponicsGrowbedPersistent getPersistentWithId(int _idGrowbed)
		{
			// A linear search on every call; if ids are duplicated, the first asset in list order
			// is returned.
			return getSerializableObjectPersistents().FirstOrDefault(_p => _p.getId() == _idGrowbed);
		}

		public int getCountPersistent() => getSerializableObjectPersistents().Count();
		public List<AquaponicsGrowbedPersistent> getPersistentList() => getSerializableObjectPersistents();

		public int getRandomId()
		{
			// The int overload of Random.Range excludes its maximum, so a length of 3 gives index
			// 0, 1 or 2. The list must not be empty.
			var length = scriptableObjectData.Count;
			var randomIndex = Random.Range(0, length);

			return scriptableObjectData[randomIndex].getId();
		}

		public Sprite getIconSprite(int _persistentId) => getPersistentWithId(_persistentId).getIcon();
		public Sprite getInfoIllustrationSprite(int _persistentId) => getPersistentWithId(_persistentId).getInfoIllustration();

		public string getName(int _persistentId)
		{
			var persistent = getPersistentDataFromTSV(_persistentId);
			if (persistent != null)
				return persistent.getAttribute<string>("growbedName");
			// Without a TSV row the id must name an existing asset here.
			return getPersistentWithId(_persistentId).getGrowbedName();
		}

		public string getDescription(int _persistentId)
		{
			var persistent = getPersistentDataFromTSV(_persistentId);
			if (persistent != null)
				return persistent.getAttribute<string>("description");
			return getPersistentWithId(_persistentId).getDescription();
		}

		public int getBasePrice(int _persistentId)
		{
			var persistent = getPersistentDataFromTSV(_persistentId);
			if (persistent != null)
				return persistent.getAttribute<int>("basePrice");
			return getPersistentWithId(_persistentId).getBasePrice();
		}

		public bool isLocked(int _idPersistent)
		{
			var growBedPersistent = getPersistentWithId(_idPersistent);
			// Unknown ids count as unlocked, and the TSV is not consulted for this flag.
			return growBedPersistent != null && growBedPersistent.isLocked();
		}

		public int getRequiredChapterToUnlock(int _idPersistent)
		{
			var persistent = getPersistentDataFromTSV(_idPersistent);
			if (persistent != null)
				return persistent.getAttribute<int>("requiredChapterToUnlock");
			var growBedPersistent = getPersistentWithId(_idPersistent);
			return growBedPersistent != null ? growBedPersistent.getRequiredChapterToUnlock() : 0;
		}

		public string getKey(int _persistentId)
		{
			var growBedPersistent = getPersistentWithId(_persistentId);
			return growBedPersistent != null
				? growBedPersistent.getKey()
				: "";
		}

		public int getPlantCapacity(int _persistentId)
		{
			var persistent = getPersistentDataFromTSV(_persistentId);
			if (persistent != null)
				return persistent.getAttribute<int>("plantCapacity");
			var growBedPersistent = getPersistentWithId(_persistentId);
			return growBedPersistent != null
				? growBedPersistent.getPlantCapacity()
				: 0;
		}

		public int getFishCapacity(int _persistentId)
		{
			var persistent = getPersistentDataFromTSV(_persistentId);
			if (persistent != null)
				return persistent.getAttribute<int>("fishCapacity");
			var growBedPersistent = getPersistentWithId(_persistentId);
			return growBedPersistent != null ? growBedPersistent.getFishCapacity() : 0;
		}
	}
}
