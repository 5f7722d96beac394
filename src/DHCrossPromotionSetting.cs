/*
 * Holds the server address, API version, project identity and the flags that turn each promotion
 * feature on or off, all editable in the inspector. ExecuteInEditMode makes Awake run in the
 * editor too, so Instance is set there as well as at play time.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DHCrossPromotionSetting : MonoBehaviour
{
    #region Static Vars
    /// <summary>
    /// Set in Awake, so it is already available when other objects in the scene run Start.
    /// </summary>
    public static DHCrossPromotionSetting m_instance = null;
    #endregion

    #region Global Vars
    public string m_sHostURL = "http://crossp.promotion-server.example/api/";
    public string m_sAPIVersion = "v2";

    public string m_sProjectID = "TNSPRJ-X-XX";
    public string m_sAPIKey = "";

    public bool m_bIsUseCrossPromotion = true;

    /// <summary>
    /// DHCrossPromotionManager reads each of these flags in the Show method for the matching
    /// feature.
    /// </summary>
    public bool m_bIsUseCrossBanner = true;
    public bool m_bIsUseCrossInterstitial = true;
    public bool m_bIsUseCrossListApp = true;
    public bool m_bIsUseCrossIcons = true;
    public bool m_bIsUseCrossReward = true;

    public bool m_bIsUseCached = true;
    public bool m_bIsShowInOfflineMode = true;

    public string m_sAppIDs = "";

    public bool m_bIsUseCategory = true;
    public int m_nCategoryID = 0;

    public bool m_bIsShowAppList = true;
    #endregion

    #region Getter
    public static DHCrossPromotionSetting Instance
    {
        get
        {
            return m_instance;
        }
    }

    public string HostUrl
    {
        get
        {
            // No slash is added between host and version, so the host must end with one: a host
            // ending in /api/ with version v2 gives .../api/v2/.
            return (m_sHostURL + m_sAPIVersion + "/");
        }
    }
    #endregion

    #region UnityFunc
    // Use this for initialization
    void Awake()
    {
        //Check if instance already exists
        if (m_instance == null)
        {
            //if not, set instance to this
            m_instance = this;
        }
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
    #endregion
}
