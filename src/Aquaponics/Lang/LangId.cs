/*
 * Holds the display name of each supported language as a string constant and lists them by
 * reflection.
 */
using Aquaponics.Commodity;
using Quantum.Seed.Modules.Localizater;
using System.Collections.Generic;
using System.Linq;
using QS = Quantum.Seed.Facades.Seed;

namespace Aquaponics.Lang
{
    // https://www.iana.org/assignments/language-subtag-registry/language-subtag-registry
    public class LangId
    {
        public const string EN = "English";         // en
        public const string ID = "Bahasa Indonesia";// id
        public const string DE = "Deutsch";         // de
        public const string JA = "日本語";            // ja
        public const string ZH_CN = "简体中文";      // zh-CN
        public const string ZH_TW = "繁體中文";      // zh-TW

        public const string FR = "Français";        // fr
        public const string IT = "Italiano";        // it
        public const string ES = "Español";         // es
        public const string NL = "Nederlands";      // nl
        public const string KO = "한국어";          // ko
        public const string PT = "Português";       // pt
        public const string PT_BR = "Português (Brazil)";
        public const string RU = "Русский язык";    // ru

        public static List<string> getAllLangIds()
        {
            // Demo builds offer English only, and a null version object counts as a full build.
            if (QS.Version != null && QS.Version.isDemoVersion()) return new List<string>() { EN };
            // Every public const field (literal and not readonly) is picked up, so adding a
            // constant here adds a language. The values returned are display names such as
            // "Deutsch", not short codes, and their order is whatever reflection yields.
            return typeof(LangId).GetFields()
                        .Where(f => f.IsLiteral && !f.IsInitOnly)
                        .Select(f => f.GetValue(null).ToString())
                        .ToList();
        }
    }
}
