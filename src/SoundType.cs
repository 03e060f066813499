/// <summary>
/// Holds constant names for the three sound categories: BGM, SFX and ambient.
/// </summary>
public class SoundType
{
    public const string BGM = "BGM";
    public const string SFX = "SFX";
    public const string AMBIENT = "AMBIENT";
}
