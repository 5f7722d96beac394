// The main menu and intro, user storage, sound, tabs and the slide switch.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test builds its own scene through a World that the using declaration disposes at the end
/// of the method, and drives time itself through Frames and Do.
/// </summary>
public class MenuTests
{
    [Fact]
    public void MusicButtonMutesAndFlipsIconAndFlagAndHelpOpensTheIntro()
    {
        using World w = new World();
        w.Menu(false);
        // Runs 0.1 s of frames before the lookups, because Engine.Step sends Start only from a
        // frame.
        w.Frames(0.1f);
        AudioSource music = GameObject.Find("GameMusicAudioSource").GetComponent<AudioSource>();
        Image icon = World.Find("Music").GetComponent<Image>();
        w.Do("click Music", "wait 0.1");
        // The tuple checks the mute flag, the icon's sprite name and the stored flag together, so
        // a failure shows all three.
        Assert.Equal((true, "music-off.png", 1), (music.mute, icon.sprite.name, PlayerPrefs.GetInt("mutedAudio")));
        w.Do("click Music", "wait 0.1");
        Assert.Equal((false, "music-on.png", 0), (music.mute, icon.sprite.name, PlayerPrefs.GetInt("mutedAudio")));

        w.Do("click Help", "wait 0.1");
        Assert.True(World.Shown("Intro"));
        // Right after the close click the intro is still shown, yet 0.4 s later it is gone, so
        // closing takes effect only after some time within that span.
        w.Do("click CloseIntro");
        Assert.True(World.Shown("Intro"));
        w.Do("wait 0.4");
        Assert.False(World.Shown("Intro"));
        w.Do("key I");
        Assert.True(World.Shown("Intro"));
    }

    /// <summary>
    /// Each call counts as one more launch: the open count asserted below goes 1, 2, 3 across the
    /// three calls, while the saved values survive in between.
    /// </summary>
    static UserStorage Launch(World w)
    {
        w.Restart();
        return new GameObject("Storage").AddComponent<UserStorage>();
    }

    [Fact]
    public void StorageKeepsSettingsFlagsScoreAndCountsEveryLaunch()
    {
        using World w = new World();
        UserStorage s = Launch(w);
        Assert.Equal((1, true, true), (s.m_nOpenAppCount, s.m_bUseMusic, s.m_bUseSound));
        s.m_nBestScore = 120;
        s.m_bUseSound = false;
        s.m_bGPGSingedIn = s.m_bIsNoAdsPurchased = true;
        // The call without arguments stores the fields set above, and the keyed overloads store
        // values that GetData reads back after the next launch.
        s.SaveData();
        s.SaveData("coins", 5);
        s.SaveData("name", "Kim");
        s.SaveData("tutorial", true);

        s = Launch(w);
        Assert.Equal((2, 120, true, false, true, true), (s.m_nOpenAppCount, s.m_nBestScore, s.m_bUseMusic, s.m_bUseSound, s.m_bGPGSingedIn, s.m_bIsNoAdsPurchased));
        // "other" was never saved, so GetData<bool> gives false, not an error.
        Assert.Equal((5, "Kim", true, false), (s.GetData<int>("coins"), s.GetData<string>("name"), s.GetData<bool>("tutorial"), s.GetData<bool>("other")));
        Assert.Equal(3, Launch(w).m_nOpenAppCount);
    }

    [Fact]
    public void SoundIsGatedBySettingsAndResumeGoesOnWithThePausedTrack()
    {
        using World w = new World();
        UserStorage storage = new GameObject("Storage").AddComponent<UserStorage>();
        SoundManager sound = new GameObject("Sound").AddComponent<SoundManager>();
        sound.m_pAudioSource = new GameObject("Fx").AddComponent<AudioSource>();
        sound.m_pMusicSource = new GameObject("Music").AddComponent<AudioSource>();
        AudioClip click = new AudioClip { name = "click" }, menu = new AudioClip { name = "menu" };
        sound.m_listAudios = new List<AudioClip> { click };
        sound.m_listMusic = new List<AudioClip> { menu, new AudioClip { name = "game" } };

        // With both settings off, neither the click nor the menu track may reach its source.
        storage.m_bUseSound = storage.m_bUseMusic = false;
        sound.PlayGameSound(GameSound.Click);
        sound.PlayGameMusic(GameMusic.Menu);
        Assert.Null(sound.m_pAudioSource.lastOneShot);
        Assert.False(sound.m_pMusicSource.isPlaying);

        storage.m_bUseSound = storage.m_bUseMusic = true;
        sound.PlayGameSound(GameSound.Click);
        Assert.Equal(click, sound.m_pAudioSource.lastOneShot);
        // Resume still starts a looping track, even though the earlier PlayGameMusic call was
        // blocked by the settings.
        sound.ResumeGameMusic();
        Assert.True(sound.m_pMusicSource.isPlaying && sound.m_pMusicSource.loop);
        sound.PlayGameMusic(GameMusic.Menu);
        w.Frames(0.5f, 0.05f);
        sound.StopGameMusic();
        Assert.False(sound.m_pMusicSource.isPlaying);
        w.Frames(0.5f, 0.05f);
        sound.ResumeGameMusic();
        w.Frames(0.1f, 0.05f);
        Assert.Equal(menu, sound.m_pMusicSource.clip);
        // The menu track plays 0.5 s, is stopped for 0.5 s, then resumes for 0.1 s, so 0.5 + 0.1 =
        // 0.6 is expected to two decimals; the stopped half second must not count.
        Assert.Equal(0.6f, sound.m_pMusicSource.time, 2);
    }

