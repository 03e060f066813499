// The gameplay scene's staff and days: the employee manager and inventory (employee prefab, database,
// deploy point), the tablet's employee panel (its rows hire, fire and prioritize), the employee mediator,
// the daily report, day and night, the debug keys and the management machine.
using System;
using System.Collections;
using System.Collections.Generic;
using Aquaponics.Character;
using Aquaponics.DayNight;
using Aquaponics.DebugMode;
using Aquaponics.EmployeeMediator;
using Aquaponics.InteractableSystem;
using Aquaponics.Npc;
using Aquaponics.ObjectMachine.ManagementMachine.Scripts;
using Aquaponics.Tablet;
using Cinemachine;
using EditPrioritize;
using Hydroponic.DailyReport;
using Hydroponic.EmployeeSystem;
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class Scenes
    {
        static partial void buildStaff(Gameplay scene)
        {
            EmployeeDatabase database = employeeDatabase();
            Transform deployPoint = Make("EmployeeDeployPoint", scene.world.transform).transform;
            deployPoint.position = new Vector3(4f, 0f, -3f);

            // Networked roots: StartHost spawns them.
            GameObject manager = Make("EmployeeManager");
            manager.AddComponent<NetworkIdentity>();
            OnlineEmployeeInventory inventory = Add<OnlineEmployeeInventory>(manager);
            Add<OnlineEmployeeManager>(manager, ("databaseEmployeeAsset", database), ("employeeInventory", inventory), ("deployPoint", deployPoint));
            GameObject mediator = Make("EmployeeMediator");
            mediator.AddComponent<NetworkIdentity>();
            Add<EmployeeMediatorHFS>(mediator);

            dailyReportMediator(scene);

            dayNight(scene.world.transform);
            Add<DebugModeHandler>(Make("DebugMode", scene.world.transform),
                ("activeOnStart", true),
                ("plotTreeTesterPrefab", plotTreeTester(asset<Quantum.Seed.Modules.PlotTree.PlotTreeDatabase>())),
                ("employeeDebugPrefab", debugLabel<EmployeeDebugUI>("EmployeeDebugUI")),
                ("npcDebugPrefab", debugLabel<NPCDebugUI>("NPCDebugUI")));
            managementMachine(scene.world.transform);
            prioritizeRows(scene.ui);
            employeePanel(slot(scene.ui.Find("Tablet").GetComponent<TabletView>(), "employeePanel"), database);
        }

        /// <summary>The tablet's employee tab: the catalogue and its row (hire, fire, prioritize buttons, stats, role).</summary>
        private static void employeePanel(GameObject _panel, EmployeeDatabase _database)
        {
            GameObject row;
            using (EngineLoop.PrefabScope())
            {
                row = new GameObject(nameof(SingleEmployeeItem));
                Button hire = Button(row.transform, "hireButton");
                Add<SingleEmployeeItem>(row, ("hireButton", hire), ("hireButton_txt", hire.GetComponentInChildren<TMP_Text>(true)));
                // Each banner's text shows with its banner.
                foreach ((string text, string banner) in new[] { ("lockedInfo_txt", "lockedInfo"), ("hired_txt", "hiredBanner"), ("contractInfo_txt", "contractBanner") })
                {
                    row.transform.Find(text).SetParent(row.transform.Find(banner), false);
                }
                // Hidden in the prefab, its text written there: the row translates it while hidden, which finds no text.
                Make("Label", row.transform.Find("firedStatus")).AddComponent<TextMeshProUGUI>().text = "Firing in progress...";
                row.transform.Find("firedStatus").gameObject.SetActive(false);
            }
            Add<EmployeeManagePanel>(_panel, ("databaseEmployee", _database), ("prefabEmployeeSingleItem", row));
        }

        /// <summary>The tablet's prioritize popup: one row (task dropdown, active toggle) per priority.</summary>
        private static void prioritizeRows(Transform ui)
        {
            EditPrioritizeView popup = ui.GetComponentInChildren<EditPrioritizeView>(true);
            if (popup == null)
            {
                return;
            }
            var rows = new List<DropdownEditPrioritize>();
            for (int i = 1; i <= 3; i++)
            {
                rows.Add(Add<DropdownEditPrioritize>(Make("priority" + i, popup.transform)));
            }
            Set(popup, "editPrioritizes_dropdownList", rows);
        }

        /// <summary>The employee: networked, walking on the nav mesh, a character, a name tag.</summary>
        private static GameObject employeePrefab()
        {
            using (EngineLoop.PrefabScope())
            {
                GameObject employee = new GameObject("Employee");
                employee.AddComponent<NetworkIdentity>();
                NavMeshAgent agent = employee.AddComponent<NavMeshAgent>();
                NpcMovement movement = Add<NpcMovement>(employee, ("agent", agent));
                GameObject body = Make("Character", employee.transform);
                // The hand that carries boxes (the character point type is internal to the game).
                Component hand = Make("LeftHand", body.transform).AddComponent(typeof(CharacterObject).Assembly.GetType("Aquaponics.Character.CharacterPointEquipment"));
                Set(hand, "pointTarget", EEquipmentPoint.LeftHand);
                hand.transform.localPosition = new Vector3(0f, 1f, 0.3f);
                Add<CharacterObject>(body,
                    ("animationControl", Add<CharacterAnimationControl>(body, ("animator", body.AddComponent<Animator>()))),
                    ("equipmentControl", Add<CharacterEquipmentControl>(body)),
                    ("databaseEquipment", ScriptableObject.CreateInstance<DatabaseEquipment>()));
                GameObject tag = Make("UIStatus", employee.transform);
                EmployeeUIStatus status = Add<EmployeeUIStatus>(tag, ("textTxt", tag.AddComponent<TextMeshPro>()));
                Add<OnlineEmployee>(employee, ("employeeUIStatus", status), ("npcMovement", movement));
                return employee;
            }
        }

        private static (Gameplay scene, DailyReportToFarmStoreMediator mediator) dailyReport;

        /// <summary>
        /// The daily report view and its mediator, made once per gameplay scene: the store's
        /// builder (which runs first) takes the mediator for its FarmStoreMediator through this.
        /// </summary>
        public static DailyReportToFarmStoreMediator dailyReportMediator(Gameplay scene)
        {
            if (dailyReport.scene != scene || dailyReport.mediator == null)
            {
                DailyReportView view = Add<DailyReportView>(Make("DailyReport", scene.ui));
                dailyReport = (scene, Add<DailyReportToFarmStoreMediator>(Make("DailyReportMediator", scene.world.transform), ("dailyReportView", view)));
            }
            return dailyReport.mediator;
        }

        private static EmployeeDatabase staffDatabase;

        /// <summary>
        /// The employee catalogue, one asset for the whole run as in the game's project (the
        /// manager and the tablet's employee panel take it): an entry (id, key, prefab) per row of
        /// DatabaseEmployee.tsv, which holds the rest.
        /// </summary>
        public static EmployeeDatabase employeeDatabase()
        {
            if (staffDatabase != null && staffDatabase.getPrefab(1) != null)
            {
                return staffDatabase;
            }
            GameObject prefab = employeePrefab();
            staffDatabase = ScriptableObject.CreateInstance<EmployeeDatabase>();
            var entries = new List<EmployeePersistent>();
            foreach (string key in new[] { "employee_farmer", "employee_builder", "employee_cashier" })
            {
                EmployeePersistent entry = ScriptableObject.CreateInstance<EmployeePersistent>();
                Set(entry, "id", entries.Count + 1);
                Set(entry, "key", key);
                Set(entry, "prefab", prefab);
                entries.Add(entry);
            }
            Set(staffDatabase, "scriptableObjectData", entries);
            return staffDatabase;
        }

        /// <summary>Day (7 to 19: the sun) and night (19 to 24: the lamps).</summary>
        private static void dayNight(Transform parent)
        {
            Type visualType = typeof(DayNightManager).Assembly.GetType("Aquaponics.DayNight.DiscreteDayNightVisual");
            IList visuals = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(visualType));
            foreach ((string name, int start, int end) in new[] { ("Sun", 7, 19), ("Lamps", 19, 24) })
            {
                object visual = Activator.CreateInstance(visualType, true);
                Set(visual, "activeObjects", new List<GameObject> { Make(name, parent) });
                Set(visual, "skyboxMaterial", Resources.Load<Material>("Skybox/" + name));
                Set(visual, "startTime", start);
                Set(visual, "endTime", end);
                visuals.Add(visual);
            }
            Add<DayNightManager>(Make("DayNight", parent), ("visualObjects", visuals));
        }

        /// <summary>A debug label prefab (a world-space text) that the debug keys put on NPCs.</summary>
        private static T debugLabel<T>(string name) where T : Component
        {
            using (EngineLoop.PrefabScope())
            {
                GameObject label = new GameObject(name);
                return Add<T>(label, ("textTxt", label.AddComponent<TextMeshPro>()));
            }
        }

        /// <summary>The machine: a screen to aim at and use, its panel and its camera.</summary>
        private static void managementMachine(Transform parent)
        {
            GameObject machine = Make("ManagementMachine", parent);
            machine.transform.position = new Vector3(-4f, 0f, -3f);
            GameObject screen = Make("Screen", machine.transform);
            screen.transform.localPosition = new Vector3(0f, 1.2f, 0f);
            screen.layer = ITEM_LAYER;
            // Ranks above the player's own collider, which the focus cast starts inside.
            screen.tag = InteractablePriority.PRIORITY_1;
            screen.AddComponent<BoxCollider>();
            Add<InteractableObject>(screen);
            GameObject panel = Make("ManagementPanel", machine.transform);
            CinemachineVirtualCamera camera = Make("MachineCamera", machine.transform).AddComponent<CinemachineVirtualCamera>();
            camera.m_Priority = 5;
            // Each tab holds a plant and a fish list; a label stands for each list's contents.
            var contents = new List<(string, object)>();
            foreach (string tab in new[] { "seed", "stock" })
            {
                Transform tabContent = Make(tab + "Content", panel.transform).transform;
                contents.Add((tab + "Content", tabContent));
                foreach (string menu in new[] { "plant", "fish" })
                {
                    string field = menu + char.ToUpper(tab[0]) + tab.Substring(1) + "Content";
                    Transform list = Make(field, tabContent).transform;
                    Make("Label", list).AddComponent<TextMeshProUGUI>().text = menu + " " + tab + " list";
                    contents.Add((field, list));
                }
            }
            contents.Add(("graphicRaycaster", panel.AddComponent<GraphicRaycaster>()));
            contents.Add(("virtualCamera", camera));
            ManagementPanel managementPanel = Add<ManagementPanel>(panel, contents.ToArray());
            foreach ((string button, string label) in new[] { ("logoutBtn", "Logout"), ("seedTab", "Seed"), ("stockTab", "Stock"), ("plantSeedMenu", "Plant"), ("fishSeedMenu", "Fish"), ("plantStockMenu", "Plant"), ("fishStockMenu", "Fish") })
            {
                panel.transform.Find(button).GetComponentInChildren<TMP_Text>(true).text = label;
            }
            Add<ManagementMachineView>(machine, ("managementPanel", managementPanel));
        }
    }
}
