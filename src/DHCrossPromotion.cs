/*
 * Loads a cross-promotion project and its list of promoted apps from a web API at startup, and
 * exposes the result through a singleton that persists across scenes. When a request fails, it
 * falls back to JSON copies cached in persistent storage. Start builds the project and player from
 * DHCrossPromotionSetting, then starts GetProject. On success, GetProject copies the feature flags
 * back into the settings, configures ads and starts one GetPromoteData overload, which ends in
 * LoadData filling m_listPromoteApps. Listeners follow progress through the four UnityEvents and
 * the public flags. Callers then pick apps, turn downloaded images into sprites, open store links
 * and post analytics logs, all as coroutines on this object.
 */
using MiniJSON;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Events;

public class DHCrossPromotion : MonoBehaviour
{
    #region Enums
    /// <summary>
    /// Its order matters: SendLog casts a value to int and uses it as an index into
    /// m_arrDHPlatformID, so Android maps to 1, iOs to 2 and Editor to 3.
    /// </summary>
    public enum DHPlatform
    {
        Android,
        iOs,
        Editor
    }

    /// <summary>
    /// Selects which DHApp sprite and which loading flag GetImage and OnImageDownloaded update.
    /// </summary>
    public enum GameImageType
    {
        Icon,
        Feature,
        InterstitialLandscape,
        InterstitialPortrait
    }
    #endregion

    #region Delegates
    /// <summary>
    /// Signature of the callback GetImage calls once a texture has arrived; DownLoadImage always
    /// passes OnImageDownloaded.
    /// </summary>
    public delegate void OnOnImageDownloaded(DHApp pDHApp, Texture2D pTexture, GameImageType eImgType);
    #endregion

    #region Global PrivateVars
    /// <summary>
    /// Base URL that every endpoint path below is appended to. Start replaces it with the settings
    /// value when that is non-empty, and puts the default back in debug mode.
    /// </summary>
    private string m_sHostUrl = "http://localhost/dhcrosspromotion/api/";
    private string m_sGetProject = "project/get";
    private string m_sGetAppList = "get_app";
    private string m_sSendLog = "analytics/send_log";
    private string m_sGetPlayer = "player/get_player";
    private string m_sUpdateHighScore = "highscore/update_highscore";
    private string m_sGetHighScore = "highscore/get_highscore";

    /// <summary>
    /// Sent as the platform query parameter of the app-list requests; Start always sets it to
    /// "android".
    /// </summary>
    private string m_sPlatform = "";

    public bool m_bIsDebugMode = false;

    public bool m_bIsBusy = false;
    public bool m_bIsUseServerSetting = true;

    /// <summary>
    /// A Resources path in the form LoadPromoteData expects, without an extension.
    /// </summary>
    string m_sDefaultFilePath = "DHData/data";
    /// <summary>
    /// Cache for the app list fetched by either filtered GetPromoteData overload. Both overloads
    /// share it, so it holds the last list received regardless of which filter was used. Each path
    /// here starts with a slash because it is appended directly to Application.persistentDataPath.
    /// </summary>
    string m_sCachedFilePath = "/DHCPCached.json";
    /// <summary>
    /// Cache written only by the parameterless GetPromoteData.
    /// </summary>
    string m_sAppListCachedFilePath = "/DHCPAppListCached.json";

    /// <summary>
    /// Cache of the raw project response that GetProject reads when its request fails.
    /// </summary>
    string m_sProjectCachedFilePath = "/ProjectCached.json";

    /// <summary>
    /// Indexed by (int)DHPlatform, so the order must follow the enum.
    /// </summary>
    private int[] m_arrDHPlatformID = new int[] { 1, 2, 3 };

    public bool m_bIsProjectInfoLoaded = false;
    /// <summary>
    /// Set by LoadData, together with clearing m_bIsBusy, once the app list has been parsed, even
    /// when the list is empty.
    /// </summary>
    public bool m_bIsDataReady = false;
    public bool m_bIsImgDataReady = false;
    public bool m_bIsEmptyData = false;
    /// <summary>
    /// Set when the project came from the cache file. LoadAdsSettingForProject then renews the
    /// banner itself.
    /// </summary>
    public bool m_bIsLoadFromCached = false;
    #endregion

