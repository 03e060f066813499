/*
 * Label text for a rack, shown as "shelf"; unlike the other LangKey classes here, it is public.
 */
namespace Aquaponics.Rack
{
    public static class LangKey
    {
        public const string RACK = "shelf";
    }
}
