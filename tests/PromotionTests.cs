// Loading the project and its apps from the promotion-server stand-in (and from
// the cache when it is down), images on demand, and the analytics log.
using System.Linq;
using UnityEngine;
using Xunit;

public class PromotionTests
{
    /// <summary>
    /// Joins the loaded titles with commas in list order, so each assertion checks both the set of
    /// apps and their order.
    /// </summary>
    static string Titles() { return string.Join(",", DHCrossPromotion.Instance.m_listPromoteApps.Select(a => a.m_sTitle)); }

    [Fact]
    public void ProjectSwitchesAndAdsSettingsLandAndAppsComeByCategoryOrByIds()
    {
        using World w = new World();
        MenuScene s = w.Menu();
        // The three switches are turned off locally and category 2 is chosen before loading. After
        // the project loads, all three switches read true, so the server's values replace the
        // local ones.
        s.m_pSetting.m_bIsUseCrossBanner = s.m_pSetting.m_bIsUseCrossReward = false;
        s.m_pSetting.m_nCategoryID = 2;
        // The counters confirm that each finish event fires exactly once and that the app load
        // never fails.
        int finished = 0, appsFinished = 0, appsFailed = 0;
        s.m_pCrossPromotion.OnLoadProjectInfoFinish.AddListener(() => finished++);
        s.m_pCrossPromotion.OnLoadAppInfoFinish.AddListener(() => appsFinished++);
        s.m_pCrossPromotion.OnLoadAppInfoFailed.AddListener(() => appsFailed++);
        w.Until(() => DHCrossPromotion.Instance.m_bIsDataReady);

        Assert.Equal((1, 1, 0, "Menu Demo"), (finished, appsFinished, appsFailed, s.m_pCrossPromotion.m_pProject.m_sName));
        Assert.True(s.m_pSetting.m_bIsUseCrossBanner && s.m_pSetting.m_bIsUseCrossReward && s.m_pSetting.m_bIsUseCrossListApp);
        DHAdSetting ads = s.m_pCrossPromotion.m_pProject.m_pAdsSeting;
        // Ads settings come from the project: AdMob on, Facebook off, the AdColony app id set, and
        // the AdMob banner built with the server's unit id.
        Assert.True(ads.GetAdsSetting(DHAdsSDK.ADMOB).m_bIsUseSDK && !ads.GetAdsSetting(DHAdsSDK.FACEBOOK).m_bIsUseSDK);
        Assert.Equal("adcolony-1", ads.GetAdsSetting(DHAdsSDK.ADCOLONY).m_sAppID);
        Assert.Equal("admob-banner-1", AdmobManager.Instance.m_pBannerView.adUnitId);
        Assert.Equal("Word Garden,Sudoku Calm", Titles());

        // After a restart with category mode off, the ids "1,3" pick the apps, in that order.
        w.Restart();
        s = w.Menu();
        s.m_pSetting.m_bIsUseCategory = false;
        s.m_pSetting.m_sAppIDs = "1,3";
        // The restart gave a new scene, so the failure listener is added again. appsFailed carries
        // over and stays 0.
        s.m_pCrossPromotion.OnLoadAppInfoFailed.AddListener(() => appsFailed++);
        w.Until(() => DHCrossPromotion.Instance.m_bIsDataReady);
        Assert.Equal("Fruit Blade,Bubble Pop", Titles());
        Assert.Equal(0, appsFailed);
    }

    [Fact]
    public void AWrongKeyLogsTheServersMessageAndFailsTheProjectLoad()
    {
        using World w = new World();
        MenuScene s = w.Menu();
        // A wrong key must log the server's message with the "DHCrossPromotion: " prefix, fire the
        // failure event, and leave both ready flags false.
        s.m_pSetting.m_sAPIKey = "wrong-key";
        int failed = 0;
        s.m_pCrossPromotion.OnLoadProjectInfoFailed.AddListener(() => failed++);
        w.Until(() => failed == 1);
        Assert.Contains("DHCrossPromotion: Invalid project id or api key", w.Output.ToString());
        Assert.False(DHCrossPromotion.Instance.m_bIsProjectInfoLoaded || DHCrossPromotion.Instance.m_bIsDataReady);
    }

    [Fact]
    public void ServerDownUsesTheLastGoodAnswersAndWithoutThemStillStartsAdmob()
    {
        using World w = new World();
        // With nothing cached yet, the AdMob banner is still created even though promotion data
        // never becomes ready.
        w.Menu(false);
        w.Frames(0.2f);
        w.Until(() => AdmobManager.Instance.m_pBannerView != null);
        w.Frames(0.5f);
        Assert.False(DHCrossPromotion.Instance.m_bIsDataReady);

        w.Restart();
        // A full load first stores the answers. The server is then disposed and the game
        // restarted, so the data can only come from the cache: all five titles, and the AdMob id
        // as before.
        w.LoadedMenu();
        w.Server.Dispose();
        w.Server = null;
        w.Restart();
        w.Menu(false);
        w.Until(() => DHCrossPromotion.Instance.m_bIsDataReady);
        Assert.True(DHCrossPromotion.Instance.m_bIsLoadFromCached);
        Assert.Equal("Fruit Blade,Ninja Dash,Bubble Pop,Word Garden,Sudoku Calm", Titles());
        Assert.Equal("admob-banner-1", AdmobManager.Instance.m_pBannerView.adUnitId);
    }

    [Fact]
    public void ImagesAreNullUntilTheirSingleDownloadLandsThenSpritesOfTheImageSize()
    {
        using World w = new World();
        w.LoadedMenu();
        DHApp app = DHCrossPromotion.Instance.m_listPromoteApps[0];
        // Images are null until their download lands. Polling the getters many times must still
        // cause only one request per image.
        Assert.Null(app.GetImageInterstitialPortrait());
        Assert.Null(app.GetIcon());
        w.Until(() => app.GetImageInterstitialPortrait() != null && app.GetIcon() != null);
        Assert.Equal((480, 800), (app.GetImageInterstitialPortrait().texture.width, app.GetImageInterstitialPortrait().texture.height));
        Assert.Equal(128, app.GetIcon().texture.width);
        Assert.Single(w.Server.Requests, r => r.EndsWith("fruitblade-portrait-480x800.png"));
        Assert.Single(w.Server.Requests, r => r.EndsWith("fruitblade-icon-128x128.png"));

        // A landscape image alone: its own loading flag ends with the download.
        DHApp wide = DHCrossPromotion.Instance.m_listPromoteApps[3];
        w.Until(() => wide.GetImageInterstitialLandscape() != null);
        // Once the landscape image has arrived, its loading flag must be cleared.
        Assert.False(wide.m_bIsLoadingInterstitialLandscape);
    }

    [Fact]
    public void StoreClicksAndAnalyticsEventsReachTheServersLog()
    {
        using World w = new World();
        w.LoadedMenu();
        w.Do("click MoreGames");
        w.Until(() => World.Find("AppRow(Clone)").GetComponent<DHAppContent>().m_bIsLoadedInfo);
        // A row click and the Leaderboards click must each produce one log entry. The click entry
        // carries app 1 and the project id "DEMO-PRJ-01".
        w.Do("click AppRow(Clone)", "click SignIn");
        w.Frames(0.1f);
        w.Do("click Leaderboards");
        w.Until(() => w.Server.Logs.Count == 2);
        Assert.Single(w.Server.Logs, l => l["category"] == "Click App" && l["app_id"] == "1" && l["projectid"] == "DEMO-PRJ-01");
        Assert.Single(w.Server.Logs, l => l["category"] == "eventShowLeaderBoard");
    }
}