    [Fact]
    public void TabsShowTheClickedPanelAndHideTheLastWithTheDefaultFocusedFirst()
    {
        using World w = new World();
        SlidePanel slide = new GameObject("Tabs").AddComponent<SlidePanel>();
        BtnTab[] tabs = new BtnTab[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject go = new GameObject("Tab" + i);
            go.AddComponent<Button>();
            tabs[i] = go.AddComponent<BtnTab>();
            tabs[i].objControlPanel = new GameObject("Panel" + i);
            // The panels start hidden, so any panel shown later was shown by the tabs.
            tabs[i].objControlPanel.SetActive(false);
            slide.listBtnTabs.Add(go);
        }
        // Set before any frame runs, so the first frame focuses tab 1.
        slide.defaultTabIndex = 1;
        w.Frames(0.05f);
        Assert.True(tabs[1].isActive && tabs[1].objControlPanel.activeSelf);
        // Invoking onClick calls the listeners at once, without a frame, so the switch can be
        // checked on the next line.
        tabs[2].GetComponent<Button>().onClick.Invoke();
        Assert.True(tabs[2].isActive && tabs[2].objControlPanel.activeSelf);
        Assert.False(tabs[1].isActive || tabs[1].objControlPanel.activeSelf || tabs[0].objControlPanel.activeSelf);
    }

    [Fact]
    public void SlideSwitchTogglesOnClickWithSoundAndEventAndNotFromCode()
    {
        using World w = new World();
        new GameObject("Storage").AddComponent<UserStorage>();
        SoundManager sound = new GameObject("Sound").AddComponent<SoundManager>();
        sound.m_pAudioSource = new GameObject("Fx").AddComponent<AudioSource>();
        sound.m_listAudios = new List<AudioClip> { new AudioClip { name = "click" } };
        GameObject root = new GameObject("Switch");
        // The root stays inactive while the parts are wired, so ButtonSlide gets no Awake or
        // OnEnable until its references are set; SetActive(true) below then delivers both.
        root.SetActive(false);
        ButtonSlide slide = root.AddComponent<ButtonSlide>();
        GameObject bg = new GameObject("Background"), knob = new GameObject("Knob");
        bg.transform.SetParent(root.transform);
        knob.transform.SetParent(root.transform);
        bg.AddComponent<Button>();
        knob.AddComponent<Button>();
        slide.m_pImgBackground = bg.AddComponent<Image>();
        slide.m_pImgSlide = knob.AddComponent<Image>();
        slide.m_objOnPosition = new GameObject("On");
        slide.m_objOnPosition.transform.position = new Vector3(100, 0, 0);
        slide.m_objOffPosition = new GameObject("Off");
        slide.m_objOffPosition.transform.position = new Vector3(-100, 0, 0);
        int changed = 0;
        slide.OnChanged.AddListener(() => changed++);
        root.SetActive(true);
        // Two seconds of frames let the knob settle on the On position at x = 100.
        w.Frames(2f);
        Assert.Equal(100f, knob.transform.position.x, 0);

        bg.GetComponent<Button>().onClick.Invoke();
        Assert.Equal((false, 1, "click"), (slide.bIsOn, changed, sound.m_pAudioSource.lastOneShot.name));
        Assert.Equal(Color.gray, slide.m_pImgSlide.color);
        w.Frames(0.1f);
        // After 0.1 s the knob is on its way between the two positions, not yet at either end.
        Assert.InRange(knob.transform.position.x, -100f, 99f);
        w.Frames(2f);
        Assert.Equal(-100f, knob.transform.position.x, 0);

        // SetOn from code must not raise OnChanged: after it, one knob click turns the switch off
        // and the count goes from 1 to exactly 2.
        slide.SetOn(true);
        knob.GetComponent<Button>().onClick.Invoke();
        Assert.Equal((false, 2), (slide.bIsOn, changed));
    }
}
