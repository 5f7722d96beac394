using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// AdMob banner. The ids come from the promotion server's ADMOB settings (DHCrossPromotion); once No
/// Ads is bought no banner shows.
/// </summary>
public class AdmobManager : MonoBehaviour
{
    public string m_sAndroidBannerID;
    public string m_sAndroidInterstitialID;
    public string m_sAndroidRewardVideoID;

    public BannerView m_pBannerView;

    private static AdmobManager m_instance;
    public static AdmobManager Instance
    {
        get { return m_instance; }
    }

    #region Unity functions
    void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // A purchase made now stops the banner at once.
        if (IAPManager.Instance != null)
        {
            IAPManager.Instance.OnPurchasedNoAds.AddListener(() => RenewBanner());
        }
    }
    #endregion

    #region public functions
    public void InitAds()
    {
        MobileAds.Initialize();
        RenewBanner();
    }

    /// <summary>
    /// Drops the banner and loads a new one with the banner id.
    /// </summary>
    public void RenewBanner()
    {
        if (m_pBannerView != null)
        {
            m_pBannerView.Destroy();
            m_pBannerView = null;
        }

        if (UserStorage.Instance.m_bIsNoAdsPurchased)
        {
            return;
        }

        m_pBannerView = new BannerView(m_sAndroidBannerID, AdSize.Banner, AdPosition.Bottom);
        m_pBannerView.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowBanner(bool bShow)
    {
        if (m_pBannerView == null)
        {
            return;
        }

        if (bShow && !UserStorage.Instance.m_bIsNoAdsPurchased)
        {
            m_pBannerView.Show();
        }
        else
        {
            m_pBannerView.Hide();
        }
    }
    #endregion
}
