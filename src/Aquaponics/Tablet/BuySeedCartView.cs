/*
 * Empty MonoObject component with no members of its own.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace Aquaponics.Tablet
{
    public class BuySeedCartView : Quantum.Core.Objects.MonoObject
    {
    }
}
