using UnityEngine;

public enum AnalyticEventType
{
    eventShowAchievement,
    eventShowLeaderBoard,
    eventBuyItem,
}

/// <summary>
/// Hands the game's events to the studio's analytics log on the promotion server.
/// </summary>
public class AnalyticsManager : MonoBehaviour
{
    private static AnalyticsManager m_instance;
    public static AnalyticsManager Instance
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
    #endregion

    #region public functions
    public void SendEvent(AnalyticEventType eType, string sMessage)
    {
        // -1: the event is about no promoted app.
        DHCrossPromotion.Instance.SendAnalytics(eType.ToString(), sMessage, -1);
    }
    #endregion
}
