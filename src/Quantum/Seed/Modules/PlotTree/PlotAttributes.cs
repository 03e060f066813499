/*
 * String constants for plot line and plot image attribute fields. IMAGE has the value "image" in
 * both classes.
 */
namespace Quantum.Seed.Modules.PlotTree
{
    public static class PlotLineAttributes
    {
        public const string CHAPTER_KEY = "chapter_key";
        public const string IMAGE = "image";
    }
    
    public static class PlotImageAttributes
    {
        public const string PLOT_KEY = "plot_key";
        public const string IMAGE = "image";
    }
}
