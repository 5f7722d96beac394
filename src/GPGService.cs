/*
 * Keeps one persistent Google Play Games service object: Awake keeps the first instance across
 * scene loads and destroys later copies, and Start activates the Play Games platform and signs in
 * again when UserStorage remembers an earlier sign-in. A successful SignIn creates and loads an
 * AchievementManager, sets m_bGPGSignedIn, raises OnSignInSuccess and saves the sign-in flag;
 * SignOut clears and saves that flag. The remaining methods forward to Unity's Social API for
 * achievements and leaderboards and send analytics events.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GPGService : MonoBehaviour
{
    public static GPGService m_instance;
    public static GPGService Instance
    {
        get
        {
            return m_instance;
        }
    }

    public UnityEvent OnSignInSuccess;
    public AchievementManager m_pAchievementManager;

    /// <summary>
    /// Indexed by the GameLeaderBoard value cast to int, so the order here must match that enum.
    /// </summary>
    public string[] m_arrStrLeaderBoardsIDs =
    {
        "LEADERBOARD_ID_PLACEHOLDER_1",
        "LEADERBOARD_ID_PLACEHOLDER_2",
        "LEADERBOARD_ID_PLACEHOLDER_3",
    };

    private void Awake()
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

    private void Start()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        // Auto Login
        if (UserStorage.Instance.m_bGPGSingedIn)
        {
            SignIn();
        }
    }

    public bool m_bGPGSignedIn = false;

    public void SignIn()
    {
        Debug.Log("Logging in google play service");

        // The callback runs once authentication completes; only success changes m_bGPGSignedIn and
        // the saved flag, so a failure leaves both as they were.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("GPGS authentication successfully!");
                m_pAchievementManager = new AchievementManager();
                m_pAchievementManager.LoadAchievement();

                m_bGPGSignedIn = true;
                OnSignInSuccess.Invoke();

                UserStorage.Instance.m_bGPGSingedIn = true;
                UserStorage.Instance.SaveData();
            }
            else
            {
                Debug.Log("GPGS authentication FAILED!");
            }
        });
    }

    public void SignOut()
    {
        PlayGamesPlatform.Instance.SignOut();

        // Clearing the saved flag stops Start from signing in automatically on the next launch.
        UserStorage.Instance.m_bGPGSingedIn = false;
        UserStorage.Instance.SaveData();
    }

    public void ShowAchievementUI()
    {
        Debug.Log("GPGS: Show achievement UI");

        Social.ShowAchievementsUI();

        AnalyticsManager.Instance.SendEvent(AnalyticEventType.eventShowAchievement, "");
    }

    public void ShowLeaderBoardUI()
    {
        Debug.Log("GPGS: Show leaderboard UI");
        Social.ShowLeaderboardUI();

        AnalyticsManager.Instance.SendEvent(AnalyticEventType.eventShowLeaderBoard, "");
    }

    public void SubmitLeaderBoard(int nScore, GameLeaderBoard eLeaderBoard)
    {
        // The log line runs whether or not the report succeeded.
        Social.ReportScore(nScore, m_arrStrLeaderBoardsIDs[(int)eLeaderBoard], (bool success) =>
        {
            Debug.Log("GPGS: Reported high score " + nScore);
        });
    }

    private void Update()
    {

    }
}
