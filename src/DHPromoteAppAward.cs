/*
 * Runs a reward panel that offers randomly chosen promoted apps, opens one in the store when
 * selected, and checks whether the chosen app is installed so it can grant a one-time reward.
 * Update polls DHCrossPromotion every frame. The first ready frame fills m_listDHApps, and later
 * frames hand each app to the selector's DHRewardAppContent children until the needed interstitial
 * images have loaded. Selector and button listeners are added in OnEnable and removed in
 * OnDisable, so re-enabling never stacks duplicates. Awake keeps a single instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.Events;

public class DHPromoteAppAward : MonoBehaviour
{

    private static DHPromoteAppAward m_instance;
    public static DHPromoteAppAward Instance
    {
        get
        {
            return m_instance;
        }
    }

    // settings
    public Text m_pTextNotify;
    public Text m_pTextReward;
    public GameObject m_prefTrackAward;
    public bool m_bIsReloadAwardAfterClick = true;
    /// <summary>
    /// Number of apps fetched and bound. The selector must have at least this many children,
    /// because binding indexes them by position up to this count.
    /// </summary>
    public int m_nNumberOfApps;
    public List<DHApp> m_listDHApps;
    public bool m_bIsLoadedInfo;
    public long m_nRequestAppID = -1;
    public float m_fReloadTime = 10.0f;
    public bool m_bReloadAutomatically;
    /// <summary>
    /// Seconds since the last automatic reload. It advances only while m_bReloadAutomatically is
    /// set and data is not empty.
    /// </summary>
    float m_fTimer;

    public SelectItem m_pSlectItem;
    public Button m_pBtnCheckReward;
    public Button m_pBtnClose;

    public UnityEvent OnReadyForReward;
    public UnityEvent OnRewarded;
    public UnityEvent OnCannotReward;
    public UnityEvent OnFailedToLoadApps;

    void OnEnable()
    {
        // register event
        m_pSlectItem.OnItemSelect.AddListener(() =>
        {
            this.OnAppSelect();
        });

        m_pSlectItem.OnItemChanged.AddListener(() =>
        {
            this.OnAppChanged();
        });


        this.m_pBtnCheckReward.onClick.AddListener(() =>
        {
            OnButtonClick(this.m_pBtnCheckReward);
        });

        this.m_pBtnClose.onClick.AddListener(() =>
        {
            OnButtonClick(this.m_pBtnClose);
        });

        // Clearing the flag and the list makes the next ready Update pick and bind a fresh random
        // set. Resetting each child blanks what it showed before.
        m_bIsLoadedInfo = false;
        if (m_listDHApps != null)
        {
            m_listDHApps.Clear();
            for (int i = 0; i < m_pSlectItem.m_listObjChildren.Count; i++)
            {
                m_pSlectItem.m_listObjChildren[i].GetComponent<DHRewardAppContent>().Reset();
            }
        }
    }
    void OnDisable()
    {
        this.m_pSlectItem.OnItemSelect.RemoveAllListeners();
        this.m_pSlectItem.OnItemChanged.RemoveAllListeners();
        this.m_pBtnCheckReward.onClick.RemoveAllListeners();
        this.m_pBtnClose.onClick.RemoveAllListeners();
    }

    // Event
    void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }
        else
        {
            // A second copy removes its whole GameObject, so Instance keeps returning the first
            // one.
            Destroy(this.gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Start runs after the first OnEnable, so this replaces whatever list that call left. An
        // empty list is what makes Update fetch apps.
        m_listDHApps = new List<DHApp>();

        this.m_pTextNotify.text = "";
        this.m_pTextReward.text = "";

    }

    void OnAppSelect()
    {
        // The selector index is used directly as the list index, so the selector order must match
        // the binding order.
        int nIndex = this.m_pSlectItem.nCurrentIndex;

        Debug.Log("Select app " + nIndex);

        // open url
        DHCrossPromotion.Instance.OpenStoreURL(m_listDHApps[nIndex]);

        // track the install of the opened app
        GameObject objTrack = Instantiate(m_prefTrackAward);
        // Each selection creates a new tracking object, handed the app's store link.
        objTrack.GetComponent<DHCheckAwardApps>().OnSetTrackInfo(m_listDHApps[nIndex].m_sPlayStoreLink);

    }
    void OnAppChanged()
    {
        int nIndex = this.m_pSlectItem.nCurrentIndex;
        DHApp dhApp = m_listDHApps[nIndex];

        // This amount is shown only in the text; for a title T the text reads "Install T to get 20
        // coin!". Nothing here grants the coins.
        int nReward = 20;

        this.m_pTextNotify.text = "";
        this.m_pTextReward.text = "Install " + dhApp.m_sTitle + " to get " + nReward.ToString() + " coin!";

    }
    void OnButtonClick(Button pButton)
    {

        if (pButton == this.m_pBtnCheckReward)
        {
            int nIndex = this.m_pSlectItem.nCurrentIndex;
            DHApp dhApp = m_listDHApps[nIndex];
            CheckForReward(dhApp);
        }
        else if (pButton == this.m_pBtnClose)
        {
            Hide();
        }
    }

    void CheckForReward(DHApp pApp)
    {
        // The install check and the stored reward flag are both keyed by the bundle ID derived
        // from the store link.
        string sPackageName = DHCrossPromotion.Instance.GetBundleIDFromLink(pApp.m_sPlayStoreLink);
        if (DHCrossPromotion.Instance.IsAppInstalled(sPackageName))
        {
            // check if user has received reward
            if (UserStorage.Instance.GetData<bool>(sPackageName))
            {
                // received reward
                OnRewarded.Invoke();
                this.m_pTextNotify.text = "You has been received the reward before!";
                return;
            }
            else
            {
                // The flag is saved before OnReadyForReward fires, so only the first check per
                // package reaches it. Later checks take the branch that invokes OnRewarded.
                UserStorage.Instance.SaveData<bool>(sPackageName, true);
                // give user reward
                OnReadyForReward.Invoke();
                this.m_pTextNotify.text = "Ready for reward!";
            }
        }
        else
        {
            OnCannotReward.Invoke();
            this.m_pTextNotify.text = "You didn't install the app!";
        }


    }

    /// <summary>
    /// Empties the list and clears the flag so Update fetches a new random set. nAppID is stored,
    /// but Update here picks apps at random regardless.
    /// </summary>
    public void ReloadPromoteAwardButtons(long nAppID = -1)
    {
        m_listDHApps = new List<DHApp>();

        this.m_nRequestAppID = nAppID;
        this.m_bIsLoadedInfo = false;
    }

    public void Show()
    {
        this.GetComponent<DotweenActiveManager>().SetActive(true);
    }

    public void Hide()
    {
        this.GetComponent<DotweenActiveManager>().SetActive(false);
    }
    public void OnClickBtnClose()
    {
        this.GetComponent<DotweenActiveManager>().SetActive(false);
    }


    // Update is called once per frame
    void Update()
    {

        // check data
        if (DHCrossPromotion.Instance.m_bIsEmptyData)
        {
            return;
        }
        // This sits after the empty-data return, so Escape does not hide the panel while there is
        // no data.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            this.Hide();
        }
        if (m_bReloadAutomatically)
        {
            m_fTimer += Time.deltaTime;
            // With the default 10 seconds this fires about every 600 frames at 60 fps. It only
            // clears the flag, so the same apps are rebound rather than new ones picked.
            if (m_fTimer >= m_fReloadTime)
            {
                Debug.Log("DHPromoteBanner: Banner reloaded!");
                m_fTimer = 0;
                m_bIsLoadedInfo = false;
            }
        }


        if (m_bIsLoadedInfo)
        {
            return;
        }



        if (DHCrossPromotion.Instance.m_bIsDataReady)
        {


            if (m_listDHApps.Count == 0)
            {
                // Fetching and binding happen on separate frames. The flag stays false, so the
                // next Update takes the else branch and binds this list.
                m_listDHApps = DHCrossPromotion.Instance.GetRandomApp(m_nNumberOfApps);
                // Fills the reward text at once for the selector's current index, which must be
                // valid in the new list.
                OnAppChanged();
            }
            else
            {
                // sendData to dh list
                for (int i = 0; i < m_nNumberOfApps; i++)
                {
                    // Assumes the fetched list holds at least m_nNumberOfApps entries.
                    DHApp app = m_listDHApps[i];
                    m_pSlectItem.m_listObjChildren[i].GetComponent<DHRewardAppContent>().m_pDHApp = app;
                }
                // Cleared again below while any interstitial image for the current orientation is
                // still null, so binding repeats every frame until all are present. Either portrait
                // and either landscape count.
                m_bIsLoadedInfo = true;

                // check icons
                for (int i = 0; i < m_listDHApps.Count; i++)
                {
                    DHApp app = m_listDHApps[i];
                    if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
                    {
                        if (app.bHasInterstitialPortrait)
                        {
                            if (app.GetImageInterstitialPortrait() == null)
                            {
                                m_bIsLoadedInfo = false;
                            }
                        }
                    }
                    else
                    {
                        if (Screen.orientation == ScreenOrientation.Landscape || Screen.orientation == ScreenOrientation.LandscapeRight)
                        {
                            if (app.bHasInterstitialLandscape)
                            {
                                if (app.GetImageInterstitialLandscape() == null)
                                {
                                    m_bIsLoadedInfo = false;
                                }
                            }
                        }
                    }

                }
            }
        }

    }



}