    #region Global Vars
    
    #region Singleton
    /// <summary>
    /// Set by the first instance to reach Awake; later instances destroy their own GameObject.
    /// </summary>
    private static DHCrossPromotion m_instance = null;
    public static DHCrossPromotion Instance
    {
        get
        {
            return m_instance;
        }
    }
    #endregion

    #region Events
    public UnityEvent OnLoadProjectInfoFinish;
    public UnityEvent OnLoadProjectInfoFailed;
    public UnityEvent OnLoadAppInfoFinish;
    public UnityEvent OnLoadAppInfoFailed;
    #endregion

    public DHProject m_pProject;
    public DHPlayer m_pPlayer;

    public List<DHApp> m_listPromoteApps;

    public List<DHAppCategory> m_listAppCategories;
    #endregion

    #region UnityFuncs
    private void Awake()
    {
        //Check if instance already exists
        if (m_instance == null)
        {
            //if not, set instance to this
            m_instance = this;
        }
        //If instance already exists and it's not this:
        else
        {
            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of this class.
            Destroy(this.gameObject);
        }

        // Keeps the surviving instance and its running coroutines alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }

    // Use this for initialization
    void Start()
    {
        m_bIsBusy = false;
        m_bIsDataReady = false;

        // Created here, so LoadData and the GetRandomApp overloads can only be used after Start
        // has run.
        m_listPromoteApps = new List<DHApp>();

        m_pProject = new DHProject();
        m_pProject.m_sID = DHCrossPromotionSetting.Instance.m_sProjectID;
        m_pProject.m_sAPIKey = DHCrossPromotionSetting.Instance.m_sAPIKey;

        m_pPlayer = new DHPlayer();
        // Sets the player's ID to the device's unique identifier from Unity.
        m_pPlayer.m_sUniqueID = SystemInfo.deviceUniqueIdentifier;

        //Assign host URL to always be latest anytime user opens the app
        if(DHCrossPromotionSetting.Instance.HostUrl != "")
        {
            // Runs before the debug check below, so debug mode always wins over the setting.
            m_sHostUrl = DHCrossPromotionSetting.Instance.HostUrl;
        }

        m_sPlatform = "android";

        if (m_bIsDebugMode)
        {
            m_sHostUrl = "http://localhost/dhcrosspromotion/api/";
        }

        //Get project and all apps
        StartCoroutine(GetProject());
    }

    /// <summary>
    /// Server flags arrive as strings. Only "1", after trimming whitespace, counts as true, so " 1
    /// " gives true and "0", "true" or "yes" give false. A null argument throws.
    /// </summary>
    public bool ConvertBoolean(string sStrBool)
    {
        return sStrBool.Trim() == "1";
    }

    /// <summary>
    /// Fetches the project with its ID and API key in the query string. If the network fails, it
    /// uses the cached response instead. If neither is available, it still starts ads with their
    /// existing IDs, renews the banner and fires OnLoadProjectInfoFailed.
    /// </summary>
    IEnumerator GetProject()
    {
        string project = m_sHostUrl + m_sGetProject
            + "?id=" + m_pProject.m_sID + "&apikey=" + m_pProject.m_sAPIKey;

        // Only the base link is logged, so the API key in the query does not reach the log.
        Debug.Log("Link: " + m_sHostUrl + m_sGetProject);

        WWW www = new WWW(project);

        yield return www;

        string sResult = www.text;

        if (!string.IsNullOrEmpty(www.error))
        {
            sResult = LoadCachedFile(m_sProjectCachedFilePath);
            if (sResult == "")
            {
                AdmobManager.Instance.InitAds();
                AdmobManager.Instance.RenewBanner();

                Debug.LogWarning("DHCrossPromotion: Got problem while load project cached file!");
                OnLoadProjectInfoFailed.Invoke();
                yield break;
            }

            // Recorded before parsing so that LoadAdsSettingForProject can see it.
            m_bIsLoadFromCached = true;
        }

        Debug.Log("DHCrossPromotion: Project - " + sResult);

        // The text is saved back even when it came from the cache, so the file always holds the
        // last response used.
        SaveCachedFile(sResult, m_sProjectCachedFilePath);

        Dictionary<string, object> N_Project = Json.Deserialize(sResult) as Dictionary<string, object>;
        // MiniJSON returns whole numbers as long, so the boxed value must be unboxed as long. A
        // response with no "code" key, or text that is not a JSON object, throws here and ends the
        // coroutine without firing either event.
        if ((long)N_Project["code"] != 200)
        {
            string sErrMsg = N_Project["msg"] as string;
            Debug.LogWarning("DHCrossPromotion: " + sErrMsg);

            OnLoadProjectInfoFailed.Invoke();
        }
        else
        {
            N_Project = N_Project["data"] as Dictionary<string, object>;

            m_pProject.m_sName = N_Project["name"] as string;
            m_pProject.m_sDescription = N_Project["description"] as string;
            // Always reset to false here; the server response has no say in it.
            m_pProject.m_bActivated = false;
            m_pProject.m_bIsUseBanner = ConvertBoolean(N_Project["useBanner"] as string);
            m_pProject.m_bIsUseIcons = ConvertBoolean(N_Project["useIcons"] as string);
            m_pProject.m_bIsUseInterstitial = ConvertBoolean(N_Project["useInterstitial"] as string);
            m_pProject.m_bIsUseListApp = ConvertBoolean(N_Project["useListApp"] as string);
            m_pProject.m_bIsUseReward = ConvertBoolean(N_Project["useReward"] as string);

            // Pushes the server flags into the shared settings so that other components read the
            // server's choices.
            DHCrossPromotionSetting.Instance.m_bIsUseCrossBanner = m_pProject.m_bIsUseBanner;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossInterstitial = m_pProject.m_bIsUseInterstitial;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossListApp = m_pProject.m_bIsUseListApp;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossReward = m_pProject.m_bIsUseReward;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossIcons = m_pProject.m_bIsUseIcons;

            if (m_bIsUseServerSetting)
            {
                string adsSetting = N_Project["adsData"] as string;
                // adsData is itself a JSON string nested in the response, so it is parsed a second
                // time.
                LoadAdsSettingForProject(adsSetting);
            }

            // Starts the app-list request as a separate coroutine. OnLoadProjectInfoFinish below
            // therefore fires before the app list arrives, and listeners that need the apps should
            // wait for OnLoadAppInfoFinish.
            LoadPromoteAppsForProject();

            m_bIsProjectInfoLoaded = true;

            //Call event to all listeners
            OnLoadProjectInfoFinish.Invoke();
        }
    }

    /// <summary>
    /// Expects a JSON object with ADMOB, FACEBOOK, UNITYADS, STARTAPP, CHARTBOOST and ADCOLONY
    /// keys, each parsed through m_pProject.m_pAdsSeting. A missing key throws KeyNotFoundException
    /// before the remaining networks are parsed.
    /// </summary>
    public void LoadAdsSettingForProject(string sData)
    {
        DHAds pAd;
        Dictionary<string, object> listSettings = Json.Deserialize(sData) as Dictionary<string, object>;

        pAd = m_pProject.m_pAdsSeting.ParseAdsSetting(DHAdsSDK.ADMOB, listSettings["ADMOB"] as Dictionary<string, object>);
        // Only the AdMob IDs are copied into AdmobManager, and only into its Android fields. They
        // must be set before InitAds below so that ads start with the server's IDs.
        AdmobManager.Instance.m_sAndroidBannerID = pAd.m_sBannerID;
        AdmobManager.Instance.m_sAndroidInterstitialID = pAd.m_sIntersitialID;
        AdmobManager.Instance.m_sAndroidRewardVideoID = pAd.m_sRewardVideoID;

        AdmobManager.Instance.InitAds();

        if (m_bIsLoadFromCached)
        {
            // The banner is renewed only when the project came from the cache, which mirrors the
            // renewal in GetProject's no-data path.
            AdmobManager.Instance.RenewBanner();
        }

        pAd = m_pProject.m_pAdsSeting.ParseAdsSetting(DHAdsSDK.FACEBOOK, listSettings["FACEBOOK"] as Dictionary<string, object>);

        pAd = m_pProject.m_pAdsSeting.ParseAdsSetting(DHAdsSDK.UNITYADS, listSettings["UNITYADS"] as Dictionary<string, object>);

        pAd = m_pProject.m_pAdsSeting.ParseAdsSetting(DHAdsSDK.STARTAPP, listSettings["STARTAPP"] as Dictionary<string, object>);

        pAd = m_pProject.m_pAdsSeting.ParseAdsSetting(DHAdsSDK.CHARTBOOST, listSettings["CHARTBOOST"] as Dictionary<string, object>);

        pAd = m_pProject.m_pAdsSeting.ParseAdsSetting(DHAdsSDK.ADCOLONY, listSettings["ADCOLONY"] as Dictionary<string, object>);
    }

    /// <summary>
    /// The settings decide whether the list is filtered by one category ID or by the app-ID string.
    /// Each choice calls a different GetPromoteData overload.
    /// </summary>
    public void LoadPromoteAppsForProject()
    {
        //Check project setting
        if (DHCrossPromotionSetting.Instance.m_bIsUseCategory)
        {
            //App List use Category
            //Get app list
            StartCoroutine(GetPromoteData(DHCrossPromotionSetting.Instance.m_nCategoryID));
        }
        else
        {
            StartCoroutine(GetPromoteData(DHCrossPromotionSetting.Instance.m_sAppIDs));
        }
    }

    /// <summary>
    /// Expects a JSON array of app objects; every listed key must be present, and id and cat_id
    /// must be numbers. Apps are appended, and the list is not cleared here, so a second load adds
    /// to the existing entries. An empty result still marks the data ready and fires
    /// OnLoadAppInfoFinish, with m_bIsEmptyData also set.
    /// </summary>
    private void LoadData(string sJsonString)
    {
        //Read json string
        List<object> appList = Json.Deserialize(sJsonString) as List<object>;

        for (int i = 0; i < appList.Count; i++)
        {
            DHApp pApp = new DHApp();
            Dictionary<string, object> gameInfo = appList[i] as Dictionary<string, object>;
            pApp.m_nID = ((long)gameInfo["id"]);
            pApp.m_nCategoryID = ((long)gameInfo["cat_id"]);
            pApp.m_sTitle = gameInfo["title"] as string;
            pApp.m_sDescription = gameInfo["description"] as string;

            pApp.m_sIconLink = gameInfo["icon"] as string;
            pApp.m_sImgFeature = gameInfo["img_feature"] as string;
            pApp.m_sImgInterstitialPortrait = gameInfo["img_interstitial_portrait"] as string;
            pApp.m_sImgInterstitialLandscape = gameInfo["img_interstitial_landscape"] as string;

            pApp.m_sPlayStoreLink = gameInfo["play_store_link"] as string;
            pApp.m_sAppleStoreLink = gameInfo["apple_store_link"] as string;
            pApp.m_sWPStoreLink = gameInfo["wp_store_link"] as string;

            m_listPromoteApps.Add(pApp);
        }

        if (m_listPromoteApps.Count == 0)
        {
            Debug.LogWarning("DHCrossPromotion: Got empty list!");
            m_bIsEmptyData = true;
        }

        m_bIsDataReady = true;
        m_bIsBusy = false;

        OnLoadAppInfoFinish.Invoke();

        Debug.Log("DHCrossPromotion: Finished loading data!");
    }

    /// <summary>
    /// Reads JSON bundled under Resources instead of asking the server, then parses it the same
    /// way. If nothing exists at the path, file is null and the next line throws.
    /// </summary>
    private void LoadPromoteData(string sPath)
    {
        TextAsset file = Resources.Load<TextAsset>(sPath);

        Debug.Log(file.text);
        //Read json string
        string jsonString = file.text;
        LoadData(jsonString);
    }
    
    /// <summary>
    /// Logs the click before leaving the app, because OpenURL may send the game to the background.
    /// Only the Play Store link is opened.
    /// </summary>
    public void OpenStoreURL(DHApp pApp)
    {
        SendAnalytics("Click App", "Open Store Link", pApp.m_nID);
        Application.OpenURL(pApp.m_sPlayStoreLink);
        Debug.Log("DHPromoteIconButtons: Open link - " + pApp.m_sPlayStoreLink);
    }
    #endregion

    #region Get/Set Server Info
    /// <summary>
    /// Requests the whole app list with no platform or filter parameters and stores it in its own
    /// cache file, without parsing it or checking for errors.
    /// </summary>
    IEnumerator GetPromoteData()
    {
        WWW www = new WWW(m_sHostUrl + m_sGetAppList);

        yield return www;

        Debug.Log("DHCrossPromotion: New app list data - " + www.text);

        SaveCachedFile(www.text, m_sAppListCachedFilePath);
    }

    /// <summary>
    /// Builds a link such as get_app?platform=android&amp;cat_id=3 on top of m_sHostUrl. On a
    /// network error it uses the shared cache instead, and it fires OnLoadAppInfoFailed only when
    /// that cache is missing or empty.
    /// </summary>
    IEnumerator GetPromoteData(int nCatID)
    {
        Debug.Log("DHCrossPromotion: Getting promote data by category id!");

        string link = m_sHostUrl + m_sGetAppList + "?platform=" + m_sPlatform + "&cat_id=" + nCatID;

        Debug.Log("Link: " + link);
        WWW www = new WWW(link);

        yield return www;

        string N_App = www.text;

        if (!string.IsNullOrEmpty(www.error))
        {
            N_App = LoadCachedFile(m_sCachedFilePath);
            if (N_App == "")
            {
                Debug.LogWarning("DHCrossPromotion: Got problem while load app cached file!");
                OnLoadAppInfoFailed.Invoke();
                yield break;
            }
        }

        Debug.Log("DHCrossPromotion: New banner data - " + N_App);

        // Rewrites the cache even when the data came from it, as GetProject does.
        SaveCachedFile(N_App, m_sCachedFilePath);

        LoadData(N_App);
    }

    /// <summary>
    /// Same flow as the category overload, but filters by sAppIDs. The string is inserted as it is,
    /// without URL escaping, so its format is whatever the server accepts.
    /// </summary>
    IEnumerator GetPromoteData(string sAppIDs)
    {
        Debug.Log("DHCrossPromotion: Getting promote data by app ids!");

        string link = m_sHostUrl + m_sGetAppList + "?platform=" + m_sPlatform + "&app_ids=" + sAppIDs;
        Debug.Log("Link: " + link);

        WWW www = new WWW(link);

        yield return www;

        string N_App = www.text;

        if (!string.IsNullOrEmpty(www.error))
        {
            N_App = LoadCachedFile(m_sCachedFilePath);
            if (N_App == "")
            {
                Debug.LogWarning("DHCrossPromotion: Got problem while load app cached file!");
                OnLoadAppInfoFailed.Invoke();
                yield break;
            }
        }

        Debug.Log("DHCrossPromotion: New data - " + N_App);

        SaveCachedFile(N_App, m_sCachedFilePath);

        //Read json string
        LoadData(N_App);
    }

    /// <summary>
    /// Writes the text as UTF-8 to a path under persistentDataPath, replacing any existing content.
    /// </summary>
    private void SaveCachedFile(string sData, string sCachedPath)
    {
        string sPath = Application.persistentDataPath + sCachedPath;
        Debug.Log("DHCrossPromotion: Save cached file! " + sPath);
        FileStream fs = null;
        if (File.Exists(sPath))
        {
            fs = File.OpenWrite(sPath);
        }
        else
        {
            fs = File.Create(sPath);
        }

        byte[] info = Encoding.UTF8.GetBytes(sData);
        fs.Write(info, 0, info.Length);
        // OpenWrite does not truncate, so without this a shorter payload would leave old bytes at
        // the end. For example, a 6-byte write over a 10-byte file would keep 4 stale bytes, and
        // SetLength(6) removes them.
        fs.SetLength(info.Length);
        fs.Close();
    }

    /// <summary>
    /// Returns the whole file as text, or an empty string when the file does not exist. Callers
    /// treat that empty string as "no cache".
    /// </summary>
    private string LoadCachedFile(string sCachedPath)
    {
        string sPath = Application.persistentDataPath + sCachedPath;
        Debug.Log("DHCrossPromotion: Load cached file! " + sPath);

        string sData = "";
        if (File.Exists(sPath))
        {
            sData = File.ReadAllText(sPath);
        }

        return sData;
    }
    #endregion

    #region Images
    /// <summary>
    /// Starts the download and always routes the result to OnImageDownloaded, which stores it on
    /// pDHApp.
    /// </summary>
    public void DownLoadImage(DHApp pDHApp, string sLink, GameImageType eImgType)
    {
        StartCoroutine(GetImage(pDHApp, sLink, OnImageDownloaded, eImgType));
    }

    IEnumerator GetImage(DHApp pDHApp, string sLink, OnOnImageDownloaded DownloadedCallBack, GameImageType eImgType)
    {
        WWW www = new WWW(sLink);
        yield return www;

        // On failure, only the loading flag for this image type is cleared, so the app is no
        // longer marked as loading. The sprite field is left untouched and no callback runs.
        if (!string.IsNullOrEmpty(www.error))
        {
            if (eImgType == GameImageType.Icon)
            {
                pDHApp.m_bIsLoadingIcon = false;
            }
            else if (eImgType == GameImageType.Feature)
            {
                pDHApp.m_bIsLoadingFeature = false;
            }
            else if (eImgType == GameImageType.InterstitialLandscape)
            {
                pDHApp.m_bIsLoadingInterstitialLandscape = false;
            }
            else if (eImgType == GameImageType.InterstitialPortrait)
            {
                pDHApp.m_bIsLoadingInterstitialPortrait = false;
            }
            Debug.LogWarning("DHCrosspromotion: Couldnt download image for " + pDHApp.m_sTitle + ", " + eImgType);
            yield break;
        }

        DownloadedCallBack(pDHApp, www.texture, eImgType);
    }

    //The image download is complete
    void OnImageDownloaded(DHApp pDHApp, Texture2D pTexture, GameImageType eImgType)
    {
        //We need to do this due to it needs a Sprite not Texture2D
        var rect = new Rect(0, 0, pTexture.width, pTexture.height);
        // The pivot is the centre (0.5, 0.5) at 100 pixels per unit, and the rectangle covers the
        // whole texture. For example, a 512×512 icon becomes a sprite 5.12 units wide.
        Sprite image = Sprite.Create(pTexture, rect, new Vector2(0.5f, 0.5f), 100);

        if (eImgType == GameImageType.Icon)
        {
            pDHApp.m_pSpriteIcon = image;
            pDHApp.m_bIsLoadingIcon = false;
        }
        else if (eImgType == GameImageType.Feature)
        {
            pDHApp.m_pSpriteFeatureImage = image;
            pDHApp.m_bIsLoadingFeature = false;
        }
        else if (eImgType == GameImageType.InterstitialLandscape)
        {
            pDHApp.m_pSpriteInterstitialLandscape = image;
            pDHApp.m_bIsLoadingInterstitialLandscape = false;
        }
        else if (eImgType == GameImageType.InterstitialPortrait)
        {
            pDHApp.m_pSpriteInterstitialPortrait = image;
            pDHApp.m_bIsLoadingInterstitialPortrait = false;
        }
    }
    #endregion

    #region Utils
    /// <summary>
    /// Android only: uses JNI to get the current activity's PackageManager from UnityPlayer.
    /// getLaunchIntentForPackage returns null when the package has no launchable activity. A null
    /// result, or an exception during the lookup, gives false.
    /// </summary>
    public bool IsAppInstalled(string bundleID)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");

        Debug.Log(" ********LaunchOtherApp ");
        AndroidJavaObject launchIntent = null;
        try
        {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
        }
        catch (System.Exception e)
        {
            Debug.Log("exception" + e.Message);
        }

        if (launchIntent == null)
            return false;

        return true;
    }

