/*
 * Shows one priority row (a title, a dropdown and an on/off toggle) and passes each user edit to
 * its owner through callbacks that include the row itself. Awake connects the UI events to the two
 * forwarding handlers, and the owner registers its callbacks with the setters. Edits made before
 * registration are dropped by the null-conditional calls. The owner must store the chosen index
 * with setDropdownWithoutNotify, because only that call updates what getCurrentIndex returns.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EditPrioritize
{
    public class DropdownEditPrioritize : MonoBehaviour
    {
        [SerializeField] private TMP_Text title_txt;
        [SerializeField] private TMP_Dropdown dropdown;
        [SerializeField] private Toggle activeToggle;

        public void setOnDropdownChanged(Action<DropdownEditPrioritize, int> _onDropdownChanged)
        {
            this.OnDropdownChanged = _onDropdownChanged;
        }

        public void setOnToggleChanged(Action<DropdownEditPrioritize, bool> _onToggleChanged)
        {
            this.OnToggleChanged = _onToggleChanged;
        }

        Action<DropdownEditPrioritize, int> OnDropdownChanged;
        Action<DropdownEditPrioritize, bool> OnToggleChanged;

        /// <summary>
        /// Last index stored through setDropdownWithoutNotify. It starts at 0 and is not changed by
        /// a user's dropdown selection alone.
        /// </summary>
        private int currentIndex;
        private void Awake()
        {
            dropdown.onValueChanged.AddListener(Dropdown_onValueChanged);
            activeToggle.onValueChanged.AddListener(Toggle_onActiveChanged);
        }

        void Dropdown_onValueChanged(int _selectedIndex)
        {
            OnDropdownChanged?.Invoke(this, _selectedIndex);
        }

        void Toggle_onActiveChanged(bool _isOn)
        {
            OnToggleChanged?.Invoke(this, _isOn);
        }

        public void setTitle(string _text)
        {
            title_txt.SetText(_text);
        }

        /// <summary>
        /// Replaces every option with the given list, so the option at index i is the string at
        /// _list[i].
        /// </summary>
        public void setDropdownList(List<string> _list)
        {
            dropdown.ClearOptions();
            dropdown.AddOptions(_list);
        }

        public void setDropdownWithoutNotify(int _selectedIndex)
        {
            dropdown.SetValueWithoutNotify(_selectedIndex);
            this.currentIndex = _selectedIndex;
        }

        public int getCurrentIndex()
        {
            return currentIndex;
        }

        /// <summary>
        /// Only hides the toggle's object. isToggleActive still reads its isOn value, so a hidden
        /// toggle can still report true or false.
        /// </summary>
        public void hideToggle()
        {
            activeToggle.gameObject.SetActive(false);
        }

        public bool isToggleActive()
        {
            return activeToggle.isOn;
        }

        public void setToggleIsOnWithoutNotify(bool _isOn)
        {
            activeToggle.SetIsOnWithoutNotify(_isOn);
        }
    }
}
