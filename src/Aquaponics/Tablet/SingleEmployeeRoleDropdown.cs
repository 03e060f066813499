/*
 * Wraps a TMP dropdown that picks an employee work type. It keeps listOfWorkType and the
 * dropdown's option list in the same order, so an option index maps straight back to an enum
 * value. initDropdown stores the database, the work-type list and the starting role.
 * updateAppearance rebuilds the options and selects the current role without raising events, while
 * a player pick raises onDropdownValueChanged with the chosen type.
 */
using Hydroponic.EmployeeSystem;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.Language;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static TMPro.TMP_Dropdown;

namespace Aquaponics.Tablet
{
    public class SingleEmployeeRoleDropdown : MonoObject
    {
        [SerializeField] TMP_Text statsName_txt;
        [SerializeField] TMP_Dropdown dropDownActiveRole;

        EmployeeDatabase databaseEmployee;
        /// <summary>
        /// Rebuilt from listOfWorkType on every updateAppearance, so option i names
        /// listOfWorkType[i].
        /// </summary>
        List<OptionData> listOfOptions = new List<OptionData>();
        List<EEmployeeWorkType> listOfWorkType = new List<EEmployeeWorkType>();
        /// <summary>
        /// Subscribed by SingleEmployeeItem. It may be null, hence the null-conditional invoke.
        /// </summary>
        internal Action<EEmployeeWorkType> onDropdownValueChanged;
        EEmployeeWorkType currentActiveRole;

        protected override void onStart()
        {
            base.onStart();

            dropDownActiveRole.onValueChanged.AddListener(dropdownValueChanged);
        }

        private void OnDestroy()
        {
            dropDownActiveRole.onValueChanged.RemoveListener(dropdownValueChanged);
        }

        private void dropdownValueChanged(int _index)
        {
            // The index comes from the dropdown, whose options were built from this list. The two
            // stay aligned only while the list is not changed without a following
            // updateAppearance.
            currentActiveRole = listOfWorkType[_index];
            onDropdownValueChanged?.Invoke(listOfWorkType[_index]);
        }

        internal void setAppearance(string _statsName)
        {
            statsName_txt.text = _statsName;
            updateAppearance();
        }

        internal void initDropdown(EmployeeDatabase _databaseEmployee, List<EEmployeeWorkType> _listOptions, EEmployeeWorkType _defaultValue)
        {
            databaseEmployee = _databaseEmployee;
            listOfWorkType = _listOptions;
            currentActiveRole = _defaultValue;

            updateAppearance();
        }

        private void updateAppearance()
        {
            listOfOptions.Clear();

            for (int i = 0; i < listOfWorkType.Count; i++)
            {
                listOfOptions.Add(new OptionData(getWorkName(listOfWorkType[i])));
            }

            dropDownActiveRole.options = listOfOptions;

            int currentValue = getIdValueDropdown(currentActiveRole);
            // SetValueWithoutNotify keeps a rebuild from looking like a player choice. The caption
            // is then set by name, so it shows currentActiveRole even when that role fell back to
            // index 0.
            dropDownActiveRole.SetValueWithoutNotify(currentValue);
            dropDownActiveRole.captionText.text = getWorkName(currentActiveRole);
        }

        internal void setDropdownValue(EEmployeeWorkType _workType)
        {
            int value = getIdValueDropdown(_workType);
            // Unlike SetValueWithoutNotify, assigning value can fire onValueChanged and so reach
            // onDropdownValueChanged.
            dropDownActiveRole.value = value;
            currentActiveRole = _workType;
            dropDownActiveRole.captionText.text = (getWorkName(_workType));
        }

        private string getWorkName(EEmployeeWorkType _workType)
        {
            return (databaseEmployee.getWorkTypeName(_workType)).translate();
        }

        private int getIdValueDropdown(EEmployeeWorkType _workType)
        {
            int index = listOfWorkType.IndexOf(_workType);

            // A role missing from the list selects the first option. Example: with [Farmer,
            // Cashier] and Builder, the index is 0.
            if (index == -1)
            {
                index = 0;
            }

            return index;
        }

        internal void setInteractableDropdown(bool _interactable)
        {
            dropDownActiveRole.interactable = _interactable;
        }
    }
}