    /// <summary>
    /// Pulls the value of the first query parameter out of a store link. For
    /// "details?id=com.x.y&amp;hl=en", the '=' is at 10 and the '&amp;' at 18, so Substring(11, 7)
    /// gives "com.x.y". Without an '&amp;', everything after the first '=' is returned. An empty
    /// link returns null.
    /// </summary>
    public string GetBundleIDFromLink(string sLink)
    {
        if (sLink.Equals(""))
        {
            return null;
        }

        if (sLink.IndexOf('&') == -1)
        {
            int nFirstPart = sLink.IndexOf('=');
            return sLink.Substring(nFirstPart + 1);
        }
        else
        {
            int nFirstPart = sLink.IndexOf('=');
            int nSecondPart = sLink.IndexOf('&');
            return sLink.Substring(nFirstPart + 1, nSecondPart - nFirstPart - 1);
        }
    }

    public DHApp GetRandomApp()
    {
        if (m_listPromoteApps.Count == 0)
            return null;

        // The int overload of Random.Range excludes its upper bound, so the index is always valid.
        int nRandomIndex = Random.Range(0, m_listPromoteApps.Count);

        return m_listPromoteApps[nRandomIndex];
    }

    /// <summary>
    /// Picks up to nCount distinct apps by drawing random positions from a pool of indices and
    /// removing each one once drawn. For example, with 5 apps and nCount 3 the result holds 3
    /// different apps. With nCount 8 it stops after all 5, so the result size is the smaller of
    /// nCount and the list size.
    /// </summary>
    public List<DHApp> GetRandomApp(int nCount)
    {
        List<DHApp> appList = new List<DHApp>();
        List<int> idList = new List<int>();

        for (int i = 0; i < m_listPromoteApps.Count; i++)
        {
            idList.Add(i);
        }

        for (int i = 0; i < nCount; i++)
        {
            // On an empty pool Random.Range(0, 0) returns 0. The check that follows breaks out
            // before that index is used.
            int nRandomIndex = Random.Range(0, idList.Count);

            if (idList.Count == 0)
            {
                break;
            }

            int nPickIndex = idList[nRandomIndex];

            //Remove picked value
            idList.RemoveAt(nRandomIndex);

            appList.Add(m_listPromoteApps[nPickIndex]);
        }

        return appList;
    }

