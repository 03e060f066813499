/*
 * Debug-only input shortcuts, enabled only when activeOnStart is set. The shortcuts advance a
 * construction item by one part, force the first active plot objective to complete, add money with
 * a sound, open a plot tree tester and toggle per-character overlay text. Scene objects are found
 * with FindObjectOfType on each press rather than cached. The plot tree system is the exception:
 * it is fetched once at start.
 */
using Hydroponic.EmployeeSystem;
using Aquaponics.ConstructionSystem;
using Aquaponics.Npc;
using Aquaponics.Player;
using Quantum.Core.Common;
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.PlotTree;
using Quantum.Seed.Modules.Sound;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Aquaponics.DebugMode
{
    public class DebugModeHandler : MonoObject
    {
        [SerializeField]
        private bool                        activeOnStart;
        
        [Space(15)]
        [SerializeField]
        private PlotTreeTester              plotTreeTesterPrefab;
        
        [SerializeField]
        private NPCDebugUI                  npcDebugPrefab;
        
        [SerializeField]
        private EmployeeDebugUI             employeeDebugPrefab;

        private PlotTreeTester              plotTreeTester;
        
        private bool                        npcDebugShown;
        
        private IPlotTreeSystem             plotTreeSystem;


        protected override void onStart()
        {
            base.onStart();

            // Without the flag, neither the input nor the plot tree system is set up, so no
            // handler can run.
            if (!activeOnStart)
            {
                return;
            }
            
            subscribeAllInput();
            
            plotTreeSystem  = Singleton<PlotTreeSystem>.getInstance();
        }


        private void OnDestroy()
        {
            // Removing handlers that were never added does nothing for C# events, so this also
            // runs harmlessly when activeOnStart was false.
            unsubscribeAllInput();
        }


        private void subscribeAllInput()
        {
            InputManager.DebugMode.ShowPlotTreeTester.started           += onShowPlotTreeTester;
            // The ToggleNPCDebugUI action is routed to the employee overlay toggle.
            InputManager.DebugMode.ToggleNPCDebugUI.started             += onToggleEmployeeDebugUI;
            InputManager.DebugMode.AddMoney.started                     += onAddMoney;
            InputManager.DebugMode.AutoNextStepConstruction.started     += onAutoNextStepConstruction;
            InputManager.DebugMode.CompleteObjective.started            += onCompleteObjective;
        }


        private void unsubscribeAllInput()
        {
            InputManager.DebugMode.ShowPlotTreeTester.started           -= onShowPlotTreeTester;
            InputManager.DebugMode.ToggleNPCDebugUI.started             -= onToggleEmployeeDebugUI;
            InputManager.DebugMode.AddMoney.started                     -= onAddMoney;
            InputManager.DebugMode.AutoNextStepConstruction.started     -= onAutoNextStepConstruction;
            InputManager.DebugMode.CompleteObjective.started            -= onCompleteObjective;
        }


        private void onAutoNextStepConstruction(InputAction.CallbackContext _obj)
        {
            // Nothing happens when no manager exists or when it reports no incomplete item.
            IConstructionItem   _constructionItem   = getIncompleteConstructionItem();
            
            if (_constructionItem == null)
            {
                return;
            }


            ConstructionSystemManager _constructionSystemManager    = getConstructionSystem();

            if (_constructionSystemManager == null)
            {
                return;
            }
            
            Debug.Log($"[Construction] _constructionItem = {_constructionItem}");
            // The manager is addressed by the item's data id.
            _constructionSystemManager.autoAttachNextPart(_constructionItem.getData().getId());
        }
        

        private IConstructionItem getIncompleteConstructionItem()
        {
            ConstructionSystemManager   _constructionSystemManager  = getConstructionSystem();

            if (_constructionSystemManager == null)
            {
                return null;
            }

            return _constructionSystemManager.getIncompleteItem();
        }
        

        private ConstructionSystemManager getConstructionSystem()
        {
            return FindObjectOfType<ConstructionSystemManager>();
        }
        
        
        private void onCompleteObjective(InputAction.CallbackContext _obj)
        {
            List<string>    _activeKeys     = plotTreeSystem.getActiveKeys();

            // Returns without change when no objective is active; otherwise only the first active
            // key is used.
            if (_activeKeys.Count <= 0)
            {
                return;
            }

            string  _key            = _activeKeys[0];
            string  _variableName   = plotTreeSystem.getCompleteVariable(_key);
            int     _variableValue  = plotTreeSystem.getCompleteValue(_key);
            string  _actionName     = plotTreeSystem.getActionToDo(_key);
            
            // The completion variable is set to its completion value before the action is
            // triggered.
            plotTreeSystem.setVariable(_variableName, _variableValue);
            plotTreeSystem.triggerAction(_actionName);
        }


        private void onAddMoney(InputAction.CallbackContext _obj)
        {
            // Passes 10000 to updateMoney on the value returned by toHFS, then plays a one-shot
            // sound.
            Seed.Player.toHFS().updateMoney(10000);
            DDOLSingleton<SoundManager>.getInstance().playOneShot("SFX", "Sounds/SFX/SFX_ChaChingMoney");
        }
        
        
        private void onShowPlotTreeTester(InputAction.CallbackContext _obj)
        {
            openPlotTreeTester();
        }


        private void openPlotTreeTester()
        {
            // The first press only instantiates the prefab and returns; later presses call show on
            // the kept instance.
            if (plotTreeTester == null)
            {
                plotTreeTester  = Instantiate(plotTreeTesterPrefab);
                return;
            }
            
            
            plotTreeTester.show();
        }


        private void onToggleNpcDebugUI(InputAction.CallbackContext     _obj)
        {
            // The npcDebugShown flag is shared with the employee toggle, so one flag tracks both
            // overlays.
            if (!npcDebugShown)
            {
                npcDebugShown   = true;
                
                // One overlay is created under each NPC present at the press; NPCs spawned later
                // get none until the overlay is toggled off and on again.
                OnlineNpc[] _npcs   = FindObjectsOfType<OnlineNpc>();
                
                foreach (OnlineNpc _npc in _npcs)
                {
                    Instantiate(npcDebugPrefab, _npc.gameObject.transform)
                        .setOnlineNpc(_npc);
                }
            }
            else
            {
                npcDebugShown   = false;
                
                NPCDebugUI[]    _npcUis = FindObjectsOfType<NPCDebugUI>();
                
                // Destroys every NPCDebugUI found in the scene, not only the ones this handler
                // created.
                for (int _i = _npcUis.Length - 1; _i >= 0; _i--)
                {
                    Destroy(_npcUis[_i].gameObject);
                }
            }
        }
        
        
        private void onToggleEmployeeDebugUI(InputAction.CallbackContext _obj)
        {
            if (!npcDebugShown)
            {
                npcDebugShown   = true;
                
                // One overlay is created under each employee present at the press and bound to
                // that employee.
                OnlineEmployee[]    _npcs   = FindObjectsOfType<OnlineEmployee>();
                
                foreach (OnlineEmployee _npc in _npcs)
                {
                    Instantiate(employeeDebugPrefab, _npc.gameObject.transform)
                        .setOnlineEmployee(_npc);
                }
            }
            else
            {
                npcDebugShown   = false;
                
                // Destroys every EmployeeDebugUI found in the scene.
                EmployeeDebugUI[]    _npcUis = FindObjectsOfType<EmployeeDebugUI>();
                
                for (int _i = _npcUis.Length - 1; _i >= 0; _i--)
                {
                    Destroy(_npcUis[_i].gameObject);
                }
            }
        }
    }
}
