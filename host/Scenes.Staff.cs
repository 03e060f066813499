// The gameplay scene's staff and days: the employee manager and inventory (employee prefab, database,
// deploy point), the employee mediator, the daily report, day and night, the debug keys and the
// management machine.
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
            Parts.Add(typeof(SingleContentReport));

            EmployeeDatabase database = employeeDatabase(employeePrefab());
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

            DailyReportView report = Add<DailyReportView>(Make("DailyReport", scene.ui));
            Add<DailyReportToFarmStoreMediator>(Make("DailyReportMediator", scene.world.transform), ("dailyReportView", report));

            dayNight(scene.world.transform);
            Add<DebugModeHandler>(Make("DebugMode", scene.world.transform),
                ("activeOnStart", true),
                ("employeeDebugPrefab", debugLabel<EmployeeDebugUI>("EmployeeDebugUI")),
                ("npcDebugPrefab", debugLabel<NPCDebugUI>("NPCDebugUI")));
            managementMachine(scene.world.transform);
            prioritizeRows(scene.ui);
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

        /// <summary>The catalogue: one entry per employee; DatabaseEmployee.tsv overrides by key.</summary>
        private static EmployeeDatabase employeeDatabase(GameObject prefab)
        {
            EmployeeDatabase database = ScriptableObject.CreateInstance<EmployeeDatabase>();
            var entries = new List<EmployeePersistent>();
            (int id, string key, string name, EEmployeeWorkType role)[] staff =
            {
                (1, "employee_farmer", "Budi", EEmployeeWorkType.Farmer),
                (2, "employee_builder", "Sari", EEmployeeWorkType.Builder),
                (3, "employee_cashier", "Tono", EEmployeeWorkType.Cashier),
            };
            foreach (var (id, key, name, role) in staff)
            {
                EmployeePersistent entry = ScriptableObject.CreateInstance<EmployeePersistent>();
                Set(entry, "id", id);
                Set(entry, "key", key);
                Set(entry, "employeeName", name);
                Set(entry, "defaultActiveRole", role);
                Set(entry, "hireCost", 300);
                Set(entry, "contractDays", 7);
                Set(entry, "statFarming", 50);
                Set(entry, "statBuilder", 50);
                Set(entry, "statPlanting", 50);
                Set(entry, "statMaintenance", 50);
                Set(entry, "statHarvest", 50);
                Set(entry, "prefab", prefab);
                entries.Add(entry);
            }
            Set(database, "scriptableObjectData", entries);
            return database;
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
            ManagementPanel managementPanel = Add<ManagementPanel>(panel,
                ("graphicRaycaster", panel.AddComponent<GraphicRaycaster>()),
                ("virtualCamera", camera));
            Add<ManagementMachineView>(machine, ("managementPanel", managementPanel));
        }
    }
}
