/*
 * On start, sets the sibling CanvasScaler's reference resolution so the larger of the two
 * configured values lies along the screen's longer axis, letting one setting serve both landscape
 * and portrait.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasScaler))]
public class DCanvasScalerHandler : MonoBehaviour
{
    public Vector2 m_ReferenceResolution = new Vector2(1080, 1920);

    void Start()
    {
        var scaler = GetComponent<CanvasScaler>();
        if (scaler)
        {
            // A square screen takes the portrait branch; for example, a 1920x1080 screen with the
            // default 1080x1920 reference gets 1920x1080.
            if (Screen.width > Screen.height)
            {
                if (m_ReferenceResolution.x > m_ReferenceResolution.y)
                    scaler.referenceResolution = m_ReferenceResolution;
                else
                    scaler.referenceResolution = new Vector2(m_ReferenceResolution.y, m_ReferenceResolution.x);
            }
            else
            {
                if (m_ReferenceResolution.x > m_ReferenceResolution.y)
                    scaler.referenceResolution = new Vector2(m_ReferenceResolution.y, m_ReferenceResolution.x);
                else
                    scaler.referenceResolution = m_ReferenceResolution;
            }
        }
    }
}
