/*
 * Watches for a promoted app to be installed and destroys its own GameObject once it is, or after
 * m_fTimeLimit seconds, 300 by default.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DHCheckAwardApps : MonoBehaviour
{
    public float m_fTimeLimit = 300f;
    public float m_fTimeTrack;
    string m_sBundleID = "";

    // Use this for initialization
    void Start()
    {

    }

    public void OnSetTrackInfo(string sLinkPlayStore)
    {
        m_sBundleID = DHCrossPromotion.Instance.GetBundleIDFromLink(sLinkPlayStore);
    }

    // Update is called once per frame
    void Update()
    {
        m_fTimeTrack += Time.deltaTime;

        if (m_fTimeTrack > m_fTimeLimit)
        {
            Destroy(gameObject);
            return;
        }

        // Until OnSetTrackInfo sets a bundle ID, only the time limit applies.
        if (m_sBundleID == "")
        {
            return;
        }

        if (DHCrossPromotion.Instance.IsAppInstalled(m_sBundleID))
        {
            Destroy(gameObject);
            return;
        }

    }
}
