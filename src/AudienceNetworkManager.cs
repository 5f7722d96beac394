/*
 * Keeps one ad manager alive across scene loads and, unless the player has bought ad removal,
 * shows a banner at the bottom of the screen and preloads an interstitial. Start runs this setup
 * itself only when the cross-promotion server-setting flag is off. When that flag is on, InitAds
 * is left to another caller.
 */
using UnityEngine;
using AudienceNetwork;

public class AudienceNetworkManager : MonoBehaviour
{
    public string m_sBannerID;
    public string m_sInterstitialID;

    public AdView m_pAdView;
    public InterstitialAd m_pInterstitialAd;

    private static AudienceNetworkManager m_instance;
    public static AudienceNetworkManager Instance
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

    // Start is called before the first frame update
    void Start()
    {
        if (!DHCrossPromotion.Instance.m_bIsUseServerSetting)
        {
            InitAds();
        }
    }
    #endregion
    #region public functions
    public void InitAds()
    {
        // When ads are removed, neither ad object is created, so m_pAdView and m_pInterstitialAd
        // stay null.
        if (UserStorage.Instance.m_bIsNoAdsPurchased)
        {
            return;
        }

        m_pAdView = new AdView(m_sBannerID, AdSize.BANNER_HEIGHT_50);
        m_pAdView.LoadAd();
        m_pAdView.Show(AdPosition.BOTTOM);

        // The interstitial is only loaded here. Showing it is left to code that holds
        // m_pInterstitialAd.
        m_pInterstitialAd = new InterstitialAd(m_sInterstitialID);
        m_pInterstitialAd.LoadAd();
    }
    #endregion
}
