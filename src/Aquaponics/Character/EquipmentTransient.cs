/*
 * Runtime record for one piece of equipment, created by CharacterObject.createEquipmentTransient
 * from a persistent id. It returns true from skipSaveLoad for every instance and reads its
 * animation and attach point from attributes stored under the two keys below.
 */
using Quantum.Core.Common;
using Quantum.Core.Data.Transient;

namespace Aquaponics.Character
{
    public class EquipmentTransient : Transient<EquipmentTransient>, IEquipmentTransient
    {
        private const string CHARACTER_ANIMATION    = "characterAnimation";
        private const string EQUIPMENT_POINT        = "equipmentPoint";

        public override bool skipSaveLoad { get { return true; } }

        protected override void setup()
        {
            base.setup();
        }

        public EAnimationParameter getCharacterAnimation() => getAttribute<EAnimationParameter>(CHARACTER_ANIMATION);
        public EEquipmentPoint     getEquipmentPoint()     => getAttribute<EEquipmentPoint>(EQUIPMENT_POINT);
    }
}
