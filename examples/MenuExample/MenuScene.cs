// Builds the menu scene in code, as Unity would load it: every object inactive first, the fields
// set, then the scene activated so each Awake sees its fields. Components are added in an order in
// which each Start finds the singletons it uses. Art and sound are blank placeholders.
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MenuScene
{
    /// <summary>
    /// These constants are copied into DHCrossPromotionSetting and DHPromoteAppAward by Build;
    /// RewardApps also sets how many carousel slots Build creates, so the award's app count and the
    /// slot count always match (3 apps give RewardApp0, RewardApp1 and RewardApp2).
    /// </summary>
    public const string ProjectID = "DEMO-PRJ-01";
    public const string APIKey = "demo-key-123";
    public const int RewardApps = 3;

    /// <summary>
    /// Build fills these references to the scene's root and key components; nothing else in this
    /// class writes them.
    /// </summary>
    public GameObject m_objRoot;
    public DHCrossPromotionSetting m_pSetting;
    public DHCrossPromotion m_pCrossPromotion;
    public DHCrossPromotionManager m_pManager;
    public MainMenu m_pMainMenu;
    public GameController m_pGameController;

    /// <summary>
    /// Makes a texture of the given size named after sFile, then a sprite covering the whole
    /// texture with its pivot at the centre and 100 pixels per unit.
    /// </summary>
    public static Sprite Placeholder(string sFile, int nWidth, int nHeight)
    {
        Texture2D t = new Texture2D(nWidth, nHeight) { name = sFile };
        return Sprite.Create(t, new Rect(0, 0, nWidth, nHeight), new Vector2(0.5f, 0.5f), 100);
    }

    static GameObject Obj(string sName, GameObject parent, bool bActive = true)
    {
        // Parenting with worldPositionStays false keeps the local transform, and while the scene
        // root is inactive the new object is not active in the hierarchy, whatever bActive says.
        GameObject go = new GameObject(sName);
        go.transform.SetParent(parent.transform, false);
        // bActive false keeps the object hidden even after the root is activated, until something
        // calls SetActive(true) on it.
        go.SetActive(bActive);
        return go;
    }

    static Text Label(string sName, GameObject parent, string sText = "")
    {
        // Labels are always active; only their text varies.
        Text t = Obj(sName, parent).AddComponent<Text>();
        t.text = sText;
        return t;
    }

    /// <summary>
    /// The Image is added before the Button so the button has a graphic on the same object; bActive
    /// false makes buttons that stay hidden when the scene starts.
    /// </summary>
    static Button Btn(string sName, GameObject parent, bool bActive = true)
    {
        GameObject go = Obj(sName, parent, bActive);
        go.AddComponent<Image>();
        return go.AddComponent<Button>();
    }

    /// <summary>
    /// A single static sprite, shared by every ImageLoading's loading picture and created once
    /// before any Build runs.
    /// </summary>
    static readonly Sprite s_pLoading = Placeholder("loading.png", 64, 64);

    /// <summary>An image that shows a loading picture until its sprite arrives.</summary>
    static ImageLoading Loading(GameObject go)
    {
        ImageLoading l = go.AddComponent<ImageLoading>();
        // The Loading child starts active and the Main child inactive, so the loading picture
        // shows until the main image is filled in.
        l.m_pImgLoading = Obj("Loading", go).AddComponent<Image>();
        l.m_pImgLoading.sprite = s_pLoading;
        l.m_pImgMain = Obj("Main", go, false).AddComponent<Image>();
        return l;
    }

    /// <summary>A panel that opens and closes through DotweenActiveManager.</summary>
    static GameObject Panel(string sName, GameObject parent)
    {
        // Panels start inactive, so every panel is closed when the scene starts; the 0.3 s
        // duration sets the length of the open and close tween.
        GameObject go = Obj(sName, parent, false);
        go.AddComponent<DOTweenAnimation>().duration = 0.3f;
        go.AddComponent<DotweenActiveManager>();
        return go;
    }

    /// <summary>
    /// sHostURL reaches only the cross-promotion setting; every other value comes from this class.
    /// </summary>
    public static MenuScene Build(string sHostURL)
    {
        MenuScene s = new MenuScene();
        GameObject root = s.m_objRoot = new GameObject("MenuScene");
        // The root is deactivated before anything is added under it, so no component wakes up
        // until the SetActive(true) at the end of Build.
        root.SetActive(false);

        // Managers
        GameObject managers = Obj("Managers", root);
        Obj("UserStorage", managers).AddComponent<UserStorage>();
        GameObject goSound = Obj("SoundManager", managers);
        SoundManager sound = goSound.AddComponent<SoundManager>();
        // Both audio sources are children of the SoundManager object, one for effects and one for
        // music.
        sound.m_pAudioSource = Obj("EffectsAudioSource", goSound).AddComponent<AudioSource>();
        sound.m_pMusicSource = Obj("GameMusicAudioSource", goSound).AddComponent<AudioSource>();
        // List order is an index contract: GameSound.Click is 0, GameMusic.Menu is 0 and
        // GameMusic.InGame is 1, so reordering these clips changes which sound each enum plays.
        sound.m_listAudios = new List<AudioClip> { new AudioClip { name = "click.wav" } };
        sound.m_listMusic = new List<AudioClip> { new AudioClip { name = "menu-music.ogg" }, new AudioClip { name = "game-music.ogg" } };
        Obj("GameConfig", managers).AddComponent<GameConfig>();
        // GameScene.Loading resolves to this scene name.
        Obj("SceneNavigationManager", managers).AddComponent<SceneNavigationManager>().m_sLoadingScene = "LoadingScene";
        Obj("LoadingManager", managers).AddComponent<LoadingManager>();
        Obj("RateManager", managers).AddComponent<RateManager>();
        Obj("GPGService", managers).AddComponent<GPGService>();
        Obj("IAPManager", managers).AddComponent<IAPManager>();
        Obj("AdmobManager", managers).AddComponent<AdmobManager>();
        AudienceNetworkManager audience = Obj("AudienceNetworkManager", managers).AddComponent<AudienceNetworkManager>();
        audience.m_sBannerID = "audience-banner-1";
        audience.m_sInterstitialID = "audience-inter-1";
        Obj("UnityRewardVideoManager", managers).AddComponent<UnityRewardVideoManager>();
        Obj("AnalyticsManager", managers).AddComponent<AnalyticsManager>();
        // The host URL, project id and API key must all be set here, before activation, for the
        // setting's Awake to see them.
        s.m_pSetting = Obj("DHCrossPromotionSetting", managers).AddComponent<DHCrossPromotionSetting>();
        s.m_pSetting.m_sHostURL = sHostURL;
        s.m_pSetting.m_sProjectID = ProjectID;
        s.m_pSetting.m_sAPIKey = APIKey;
        s.m_pCrossPromotion = Obj("DHCrossPromotion", managers).AddComponent<DHCrossPromotion>();
        // The manager sits directly under the root rather than under Managers, and receives its
        // panel references below, still before activation.
        DHCrossPromotionManager manager = s.m_pManager = Obj("DHCrossPromotionManager", root).AddComponent<DHCrossPromotionManager>();

        GameObject canvas = Obj("Canvas", root);

        // Main menu
        GameObject goMenu = Obj("MainMenu", canvas);
        s.m_pMainMenu = goMenu.AddComponent<MainMenu>();
        // Only Help and Music are visible at start; the other menu buttons are created hidden.
        s.m_pMainMenu.m_pBtnHelp = Btn("Help", goMenu);
        s.m_pMainMenu.m_pBtnMusic = Btn("Music", goMenu);
        SpriteToggle toggle = s.m_pMainMenu.m_pBtnMusic.gameObject.AddComponent<SpriteToggle>();
        toggle.m_pSpriteOn = Placeholder("music-on.png", 96, 96);
        toggle.m_pSpriteOff = Placeholder("music-off.png", 96, 96);
        s.m_pMainMenu.m_pBtnMoreGame = Btn("MoreGames", goMenu, false);
        s.m_pMainMenu.m_pBtnNoAds = Btn("NoAds", goMenu, false);
        s.m_pMainMenu.m_pBtnGooglePlayGame = Btn("SignIn", goMenu, false);
        s.m_pMainMenu.m_pBtnAchievements = Btn("Achievements", goMenu, false);
        s.m_pMainMenu.m_pBtnLeaderBoards = Btn("Leaderboards", goMenu, false);

        // Icon row
        GameObject goIcons = Panel("PromoIcons", canvas);
        DHPromoteIcons icons = goIcons.AddComponent<DHPromoteIcons>();
        // The icon row has a fixed three buttons, independent of RewardApps; each button object
        // also carries an ImageLoading.
        for (int i = 0; i < 3; i++)
        {
            Button b = Btn("IconButton" + i, goIcons);
            Loading(b.gameObject);
            icons.m_listBtnIcons.Add(b);
        }
        icons.m_pTxtShortTitle = Label("ShortTitle", goIcons);
        manager.m_objIconButtons = goIcons;

        // Banner
        GameObject goBanner = Obj("PromoBanner", canvas, false);
        goBanner.AddComponent<Image>();
        goBanner.AddComponent<Button>();
        DHPromoteBanner banner = goBanner.AddComponent<DHPromoteBanner>();
        banner.m_pImgAppIcon = Obj("Icon", goBanner).AddComponent<Image>();
        banner.m_pImgPlayNowIcon = Obj("PlayNow", goBanner).AddComponent<Image>();
        banner.m_pTxtAppTitle = Label("Title", goBanner);
        banner.m_pTxtShortTitle = Label("Description", goBanner);
        banner.m_pBtnInstall = Btn("Install", goBanner);
        manager.m_objBanner = goBanner;

        // More games
        GameObject goMore = Panel("MoreGamesPanel", canvas);
        DHPromoteListApps more = goMore.AddComponent<DHPromoteListApps>();
        GameObject goList = Obj("AppList", goMore);
        more.m_pScrollRectAppList = goList.AddComponent<ScrollRect>();
        // The cast assumes the engine gives a new object a RectTransform and throws
        // InvalidCastException if it does not.
        more.m_pScrollRectAppList.content = (RectTransform)Obj("Content", goList).transform;
        more.m_pBtnClose = Btn("CloseMoreGames", goMore);
        // The row comes from GameObject.CreatePrefab and is never parented under the root, so it
        // serves as the template for list rows rather than a visible part of the scene.
        GameObject row = GameObject.CreatePrefab("AppRow");
        row.AddComponent<Image>();
        row.AddComponent<Button>();
        DHAppContent content = row.AddComponent<DHAppContent>();
        content.m_pImgLoadingAppIcon = Loading(Obj("Icon", row));
        content.m_pImgPlayNowIcon = Obj("PlayNow", row).AddComponent<Image>();
        content.m_pTxtAppTitle = Label("Title", row);
        content.m_pTxtShortTitle = Label("ShortTitle", row);
        more.m_prefabAppContentVertical = row;
        manager.m_objListMoreGame = goMore;

        // Reward apps with the carousel
        GameObject goReward = Panel("RewardPanel", canvas);
        DHPromoteAppAward award = goReward.AddComponent<DHPromoteAppAward>();
        award.m_nNumberOfApps = RewardApps;
        award.m_pTextReward = Label("Reward", goReward);
        award.m_pTextNotify = Label("Notify", goReward);
        GameObject goCarousel = Obj("Carousel", goReward);
        // A single SelectItem component is stored both as the award's carousel and in the local
        // variable used to fill its fields.
        SelectItem carousel = award.m_pSlectItem = goCarousel.AddComponent<SelectItem>();
        carousel.m_objContent = Obj("Content", goCarousel);
        for (int i = 0; i < RewardApps; i++)
        {
            // Each slot is named RewardApp plus its index; the children Banner, Icon and Title
            // repeat in every slot, so Host.FindActive needs its N argument to tell them apart.
            GameObject item = Obj("RewardApp" + i, carousel.m_objContent);
            item.AddComponent<Item>();
            item.AddComponent<Image>();
            item.AddComponent<Button>();
            DHRewardAppContent slot = item.AddComponent<DHRewardAppContent>();
            slot.m_pImgBanner = Loading(Obj("Banner", item));
            slot.m_pImgAppIcon = Loading(Obj("Icon", item));
            slot.m_pTxtAppTitle = Label("Title", item);
            // Each slot gets its own default-banner sprite and texture rather than a shared one.
            slot.m_pSpriteDefaultBanner = Placeholder("default-banner.png", 480, 800);
        }
        carousel.m_objDotContainer = Obj("Dots", goCarousel);
        // The dot templates are children of Dots and are active from the start; only the base dot
        // has a Button.
        carousel.m_objDotBase = Obj("Dot", carousel.m_objDotContainer);
        carousel.m_objDotBase.AddComponent<Image>().sprite = Placeholder("dot.png", 16, 16);
        carousel.m_objDotBase.AddComponent<Button>();
        carousel.m_objDotBase.AddComponent<AnimUI>();
        carousel.m_objDotActive = Obj("DotActive", carousel.m_objDotContainer);
        carousel.m_objDotActive.AddComponent<Image>().sprite = Placeholder("dot-active.png", 16, 16);
        carousel.m_objDotActive.AddComponent<AnimUI>();
        award.m_pBtnCheckReward = Btn("CheckReward", goReward);
        award.m_pBtnClose = Btn("CloseReward", goReward);
        // A second prefab, also outside the scene tree, that carries DHCheckAwardApps.
        award.m_prefTrackAward = GameObject.CreatePrefab("InstallTracker");
        award.m_prefTrackAward.AddComponent<DHCheckAwardApps>();
        manager.m_objListAwardGame = goReward;

        // Interstitial
        GameObject goInter = Panel("PromoInterstitial", canvas);
        goInter.AddComponent<Image>();
        goInter.AddComponent<Button>();
        DHPromoteInterstitial inter = goInter.AddComponent<DHPromoteInterstitial>();
        GameObject goImage = Obj("Image", goInter);
        // The interstitial keeps the Image on the Image object itself; the ImageLoading added next
        // to it brings its own Loading and Main children.
        inter.m_pImgAppInterstitial = goImage.AddComponent<Image>();
        Loading(goImage);
        GameObject goIcon = Obj("Icon", goInter);
        inter.m_pImgAppIcon = goIcon.AddComponent<Image>();
        Loading(goIcon);
        inter.m_pImgPlayNowIcon = Obj("PlayNow", goInter).AddComponent<Image>();
        inter.m_pTxtAppTitle = Label("Title", goInter);
        inter.m_pTxtShortTitle = Label("Description", goInter);
        inter.m_pDefaultInterstitialSprite = Placeholder("default-interstitial.png", 480, 800);
        inter.m_pBtnClose = Btn("CloseInterstitial", goInter);
        manager.m_objInterstitial = goInter;

        // Intro (the game's help)
        GameObject goIntro = Panel("Intro", canvas);
        Label("IntroText", goIntro, "Swipe across the fruit to slice it. Avoid the bombs!");
        goIntro.AddComponent<IntroSlider>().m_pBtnClose = Btn("CloseIntro", goIntro);
        // GameIntroManager sits on the root and reaches the intro panel only through this field.
        Obj("GameIntroManager", root).AddComponent<GameIntroManager>().m_objPanelIntro = goIntro;

        // Revive popup
        GameObject goRevive = Panel("Revive", canvas);
        // Revive must be built with Panel, because GameController.ShowRevivePopup looks up
        // DotweenActiveManager on this object.
        MenuRevive revive = goRevive.AddComponent<MenuRevive>();
        revive.m_pTxtTitle = Label("ReviveTitle", goRevive);
        revive.m_pBtnWatch = Btn("Watch", goRevive);
        revive.m_pBtnCancel = Btn("Cancel", goRevive);
        s.m_pGameController = Obj("GameController", root).AddComponent<GameController>();
        s.m_pGameController.m_pMenuRevive = revive;

        // Activating the root is the point where every component in the scene, except those under
        // inactive objects, wakes up with its fields already set.
        root.SetActive(true);
        return s;
    }
}
