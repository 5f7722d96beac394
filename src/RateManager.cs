/*
 * Builds store rating links in Start and opens the Android link when asked. The Android ID set in
 * the Inspector is replaced by the app's own identifier, while the iOS ID comes only from the
 * Inspector.
 */
using UnityEngine;

public class RateManager : MonoBehaviour
{
    public string m_sAndroidAppID;
    public string m_sIOSAppID;

    private string m_sIOSRateLink;
    private string m_sAndroidRateLink;

    private static RateManager m_instance;
    public static RateManager Instance
    {
        get { return m_instance; }
    }

    #region Unity functions
    // Start is called before the first frame update
    void Start()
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

        // For example, an identifier of com.a.b gives a link ending in details?id=com.a.b.
        m_sAndroidAppID = Application.identifier;

        m_sAndroidRateLink = "https://play.google.com/store/apps/details?id=" + m_sAndroidAppID;
        m_sIOSRateLink = "itms-apps://itunes.apple.com/app/id" + m_sIOSAppID;
    }
    #endregion
    #region public functions
    /// <summary>
    /// Open the rate link
    /// </summary>
    public void OpenRateLink()
    {
        Application.OpenURL(m_sAndroidRateLink);
    }
    #endregion
    // Update is called once per frame
    void Update()
    {
        
    }
}
