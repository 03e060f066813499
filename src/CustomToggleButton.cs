/*
 * Switches a Button's image between two serialized sprites based on a checked flag. init fetches
 * the Button only if it is not already cached, and changeSprite calls it again, so setValue works
 * even before Awake has run. addButtonListener adds the caller's listener to the click event and
 * then adds the sprite refresh after it.
 */
using UnityEngine;

public class CustomToggleButton : MonoBehaviour
{
    [SerializeField]
    private Sprite normalButton;
    [SerializeField]
    private Sprite checkedButton;

    private UnityEngine.UI.Button customButton;
    private bool isChecked;

    private void Awake()
    {
        init();
    }

    private void init()
    {
        if (this.customButton == null)
        {
            this.customButton = this.GetComponent<UnityEngine.UI.Button>();
        }
    }

    private void FixUpdate(UnityEngine.Events.UnityAction _listener)
    {
        this.customButton.onClick.AddListener(_listener);
        // This is added after the caller's listener, so a click shows any setValue change that
        // listener made. The click does not flip isChecked by itself.
        this.customButton.onClick.AddListener(this.changeSprite);
    }

    public void addButtonListener(UnityEngine.Events.UnityAction _listener)
    {
        this.FixUpdate(_listener);
    }

    private void changeSprite()
    {
        init();
        if (this.isChecked)
        {
            this.customButton.image.sprite = this.checkedButton;
        }
        else
        {
            this.customButton.image.sprite = this.normalButton;
        }
    }

    public void setValue(bool _value)
    {
        this.isChecked = _value;
        this.changeSprite();
    }

    public bool getValue()
    {
        return this.isChecked;
    }
}