    /// <summary>
    /// Linear search that returns the first app with a matching ID, or null when none matches.
    /// </summary>
    public DHApp GetAppByAppID(long nAppID)
    {
        DHApp pDHApp = null;
        for (int i = 0; i < m_listPromoteApps.Count; i++)
        {
            DHApp a = m_listPromoteApps[i];

            if (a.m_nID == nAppID)
            {
                pDHApp = a;
                break;
            }
        }

        return pDHApp;
    }
    #endregion

    #region Analytics
    /// <summary>
    /// Always reports the Android platform, whatever device the game runs on.
    /// </summary>
    public void SendAnalytics(string sCategory, string sMsg, long nAppID)
    {
        DHPlatform ePlatform = DHPlatform.Android;

        StartCoroutine(SendLog(m_pProject.m_sID, sCategory, sMsg, nAppID, ePlatform));
    }

    /// <summary>
    /// Posts a form to the analytics endpoint. Passing a body to WWW makes it a POST. The message
    /// is prefixed with the device model, for example "Pixel: Open Store Link", and Android is sent
    /// as platform_id 1 through m_arrDHPlatformID.
    /// </summary>
    private IEnumerator SendLog(string sProjectID, string sCategory, string sMsg, long nAppID, DHPlatform ePlatform)
    {
        sMsg = SystemInfo.deviceModel + ": " + sMsg;

        Debug.Log("DHCrossPromotion: Sending log!");

        WWWForm form = new WWWForm();
        form.AddField("projectid", sProjectID);
        form.AddField("category", sCategory);
        form.AddField("message", sMsg);
        form.AddField("app_id", nAppID.ToString());
        form.AddField("platform_id", m_arrDHPlatformID[(int)ePlatform].ToString());

        byte[] bytes = form.data;
        string strRequestLink = m_sHostUrl + m_sSendLog;

        Debug.Log("Link: " + strRequestLink);
        WWW w = new WWW(strRequestLink, bytes);

        yield return w;

        Debug.Log(w.text);
        Debug.Log("DHCrossPromotion: Sent log " + strRequestLink);
    }
    #endregion

