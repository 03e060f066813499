// Stands in for QuickOutline's Outline (the QuickOutline package is not available here): it only keeps its settings.
using UnityEngine;

public class Outline : MonoBehaviour
{
    public enum Mode
    {
        OutlineAll,
        OutlineVisible,
        OutlineHidden,
        OutlineAndSilhouette,
        SilhouetteOnly
    }

    [SerializeField]
    private Mode outlineMode;

    [SerializeField]
    private Color outlineColor = Color.white;

    [SerializeField, Range(0f, 10f)]
    private float outlineWidth = 2f;

    public Mode OutlineMode
    {
        get { return outlineMode; }
        set { outlineMode = value; }
    }

    public Color OutlineColor
    {
        get { return outlineColor; }
        set { outlineColor = value; }
    }

    public float OutlineWidth
    {
        get { return outlineWidth; }
        set { outlineWidth = value; }
    }
}
