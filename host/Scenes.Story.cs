// The gameplay scene's story and tablet: the plot tree mediator with its databases, the objective HUD, the
// tablet's panels (My Story, the four shops, cashflow, feedback; the employee panel is the staff area's), the
// plot tree tester (the debug mode's prefab) and the unlock manager (networked: the host spawns it). The parts
// of other areas that the mediator and the shops hand on to (growing's and the store's, built before this) are
// found in the scene.
// Also the tablet's test scene (TestTablet).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Aquaponics.AquaponicsGrowbed;
using Aquaponics.Commodity;
using Aquaponics.FarmStore;
using Aquaponics.Market;
using Aquaponics.Objective;
using Aquaponics.PlayerGrowbed;
using Aquaponics.PlotTreeMediator;
using Aquaponics.Rack.Data;
using Aquaponics.Tablet;
using Aquaponics.UnlockSystem;
using ChartGraph;
using Nutrient;
using Quantum.Seed.Modules.PlotTree;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The demo tree's chapters have at most this many levels and keys a level.</summary>
        private const int PLOT_LEVELS = 6;

        private const int PLOT_SLOTS = 3;

        static partial void buildStory(Gameplay scene)
        {
            PlotTreeDatabase plotTree = ScriptableObject.CreateInstance<PlotTreeDatabase>();
            ObjectiveView objectives = objectiveView(scene.ui);
            Add<PlotTreeMediatorHFS>(Make("PlotTreeMediator", scene.world.transform),
                ("plotTreeDatabase", plotTree),
                ("objectiveView", objectives),
                ("paymentToCashierMediator", found<PaymentToCashierMediator>()),
                ("marketMain", found<MarketMain>()),
                ("farmStoreMediator", found<FarmStoreMediator>()),
                ("playerGrowbedMediator", found<PlayerGrowbedMediator>()),
                ("playerInteractableRackMediator", found<PlayerInteractableRackMediator>()),
                ("databaseCommodity", asset<DatabaseCommodity>()),
                ("databaseGrowbed", asset<DatabaseAquaponicsGrowbed>()),
                ("rackDatabase", asset<DatabaseRack>()));

            // The tablet's panel slots (empty objects the base scene wired) become its panels.
            tabletPanels(scene.ui.Find("Tablet").GetComponent<TabletView>());

            GameObject unlocks = Make("UnlockManager");
            unlocks.AddComponent<Mirror.NetworkIdentity>();
            Add<UnlockManager>(unlocks);
        }

        /// <summary>The tablet's panels: My Story, the shops (with the scene's databases), cashflow, feedback (employees: the staff area's).</summary>
        private static void tabletPanels(TabletView tablet)
        {
            myStoryPanel(slot(tablet, "myStoryPanel"));
            seedPanel(slot(tablet, "buySeedPanel"), ECommodityType.Plant);
            seedPanel(slot(tablet, "buyFishPanel"), ECommodityType.Fish);
            shopPanel<BuyGrowbedPanel, SingleBuyGrowbedItem>(slot(tablet, "buyGrowbedPanel"),
                ("databaseGrowbed", asset<DatabaseAquaponicsGrowbed>()), "growbedSingleItem");
            shopPanel<BuyRackPanel, SingleBuyRackItem>(slot(tablet, "buyRackPanel"),
                ("databaseRack", asset<DatabaseRack>()), "rackSingleItem");
            shopPanel<BuyNutrientPanel, SingleBuyNutrientItem>(slot(tablet, "buyNutrientPanel"),
                ("databaseNutrient", asset<DatabaseNutrient>()), "nutrientSingleItem");
            GameObject cashflow = slot(tablet, "cashflowPanel");
            Add<CashflowPanel>(cashflow, ("chartGraph", Make("chartGraph", cashflow.transform).AddComponent<WindowGraph>()));
            Add<FeedbackPanel>(slot(tablet, "feedbackFormPanel"));
        }

        /// <summary>
        /// The tablet's test scene (--scene TestTablet): the tablet and the daily report, opened by the view that
        /// tests them from the keys, and the plot tree its proxy starts. A scene opened on its own in the editor:
        /// the menu's Seed load comes first.
        /// </summary>
        private static void testTablet()
        {
            Quantum.Core.Common.DDOLSingleton<Quantum.Seed.Facades.Seed>.getInstance().load();
            GameObject root = Make("TestTablet");
            Add<UnityEngine.EventSystems.EventSystem>(root);
            Transform ui = Make("UI", root.transform).transform;
            dialogs(ui);
            TabletView tablet = Add<TabletView>(Make("Tablet", ui));
            tabletPanels(tablet);
            // The seed and fish shops list the game's commodities (in the gameplay scene, the growing area's database).
            DatabaseCommodity commodities = databaseCommodity();
            foreach (BuySeedPanel shop in tablet.GetComponentsInChildren<BuySeedPanel>(true))
            {
                Set(shop, "databaseCommodity", commodities);
            }
            employeePanel(slot(tablet, "employeePanel"), employeeDatabase());
            Hydroponic.DailyReport.DailyReportView report = Add<Hydroponic.DailyReport.DailyReportView>(Make("DailyReport", ui));
            Add<ProxySceneTestTablet>(root, ("plotTreeDatabase", ScriptableObject.CreateInstance<PlotTreeDatabase>()));
            Add<TestTabletView>(Make("TestTabletView", root.transform), ("tabletView", tablet), ("dailyReportView", report));
            Activate(root);
        }

        /// <summary>The objective HUD: a header and one item (title, progress) per active or completed key.</summary>
        private static ObjectiveView objectiveView(Transform _ui)
        {
            ObjectiveItem item;
            using (EngineLoop.PrefabScope())
            {
                item = Add<ObjectiveItem>(new GameObject("ObjectiveItem"));
            }
            return Add<ObjectiveView>(Make("Objective", _ui), ("objectiveItemPrefab", item));
        }

        /// <summary>My Story: the chapter list and the diagram of levels of plot slots with their CLAIM buttons.</summary>
        private static void myStoryPanel(GameObject _panel)
        {
            PlotImageDatabase images = ScriptableObject.CreateInstance<PlotImageDatabase>();
            PlotImagePersistent image = ScriptableObject.CreateInstance<PlotImagePersistent>();
            Set(image, "plot_key", "open-store");
            Set(images, "scriptableObjectData", new List<PlotImagePersistent> { image });
            PlotLineDatabase lines = ScriptableObject.CreateInstance<PlotLineDatabase>();
            PlotLinePersistent line = new PlotLinePersistent();
            Set(line, "chapter_key", "Opening Day");
            Set(lines, "scriptableObjectData", new List<PlotLinePersistent> { line });

            GameObject chapterItem;
            using (EngineLoop.PrefabScope())
            {
                chapterItem = new GameObject("ChapterItem");
                chapterItem.AddComponent<Image>();
                chapterItem.AddComponent<Button>();
                Add<ChapterSelectionItem>(chapterItem);
            }
            ChapterSelectionArea chapters = Add<ChapterSelectionArea>(Make("Chapters", _panel.transform), ("chapterSelectionItemPrefab", chapterItem));

            GameObject diagram = Make("PlotDiagram", _panel.transform);
            diagram.AddComponent<Image>();
            GameObject[] levels = new GameObject[PLOT_LEVELS];
            for (int level = 0; level < PLOT_LEVELS; level++)
            {
                levels[level] = Make("Level" + (level + 1), diagram.transform);
                for (int slot = 0; slot < PLOT_SLOTS; slot++)
                {
                    GameObject plot = Make("Plot" + (level + 1) + "_" + (slot + 1), levels[level].transform);
                    plot.AddComponent<Image>();
                    GameObject blocker = Make("blockerLockGroup", plot.transform);
                    blocker.AddComponent<Image>();
                    Button claim = Button(plot.transform, "claim_btn");
                    Add<SinglePlotItem>(plot, ("blockerLockGroup", blocker), ("claim_btn", claim),
                        ("claim_txt", claim.GetComponentInChildren<TMPro.TMP_Text>(true)));
                }
            }
            GameObject locked = Make("BuyFullVersionInfo", diagram.transform);
            Add<InfoFullVersionPlot>(locked);
            PlotDiagramView view = Add<PlotDiagramView>(diagram, ("arrOfPlotGroup", levels), ("buyFullVersionInfoGroup", locked));

            Add<MyStoryPanel>(_panel,
                ("plotImageDatabase", images),
                ("plotLineDatabase", lines),
                ("chapterSelectionArea", chapters),
                ("plotDiagramView", view));
        }

        /// <summary>The seed (plants) or fry (fish) shop: items of the commodity database with a quantity stepper.</summary>
        private static void seedPanel(GameObject _panel, ECommodityType _type)
        {
            shopPanel<BuySeedPanel, SingleBuySeedItem>(_panel, ("databaseCommodity", asset<DatabaseCommodity>()), "seedSingleItem");
            Set(_panel.GetComponent<BuySeedPanel>(), "currentCategoryState", _type);
        }

        /// <summary>A shop panel with its database and its item prefab (name, description, price, buy button).</summary>
        private static void shopPanel<TPanel, TItem>(GameObject _panel, (string, object) _database, string _itemField)
            where TPanel : Component where TItem : Component
        {
            GameObject item;
            using (EngineLoop.PrefabScope())
            {
                item = new GameObject(typeof(TItem).Name);
                Add<TItem>(item);
            }
            Add<TPanel>(_panel, _database, (_itemField, item));
        }

        /// <summary>The object in one of the tablet's panel fields.</summary>
        private static GameObject slot(TabletView _tablet, string _field)
        {
            return (GameObject)typeof(TabletView).GetField(_field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_tablet);
        }

        /// <summary>
        /// The plot tree tester, the debug mode's prefab (made at the first ShowPlotTreeTester, shown by the next or
        /// F9): fields to set variables, trigger actions, claim keys. Its close button hides it (a persistent
        /// listener), which gives the player back the game's input.
        /// </summary>
        private static PlotTreeTester plotTreeTester(PlotTreeDatabase _plotTree)
        {
            using (EngineLoop.PrefabScope())
            {
                PlotTreeTester tester = Add<PlotTreeTester>(new GameObject("PlotTreeTester"), ("plotTreeDatabase", _plotTree));
                Button(tester.transform, "closeBtn", "Close").onClick.AddPersistentListener(tester.hide);
                return tester;
            }
        }

        /// <summary>The scene's object of that type (another area's, built before this one; networked ones are not active yet).</summary>
        private static T found<T>() where T : Component
        {
            return Object.FindObjectOfType<T>(true);
        }

        /// <summary>The data asset the scene's objects already hold (as a scene file shares one asset), else an empty one.</summary>
        private static T asset<T>() where T : ScriptableObject
        {
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>(true))
            {
                for (System.Type type = behaviour.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    FieldInfo field = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(f => f.FieldType == typeof(T) && f.GetValue(behaviour) is T held && held != null);
                    if (field != null)
                    {
                        return (T)field.GetValue(behaviour);
                    }
                }
            }
            return ScriptableObject.CreateInstance<T>();
        }
    }
}