    #region Leaderboard
    private void Update()
    {
        if (m_bIsDataReady == false && m_bIsBusy == false)
        {

        }
    }

    /// <summary>
    /// Parses a project-shaped response from the high-score endpoint the same way GetProject does,
    /// except the name is not copied. Unlike GetProject, it has no cache fallback and fires no
    /// events. On success it reloads the promoted apps, which appends to the list.
    /// </summary>
    private IEnumerator GetHighScore()
    {
        string link = m_sHostUrl + m_sGetHighScore
            + "?id=" + m_pProject.m_sID + "&apikey=" + m_pProject.m_sAPIKey;

        Debug.Log("Link: " + m_sHostUrl + m_sGetHighScore);

        WWW www = new WWW(link);

        yield return www;

        string sResult = www.text;

        Debug.Log("DHCrossPromotion: Project - " + sResult);

        Dictionary<string, object> N_Project = Json.Deserialize(sResult) as Dictionary<string, object>;
        if ((long)N_Project["code"] != 200)
        {
            string sErrMsg = N_Project["msg"] as string;
            Debug.LogWarning("DHCrossPromotion: " + sErrMsg);
        }
        else
        {
            N_Project = N_Project["data"] as Dictionary<string, object>;

            m_pProject.m_sDescription = N_Project["description"] as string;
            m_pProject.m_bActivated = false;
            m_pProject.m_bIsUseBanner = ConvertBoolean(N_Project["useBanner"] as string);
            m_pProject.m_bIsUseIcons = ConvertBoolean(N_Project["useIcons"] as string);
            m_pProject.m_bIsUseInterstitial = ConvertBoolean(N_Project["useInterstitial"] as string);
            m_pProject.m_bIsUseListApp = ConvertBoolean(N_Project["useListApp"] as string);
            m_pProject.m_bIsUseReward = ConvertBoolean(N_Project["useReward"] as string);

            DHCrossPromotionSetting.Instance.m_bIsUseCrossBanner = m_pProject.m_bIsUseBanner;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossInterstitial = m_pProject.m_bIsUseInterstitial;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossListApp = m_pProject.m_bIsUseListApp;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossReward = m_pProject.m_bIsUseReward;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossIcons = m_pProject.m_bIsUseIcons;

            LoadPromoteAppsForProject();
        }
    }

