namespace Quantum.Seed.Modules.Sound
{
    /// <summary>
    /// Names of sound categories, each with its own volume.
    /// </summary>
    public static class SoundCategory
    {
        public const string SFX = "SFX";
    }
}
