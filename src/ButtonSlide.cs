/*
 * A two-state slide switch: clicking either the knob image or the background flips the state,
 * plays the click sound and raises OnChanged, and Update eases the knob toward the on or off
 * anchor. Awake finds both Buttons, OnEnable attaches the click listeners and OnDisable removes
 * every listener on them, including any added elsewhere. Start applies the initial state so
 * sprite, tint and target match m_bIsOn.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ButtonSlide : MonoBehaviour
{
    public float m_fSpeed = 10;

    private bool m_bIsOn = true;
    public bool bIsOn
    {
        get
        {
            return m_bIsOn;
        }
    }

    public Image m_pImgBackground;
    public Image m_pImgSlide;
    public Sprite m_pOnSprite;
    public Sprite m_pOffSprite;

    public GameObject m_objOnPosition;
    public GameObject m_objOffPosition;
    private GameObject m_objTargetPosition;

    private Button m_pBtnSlide;
    private Button m_pButton;

    public UnityEvent OnChanged;

    void Awake()
    {
        m_pBtnSlide = m_pImgSlide.GetComponent<Button>(); 
        m_pButton = m_pImgBackground.GetComponent<Button>();
    }

    void OnEnable()
    {
        m_pBtnSlide.onClick.AddListener(() => { OnButtonClick(m_pBtnSlide); });
        m_pButton.onClick.AddListener(() => { OnButtonClick(m_pButton); });
    }

    void OnDisable()
    {
        m_pBtnSlide.onClick.RemoveAllListeners();
        m_pButton.onClick.RemoveAllListeners();
    }

    void Start()
    {
        // Update reads m_objTargetPosition, which stays null until SetOn first runs.
        SetOn(m_bIsOn);
    }

    void OnButtonClick(Button pButton)
    {
        SoundManager.Instance.PlayGameSound(GameSound.Click);

        if (pButton == m_pBtnSlide || pButton == m_pButton)
        {
            // Slide it
            SetOn(!m_bIsOn);            
            OnChanged.Invoke();
        }
    }

    /// <summary>
    /// Changes state with no sound and no OnChanged, so a call from code doesn't look like a user
    /// click.
    /// </summary>
    public void SetOn(bool bSet)
    {
        m_bIsOn = bSet;

        if (bSet)
        {
            if (m_pOnSprite != null)
            {
                m_pImgSlide.sprite = m_pOnSprite;
            }
            m_pImgSlide.color = Color.white;
            m_objTargetPosition = m_objOnPosition;
        }
        else
        {
            if (m_pOffSprite != null)
            {
                m_pImgSlide.sprite = m_pOffSprite;
            }
            m_pImgSlide.color = Color.gray;
            m_objTargetPosition = m_objOffPosition;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_pImgSlide.transform.position != m_objTargetPosition.transform.position)
        {
            // With the default speed of 10 about a sixth of the remaining gap closes per frame at
            // 60 fps.
            m_pImgSlide.transform.position = Vector3.Lerp(m_pImgSlide.transform.position, m_objTargetPosition.transform.position, Time.deltaTime * m_fSpeed);
        }
    }
}
