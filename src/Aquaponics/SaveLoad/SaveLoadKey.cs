/*
 * Holds the slot name used for the default save.
 */
using UnityEngine;

namespace Aquaponics.SaveLoad
{
    public class SaveLoadKey : MonoBehaviour
    {
        public const string DEFAULT_SLOT_NAME = "default";
    }
}
