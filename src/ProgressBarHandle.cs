/*
 * Keeps a handle sprite placed along a progress bar at the bar's value, in edit mode too, and
 * moves it only when the value or foreground fill changes or on enable.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ProgressBarHandle : MonoBehaviour
{
    public UIProgressBar ProgressBar = null;
    public UISprite Handle = null;
    public UISprite Foreground = null;
    /// <summary>
    /// Start at -1 so the first comparison reports a change.
    /// </summary>
    private float m_fValue = -1;
    private float m_fFillAmount = -1;

    void Update()
    {
        UpdatePosition();
    }

    void OnEnable()
    {
        UpdatePosition(true);
    }

    private void UpdatePosition( bool bForce = false )
    {
        if( ProgressBar.value != m_fValue ||
            Foreground.fillAmount != m_fFillAmount ||
            bForce )
        {
            m_fValue = ProgressBar.value;
            m_fFillAmount = Foreground.fillAmount;

            Vector3 vPos = Handle.transform.localPosition;
            float fForegroundWidth = Foreground.width * Handle.transform.localScale.x;
            // Positions assume a centred origin, e.g. width 200, scale 1 and value 0.75 give x =
            // 50.
            vPos.x = (-0.5f + m_fValue) * fForegroundWidth;
            Handle.transform.localPosition = vPos;
        }
    }
}
