/*
 * Holds references to five cross-promotion UI objects and passes reload and show/hide requests to
 * the promotion components on them. Each Show method checks two things first: that
 * DHCrossPromotion reports its data ready, and that the matching flag in DHCrossPromotionSetting
 * is on. Both of those singletons must therefore exist before any Show call. The instance whose
 * Start runs first becomes the shared Instance and is kept across scene loads.
 */
using UnityEngine;

public class DHCrossPromotionManager : MonoBehaviour
{
    #region Vars
    public GameObject m_objBanner = null;
    public GameObject m_objInterstitial = null;
    public GameObject m_objIconButtons = null;
    public GameObject m_objListMoreGame = null;
    public GameObject m_objListAwardGame = null;

    /// <summary>
    /// Assigned in Start rather than Awake, so Instance returns null to any code that reads it
    /// before the first manager's Start has run.
    /// </summary>
    public static DHCrossPromotionManager m_instance = null;
    #endregion

    #region Singleton
    public static DHCrossPromotionManager Instance
    {
        get
        {
            return m_instance;
        }
    }
    #endregion
    
    #region UnityFunc
    private void Start()
    {
        //Check if instance already exists
        if (m_instance == null)
        {
            //if not, set instance to this
            m_instance = this;
        }
        //If instance already exists and it's not this:
        else
        {
            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of this class.
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);

        // Switching the award list on and then off gives its components their Awake and OnEnable
        // calls once, and leaves the object hidden until ShowListAward shows it.
        m_objListAwardGame.SetActive(true);
        m_objListAwardGame.SetActive(false);
    }

    private void Update()
    {
        // Pressing A opens the award list through ShowListAward, so the data-ready and reward-flag
        // checks still apply.
        if (Input.GetKeyDown(KeyCode.A))
        {
            ShowListAward(true);
        }
    }
    #endregion

    #region Internal Funcs
    /// <summary>
    /// The Reload methods call the component directly and skip the data-ready and setting checks
    /// that the Show methods apply.
    /// </summary>
    public void ReloadBanner()
    {
        m_objBanner.GetComponent<DHPromoteBanner>().ReloadPromoteBanner(-1);
    }

    public void ReloadInterstitial()
    {
        m_objInterstitial.GetComponent<DHPromoteInterstitial>().ReloadPromoteInterstitial(-1);
    }

    public void ReloadIconButtons()
    {
        m_objIconButtons.GetComponent<DHPromoteIcons>().ReloadPromoteIconButtons(-1);
    }

    public void ReloadListMoreGame()
    {
    }

    /// <summary>
    /// Both checks come before the show/hide branch, so while data is not ready or the banner is
    /// disabled, a request to hide is ignored too.
    /// </summary>
    public void ShowBanner(bool bShow)
    {
        if (!DHCrossPromotion.Instance.m_bIsDataReady)
            return;

        if (!DHCrossPromotionSetting.Instance.m_bIsUseCrossBanner)
            return;

        if (bShow)
        {
            m_objBanner.GetComponent<DHPromoteBanner>().Show();
        }
        else
        {
            m_objBanner.GetComponent<DHPromoteBanner>().Hide();
        }
    }

    public void ShowInterstitial(bool bShow)
    {
        if (!DHCrossPromotion.Instance.m_bIsDataReady)
            return;

        if (!DHCrossPromotionSetting.Instance.m_bIsUseCrossInterstitial)
            return;

        if (bShow)
        {
            m_objInterstitial.GetComponent<DHPromoteInterstitial>().Show();
        }
        else
        {
            m_objInterstitial.GetComponent<DHPromoteInterstitial>().Hide();
        }
    }

    public void ShowIconButtons(bool bShow)
    {
        if (!DHCrossPromotion.Instance.m_bIsDataReady)
            return;

        if (!DHCrossPromotionSetting.Instance.m_bIsUseCrossIcons)
            return;

        if (bShow)
        {
            m_objIconButtons.GetComponent<DHPromoteIcons>().Show();
        }
        else
        {
            m_objIconButtons.GetComponent<DHPromoteIcons>().Hide();
        }
    }

    /// <summary>
    /// Shows or hides the DHPromoteAppAward component, gated by the reward flag in settings.
    /// </summary>
    public void ShowListAward(bool bShow)
    {
        if (!DHCrossPromotion.Instance.m_bIsDataReady)
            return;

        if (!DHCrossPromotionSetting.Instance.m_bIsUseCrossReward)
            return;

        if (bShow)
        {
            m_objListAwardGame.GetComponent<DHPromoteAppAward>().Show();
        }
        else
        {
            m_objListAwardGame.GetComponent<DHPromoteAppAward>().Hide();
        }
    }

    /// <summary>
    /// Shows or hides the DHPromoteListApps component, gated by the list-app flag in settings.
    /// </summary>
    public void ShowListMoreGame(bool bShow)
    {
        if (!DHCrossPromotion.Instance.m_bIsDataReady)
            return;

        if (!DHCrossPromotionSetting.Instance.m_bIsUseCrossListApp)
            return;

        if (bShow)
        {
            m_objListMoreGame.GetComponent<DHPromoteListApps>().Show();
        }
        else
        {
            m_objListMoreGame.GetComponent<DHPromoteListApps>().Hide();
        }
    }
    #endregion
}
