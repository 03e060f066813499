using System;
using Aquaponics.Player;
using Aquaponics.Tests.SeedModules;
using Host;
using kcp2k;
using Mirror;
using Quantum.Core.Common;
using Quantum.Seed.Modules.Player;
using UnityEngine;
using SeedFacade = Quantum.Seed.Facades.Seed;

namespace Aquaponics.Tests.PlayerModule
{
    /// <summary>
    /// A loaded Seed with its player data, and a scene like the gameplay one: the project's network
    /// manager with a KCP transport, a player prefab and a start position.
    /// </summary>
    public abstract class PlayerHostFixture : SeedEngineFixture
    {
        protected static readonly Vector3 START = new Vector3(3f, 0f, 4f);

        protected void loadSeedAndPlayer()
        {
            DDOLSingleton<SeedFacade>.getInstance().load();
            SeedFacade.Player.load();
        }

        /// <summary>
        /// The prefab holds OnlinePlayer (hiding the body's renderer for the local view) and
        /// ThirdPersonController; the caller may add more to it.
        /// </summary>
        protected void buildNetworkScene(Action<GameObject> _addToPrefab = null)
        {
            GameObject prefab;
            using (EngineLoop.PrefabScope())
            {
                prefab = new GameObject("Player");
                prefab.tag = "Player";
                prefab.AddComponent<NetworkIdentity>();
                GameObject body = new GameObject("Body");
                body.transform.SetParent(prefab.transform, false);
                MeshRenderer bodyRenderer = body.AddComponent<MeshRenderer>();
                SceneKit.Add<OnlinePlayer>(prefab, ("rendererHides", new Renderer[] { bodyRenderer }));
                SceneKit.Add<ThirdPersonController>(prefab);
                _addToPrefab?.Invoke(prefab);
            }

            GameObject start = SceneKit.Make("StartPosition");
            start.transform.position = START;
            SceneKit.Add<NetworkStartPosition>(start);
            SceneKit.Activate(start);

            GameObject network = SceneKit.Make("NetworkManager");
            SceneKit.Add<KcpTransport>(network);
            SceneKit.Add<Aquaponics.Multiplayer.NetworkManager>(network, ("playerPrefab", prefab));
            SceneKit.Activate(network);
        }
    }
}
