/*
 * Checks how text keys are translated and which languages the demo edition offers. Placeholders
 * such as {NUMBER} pass through translation untouched, and the caller fills them in afterwards.
 */
using System.Collections.Generic;
using Aquaponics.Lang;
using Quantum.Core.Common;
using Quantum.Seed.Modules.Language;
using Xunit;
using SeedFacade = Quantum.Seed.Facades.Seed;

namespace Aquaponics.Tests.SeedModules
{
    public class LangTests : SeedEngineFixture
    {
        [Fact]
        public void TranslateKeepsTheEnglishKeyAndTurnsEnterIntoALineBreak()
        {
            const string text = "Contract Ends in{ENTER}{NUMBER} Day(s)";
            // Even before the seed facade is loaded, {ENTER} becomes "\n" and the English key
            // comes back otherwise unchanged.
            Assert.Equal("Contract Ends in\n{NUMBER} Day(s)", LangExtension.translate(text));

            DDOLSingleton<SeedFacade>.getInstance().load();
            SeedFacade.Lang.load(LangId.getAllLangIds());
            // The placeholder survives translation, so replacing it with "5" gives "Contract Ends
            // in\n5 Day(s)".
            Assert.Equal("Contract Ends in\n5 Day(s)", text.translate().Replace("{NUMBER}", "5"));
            Assert.Equal("Contract Ends in\n{NUMBER} Day(s)", SeedFacade.Lang.translate(text));
        }

        [Fact]
        public void TheDemoEditionOffersEnglishOnly()
        {
            Assert.True(SeedFacade.Version.isDemoVersion());
            Assert.Equal(new List<string> { LangId.EN }, LangId.getAllLangIds());

            DDOLSingleton<SeedFacade>.getInstance().load();
            SeedFacade.Lang.load(LangId.getAllLangIds());
            // In the demo the switch to German is ignored: English stays both the only language
            // offered and the active one.
            SeedFacade.Lang.setActiveLanguage(LangId.DE);
            Assert.Equal(new List<string> { LangId.EN }, SeedFacade.Lang.getLanguages());
            Assert.Equal(LangId.EN, SeedFacade.Lang.getActiveLanguage());
        }
    }
}
