// The cross-promotion panels of the menu scene against the promotion-server stand-in,
// and the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests
{
    /// <summary>
    /// Reads the Text component of whatever World.Find returns for the name, which may be a path
    /// such as "PromoBanner/Title".
    /// </summary>
    static string Text(string name) { return World.Find(name).GetComponent<Text>().text; }
    /// <summary>
    /// Gives the sprite name of an ImageLoading's main image, or null while it has no sprite, so a
    /// picture that has not loaded yet compares as null instead of throwing.
    /// </summary>
    static string Shows(string name) { return World.Find(name).GetComponent<ImageLoading>().m_pImgMain.sprite?.name; }
    /// <summary>
    /// The URL opened most recently, or null if none was opened. Every store-link check reads it.
    /// </summary>
    static string LastUrl() { return AndroidDevice.OpenedUrls.LastOrDefault(); }
    /// <summary>
    /// Looks up a loaded app by numeric id, so link checks compare against the app's own
    /// m_sPlayStoreLink rather than a literal.
    /// </summary>
    static DHApp App(long id) { return DHCrossPromotion.Instance.GetAppByAppID(id); }

    [Fact]
    public void BannerShowsAnAppAndOpensItsStoreOnlyOnceBoundThenReloads()
    {
        using World w = new World();
        w.LoadedMenu();
        DHPromoteBanner banner = World.Find("PromoBanner").GetComponent<DHPromoteBanner>();
        DHCrossPromotionManager.Instance.ShowBanner(true);
        w.Frames(0.05f);
        // Clicking right after the banner is shown, before any app is bound, must open nothing.
        // OpenedUrls stays empty.
        w.Do("click PromoBanner");
        Assert.Empty(AndroidDevice.OpenedUrls);

        // Binding app 4 starts loading its info. m_bIsLoadedInfo turns true only once title,
        // description and icon are filled.
        banner.ReloadPromoteBanner(4);
        w.Until(() => banner.m_bIsLoadedInfo);
        Assert.Equal(("Word Garden", "Grow words letter by letter", "wordgarden-icon-128x128.png"), (Text("PromoBanner/Title"), Text("PromoBanner/Description"), banner.m_pImgAppIcon.sprite.name));
        w.Do("click Install");
        Assert.Equal(App(4).m_sPlayStoreLink, LastUrl());
        // The install click resets the banner: the loaded flag goes false and the requested id
        // goes back to -1. That is why the test waits for a load again before the reload part.
        Assert.Equal((false, -1L), (banner.m_bIsLoadedInfo, banner.m_nRequestAppID));
        // The click also reaches the server log as category "Click App" with app_id "4". The log
        // arrives asynchronously, so the test polls for it.
        w.Until(() => w.Server.Logs.Any(l => l["category"] == "Click App" && l["app_id"] == "4"));

        w.Until(() => banner.m_bIsLoadedInfo);
        // Auto-reload with a 0.2 s period. Clearing m_pDHApp makes the reload visible: still null
        // after 0.1 s, set again after 0.25 s in total.
        banner.m_bReloadAutomatically = true;
        banner.m_fReloadTime = 0.2f;
        banner.m_pDHApp = null;
        w.Frames(0.1f);
        Assert.Null(banner.m_pDHApp);
        w.Frames(0.15f);
        Assert.NotNull(banner.m_pDHApp);
        // Hiding through the manager must deactivate the banner object.
        DHCrossPromotionManager.Instance.ShowBanner(false);
        Assert.False(World.Shown("PromoBanner"));
    }

    [Fact]
    public void InterstitialGetsTheImageOfTheOrientationOnItsFirstShowingOrTheDefault()
    {
        using World w = new World();
        w.LoadedMenu();
        DHPromoteInterstitial inter = World.Find("PromoInterstitial").GetComponent<DHPromoteInterstitial>();
        // There are four showings: app 1 upside-down, app 1 landscape, app 3 portrait, app 1
        // landscape-right. Both portrait kinds expect the portrait image and both landscape kinds
        // expect the landscape one. App 3 expects default-interstitial.png, alongside its own icon
        // and title.
        string[] shown = new string[4];
        long[] ids = { 1, 1, 3, 1 };
        ScreenOrientation[] orientations = { ScreenOrientation.PortraitUpsideDown, ScreenOrientation.Landscape, ScreenOrientation.Portrait, ScreenOrientation.LandscapeRight };
        for (int i = 0; i < 4; i++)
        {
            Screen.orientation = orientations[i];
            inter.ReloadPromoteInterstitial(ids[i]);
            DHCrossPromotionManager.Instance.ShowInterstitial(true);
            w.Until(() => inter.m_bIsLoadedInfo);
            // Image, icon and title are joined into one string per showing, so all four showings
            // are compared at once at the end.
            shown[i] = Shows("PromoInterstitial/Image") + " " + Shows("PromoInterstitial/Icon") + " " + Text("PromoInterstitial/Title");
            // Only the first showing also checks that tapping the interstitial body opens app 1's
            // store link.
            if (i == 0)
            {
                w.Do("click PromoInterstitial");
                Assert.Equal(App(1).m_sPlayStoreLink, LastUrl());
            }
            // Closing is not instant. The panel is still shown right after the click and gone
            // within 0.4 s, before the next showing starts.
            w.Do("click CloseInterstitial");
            Assert.True(World.Shown("PromoInterstitial"));
            w.Frames(0.4f);
            Assert.False(World.Shown("PromoInterstitial"));
        }
        Assert.Equal(new[] {
            "fruitblade-portrait-480x800.png fruitblade-icon-128x128.png Fruit Blade",
            "fruitblade-landscape-800x480.png fruitblade-icon-128x128.png Fruit Blade",
            "default-interstitial.png bubblepop-icon-128x128.png Bubble Pop",
            "fruitblade-landscape-800x480.png fruitblade-icon-128x128.png Fruit Blade" }, shown);
    }

    [Fact]
    public void IconRowShowsOneIconPerButtonAndButtonIOpensAppI()
    {
        using World w = new World();
        w.LoadedMenu();
        DHPromoteIcons icons = World.Find("PromoIcons").GetComponent<DHPromoteIcons>();
        DHCrossPromotionManager.Instance.ShowIconButtons(true);
        w.Until(() => icons.m_bIsLoadedInfo);
        // The row must get three distinct apps, and button i must show the icon of apps[i]. The
        // order of m_listDHApps therefore maps by index onto m_listBtnIcons.
        List<DHApp> apps = icons.m_listDHApps;
        Assert.Equal(3, apps.Distinct().Count());
        for (int i = 0; i < 3; i++) Assert.Equal(apps[i].GetIcon(), icons.m_listBtnIcons[i].GetComponent<ImageLoading>().m_pImgMain.sprite);
        // IconButton1 is index 1, so it must open apps[1].
        w.Do("click IconButton1");
        Assert.Equal(apps[1].m_sPlayStoreLink, LastUrl());
    }

    [Fact]
    public void MoreGamesListsEveryAppAndClosesByButtonOrEscape()
    {
        using World w = new World();
        w.LoadedMenu();
        w.Frames(0.1f);
        w.Do("click MoreGames");
        // Waits for every spawned row to load, not only the first, since rows load their info
        // independently.
        w.Until(() => Engine.AllObjects().Where(g => g.name == "AppRow(Clone)").All(g => g.GetComponent<DHAppContent>().m_bIsLoadedInfo));
        string look = Host.Look();
        // Each promoted app's title must appear in the Host.Look string in the form Title "name".
        foreach (DHApp app in DHCrossPromotion.Instance.m_listPromoteApps) Assert.Contains("Title \"" + app.m_sTitle + "\"", look);
        // Exactly five rows are active, matching the five apps of the loaded list.
        Assert.Equal(5, Engine.AllObjects().Count(g => g.name == "AppRow(Clone)" && g.activeInHierarchy));
        w.Do("click AppRow(Clone) 2");
        Assert.Equal(App(2).m_sPlayStoreLink, LastUrl());

        // Closing by button and closing by Escape are both given 0.4 s before the panel must be
        // hidden.
        w.Do("click CloseMoreGames", "wait 0.4");
        Assert.False(World.Shown("MoreGamesPanel"));
        w.Do("click MoreGames", "wait 0.1", "key Escape", "wait 0.4");
        Assert.False(World.Shown("MoreGamesPanel"));
        // After closing and reopening there are still five rows in total, inactive ones included,
        // so reopening does not spawn a second set.
        Assert.Equal(5, Engine.AllObjects().Count(g => g.name == "AppRow(Clone)"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RewardCheckAnswersInOrderAndTappingTheAppStartsATracker(bool bInstalled)
    {
        using World w = new World();
        w.LoadedMenu();
        string events = "";
        DHPromoteAppAward award = DHPromoteAppAward.Instance;
        // Each event appends one letter, so the final string records both count and order: R
        // ready, D rewarded, C cannot reward.
        award.OnReadyForReward.AddListener(() => events += "R");
        award.OnRewarded.AddListener(() => events += "D");
        award.OnCannotReward.AddListener(() => events += "C");
        // The orientation decides which image the slots must show: landscape-right in the
        // installed case, upside-down portrait otherwise. The two runs of the theory cover both
        // image kinds.
        Screen.orientation = bInstalled ? ScreenOrientation.LandscapeRight : ScreenOrientation.PortraitUpsideDown;
        w.Do("key A");
        w.Until(() => award.m_bIsLoadedInfo);
        DHRewardAppContent[] slots = Enumerable.Range(0, MenuScene.RewardApps).Select(i => World.Find("RewardApp" + i).GetComponent<DHRewardAppContent>()).ToArray();
        w.Until(() => slots.All(c => c.m_bIsLoadedInfo));
        foreach (DHRewardAppContent c in slots)
        {
            // A slot shows the app's interstitial image for the current orientation if the app has
            // one, otherwise its m_pSpriteDefaultBanner.
            bool bHasImage = bInstalled ? c.m_pDHApp.bHasInterstitialLandscape : c.m_pDHApp.bHasInterstitialPortrait;
            Sprite image = bInstalled ? c.m_pDHApp.m_pSpriteInterstitialLandscape : c.m_pDHApp.m_pSpriteInterstitialPortrait;
            Assert.Equal(bHasImage ? image : c.m_pSpriteDefaultBanner, c.m_pImgBanner.m_pImgMain.sprite);
        }
        DHApp current = award.m_listDHApps[0];
        // The offer names the first app of m_listDHApps and a fixed 20 coin. All RewardApps slot
        // titles must differ.
        Assert.Equal("Install " + current.m_sTitle + " to get 20 coin!", Text("Reward"));
        Assert.Equal(MenuScene.RewardApps, Enumerable.Range(0, MenuScene.RewardApps).Select(i => Text("RewardApp" + i + "/Title")).Distinct().Count());
        // The install check works on the package id taken from the store link. Adding that id to
        // InstalledPackages is what makes the app count as installed.
        string package = DHCrossPromotion.Instance.GetBundleIDFromLink(current.m_sPlayStoreLink);
        if (bInstalled) AndroidDevice.InstalledPackages.Add(package);

        string[] answers = new string[2];
        // Two checks in a row. Installed: "ready", then "received before", and events "RD". Not
        // installed: the same refusal twice, with one C per check.
        for (int i = 0; i < 2; i++)
        {
            w.Do("click CheckReward");
            answers[i] = Text("Notify");
        }
        Assert.Equal(bInstalled ? new[] { "Ready for reward!", "You has been received the reward before!" } : new[] { "You didn't install the app!", "You didn't install the app!" }, answers);
        Assert.Equal(bInstalled ? "RD" : "CC", events);

        // With the package removed, tapping the first slot opens its store link and spawns an
        // InstallTracker. The tracker stays while the app is missing and is gone within 0.1 s of
        // the package appearing.
        AndroidDevice.InstalledPackages.Remove(package);
        w.Do("click RewardApp0");
        Assert.Equal(current.m_sPlayStoreLink, LastUrl());
        w.Frames(0.1f);
        Assert.True(World.Shown("InstallTracker(Clone)"));
        AndroidDevice.InstalledPackages.Add(package);
        w.Frames(0.1f);
        Assert.False(World.Shown("InstallTracker(Clone)"));

        // Escape closes the reward panel after its 0.4 s hide.
        w.Do("key Escape", "wait 0.4");
        Assert.False(World.Shown("RewardPanel"));
    }

    [Fact]
    public void InstallTrackerEndsAfterItsTimeLimit()
    {
        using World w = new World();
        w.LoadedMenu();
        GameObject prefab = DHPromoteAppAward.Instance.m_prefTrackAward;
        // The limit is set on the prefab before Instantiate, so the clone starts with 0.5 s.
        prefab.GetComponent<DHCheckAwardApps>().m_fTimeLimit = 0.5f;
        // App 1 is never installed here, so only the time limit can end the tracker: still shown
        // at 0.4 s, gone by 0.6 s.
        Object.Instantiate(prefab).GetComponent<DHCheckAwardApps>().OnSetTrackInfo(App(1).m_sPlayStoreLink);
        w.Frames(0.4f);
        Assert.True(World.Shown("InstallTracker(Clone)"));
        w.Frames(0.2f);
        Assert.False(World.Shown("InstallTracker(Clone)"));
    }

    [Fact]
    public void CarouselFilledByItsCallerGetsADotPerItem()
    {
        using World w = new World();
        SelectItem carousel = new GameObject("Carousel").AddComponent<SelectItem>();
        // With m_bIsInitListFromChilds off, the carousel's items come only from AddItem.
        carousel.m_bIsInitListFromChilds = false;
        carousel.m_objContent = new GameObject("Content");
        carousel.m_objDotContainer = new GameObject("Dots");
        // The dot base sits inside the dot container with a Button and an AnimUI. The clicks on
        // "Dot(Clone) n" target the dots cloned from it.
        carousel.m_objDotBase = new GameObject("Dot");
        carousel.m_objDotBase.transform.SetParent(carousel.m_objDotContainer.transform);
        carousel.m_objDotBase.AddComponent<Button>();
        carousel.m_objDotBase.AddComponent<AnimUI>();
        carousel.m_objDotActive = new GameObject("DotActive");
        carousel.m_objDotActive.AddComponent<AnimUI>();
        for (int i = 0; i < 3; i++)
        {
            GameObject item = new GameObject("Item" + i);
            item.AddComponent<Item>();
            carousel.AddItem(item);
        }
        w.Frames(0.1f);
        w.Do("click Dot(Clone) 2");
        // Clicking the third dot selects index 2 and sends the active dot's target x to 50.
        Assert.Equal((2, 50f), (carousel.nCurrentIndex, carousel.m_objDotActive.GetComponent<AnimUI>().vEndPos.x));
    }

    [Fact]
    public void CarouselMovesBySwipeKeysDotsAndTapsAndReportsTheNewIndex()
    {
        using World w = new World();
        w.LoadedMenu();
        SelectItem carousel = World.Find("Carousel").GetComponent<SelectItem>();
        // With the selected position at END, opening the panel with A starts on the last of three
        // items, index 2.
        carousel.m_eSelectedPosition = SelectItem.SelectedPosition.END;
        w.Do("key A", "wait 0.1");
        Assert.Equal(2, carousel.nCurrentIndex);
        List<string> seen = new List<string>();
        carousel.OnItemChanged.AddListener(() => seen.Add("c" + carousel.nCurrentIndex));
        carousel.OnItemSelect.AddListener(() => seen.Add("s" + carousel.nCurrentIndex));

        // Traced from 2: drag -100 wraps to c0, Right gives c1, Left gives c0, drag +100 wraps to
        // c2. Drag 10 is too short to move. Dot 1 gives c1. The first RewardApp2 tap moves to c2,
        // and the second tap on the current item selects it (s2).
        w.Do("drag Carousel -100", "key RightArrow", "key LeftArrow", "drag Carousel 100", "drag Carousel 10", "click Dot(Clone) 1", "click RewardApp2", "click RewardApp2");
        Assert.Equal(new[] { "c0", "c1", "c0", "c2", "c1", "c2", "s2" }, seen);

        // The base Dot stands for index 0. After a second the layout has settled there.
        w.Do("click Dot", "wait 1");
        Item[] items = Enumerable.Range(0, 3).Select(i => World.Find("RewardApp" + i).GetComponent<Item>()).ToArray();
        // Siblings are ordered farthest first, so the current item RewardApp0 is last and drawn on
        // top.
        Assert.Equal(new[] { "RewardApp2", "RewardApp1", "RewardApp0" }, World.Find("Carousel/Content").transform.Cast<Transform>().Select(t => t.name));
        // Each step away adds 201 to x: 0, 201, 402. Scale falls to about 0.5 at two steps. The y
        // rotation is 360 - 402*0.06*0.2, about 355.18.
        Assert.Equal((0f, 1f), (items[0].vEndPos.x, items[0].vEndScale.x));
        Assert.Equal(201f, items[1].vEndPos.x);
        Assert.Equal(402f, items[2].vEndPos.x);
        Assert.Equal(0.5f, items[2].vEndScale.x, 0.01f);
        Assert.Equal(360f - 402 * 0.06f * 0.2f, items[2].vEndRotation.eulerAngles.y, 2);
        Assert.Equal(World.Find("Dot").GetComponent<AnimUI>().vEndPos, World.Find("DotActive").GetComponent<AnimUI>().vEndPos);
        Assert.Equal(-50f, World.Find("DotActive").GetComponent<RectTransform>().anchoredPosition.x, 0);
    }
}
