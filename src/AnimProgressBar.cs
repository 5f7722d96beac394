/*
 * Eases an Image's fillAmount toward the target passed to SetTargetFillAmount while bIsActive is
 * true. Reset and Start zero both values without touching the Image, so the shown fill keeps its
 * old value until a new target differs.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimProgressBar : MonoBehaviour
{
    public bool bIsActive
    {
        get
        {
            return m_bIsActive;
        }
        set
        {
            m_bIsActive = value;
        }
    }
    bool m_bIsActive = true;
    // Use this for initialization
    void Start()
    {
        m_fCurrentValue = m_fTargetValue = 0;
    }

    float m_fCurrentValue;
    float m_fTargetValue;

    public void SetTargetFillAmount(float fTarget)
    {
        m_fTargetValue = fTarget;
    }

    public void Reset()
    {
        m_fCurrentValue = 0;
        m_fTargetValue = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (!bIsActive)
        {
            return;
        }

        if (m_fCurrentValue == m_fTargetValue)
        {
            return;
        }

        // At 60 fps deltaTime*10 is about 0.17, so a sixth of the gap closes per frame; Lerp
        // clamps the factor, so a frame over 0.1 s lands on the target.
        m_fCurrentValue = Mathf.Lerp(m_fCurrentValue, m_fTargetValue, Time.deltaTime * 10);
        GetComponent<Image>().fillAmount = m_fCurrentValue;
    }
}
