/*
 * Passes clicks on its Button to a callback as a fixed index, and shows its selection state
 * through a child CustomToggleButton. setOnClick must run before any click, select or deselect,
 * because it sets both the callback and the toggle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RadioTextButton : MonoBehaviour
{
    private Button button;
    private CustomToggleButton toggleButton;
    private int index;
    private Action<int> onClickEvent;

    private void Awake()
    {
        this.button = this.GetComponent<Button>();
        this.button.onClick.AddListener(onClick);
    }

    public void setOnClick(int _index, Action<int> _onClick)
    {
        index = _index;
        onClickEvent = _onClick;
        this.toggleButton = this.GetComponentInChildren<CustomToggleButton>();
    }

    private void onClick()
    {
        onClickEvent(this.index);
    }

    public void deselect()
    {
        this.toggleButton.setValue(false);
    }

    public void select()
    {
        this.toggleButton.setValue(true);
    }
}
