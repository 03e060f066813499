namespace Quantum.Seed.Data.Trackers
{
    /// <summary>
    /// How a tracked event's key is written as its name; NONE keeps the enum name.
    /// </summary>
    public enum EnumFormatter
    {
        NONE
    }
}
