using UnityEngine;

public class AudienceNetworkManager : MonoBehaviour
{
    public string m_sBannerID;
    public string m_sInterstitialID;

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

    }
    #endregion
}
