/*
 * Builds and maintains the tablet's employee list. On start it loads the employee database and
 * caches its persistent entries. A refresh then either rebuilds one SingleEmployeeItem per entry
 * under the content object, ordered by required chapter, or, once items exist, updates each
 * tracked item's priority, state, money and contract value in place. Item buttons call back into
 * the hire, fire, prioritize and role-change handlers, which act through an OnlineEmployeeManager
 * that is found lazily and cached. Hiring and firing start coroutines that wait on the manager's
 * state before refreshing the panel again, and hiring also charges the player and records the cost
 * in the daily report.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Aquaponics.Player;
using Aquaponics.PlotTreeMediator;
using EditPrioritize;
using Hydroponic;
using Hydroponic.DailyReport;
using Hydroponic.EmployeeSystem;
using Quantum.Core.Common;
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using Quantum.Seed.Modules.PlotTree;
using Quantum.Seed.Modules.Sound;
using Quantum.UI;
using Quantum.UI.Confirmation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Aquaponics.Tablet
{
    public class EmployeeManagePanel : MonoObject, ITabletPanelView, ILangSubscriber
    {
        [Header("Reference Database")] [SerializeField]
        private EmployeeDatabase databaseEmployee;

        [Header("Reference Object")] [SerializeField]
        private GameObject prefabEmployeeSingleItem;

        [SerializeField] private GameObject contentItem;

        [SerializeField] private GameObject panelBlocker;

        /// <summary>
        /// Filled by refreshSystem once the database load completes; until then it is empty, so a
        /// rebuild creates no items.
        /// </summary>
        private List<EmployeePersistent> employeePersistents = new List<EmployeePersistent>();
        /// <summary>
        /// The items currently under contentItem, in sorted order. refreshPanel does a full rebuild
        /// only when this list is empty; otherwise it updates these items in place.
        /// </summary>
        private List<SingleEmployeeItem> employeeSingleItems = new List<SingleEmployeeItem>();
        private List<bool> listOfEmployeeHired = new List<bool>();

        /// <summary>
        /// Cache used by getEmployeeManager; it is filled by the first scene search that finds a
        /// manager.
        /// </summary>
        private OnlineEmployeeManager employeeManager;

        /// <summary>
        /// Set by setOnHireEmployee and invoked with the employee id before the hire is applied
        /// through the manager.
        /// </summary>
        private Action<int> onHireEmployee;
        /// <summary>
        /// Set by injectEditPrioritizeView; onClickPrioritizeEmployee uses it directly, so it must
        /// be injected before any prioritize button is pressed.
        /// </summary>
        private EditPrioritizeView editPrioritizeView;

        private async Task refreshSystem()
        {
            await databaseEmployee.load();
            employeePersistents = databaseEmployee.getPersistentList();
        }

        protected override async void onStart()
        {
            base.onStart();
            // onStart is async void, so Start returns at this await and employeePersistents is
            // filled later, when the load finishes.
            await refreshSystem();
        }

        /*
         * Refresh Employee List Per-Chapter
         */
        private void updateViewItemList()
        {
            clearAllObjectInContent();
            initiateItems();
        }

        private void clearAllObjectInContent()
        {
            // The length is read once. Unity's Destroy is deferred until the end of the frame, so
            // childCount and the GetChild indices stay stable throughout this loop.
            var length = contentItem.transform.childCount;
            for (var i = 0; i < length; i++)
            {
                var childItems = contentItem.transform.GetChild(i).gameObject;
                Destroy(childItems);
            }

            // The old items stop being tracked at once, even though their objects are destroyed
            // only later in the frame.
            employeeSingleItems = new List<SingleEmployeeItem>();
        }


        private void initiateItems()
        {
            // Read once, so every new item is compared against the same balance.
            var currentSystemMoney = getCurrentSystemMoney();

            var _employees = sortEmployeesByChapter();
            var maxCountEmployee = _employees.Count;

            // This local shadows the cached field; getEmployeePrioritizeStats below is only called
            // when a manager was found.
            var employeeManager = getEmployeeManager();

            for (var i = 0; i < maxCountEmployee; i++)
            {
                var employeeId = _employees[i].getId();
                var requiredChapterUnlocked = databaseEmployee.getRequiredChapterToUnlock(employeeId);
                // An employee whose required chapter is above 12 gets no item and is not added to
                // employeeSingleItems.
                if (requiredChapterUnlocked > 12)
                {
                    continue;
                }

                //Initiate item and set component
                var itemState = getItemStateByChapter(employeeId);
                // The item is parented to contentItem so that clearAllObjectInContent finds and
                // destroys it later.
                var instantiateItem = Instantiate(prefabEmployeeSingleItem, contentItem.transform);
                var itemComponent = instantiateItem.GetComponent<SingleEmployeeItem>();

                // The id is set first. The remaining setters follow the same order as in
                // refreshPanel: priority, state, money, updateAppearance, then contract value.
                itemComponent.initializeData(employeeId, databaseEmployee);
                if (employeeManager != null)
                {
                    var statPriorities = employeeManager.getEmployeePrioritizeStats(employeeId);
                    // Only element 0 of the returned stats is shown, so the manager is expected to
                    // return at least one entry.
                    itemComponent.setTopPriority(statPriorities[0]);
                }
                itemComponent.setState(itemState);
                itemComponent.setCurrentSystemMoney(currentSystemMoney);
                itemComponent.updateAppearance();
                // Receives -1 when no manager exists (see getRemainingContractValue).
                itemComponent.setRemainingContractValue(getRemainingContractValue(employeeId));

                itemComponent.setOnClickHireEmployeeAction(onClickHireEmployee);
                itemComponent.setOnClickFireEmployeeAction(onClickFireEmployee);
                itemComponent.setOnClickPrioritizeAction(onClickPrioritizeEmployee);
                itemComponent.setOnActiveRoleChanged(onActiveRoleChanged);

                employeeSingleItems.Add(itemComponent);
            }
        }

        private List<EmployeePersistent> sortEmployeesByChapter()
        {
            // OrderBy is a stable sort, so employees with the same required chapter keep their
            // database order. Example: required chapters 3, 1, 3 give the 1 entry first, then the
            // two 3 entries in their listed order.
            var SortedList = employeePersistents.OrderBy(x => databaseEmployee.getRequiredChapterToUnlock(x.getId()));
            return SortedList.ToList();
        }

        private int getCurrentSystemMoney()
        {
            if (Seed.Player == null)
            {
                // Fixed balance used when there is no player, so items can still render.
                return 2500;
            }
            else
            {
                var currentMoney = Seed.Player.toHFS().getMoney();
                return currentMoney;
            }
        }

        private EmployeeItemState getItemStateByChapter(int _idPersistent)
        {
            var isLocked = false;
            // Chapter locking applies only when the plot tree mediator exists. Otherwise isLocked
            // stays false and the state depends on hiring alone.
            if (PlotTreeMediatorHFS.getInstance() != null)
            {
                //Lock by Chapter
                var currentChapter = PlotTreeSystem.getInstance().getLatestChapterNumber();
                var requiredChapterUnlocked = databaseEmployee.getRequiredChapterToUnlock(_idPersistent);
                // Example: latest chapter 3 with a required chapter of 4 gives locked; a required
                // chapter of 3 or lower is unlocked.
                isLocked = currentChapter < requiredChapterUnlocked;
            }

            //Buat check hired or unlocked
            var isHired = isEmployeeHiredFromManager(_idPersistent);
            // LOCKED takes precedence: a hired employee whose required chapter is above the
            // current one still shows as locked.
            var state = EmployeeItemState.LOCKED;
            if (!isLocked)
            {
                state = isHired ? EmployeeItemState.HIRED : EmployeeItemState.UNLOCKED;
            }

            return state;
        }

        private bool isEmployeeHiredFromManager(int _idEmployee)
        {
            var onlineEmployeeManager = getEmployeeManager();
            // When there is no manager, the employee counts as not hired.
            var isHired = onlineEmployeeManager != null && onlineEmployeeManager.isEmployeeHired(_idEmployee);
            return isHired;
        }

        private int getRemainingContractValue(int _idPersistent)
        {
            var employeeManager = getEmployeeManager();
            if (employeeManager != null)
            {
                return employeeManager.getRemainingContract(_idPersistent);
            }

            // -1 signals that no manager was found.
            return -1;
        }


        /// <summary>
        /// Called after a hire or fire completes and after a priority update. This path never adds
        /// or removes items, so the set of items changes only through a rebuild from an empty list.
        /// </summary>
        public void refreshPanel()
        {
            var currentSystemMoney = getCurrentSystemMoney();
            if (employeeSingleItems.Count == 0)
            {
                clearAllObjectInContent();
                initiateItems();
                return;
            }

            var employeeManager = getEmployeeManager();
            
            for (var i = 0; i < employeeSingleItems.Count; i++)
            {
                var employeeId = employeeSingleItems[i].getIdEmployee();
                // On this path the manager is used directly, so a manager must exist once any
                // items are tracked.
                var statPriorities = employeeManager.getEmployeePrioritizeStats(employeeId);
                employeeSingleItems[i].setTopPriority(statPriorities[0]);
                employeeSingleItems[i].setState(getItemStateByChapter(employeeId));
                employeeSingleItems[i].setCurrentSystemMoney(currentSystemMoney);
                employeeSingleItems[i].updateAppearance();
                employeeSingleItems[i].setRemainingContractValue(getRemainingContractValue(employeeId));
            }
        }

        private void onClickFireEmployee(SingleEmployeeItem _selectedItem)
        {
            showConfirmationFireEmployee(_selectedItem);
        }

        private void showConfirmationFireEmployee(SingleEmployeeItem _selectedItem)
        {
            var title = "Fire Employee".translate().ToUpper();
            // {NAME} is replaced after translation, so the translated text must keep the
            // placeholder. Every occurrence of it is replaced.
            var description = "Are you sure you want to fire {NAME}?{ENTER}The firing will wait until {NAME} completes their current task.".translate().Replace("{NAME}", databaseEmployee.getName(_selectedItem.getIdEmployee()));
            var yes = "Yes".translate();
            var no = "No".translate();

            // Only Yes carries an action; No passes null, so nothing changes in this panel.
            GlobalConfirmationView.getInstance().showConfirmation(title, description, _onClickYes: () =>
            {
                confirmFireEmployee(_selectedItem);
            }, _onClickNo: null, yes, no);
        }

        private void confirmFireEmployee(SingleEmployeeItem _selectedItem)
        {
            var employeeManager = getEmployeeManager();
            if (employeeManager != null)
            {
                // The fired status is shown immediately. The coroutine refreshes the panel only
                // once the manager no longer reports the employee.
                _selectedItem.showFiredStatus(true);
                var employeeId = _selectedItem.getIdEmployee();
                employeeManager.fireEmployee(employeeId, true);
                StartCoroutine(onCompleteFiredEmployee(employeeManager, employeeId));
            }
        }

        private IEnumerator onCompleteFiredEmployee(OnlineEmployeeManager _employeeManager, int _persistentId)
        {
            // Checks every frame until the employee no longer exists in the manager. If that never
            // happens, this fire never triggers a refresh.
            yield return new WaitWhile(() => _employeeManager.isExistEmployee(_persistentId));

            refreshPanel();
        }

        private void onClickHireEmployee(SingleEmployeeItem _selectedItem)
        {
            var employeeId = _selectedItem.getIdEmployee();
            var employeePrice = databaseEmployee.getHireCost(employeeId);

            var currentBalance = Seed.Player.toHFS().getMoney();
            // An equal balance is enough. Example: a cost of 500 passes with a balance of 500 and
            // fails with 499.
            var isBalanceMoreThanNecessary = currentBalance >= employeePrice;
            if (!isBalanceMoreThanNecessary)
            {
                // Falls back to a log line when no confirmation view exists.
                var isConfirmationViewExist = GlobalConfirmationView.getInstance() != null;
                if (isConfirmationViewExist)
                {
                    showMessageBalanceNotEnough();
                }
                else
                {
                    Debug.Log("Hire Employee Not Enough Balance");
                }

                return;
            }

            // Hiring shows no confirmation dialog; once the balance check passes, it goes ahead at
            // once.
            confirmHireEmployee(_selectedItem, employeeId, employeePrice);
        }
        
        private void onActiveRoleChanged(SingleEmployeeItem _selectedItem, EEmployeeWorkType _activeWorkType)
        {
            var employeeId = _selectedItem.getIdEmployee();
            Debug.Log("OnChangeActiveRole Pindah Ke Manager Employee. Id Employee:"+employeeId+ " work: "+_activeWorkType);
            var employeeManager = getEmployeeManager();
            if (employeeManager != null)
            {
                employeeManager.changeActiveRole(_selectedItem.getIdEmployee(), _activeWorkType);
            }
        }

        private void showMessageBalanceNotEnough()
        {
            var title = "Hire Employee Failed".translate();
            var message = "Your balance is not enough.".translate();
            var ok = "OK".translate();
            GlobalConfirmationView.getInstance().showConfirmationYesOnly(title, message, ok);
        }

        private void confirmHireEmployee(SingleEmployeeItem _selectedItem, int _persistentId, int _price)
        {
            // The external callback runs first, whether or not a manager is found.
            if (onHireEmployee != null)
            {
                onHireEmployee(_persistentId);
            }
            else
            {
                Debug.LogWarning("Callback onHireEmployee is Null");
            }


            var employeeManager = getEmployeeManager();
            if (employeeManager != null)
            {
                _selectedItem.hideHireButton();
                
                var defaultActiveRole = databaseEmployee.getDefaultActiveRole(_persistentId);
                employeeManager.hireEmployee(_persistentId, defaultActiveRole);
                // The price is deducted after the manager's hire call by adding its negative.
                Seed.Player.toHFS().updateMoney(-1 * _price);
                DDOLSingleton<SoundManager>.getInstance().playOneShot("SFX", "Sounds/SFX/SFX_ChaChingMoney");
                DailyReportManager.getInstance().addHireEmployeeToday(_price);
            }

            StartCoroutine(onCompleteHireEmployee(employeeManager, _persistentId));
        }


        private IEnumerator onCompleteHireEmployee(OnlineEmployeeManager _employeeManager, int _persistentId)
        {
            // Waits until the manager reports the hire, then reports the total employee count to
            // the plot tree mediator before refreshing.
            yield return new WaitUntil(() => _employeeManager.isEmployeeHired(_persistentId));

            sendPlotTreeOwnEmployee(_employeeManager);

            refreshPanel();
        }


        /// <summary>
        /// FindObjectOfType runs only while the cache is null, so the scene is searched on each
        /// call until a manager is found; after that the cached manager is reused.
        /// </summary>
        private OnlineEmployeeManager getEmployeeManager()
        {
            if (employeeManager == null)
            {
                employeeManager = FindObjectOfType<OnlineEmployeeManager>();
            }

            return employeeManager;
        }

        private void sendPlotTreeOwnEmployee(OnlineEmployeeManager _employeeManager)
        {
            var countEmployee = _employeeManager.getCountEmployee();
            // Passes the total employee count, not the id of the newly hired employee.
            PlotTreeMediatorHFS.getInstance().triggerOwnEmployee(countEmployee);
        }

        internal void setOnHireEmployee(Action<int> _onHireEmployee)
        {
            onHireEmployee = _onHireEmployee;
        }

        public void setActive(bool _active)
        {
            // The blocker is hidden on every call, whether the panel is being shown or hidden.
            refreshBlocker();
            gameObject.SetActive(_active);
        }

        private void refreshBlocker()
        {
            if (panelBlocker == null)
            {
                return;
            }

            panelBlocker.gameObject.SetActive(false);
        }

        private bool isPlotTreeAlreadyChapter2()
        {
            if (PlotTreeSystem.getInstance().isFinished())
            {
                return true;
            }

            var chapters = PlotTreeSystem.getInstance().getActiveChapters();
            foreach (var chapter in chapters)
            {
                if (PlotTreeSystem.getInstance().getIdChapter(chapter) >= 2)
                {
                    return true;
                }
            }

            return false;
        }

        public void refreshTranslatedTexts()
        {
        }

        private void onClickPrioritizeEmployee(SingleEmployeeItem item)
        {
            var id = item.getIdEmployee();
            var name = databaseEmployee.getName(id).translate();
            var profileSprite = databaseEmployee.getImage(id);
            // onUpdatePriority is passed to the popup so that it can call refreshPanel.
            editPrioritizeView.showPopup(id, name, profileSprite, onUpdatePriority);
        }

        internal void injectEditPrioritizeView(EditPrioritizeView _editPrioritizeView)
        {
            editPrioritizeView = _editPrioritizeView;
        }

        private void onUpdatePriority()
        {
            refreshPanel();
        }
    }
}
