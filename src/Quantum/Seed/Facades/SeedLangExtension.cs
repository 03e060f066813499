using Quantum.Seed.Modules.Language;

/// <summary>
/// translate() for the files that import Quantum.Seed.Facades but not the language module. It lives
/// in the global namespace, which the compiler searches before imported namespaces, so it never
/// makes a call ambiguous; it hands over to LangExtension.
/// </summary>
public static class SeedLangExtension
{
    public static string translate(this string _text)
    {
        return LangExtension.translate(_text);
    }
}