    /// <summary>
    /// Same request-and-parse flow as GetHighScore, but against the update endpoint. Only the
    /// project ID and API key are sent in the query.
    /// </summary>
    private IEnumerator UpdateHighScore()
    {
        string link = m_sHostUrl + m_sUpdateHighScore
            + "?id=" + m_pProject.m_sID + "&apikey=" + m_pProject.m_sAPIKey;

        Debug.Log("Link: " + m_sHostUrl + m_sUpdateHighScore);

        WWW www = new WWW(link);

        yield return www;

        string sResult = www.text;

        Debug.Log("DHCrossPromotion: Project - " + sResult);

        Dictionary<string, object> N_Project = Json.Deserialize(sResult) as Dictionary<string, object>;
        if ((long)N_Project["code"] != 200)
        {
            string sErrMsg = N_Project["msg"] as string;
            Debug.LogWarning("DHCrossPromotion: " + sErrMsg);
        }
        else
        {
            N_Project = N_Project["data"] as Dictionary<string, object>;

            m_pProject.m_sDescription = N_Project["description"] as string;
            m_pProject.m_bActivated = false;
            m_pProject.m_bIsUseBanner = ConvertBoolean(N_Project["useBanner"] as string);
            m_pProject.m_bIsUseIcons = ConvertBoolean(N_Project["useIcons"] as string);
            m_pProject.m_bIsUseInterstitial = ConvertBoolean(N_Project["useInterstitial"] as string);
            m_pProject.m_bIsUseListApp = ConvertBoolean(N_Project["useListApp"] as string);
            m_pProject.m_bIsUseReward = ConvertBoolean(N_Project["useReward"] as string);

            DHCrossPromotionSetting.Instance.m_bIsUseCrossBanner = m_pProject.m_bIsUseBanner;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossInterstitial = m_pProject.m_bIsUseInterstitial;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossListApp = m_pProject.m_bIsUseListApp;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossReward = m_pProject.m_bIsUseReward;
            DHCrossPromotionSetting.Instance.m_bIsUseCrossIcons = m_pProject.m_bIsUseIcons;

            LoadPromoteAppsForProject();
        }
    }
    #endregion
}
