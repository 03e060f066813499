/*
 * A popup that edits an employee's ordered work priorities. Each row in
 * editPrioritizes_dropdownList is one priority slot holding a stat option and an active flag.
 * showPopup fills titles and options, then loads the saved plan from OnlineEmployeeManager into
 * the rows without firing change events; when no manager exists it uses the defaults instead.
 * Changing a row swaps its choice with whichever other row held the same option. OK reads every
 * row back into two parallel lists, saves them through the manager, invokes the caller's callback
 * and hides.
 */
using Hydroponic.EmployeeSystem;
using Quantum.Seed.Modules.Language;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EditPrioritize
{
    public class EditPrioritizeView : MonoBehaviour
    {
        [SerializeField] private TMP_Text name_txt;
        [SerializeField] private Image icon_img;
        [SerializeField] private List<DropdownEditPrioritize> editPrioritizes_dropdownList = new();

        [SerializeField] private TMP_Text ok_text;
        [SerializeField] private Button ok_btn;
        [SerializeField] private Button close_btn;

        Action onUpdatePriority;

        /// <summary>
        /// Maps a dropdown option index to the stat it represents. getStat reads it by key, while
        /// getIndexStat and getDropdownDisplayList enumerate it.
        /// </summary>
        Dictionary<int, EEmployeeFarmerStats> dropdownStats = new()
            {
                { 0, EEmployeeFarmerStats.Maintenance },
                { 1, EEmployeeFarmerStats.Planting },
                { 2, EEmployeeFarmerStats.Harvest },
            };

        /// <summary>
        /// Id of the employee being edited. showPopup sets it, and both loading and saving use it.
        /// </summary>
        int employeePersistentId;

        /// <summary>
        /// Cache filled lazily by getEmployeeManager.
        /// </summary>
        OnlineEmployeeManager employeeManager;


        /// <summary>
        /// Start runs once per object, so the button listeners are added once even when the popup
        /// is shown many times.
        /// </summary>
        void Start()
        {
            initDropdown();
            ok_btn.onClick.AddListener(onClickOk);
            close_btn.onClick.AddListener(onClickClose);
        }

        private void initDropdown()
        {
            foreach (DropdownEditPrioritize _dropdown in editPrioritizes_dropdownList)
            {
                _dropdown.setOnDropdownChanged(DropdownEditPrioritize_OnDropdownChanged);
                _dropdown.setOnToggleChanged(DropdownEditPrioritize_OnToggleChanged);
            }
        }

        void updateDropdownList()
        {
            List<string> _dropdownDisplayList = getDropdownDisplayList();
            for (int i = 0; i < editPrioritizes_dropdownList.Count; i++)
            {
                DropdownEditPrioritize _editPrioritize = editPrioritizes_dropdownList[i];
                // Titles are numbered from 1: row index 0 gets the translated text with {NUM}
                // replaced by "1".
                string _title = "Priority {NUM}".translate().Replace("{NUM}", (i + 1).ToString());
                _editPrioritize.setTitle(_title);
                _editPrioritize.setDropdownList(_dropdownDisplayList);

                // The first priority cannot be switched off: its toggle is hidden and forced on,
                // so getActivePriorities always reports true for it.
                if(i == 0)
                {
                    _editPrioritize.hideToggle();
                    _editPrioritize.setToggleIsOnWithoutNotify(true);
                }
            }

        }

        private List<string> getDropdownDisplayList()
        {
            List<string> _list = new();

            foreach (var _dropdownStat in dropdownStats)
            {
                _list.Add(_dropdownStat.Value.getTitleText().translate());
            }

            return _list;
        }

        void DropdownEditPrioritize_OnDropdownChanged(DropdownEditPrioritize _changedDropdown, int _selectedIndex)
        {
            // Worked case: rows A=0 and B=1, and the user picks 1 on A. B is found holding 1 and
            // receives A's old index 0, then A stores 1, giving A=1 and B=0. The lookup must run
            // before A's own update, because A's currentIndex still holds its previous choice
            // here.
            DropdownEditPrioritize _dropdownEditPriortize = editPrioritizes_dropdownList.FirstOrDefault(t => t != _changedDropdown && t.getCurrentIndex() == _selectedIndex);

            if(_dropdownEditPriortize != null)
            {
                _dropdownEditPriortize.setDropdownWithoutNotify(_changedDropdown.getCurrentIndex());
            }

            _changedDropdown.setDropdownWithoutNotify(_selectedIndex);
        }

        void DropdownEditPrioritize_OnToggleChanged(DropdownEditPrioritize _changedDropdown, bool _isOn)
        {

        }

        void onClickClose()
        {
            hide();
        }

        /// <summary>
        /// When no manager is found, saving is skipped, but the callback still runs and the popup
        /// still hides.
        /// </summary>
        void onClickOk()
        {
            OnlineEmployeeManager _employeeManager = getEmployeeManager();

            if(_employeeManager != null)
            {
                // Both lists are built in row order, so entry i in each describes priority i+1.
                List<EEmployeeFarmerStats> _newPrioritizePlans = getPrioritizePlan();
                List<bool> _activePriorities = getActivePriorities();

                _employeeManager.setEmployeePrioritize(employeePersistentId, _newPrioritizePlans, _activePriorities);
            }

            onUpdatePriority?.Invoke();
            hide();
        }

        /// <summary>
        /// Order matters here: updateDropdownList installs the options before loadSelectedDropdown
        /// selects indices within them.
        /// </summary>
        public void showPopup(int _employeePersistentId, string _name,Sprite _icon,  Action _onUpdatePriority)
        {
            employeePersistentId = _employeePersistentId;
            onUpdatePriority = _onUpdatePriority;
            name_txt.SetText(_name);
            icon_img.sprite = _icon;
            updateDropdownList();
            ok_text.SetText("Update Priority".translate());
            loadSelectedDropdown();
            show();
        }

        void loadSelectedDropdown()
        {
            List<EEmployeeFarmerStats> _prioritizeStats = getSavedPrioritize();
            List<bool> _activePriorities = getSavedActivePriorities();

            for (int i = 0; i < editPrioritizes_dropdownList.Count; i++)
            {
                // Rows past the end of the saved plan keep their last index and toggle.
                // _activePriorities is read at the same index, so it is expected to be at least as
                // long as the plan.
                if (i < _prioritizeStats.Count)
                {
                    int _index = getIndexStat(_prioritizeStats[i]);
                    editPrioritizes_dropdownList[i].setDropdownWithoutNotify(_index);
                    editPrioritizes_dropdownList[i].setToggleIsOnWithoutNotify(_activePriorities[i]);
                }
            }
        }

        /// <summary>
        /// Reverse lookup from stat to option index. A stat that is not in the map falls back to
        /// index 0.
        /// </summary>
        int getIndexStat(EEmployeeFarmerStats _stat)
        {
            foreach (var _dropdownStat in dropdownStats)
            {
                if (_dropdownStat.Value == _stat)
                {
                    return _dropdownStat.Key;
                }
            }

            return 0;
        }

        EEmployeeFarmerStats getStat(int _index)
        {
            // An index that has no entry falls back to Maintenance instead of throwing.
            if(dropdownStats.ContainsKey(_index))
            {
                return dropdownStats[_index];
            }
            return EEmployeeFarmerStats.Maintenance;
        }

        List<EEmployeeFarmerStats> getSavedPrioritize()
        {
            OnlineEmployeeManager _employeeManager = getEmployeeManager();

            List<EEmployeeFarmerStats> _targetPlan = new();

            // Unity's bool conversion also treats a destroyed manager as missing, which sends this
            // down the default path.
            if (_employeeManager)
            {
                _targetPlan = _employeeManager.getEmployeePrioritizeStats(employeePersistentId);
            }
            else
            {
                _targetPlan = EEmployeeFarmerStats.None.getDefaultPrioritize();
            }

            return _targetPlan;
        }

        private List<EEmployeeFarmerStats> getPrioritizePlan()
        {
            List<EEmployeeFarmerStats> _newPrioritizePlans = new();

            foreach (var _dropdown in editPrioritizes_dropdownList)
            {
                int _index = _dropdown.getCurrentIndex();
                _newPrioritizePlans.Add(getStat(_index));
            }

            return _newPrioritizePlans;
        }

        List<bool> getSavedActivePriorities()
        {
            OnlineEmployeeManager _employeeManager = getEmployeeManager();

            List<bool> _targetPriorities;

            if (_employeeManager)
            {
                _targetPriorities = _employeeManager.getEmployeeActivePriorities(employeePersistentId);
            }
            else
            {
                _targetPriorities = EEmployeeFarmerStats.None.getDefaultActivePriorities();
            }

            return _targetPriorities;
        }

        private List<bool> getActivePriorities()
        {
            List<bool> _newActivePriorities = new();

            foreach (var _dropdown in editPrioritizes_dropdownList)
            {
                _newActivePriorities.Add(_dropdown.isToggleActive());
            }

            return _newActivePriorities;
        }

        OnlineEmployeeManager getEmployeeManager()
        {
            // Unity's null check is also true for a destroyed object, so the scene is searched
            // again after the cached manager is gone.
            if(employeeManager == null)
            {
                employeeManager = FindObjectOfType<OnlineEmployeeManager>();
            }
            return employeeManager;
        }

        public void show()
        {
            gameObject.SetActive(true);
        }

        public void hide()
        {
            gameObject.SetActive(false);
        }
    }
}
