/*
 * Declares an empty MonoObject component with no fields or behaviour of its own.
 */
using Quantum.Core.Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Aquaponics.Tablet
{
    public class SingleBuySeedCartItem: MonoObject
    {
    }
}
