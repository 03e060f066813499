/*
 * Public const keys, copied into every assembly that uses them at compile time, so a changed value
 * needs those assemblies rebuilt.
 */
namespace Aquaponics.ConstructionSystem
{
    public static class ConstructionItemAttribute
    {
        public const string POSITION = "position";
        public const string ROTATION = "rotation";
        public const string PARTS = "parts";
    }
}
