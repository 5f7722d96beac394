/*
 * Shows a rewarded video through Unity Ads and reports how it ended. One instance kept across
 * scene loads checks whether the placement is ready, shows it with HandleShowResult as the
 * callback, and turns the result into one of three static events that listeners subscribe to.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;

/** 광고 시청 완료 후 보상 처리를 하기 위한 유니티 보상형 동영상 처리 클래스 */
public class UnityRewardVideoManager : MonoBehaviour {
    private static UnityRewardVideoManager m_instance = null;
    /// <summary>
    /// Stays null until the first instance's Start runs, so callers in earlier Awake code get null.
    /// </summary>
    public static UnityRewardVideoManager Instance {
        get {
            return m_instance;
        }
    }

    public string m_sRewardedVideoZone = "rewardedVideo";
    public bool m_bIsUseRewardVideo = true;

    /// <summary>
    /// Static, so listeners are shared by every instance and persist across scenes.
    /// </summary>
    public static UnityEvent OnWatchVideoSuccess = new UnityEvent();
    public static UnityEvent OnWatchVideoSkipped = new UnityEvent();
    public static UnityEvent OnWatchVideoFailed = new UnityEvent();

    void Start()
    {
        // 인스턴스 처리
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
    
    /** 보상형 동영상 준비 상태 체크 */
    public bool IsRewardedVideoReady()
    {
        return Advertisement.IsReady(m_sRewardedVideoZone);
    }

    /** 보상형 동영상 재생 */
    public void ShowRewardedAd()
    {
        // Disabled use returns silently and raises none of the events.
        if(!m_bIsUseRewardVideo)
        {
            return;
        }

        // If the placement is not ready, nothing is shown and no failure event fires.
        if (Advertisement.IsReady(m_sRewardedVideoZone))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(m_sRewardedVideoZone, options);
        }
    }

    /** 보상형 동영상 처리 결과에 따른 조치 */
    private void HandleShowResult(ShowResult result)
    {
        // A result other than these three raises no event.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                OnWatchVideoSuccess.Invoke();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                OnWatchVideoSkipped.Invoke();
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                OnWatchVideoFailed.Invoke();
                break;
        }
    }
}
