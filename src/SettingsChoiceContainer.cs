/*
 * Turns the child RadioTextButtons into one radio group, where each index is the child's place in
 * hierarchy order. A clicked child calls setValue, which moves the selection and then raises
 * onChanged. setValueWithoutNotify moves it without raising the event.
 */
using System;
using UnityEngine;

public class SettingsChoiceContainer : MonoBehaviour
{
    private RadioTextButton[] radioTextButtons;
    public Action<int> onChanged;
    /// <summary>
    /// A value of -1 means nothing has been selected yet, so onSelected has no earlier button to
    /// deselect.
    /// </summary>
    private int selected = -1;
    private bool inited = false;

    private void Awake()
    {
        if (!inited)
            this.init();

    }

    private void init()
    {
        inited = true;
        // Passing true also picks up inactive children, so hidden choices still get their indexes.
        this.radioTextButtons = this.GetComponentsInChildren<RadioTextButton>(true);
        for (int i = 0; i < this.radioTextButtons.Length; i++)
        {
            this.radioTextButtons[i].setOnClick(i, this.setValue);
        }
    }

    public void setValue(int _index)
    {
        this.setValueWithoutNotify(_index);
        onChanged?.Invoke(_index);
    }

    public void setValueWithoutNotify(int _index)
    {
        if (!inited)
            this.init();

        this.onSelected(_index);
    }

    private void onSelected(int _index)
    {
        if (this.selected != -1)
        {
            this.radioTextButtons[this.selected].deselect();
        }

        this.selected = _index;
        this.radioTextButtons[this.selected].select();
    }

    public int getSelected()
    {
        return this.selected;
    }
}
