/*
 * Saves transients through the seed facade into the fixture's per-test data folder, reads the JSON
 * file back directly and then loads it. The first test checks the saved version, which transient
 * types are written and when the load events fire. The second rewrites a save's version on disk
 * and checks which saves the early access config marks as deprecated.
 */
using System.Collections.Generic;
using System.IO;
using Aquaponics.Cashier;
using Aquaponics.ConstructionSystem;
using Aquaponics.SaveLoad;
using Newtonsoft.Json.Linq;
using Quantum.Core.Common;
using Quantum.Core.Data.Transient;
using Xunit;
using SeedFacade = Quantum.Seed.Facades.Seed;

namespace Aquaponics.Tests.SeedModules
{
    public class SaveLoadTests : SeedEngineFixture
    {
        [Fact]
        public void SavedTransientsComeBackWithTheVersionKeyAfterTheLoadEvents()
        {
            DDOLSingleton<SeedFacade>.getInstance().load();
            SalesTransient open = SalesTransient.make();
            open.setCustomerId(7);
            open.setTotalPayment(120);
            SalesTransient completed = SalesTransient.make();
            completed.setIsCompleted(true);
            ConstructionStepTransient.make().setPartKey(3);

            SeedFacade.SaveLoad.save("round-trip");

            // Only the file name has to contain the save name; Assert.Single requires exactly one
            // matching file in the data folder.
            JObject saveData = JObject.Parse(File.ReadAllText(Assert.Single(Directory.GetFiles(dataPath, "*round-trip*"))));
            Assert.Equal(3, saveData["version"].Value<int>());
            // Transients are keyed by the type's full name, and both sales are written, the
            // completed one included.
            Assert.Equal(2, ((JArray)saveData["transients"][typeof(SalesTransient).FullName]).Count);
            // The construction step is not written at all, so its key is absent from the file.
            Assert.Null(saveData["transients"][typeof(ConstructionStepTransient).FullName]);

            List<string> events = new List<string>();
            SeedFacade.SaveLoad.OnBeforeLoad += _data =>
            {
                events.Add("before " + _data["version"]);
                // Clearing both registries before the load means the count taken afterwards shows
                // only what the file rebuilt, not live objects as well.
                Transient<SalesTransient>.destroyInstances();
                Transient<ConstructionStepTransient>.destroyInstances();
            };
            // This handler runs after the transients are rebuilt, so it sees one sale: the
            // completed sale drops itself during the load.
            SeedFacade.SaveLoad.OnAfterLoad += _data => events.Add("after " + Transient<SalesTransient>.count());
            SeedFacade.SaveLoad.load("round-trip");

            // The completed sale drops itself in mutateDataAfterLoad; the step was never saved.
            Assert.Equal(new List<string> { "before 3", "after 1" }, events);
            SalesTransient loaded = Transient<SalesTransient>.first();
            Assert.NotSame(open, loaded);
            // The loaded sale is a new object, yet it keeps the saved id and field values.
            Assert.Equal(open.getId(), loaded.getId());
            Assert.Equal(7, loaded.getCustomerId());
            Assert.Equal(120, loaded.getTotalPayment());
            Assert.False(loaded.isCompleted());
            Assert.Equal(0, Transient<ConstructionStepTransient>.count());
        }

        [Fact]
        public void EarlyAccessConfigMarksSavesBelowVersionThreeDeprecated()
        {
            DDOLSingleton<SeedFacade>.getInstance().load();
            SeedFacade.SaveLoad.addDeprecationConfig(new EarlyAccessDeprecationConfig());
            SalesTransient.make().setCustomerId(1);

            SeedFacade.SaveLoad.save("old");
            string oldFile = Assert.Single(Directory.GetFiles(dataPath, "*old*"));
            JObject oldData = JObject.Parse(File.ReadAllText(oldFile));
            // Setting the version to 2 on disk turns this into an older save and changes nothing
            // else.
            oldData["version"] = 2;
            File.WriteAllText(oldFile, oldData.ToString());
            SeedFacade.SaveLoad.save("current");

            Assert.True(SeedFacade.SaveLoad.isSaveDataDeprecated("old"));
            Assert.False(SeedFacade.SaveLoad.isSaveDataDeprecated("current"));
            Assert.False(SeedFacade.SaveLoad.isSaveDataExists("missing"));
            // A save that does not exist is reported neither as existing nor as deprecated.
            Assert.False(SeedFacade.SaveLoad.isSaveDataDeprecated("missing"));
        }
    }
}
