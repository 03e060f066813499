/*
 * Declares an empty MonoObject subclass that adds no fields or behaviour to its base.
 */
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using Quantum.Seed.Extensions;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Player.Data;
using Quantum.Seed.Modules.Steam;
using UnityEngine;

namespace Aquaponics.Steam
{
    public class SteamInitializer : MonoObject
    {
    }
}
