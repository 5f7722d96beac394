// Languages, scene navigation, rate link, tweened show/hide and the small widgets.
using System.IO;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WidgetTests
{
    [Fact]
    public void LanguagesReadTheStringOfEachLanguageFromTheXmlAsset()
    {
        using World w = new World();
        // Resources are pointed at the world's data path. The XML has one element per language,
        // with string keys as its children.
        Resources.directory = Path.Combine(w.DataPath, "Resources");
        Directory.CreateDirectory(Path.Combine(Resources.directory, "Lang"));
        File.WriteAllText(Path.Combine(Resources.directory, "Lang", "strings.xml"),
            "<root><LANG_US><PLAY>Play</PLAY></LANG_US><LANG_French><PLAY>Jouer</PLAY></LANG_French></root>");

        Languages.Instance.OnInit();
        // OnInit runs before LoadSettings. The asset path is relative to Resources and has no
        // extension.
        Languages.Instance.LoadSettings("Lang/strings");

        // US reads LANG_US and FRENCH reads LANG_French.
        Assert.Equal("Play", Languages.Instance.GetString(Languages.MultiLanguages.US, "PLAY"));
        Assert.Equal("Jouer", Languages.Instance.GetString(Languages.MultiLanguages.FRENCH, "PLAY"));
    }

    [Fact]
    public void SceneNavigationTracksLastAndCurrentSceneAndTheLoadingScene()
    {
        using World w = new World();
        SceneNavigationManager nav = new GameObject("Nav").AddComponent<SceneNavigationManager>();
        nav.m_sLoadingScene = "LoadingScene";
        w.Frames(0.1f);

        nav.LoadScene(GameScene.Main);
        // Starting from the menu, loading Main records Menu as the last scene.
        Assert.Equal((GameScene.Menu, GameScene.Main, "MainScene"), (nav.m_eLastScene, nav.m_eCurrentScene, SceneManager.GetActiveScene().name));
        nav.LoadScene(GameScene.Loading);
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);

        // The async load updates last and current scenes at the call. Before activation is
        // allowed, progress holds at 0.9 and the loading scene stays active.
        AsyncOperation op = nav.LoadSceneAsync(GameScene.Menu);
        w.Frames(0.1f);
        Assert.Equal((GameScene.Loading, GameScene.Menu), (nav.m_eLastScene, nav.m_eCurrentScene));
        Assert.Equal(("LoadingScene", 0.9f), (SceneManager.GetActiveScene().name, op.progress));
        op.allowSceneActivation = true;
        w.Frames(0.1f);
        Assert.True(op.isDone);
        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RateLinkOpensTheStorePageOfTheApplicationIdentifier()
    {
        using World w = new World();
        RateManager rate = new GameObject("Rate").AddComponent<RateManager>();
        w.Frames(0.1f);
        rate.OpenRateLink();
        // The link is the Play Store details URL with Application.identifier appended.
        Assert.Equal("https://play.google.com/store/apps/details?id=" + Application.identifier, AndroidDevice.OpenedUrls.Last());
    }

    [Fact]
    public void TweenedPanelShowsAtOnceAndHidesAfterTheReversedTweenWithItsLoops()
    {
        using World w = new World();
        GameObject panel = new GameObject("Panel");
        DOTweenAnimation anim = panel.AddComponent<DOTweenAnimation>();
        anim.duration = 0.5f;
        anim.loops = 2;
        DotweenActiveManager manager = panel.AddComponent<DotweenActiveManager>();
        panel.SetActive(false);

        // Showing activates the panel at once, with no wait for the tween.
        manager.SetActive(true);
        Assert.True(panel.activeSelf);
        // Hiding plays the tween backwards. At 0.5 s with 2 loops that takes 1 s, so the panel is
        // still active at 0.9 s and inactive by 1.05 s.
        manager.SetActive(false);
        Assert.True(anim.tween.isBackwards);
        w.Frames(0.9f, 0.05f);
        Assert.True(panel.activeSelf);
        w.Frames(0.15f, 0.05f);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void ImageWidgetsSwapSpritesAndEaseTheFill()
    {
        using World w = new World();
        Sprite on = MenuScene.Placeholder("on.png", 8, 8), off = MenuScene.Placeholder("off.png", 8, 8);
        GameObject go = new GameObject("Toggle");
        Image img = go.AddComponent<Image>();
        SpriteToggle toggle = go.AddComponent<SpriteToggle>();
        toggle.m_pSpriteOn = on;
        toggle.m_pSpriteOff = off;
        AnimProgressBar bar = go.AddComponent<AnimProgressBar>();
        // The toggle starts off. Two 0.02 s steps toward fill 1 give 0.36, which equals closing a
        // fifth of the gap each step (0 to 0.2 to 0.36).
        w.Frames(0.02f, 0.02f);
        Assert.Equal(off, img.sprite);
        toggle.bIsOn = true;
        bar.SetTargetFillAmount(1);
        w.Frames(0.04f, 0.02f);
        Assert.Equal(on, img.sprite);
        Assert.Equal(0.36f, img.fillAmount, 3);

        GameObject holder = new GameObject("Holder");
        ImageLoading loading = holder.AddComponent<ImageLoading>();
        loading.m_pImgLoading = new GameObject("Loading").AddComponent<Image>();
        loading.m_pImgMain = new GameObject("Main").AddComponent<Image>();
        // After Reset, a null sprite shows the loading image. A real sprite shows the main image
        // and hides the loading one.
        loading.Reset();
        loading.SetSprite(null);
        Assert.True(loading.m_pImgLoading.gameObject.activeSelf);
        loading.SetSprite(on);
        Assert.Equal((true, false, on), (loading.m_pImgMain.gameObject.activeSelf, loading.m_pImgLoading.gameObject.activeSelf, loading.m_pImgMain.sprite));
    }

    [Fact]
    public void ObjectPoolReusesRefillsDestroyedEntriesAndGrowsOrGivesNull()
    {
        using World w = new World();
        ObjectPoolScript pool = new GameObject("Pool").AddComponent<ObjectPoolScript>();
        pool.pooledObject = GameObject.CreatePrefab("Bullet");
        pool.pooledAmount = 2;
        pool.willGrow = false;
        w.Frames(0.02f, 0.02f);

        // The pool holds two inactive objects. GetPooledObject returns the first inactive one
        // without activating it, so two calls give the same object.
        GameObject first = pool.GetPooledObject();
        Assert.Same(first, pool.GetPooledObject());
        first.SetActive(true);
        pool.GetPooledObject().SetActive(true);
        // Both objects are active and growth is off, so the pool returns null.
        Assert.Null(pool.GetPooledObject());

        // A destroyed entry is replaced in slot 0 by a new, inactive object.
        Object.Destroy(first);
        w.Frames(0.02f, 0.02f);
        GameObject refill = pool.GetPooledObject();
        Assert.True(refill != null && refill != first && !refill.activeSelf);
        Assert.Same(refill, pool.pooledObjects[0]);

        refill.SetActive(true);
        // With growth on and every entry active, a new object is added and returned already
        // active, making three entries.
        pool.willGrow = true;
        Assert.True(pool.GetPooledObject().activeSelf);
        Assert.Equal(3, pool.pooledObjects.Count);
    }

    [Fact]
    public void FollowerAndRotatorMoveThroughTransformOrBody()
    {
        using World w = new World();
        GameObject target = new GameObject("Target");
        ObjectFollow follow = new GameObject("Camera").AddComponent<ObjectFollow>();
        follow.target = target.transform;
        target.transform.position = new Vector3(10, 0, 0);
        // Over two fixed steps, with the target at 10 and then 20, the follower has reached only x
        // 1.
        w.Frames(Engine.FixedStep, Engine.FixedStep);
        target.transform.position = new Vector3(20, 0, 0);
        w.Frames(Engine.FixedStep, Engine.FixedStep);
        Assert.Equal(1f, follow.transform.position.x, 3);

        GameObject plain = new GameObject("Plain"), body = new GameObject("Body"), kinematic = new GameObject("Kinematic");
        body.AddComponent<Rigidbody>();
        kinematic.AddComponent<Rigidbody>().isKinematic = true;
        // 90 degrees per second for 0.5 s gives 45. The plain object and the dynamic body both
        // reach 45. The kinematic body's Rigidbody rotation stays 0 while its transform turns to
        // 45.
        foreach (GameObject go in new[] { plain, body, kinematic }) go.AddComponent<RotateObject>().rotation = new Vector3(0, 90, 0);
        w.Frames(0.5f, 0.05f);
        Assert.Equal(45f, plain.transform.rotation.eulerAngles.y, 1);
        Assert.Equal(45f, body.GetComponent<Rigidbody>().rotation.eulerAngles.y, 1);
        Assert.Equal(0f, kinematic.GetComponent<Rigidbody>().rotation.eulerAngles.y, 1);
        Assert.Equal(45f, kinematic.transform.rotation.eulerAngles.y, 1);
    }
}
