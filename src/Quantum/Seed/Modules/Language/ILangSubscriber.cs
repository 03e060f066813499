namespace Quantum.Seed.Modules.Language
{
    /// <summary>
    /// Told when the active language changes, to set its texts again.
    /// </summary>
    public interface ILangSubscriber
    {
        void refreshTranslatedTexts();
    }
}
