/*
 * String constants for growbed attribute fields. Each value is its constant's name in lower case,
 * such as RANDOM_CODE as "random_code".
 */
namespace Sandbox.DataRelation.Data
{
    public static class GrowbedAttributes
    {
        public const string NAME = "name";
        public const string POSITION = "position";
        public const string ROTATION = "rotation";
        public const string PREFAB = "prefab";
        public const string THUMBNAIL = "thumbnail";
        public const string RANDOM_CODE = "random_code";
    }
}
