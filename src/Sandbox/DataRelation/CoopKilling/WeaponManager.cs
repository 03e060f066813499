/*
 * Spawns ten random weapons on the server once the weapon database has loaded. For each weapon, it
 * picks a definition and a position and instantiates the prefab. It then creates a WeaponTransient
 * from the definition's id and spawns the object over the network. Finally it records the
 * transient id against the weapon's NetworkIdentity in a synced map.
 */
using System.Threading.Tasks;
using Mirror;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.CoopHunting;
using Sandbox.DataRelation.CoopKilling.Data;
using UnityEngine;

namespace Sandbox.DataRelation.CoopKilling
{
    public class WeaponManager : QuantumNetworkBehaviour
    {
        /// <summary>
        /// Mirror syncs this map from server to clients, and it is written only in
        /// generateRandomWeapons.
        /// </summary>
        private readonly SyncDictionary<int, NetworkIdentity>
            weapons = new(); // transient id to network weapon map

        [SerializeField]
        private RandomAreaPicker randomAreaPicker;

        [SerializeField]
        private WeaponDatabase weaponDatabase;

        private Task databaseLoad;

        /// <summary>
        /// The load may finish after Awake returns, so OnStartServer waits for it before
        /// generateRandomWeapons.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            databaseLoad = weaponDatabase.load();
        }

        public override async void OnStartServer()
        {
            base.OnStartServer();
            await databaseLoad;
            generateRandomWeapons();
        }

        private void generateRandomWeapons()
        {
            for (var i = 0; i < 10; i++)
            {
                var _randomWeapon = weaponDatabase.getRandom();
                var _position = randomAreaPicker.getRandomPosition();
                var _weapon = Instantiate(_randomWeapon.getWeaponPrefab(), _position, Quaternion.identity);
                var _gun = weaponDatabase.createTransient<Data.WeaponTransient>(_randomWeapon.getId(), true);
                var _weaponLogic = _weapon.GetComponent<IWeapon>();

                NetworkServer.Spawn(_weapon);
                // SyncDictionary.Add throws if the transient id is already a key.
                weapons.Add(_gun.getId(), _weaponLogic.getNetIdentity());
            }
        }
    }
}
