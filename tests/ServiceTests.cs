// Play Games, achievements, the No Ads purchase, rewarded video, banner ads
// and the revive popup, through the project's classes (and the menu scene, where a player starts them).
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void SignInSwapsTheMenuButtonsAndIsAutomaticOnTheNextLaunchUntilSignOut()
    {
        using World w = new World();
        w.Menu(false);
        int signedIn = 0;
        w.Frames(0.1f);
        GPGService.Instance.OnSignInSuccess.AddListener(() => signedIn++);
        w.Do("click SignIn");
        w.Frames(0.1f);
        Assert.Equal(1, signedIn);
        // Signing in loads the achievements, three of them for SliceFruitsInOneGame.
        Assert.Equal(3, GPGService.Instance.m_pAchievementManager.m_dicAchievement[AchievementType.SliceFruitsInOneGame].Count);
        Assert.True(World.Shown("Achievements") && World.Shown("Leaderboards") && !World.Shown("SignIn"));
        // An Arcade score goes to leaderboard id "LEADERBOARD_ID_PLACEHOLDER_2".
        GPGService.Instance.SubmitLeaderBoard(50, GameLeaderBoard.Arcade);
        Assert.Equal(50, PlayGamesPlatform.Instance.Scores["LEADERBOARD_ID_PLACEHOLDER_2"]);

        // The signed-in state survives a restart, so the player is signed in and sees Leaderboards
        // without clicking.
        w.Restart();
        w.Menu(false);
        w.Frames(0.1f);
        Assert.True(GPGService.Instance.m_bGPGSignedIn && World.Shown("Leaderboards"));
        GPGService.Instance.SignOut();
        // Signing out writes 0 to the PlayerPrefs key "m_bGPGSingedIn", which the next launch
        // reads.
        Assert.Equal(0, PlayerPrefs.GetInt("m_bGPGSingedIn"));
    }

    [Fact]
    public void AchievementsUnlockReachedGoalsOnceAndReportProgressForTheOthers()
    {
        using World w = new World();
        // Activate comes first so reports land in PlayGamesPlatform.Instance.Progress.
        // LoadAchievement adds the three SLICE goals, and two conditional goals follow.
        PlayGamesPlatform.Activate();
        AchievementManager am = new AchievementManager();
        am.LoadAchievement();
        am.AddAchievement(AchievementType.SliceFruitsInOneGame, Condition.LESS_THAN, "FEWER_THAN_10", 10);
        am.AddAchievement(AchievementType.SliceFruitsInOneGame, Condition.EQUAL, "EXACTLY_40", 40);

        // With 30: SLICE_20 is reached (100). SLICE_40 reports 30/40 = 75 and SLICE_100 reports
        // 30. FEWER_THAN_10 reports 30/10 = 300 because its condition fails. EXACTLY_40 reports
        // 75.
        am.UpdateAchievement(AchievementType.SliceFruitsInOneGame, 30);
        var progress = PlayGamesPlatform.Instance.Progress;
        Assert.Equal(new double[] { 100, 75, 30, 300, 75 },
            new[] { "ACHIEVEMENT_ID_SLICE_20", "ACHIEVEMENT_ID_SLICE_40", "ACHIEVEMENT_ID_SLICE_100", "FEWER_THAN_10", "EXACTLY_40" }.Select(id => progress[id]));

        // 5 meets LESS_THAN 10, so FEWER_THAN_10 unlocks at 100.
        am.UpdateAchievement(AchievementType.SliceFruitsInOneGame, 5);
        Assert.Equal(100, progress["FEWER_THAN_10"]);
        progress.Clear();
        // SLICE_20 is unlocked by hand. A later update with 40 reports only the other three, and
        // EXACTLY_40 unlocks at 100.
        am.UnlockAchievement(AchievementType.SliceFruitsInOneGame, "ACHIEVEMENT_ID_SLICE_20");
        am.UpdateAchievement(AchievementType.SliceFruitsInOneGame, 40);
        Assert.Equal(new[] { "ACHIEVEMENT_ID_SLICE_100", "ACHIEVEMENT_ID_SLICE_40", "EXACTLY_40" }, progress.Keys.OrderBy(k => k, System.StringComparer.Ordinal));
        Assert.Equal(100, progress["EXACTLY_40"]);
    }

    [Fact]
    public void NoAdsIsUnpaidUntilATestLetsThePurchaseThrough()
    {
        using World w = new World();
        w.Menu();
        w.Until(() => AdmobManager.Instance.m_pBannerView != null);
        // Without the test switch the purchase fails: the flag stays false, the button stays, and
        // the banner stays.
        w.Do("click NoAds");
        Assert.False(UserStorage.Instance.m_bIsNoAdsPurchased);
        Assert.True(World.Shown("NoAds") && AdmobManager.Instance.m_pBannerView != null);

        UnityPurchasing.LetNextPurchaseThroughForTest();
        // A purchase that goes through stores 1 in PlayerPrefs, hides the button, removes the
        // banner, and logs eventBuyItem with a message ending "No ADS".
        w.Do("click NoAds");
        Assert.Equal(1, PlayerPrefs.GetInt("m_bIsNoAdsPurchased"));
        Assert.False(World.Shown("NoAds"));
        Assert.Null(AdmobManager.Instance.m_pBannerView);
        w.Until(() => w.Server.Logs.Any(l => l["category"] == "eventBuyItem" && l["message"].EndsWith("No ADS")));

        // A menu gone with its scene hears no later purchase.
        Object.Destroy(World.Find("MainMenu"));
        w.Frames(0.05f);
        UnityPurchasing.LetNextPurchaseThroughForTest();
        // A purchase made with no menu left must still be logged, giving two eventBuyItem entries.
        IAPManager.Instance.BuyNonConsumable(IAPManager.m_sProductNoAds);
        w.Until(() => w.Server.Logs.Count(l => l["category"] == "eventBuyItem") == 2);

        IAPManager.Instance.RestorePurchases();
        // Restore is refused on Android with a logged message naming the platform.
        Assert.Contains("Not supported on this platform. Current = Android", w.Output.ToString());
    }

    [Fact]
    public void RewardedVideoFiresExactlyTheEventOfItsResultAndNoneWhenDisabled()
    {
        using World w = new World();
        UnityRewardVideoManager ads = new GameObject("Ads").AddComponent<UnityRewardVideoManager>();
        w.Frames(0.1f);
        string fired = "";
        UnityRewardVideoManager.OnWatchVideoSuccess.AddListener(() => fired += "F");
        UnityRewardVideoManager.OnWatchVideoSkipped.AddListener(() => fired += "S");
        UnityRewardVideoManager.OnWatchVideoFailed.AddListener(() => fired += "X");

        // The first call, with no result set, counts as success. The next two are skipped and
        // failed. The call made while disabled fires nothing, so the string is "FSX".
        UnityRewardVideoManager.Instance.ShowRewardedAd();
        Advertisement.SetNextResultForTest(ShowResult.Skipped);
        UnityRewardVideoManager.Instance.ShowRewardedAd();
        Advertisement.SetNextResultForTest(ShowResult.Failed);
        UnityRewardVideoManager.Instance.ShowRewardedAd();
        ads.m_bIsUseRewardVideo = false;
        UnityRewardVideoManager.Instance.ShowRewardedAd();
        Assert.Equal("FSX", fired);
    }

    [Fact]
    public void AdmobBannerUsesTheServerIdAndAudienceNetworkItsOwnWhenServerSettingsAreOff()
    {
        using World w = new World();
        w.LoadedMenu();
        AdmobManager admob = AdmobManager.Instance;
        // All three AdMob ids come from the server settings.
        Assert.Equal(("admob-banner-1", "admob-inter-1", "admob-reward-1"), (admob.m_pBannerView.adUnitId, admob.m_sAndroidInterstitialID, admob.m_sAndroidRewardVideoID));
        admob.ShowBanner(false);
        Assert.False(admob.m_pBannerView.isShowing);
        admob.ShowBanner(true);
        Assert.True(admob.m_pBannerView.isShowing);
        var old = admob.m_pBannerView;
        // RenewBanner replaces the view: the old one is unloaded and the new one is loaded.
        // Audience Network creates no view while AdMob is in use.
        admob.RenewBanner();
        Assert.True(old != admob.m_pBannerView && !old.isLoaded && admob.m_pBannerView.isLoaded);
        Assert.Null(AudienceNetworkManager.Instance.m_pAdView);

        // Once No Ads is bought, renewing and showing leave no banner at all.
        UserStorage.Instance.m_bIsNoAdsPurchased = true;
        admob.RenewBanner();
        admob.ShowBanner(true);
        Assert.Null(admob.m_pBannerView);

        w.Restart();
        // With server settings off, Audience Network uses its own placement ids, shows its banner
        // and loads its interstitial.
        w.Menu().m_pCrossPromotion.m_bIsUseServerSetting = false;
        w.Frames(0.1f);
        AudienceNetworkManager audience = AudienceNetworkManager.Instance;
        Assert.Equal(("audience-banner-1", "audience-inter-1"), (audience.m_pAdView.placementId, audience.m_pInterstitialAd.placementId));
        Assert.True(audience.m_pAdView.isShowing && audience.m_pInterstitialAd.isLoaded);
    }

    [Fact]
    public void RevivePopupShowsTheModeTitleAndClosesOnAFinishedAdOrOnCancel()
    {
        using World w = new World();
        w.Menu(false);
        w.Frames(0.1f);
        GameController game = GameController.GameControllerInstance;
        string[] titles = new string[3];
        for (int i = 0; i < 3; i++)
        {
            // Mode 0 asks to revive a life. Modes 1 and 2 ask for more time.
            game.gameModes = (GameModes)i;
            game.ShowRevivePopup(true);
            titles[i] = World.Find("ReviveTitle").GetComponent<UnityEngine.UI.Text>().text;
        }
        Assert.Equal(new[] { "REVIVE A LIFE?", "GET MORE TIME?", "GET MORE TIME?" }, titles);
        Assert.True(game.gameIsWaitingForRevive && GameVariables.bIsShowReviveAlready);

        w.Frames(0.1f);
        // Watch ends the waiting state at once, and the popup hides within 0.4 s.
        w.Do("click Watch");
        Assert.False(game.gameIsWaitingForRevive);
        w.Frames(0.4f);
        Assert.False(World.Shown("Revive"));

        game.ShowRevivePopup(true);
        w.Frames(0.1f);
        // Cancel hides the popup and ends waiting, and the active scene stays MenuScene.
        w.Do("click Cancel");
        w.Frames(0.4f);
        Assert.False(World.Shown("Revive") || game.gameIsWaitingForRevive);
        Assert.Equal("MenuScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
