/*
 * Shows one employee card on the tablet: portrait, name, tier, hire price, skill bars, active-role
 * dropdown, and the banners and buttons for the card's hire state. An owner first calls
 * initializeData with an employee id and database, then setCurrentSystemMoney and
 * updateAppearance, and uses setState to switch between the locked, unlocked and hired layouts.
 * updateAppearance ends by reapplying the stored state. Hire, fire and prioritize clicks and
 * dropdown role changes are not handled here. They are forwarded, with this card as argument, to
 * callbacks the owner installs through the set methods, so the owner can call getIdEmployee to
 * learn which employee was acted on.
 */
using Hydroponic.EmployeeSystem;
using RENNOVIA.utils;
using Quantum.Core.Objects;
using Quantum.Seed.Extensions;
using Quantum.Seed.Modules.Language;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Aquaponics.Tablet
{
    public class SingleEmployeeItem : MonoObject
    {
        [SerializeField] Image itemImage;
        [SerializeField] TMP_Text itemName_txt;

        [SerializeField] TMP_Text hireButton_txt;
        [SerializeField] Button hireButton;
        [SerializeField] Button fireButton;
        [SerializeField] Transform firedStatus;
        [SerializeField] GameObject hiredBanner;
        [SerializeField] GameObject contractBanner;
        [SerializeField] TMP_Text hired_txt;
        [SerializeField] TMP_Text contractInfo_txt;
        [SerializeField] GameObject lockedInfo;
        [SerializeField] TMP_Text lockedInfo_txt;
        [SerializeField] TMP_Text tier_txt;
        [SerializeField] TMP_Text prioritize_txt;
        [SerializeField] TMP_Text topPriority_txt;
        [SerializeField] Button prioritize_btn;

        [Header("Stats Bar")]
        [SerializeField] SingleEmployeeStatsBar farming_stats;
        [SerializeField] SingleEmployeeStatsBar shelfStocking_stats;
        [SerializeField] SingleEmployeeStatsBar cashierSkill_stats;
        [SerializeField] SingleEmployeeStatsBar builderSkill_stats;

        [Header("Farmer Stats")]
        [SerializeField] SingleEmployeeStatsBar hardWork_stats;
        [SerializeField] SingleEmployeeStatsBar planting_stats;
        [SerializeField] SingleEmployeeStatsBar maintenance_stats;
        [SerializeField] SingleEmployeeStatsBar harvest_stats;

        [Header("Active Role")]
        [SerializeField] SingleEmployeeRoleDropdown employeeActiveRole;

        /// <summary>
        /// Set by initializeData, and every later read of names, costs, stats and roles goes
        /// through it. initializeData must therefore run before updateAppearance, setState or the
        /// parameterless setActiveRole.
        /// </summary>
        EmployeeDatabase databaseEmployee;
        /// <summary>
        /// Owner-supplied callbacks, each receiving this card; a click with no callback installed
        /// only logs a warning.
        /// </summary>
        Action<SingleEmployeeItem> onHireEmployee;
        Action<SingleEmployeeItem> onFireEmployee;
        Action<SingleEmployeeItem> onPrioritize;
        Action<SingleEmployeeItem, EEmployeeWorkType> activeRoleChanged;

        /// <summary>
        /// Compared with the hire cost in updateAppearance. It stays 0 until setCurrentSystemMoney
        /// is called, so it has to be set before updateAppearance for the hire button to reflect
        /// the real balance.
        /// </summary>
        int currentSystemMoney;
        int idEmployee;
        /// <summary>
        /// Last state passed to setState, kept so updateAppearance can reapply the same layout
        /// after refreshing the texts.
        /// </summary>
        EmployeeItemState currentState;

        protected override void onAwake()
        {
            base.onAwake();

            // Buttons are wired once in awake, and the handlers read the callback fields at click
            // time, so callbacks installed later through the setters still take effect.
            hireButton.OnClick(onClickHireEmployee);
            fireButton.OnClick(onClickFireEmployee);
            prioritize_btn.OnClick(onClickPrioritize);
        }

        protected override void onStart()
        {
            base.onStart();

            if (employeeActiveRole != null)
            {
                // Subscribed in start and removed in OnDestroy. The dropdown raises this when the
                // player picks a role, and it can also raise it when setDropdownValue changes the
                // selected index.
                employeeActiveRole.onDropdownValueChanged += onActiveRoleChanged;
            }
        }

        private void OnDestroy()
        {
            if (employeeActiveRole != null)
            {
                employeeActiveRole.onDropdownValueChanged -= onActiveRoleChanged;
            }
        }

        /// <summary>
        /// Logs the change and hands the role to the owner together with this card; with no owner
        /// callback installed it only logs.
        /// </summary>
        private void onActiveRoleChanged(EEmployeeWorkType _activeWorkType)
        {
            Debug.Log("Employee " + idEmployee.ToString() + " change Role: " + _activeWorkType.ToString());
            if (activeRoleChanged != null)
            {
                activeRoleChanged.Invoke(this, _activeWorkType);
            }
            else
            {
                Debug.Log("ActiveRoleChanged is Null");
            }
        }

        internal void setOnActiveRoleChanged(Action<SingleEmployeeItem, EEmployeeWorkType> _activeRoleChanged)
        {
            activeRoleChanged = _activeRoleChanged;
        }

        private void onClickFireEmployee()
        {
            if (onFireEmployee != null)
            {
                onFireEmployee.Invoke(this);
            }
            else
            {
                Debug.LogWarning("Callback onFireEmployee is Null");
            }
        }

        private void onClickPrioritize()
        {
            if (onPrioritize != null)
            {
                onPrioritize.Invoke(this);
            }
            else
            {
                Debug.LogWarning("Callback onPrioritize is Null");
            }
        }

        private void onClickHireEmployee()
        {
            if (onHireEmployee != null)
            {
                onHireEmployee.Invoke(this);
            }
            else
            {
                Debug.LogWarning("Callback onHireEmployee is Null");
            }
        }

        internal void setOnClickHireEmployeeAction(Action<SingleEmployeeItem> _onClickHireEmployee)
        {
            onHireEmployee = _onClickHireEmployee;
        }

        internal void setOnClickFireEmployeeAction(Action<SingleEmployeeItem> _onClickFireEmployee)
        {
            onFireEmployee = _onClickFireEmployee;
        }

        internal void setOnClickPrioritizeAction(Action<SingleEmployeeItem> _onClickPrioritizeEmployee)
        {
            onPrioritize = _onClickPrioritizeEmployee;
        }

        /// <summary>
        /// Stores the id and database, then fills the role dropdown with every work type the
        /// database lists and selects this employee's default role.
        /// </summary>
        internal void initializeData(int _idEmployee, EmployeeDatabase _databaseEmployee)
        {
            databaseEmployee = _databaseEmployee;
            idEmployee = _idEmployee;

            var listAllEmployeeWork = databaseEmployee.getListOfWorkType();
            var defaultActiveRole = databaseEmployee.getDefaultActiveRole(idEmployee);

            employeeActiveRole.initDropdown(databaseEmployee, listAllEmployeeWork, defaultActiveRole);
        }

        internal void updateAppearance()
        {
            itemImage.sprite = databaseEmployee.getImage(idEmployee);
            itemName_txt.text = databaseEmployee.getName(idEmployee);
            // getTierName returns an untranslated English key, which is translated here.
            tier_txt.text = getTierName(idEmployee).translate();

            int hireCost = databaseEmployee.getHireCost(idEmployee);
            int contractCount = databaseEmployee.getContractDays(idEmployee);
            // The template is translated first and the placeholders are replaced afterwards, so
            // translations must keep the {PRICE} and {DAY} tokens. Example: a cost of 1200 and 3
            // contract days fill in the formatted 1200 and "3".
            hireButton_txt.text = "Hire For {PRICE} / {DAY} Day(s)".translate().Replace("{PRICE}", hireCost.getFormattedMoney()).Replace("{DAY}", contractCount.ToString());

            fireButton.transform.translateChild("Fire Employee");
            firedStatus.translateChild("Firing in progress...");

            // Affordability check: with 500 money and a cost of 800 the button is disabled, while
            // equal amounts enable it.
            if (currentSystemMoney >= hireCost)
            {
                hireButton.interactable = true;
            }
            else
            {
                hireButton.interactable = false;
            }

            // Filled in for every state, although only the LOCKED layout shows lockedInfo.
            int chapter = databaseEmployee.getRequiredChapterToUnlock(idEmployee);
            lockedInfo_txt.text = "(Chapter {NUMBER})".translate().Replace("{NUMBER}", chapter.ToString());

            hired_txt.text = "Hired".translate();

            prioritize_txt.text = "Top Priority".translate();

            int farmingScore = databaseEmployee.getStat(EEmployeeWorkType.Farmer, idEmployee);
            int cashierScore = databaseEmployee.getStat(EEmployeeWorkType.Cashier, idEmployee);
            int shelfStockingScore = databaseEmployee.getStat(EEmployeeWorkType.Restocker, idEmployee);
            int builderScore = databaseEmployee.getStat(EEmployeeWorkType.Builder, idEmployee);

            int hardWorkScore = databaseEmployee.getStatFarmer(EEmployeeFarmerStats.HardWork, idEmployee);
            int plantingScore = databaseEmployee.getStatFarmer(EEmployeeFarmerStats.Planting, idEmployee);
            int maintenanceScore = databaseEmployee.getStatFarmer(EEmployeeFarmerStats.Maintenance, idEmployee);
            int harvestScore = databaseEmployee.getStatFarmer(EEmployeeFarmerStats.Harvest, idEmployee);

            // Every bar uses a fixed maximum of 100, so each slider fills in proportion to score /
            // 100.
            farming_stats.setAppearance("Farming Skill".translate(), farmingScore, 100);
            cashierSkill_stats.setAppearance("Cashier Skill".translate(), cashierScore, 100);
            shelfStocking_stats.setAppearance("Shelf Stocking".translate(), shelfStockingScore, 100);
            builderSkill_stats.setAppearance("Builder Skill".translate(), builderScore, 100);

            hardWork_stats.setAppearance("Hard Work".translate(), hardWorkScore, 100);
            planting_stats.setAppearance("Planting".translate(), plantingScore, 100);
            maintenance_stats.setAppearance("Maintenance".translate(), maintenanceScore, 100);
            harvest_stats.setAppearance("Harvest".translate(), harvestScore, 100);

            employeeActiveRole.setAppearance("Active Role".translate());

            // Reapplies the stored layout, because none of the calls above touch visibility.
            setState(currentState);
        }

        /// <summary>
        /// Maps the tier to an English key; any tier outside the three cases yields an empty
        /// string.
        /// </summary>
        private string getTierName(int _idEmployee)
        {
            var tierEmployee = databaseEmployee.getTierEmployee(_idEmployee);
            var textName = "";

            switch (tierEmployee)
            {
                case EEmployeeTier.Rookie:
                    textName = ("Rookie");
                    break;
                case EEmployeeTier.Intermediate:
                    textName = ("Intermediate");
                    break;
                case EEmployeeTier.Advanced:
                    textName = ("Advanced");
                    break;
                default:
                    textName = ("");
                    break;
            }
            return textName;
        }

        internal void setCurrentSystemMoney(int _currentSystemMoney)
        {
            currentSystemMoney = _currentSystemMoney;
        }

        internal void setRemainingContractValue(int _remainingContract)
        {
            int contractDays = _remainingContract;
            // Only {NUMBER} is replaced here, and this code leaves the {ENTER} token untouched.
            contractInfo_txt.text = "Contract Ends in{ENTER}{NUMBER} Day(s)".translate().Replace("{NUMBER}", contractDays.ToString());
        }

        internal void setActiveRole(EEmployeeWorkType _currentActiveRole)
        {
            employeeActiveRole.setDropdownValue(_currentActiveRole);
        }

        /// <summary>
        /// Resets the dropdown to the database's default role for this employee. LOCKED and
        /// UNLOCKED call it so the un-hired layouts show the default role rather than one picked
        /// earlier.
        /// </summary>
        internal void setActiveRole()
        {
            setActiveRole(databaseEmployee.getDefaultActiveRole(idEmployee));
        }

        /// <summary>
        /// Stores the state before switching, so even a value with no case is remembered and
        /// reapplied by updateAppearance. Example: HIRED hides the hire button and shows the fire
        /// button, both banners and the prioritize button.
        /// </summary>
        internal void setState(EmployeeItemState _itemState)
        {
            currentState = _itemState;
            switch (_itemState)
            {
                case EmployeeItemState.LOCKED:
                    itemImage.color = Color.white;
                    hireButton.gameObject.SetActive(false);
                    fireButton.gameObject.SetActive(false);
                    showFiredStatus(false);

                    lockedInfo.SetActive(true);
                    hiredBanner.SetActive(false);
                    contractBanner.SetActive(false);
                    // setDropdownValue assigns the dropdown value. When the index differs, this
                    // can raise the dropdown's change event and reach activeRoleChanged.
                    setActiveRole();
                    employeeActiveRole.setInteractableDropdown(false);

                    topPriority_txt.SetText("-");
                    prioritize_btn.gameObject.SetActive(false);
                    break;
                case EmployeeItemState.UNLOCKED:
                    itemImage.color = Color.white;
                    hireButton.gameObject.SetActive(true);
                    fireButton.gameObject.SetActive(false);
                    showFiredStatus(false);

                    lockedInfo.SetActive(false);
                    hiredBanner.SetActive(false);
                    contractBanner.SetActive(false);
                    setActiveRole();
                    employeeActiveRole.setInteractableDropdown(false);

                    topPriority_txt.SetText("-");
                    prioritize_btn.gameObject.SetActive(false);
                    break;
                // HIRED leaves the fired status and the top-priority text alone; showFiredStatus
                // and setTopPriority set those separately.
                case EmployeeItemState.HIRED:
                    itemImage.color = Color.white;
                    hireButton.gameObject.SetActive(false);
                    fireButton.gameObject.SetActive(true);

                    lockedInfo.SetActive(false);
                    hiredBanner.SetActive(true);
                    contractBanner.SetActive(true);
                    // The dropdown stays non-interactable in all three states handled here.
                    employeeActiveRole.setInteractableDropdown(false);

                    prioritize_btn.gameObject.SetActive(true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Lets callers hide the hire button outside the setState layouts; a later
        /// setState(UNLOCKED) shows it again.
        /// </summary>
        internal void hideHireButton()
        {
            hireButton.gameObject.SetActive(false);
        }

        internal void showFiredStatus(bool _value)
        {
            firedStatus.gameObject.SetActive(_value);
        }

        internal int getIdEmployee()
        {
            return idEmployee;
        }

        /// <summary>
        /// Replaces the "-" placeholder that LOCKED and UNLOCKED write, translating the stat's
        /// title text before display.
        /// </summary>
        public void setTopPriority(EEmployeeFarmerStats _topPriority)
        {
            topPriority_txt.text = _topPriority.getTitleText().translate();
        }
    }

}
