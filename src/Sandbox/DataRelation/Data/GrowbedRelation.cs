/*
 * Holds the string keys that name a growbed's fish and plants relations.
 */
namespace Sandbox.DataRelation.Data
{
    public class GrowbedRelation
    {
        public const string FISH = "fish";
        public const string PLANTS = "plants";
    }
}
