/*
 * Covers the main-menu intro, the Escape key chain, the sale badge, music and sound channels,
 * voice lines and several UI widgets. Unlocked starts at the main menu and waits until _nState
 * reaches -1, the value the intro test sees once the menu has settled (-2 before that). Sfx builds
 * a standalone sound player on a new object with its own clip and a given AudioSource priority,
 * and Playing counts a player only when it holds a channel (non-negative) and its source is
 * playing. Tests tap named objects through Do, advance time with Wait or Engine.RunSeconds, and
 * read fields of the menu, sound manager and HUD singletons.
 */
using UnityEngine;
using Xunit;

public class UiTests : GameTest
{
    static MainMenuManager Menu => MainMenuManager.Instance;
    static AudioSource Music => BGMusic.Instance.audio;
    static bool Playing(SfxPlayer p) => p.Channel >= 0 && p.audio.isPlaying;

    static MainMenuManager Unlocked()
    {
        StartAtMainMenu();
        Wait(() => Menu._nState == -1, 10f);
        return Menu;
    }

    static SfxPlayer Sfx(int priority)
    {
        GameObject go = new GameObject("TestSfx");
        go.AddComponent<AudioSource>().clip = AudioClip.Create("t", 20f);
        // A lower priority number wins a channel, as ChannelsTakeFreeThenEvictByPriorityElseRefuse
        // shows with 120 beating 150 and 200 losing to 100.
        go.audio.priority = priority;
        return go.AddComponent<SfxPlayer>();
    }

    [Fact]
    public void IntroRunsToUnlockedMenuAndPlayStartsRun()
    {
        StartAtMainMenu();
        CarCamera cam = Game.Instance.MainCamera.GetComponent<CarCamera>();
        float amplitude = cam.ShakeAmplitude;
        // The intro runs in order: the legal notice clears within 3.2 seconds, the camera takes
        // the menu shake amplitude, the logo sound plays, then the first button text appears with
        // the menu sound.
        Assert.True(Menu._splashLegalInfo.active);
        Wait(() => !Menu._splashLegalInfo.active, 3.2f);
        Wait(() => cam.ShakeAmplitude == Menu._fShakeAmplitude, 3f);
        Assert.True(Playing(Menu._logoSfxPlayer));
        Wait(() => Menu._stBtnTextList[0].gameObject.active, 3f);
        Assert.True(Playing(Menu._menuingSfxPlayer));
        Assert.Equal(-2, Menu._nState);
        Wait(() => Menu._nState == -1, 3f);
        // Once the state reaches -1 the camera shake is back to its value before the intro, the
        // logo is at full scale and the notifications preference has been stored.
        Assert.Equal(amplitude, cam.ShakeAmplitude);
        Assert.Equal(1f, Menu._psBtnList[0].LeftClipPct);
        Assert.Equal(Vector3.one, Menu._ssLogoZombie.transform.localScale);
        Assert.True(Menu._btnMoreGame.gameObject.active);
        Assert.Equal("true", PlayerPrefs.GetString("ShownNotifications"));
        Do("tap PlayBtn");
        Wait(() => Game.Instance.gameState == Game.GameState.GS_Play, 5f);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void IntroIgnoresPressesAndATouchEndsTheLegalNotice()
    {
        StartAtMainMenu();
        // Presses during the intro change nothing: the state stays -2 and no store, task panel or
        // option menu opens.
        foreach (string b in new[] { "PlayBtn", "StoreBtn", "MissionBtn", "OptionBtn" })
        {
            Do("tap " + b);
        }
        Assert.Equal(-2, Menu._nState);
        Assert.False(StoreController.Instance.IsStoreOpen() || InGameTaskUIController.Instance.Showing || InGameMenuController.Instance._bIsMainMenu);
        Assert.True(Menu._splashLegalInfo.active);
        // A touch hides the legal notice before its show time has run out, and CanShowLegalInfo
        // turns false.
        Do("touch");
        Assert.True(Time.time < Menu._legalInfoShowTime);
        Assert.False(Menu._splashLegalInfo.active);
        Assert.False(Menu.CanShowLegalInfo);
    }

    [Fact]
    public void EscapeWalksTheChain()
    {
        Unlocked();
        // Each Escape closes only the topmost layer: the custom ad, then the popup without
        // quitting, then the store.
        AAds.Custom.Show("prestitial-bg");
        Do("key Escape");
        Assert.False(AAds.Custom.IsActive("prestitial-bg"));
        PopupManager.Instance.ShowSimplePopup("Any", "", PopupManager.PopupType.Medium);
        Do("key Escape");
        Assert.False(WindowManager.Instance.IsShowing() || Engine.QuitRequested);
        Do("tap StoreBtn");
        Do("key Escape");
        Assert.False(StoreController.Instance.IsStoreOpen());
        Do("tap StoreBtn");
        Do("tap BtnMoreGold");
        Assert.True(StoreController.Instance.ShowingIap);
        // From the store's IAP page one Escape closes the whole store rather than going back to
        // the store's main page.
        Do("key Escape");
        Assert.False(StoreController.Instance.IsStoreOpen());
        Do("tap MissionBtn");
        Do("key Escape");
        Assert.False(InGameTaskUIController.Instance.Showing);
        Do("tap OptionBtn");
        Do("key Escape");
        Assert.False(InGameMenuController.Instance._optionMenu.active);
        // On the bare menu Escape asks whether to leave; confirming requests the quit within a
        // second, not during the tap itself.
        Do("key Escape");
        Assert.Equal("Do you really want to leave the game?", PopupManager.Instance._text.Text);
        Do("tap PopupBtn1");
        Assert.False(Engine.QuitRequested);
        Wait(() => Engine.QuitRequested, 1f);
        Assert.Equal(0, Engine.ErrorCount);

        Engine.Reset();
        Unlocked();
        // With the force-update popup showing, Escape requests the quit at once.
        PopupManager.Instance.ShowSimplePopup("STR_FORCE_UPDATE_TITLE", "", PopupManager.PopupType.Medium);
        Do("key Escape");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void OnSaleBadgeFollowsThePriceTable()
    {
        Unlocked();
        StoreDataRemoter row = StorePriceManager.Instance.GetDataById("StoreOnSale", "onsale");
        // The discount window is set from a day before to a day after now, and the badge appears
        // within three seconds; moving the end into the past hides it again without a restart.
        row._discountStartTime = System.DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss");
        row._discountEndTime = System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss");
        Wait(() => Menu._psStoreOnSale.gameObject.active, 3f);
        row._discountEndTime = "2020-01-02 00:00:00";
        Wait(() => !Menu._psStoreOnSale.gameObject.active, 3f);
    }

    [Fact]
    public void MenuTrackThenGameplayTrackReplacedWhenItEnds()
    {
        StartAtMainMenu();
        // The menu track loops; after Play the Launch track comes, then an Action track that does
        // not loop, and once it stops another Action track starts within six seconds.
        Assert.True(Music.isPlaying && Music.loop);
        Assert.Equal("MainMenu", Music.clip.name);
        Wait(() => Menu._nState == -1, 10f);
        Do("tap PlayBtn");
        Wait(() => Music.clip.name == "Launch", 3f);
        Wait(() => Music.clip.name.StartsWith("Action") && Music.isPlaying, 10f);
        Assert.False(Music.loop);
        Wait(() => !Music.isPlaying, 5f);
        Wait(() => Music.clip.name.StartsWith("Action") && Music.isPlaying, 6f);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void ChannelsTakeFreeThenEvictByPriorityElseRefuse()
    {
        Unlocked();
        // A second SoundManager is created and destroyed first; everything after goes through
        // SoundManager.Instance.
        Object.Destroy(new GameObject("SceneSoundManager").AddComponent<SoundManager>().gameObject);
        Engine.RunSeconds(2f);
        int bound = 0;
        // Counts channels already held by existing players; the first new player is expected on
        // the next index, bound.
        foreach (SfxPlayer p in Object.FindObjectsOfType<SfxPlayer>())
        {
            bound += p.Channel >= 0 ? 1 : 0;
        }
        // One player per channel at priority 100, so every channel ends up in use; all of them
        // play.
        SfxPlayer[] fill = new SfxPlayer[SoundManager.Instance.channels];
        for (int i = 0; i < fill.Length; i++)
        {
            (fill[i] = Sfx(100)).Play();
        }
        Assert.Equal(bound, fill[0].Channel);
        Assert.All(fill, p => Assert.True(Playing(p)));
        SfxPlayer low = Sfx(200);
        low.Play();
        Assert.False(Playing(low));
        // Lowering fill[5] to 150 makes it the weakest; a player at 120 takes its channel and
        // fill[5] is stopped and unbound, while the player at 200 got nothing.
        fill[5].audio.priority = 150;
        int channel = fill[5].Channel;
        SfxPlayer mid = Sfx(120);
        mid.Play();
        Assert.Equal(channel, mid.Channel);
        Assert.True(Playing(mid));
        Assert.False(fill[5].Channel >= 0 || fill[5].audio.isPlaying);
    }

    [Fact]
    public void PauseSparesBackgroundMusicAndResumeRestarts()
    {
        Unlocked();
        Do("tap PlayBtn");
        Wait(() => Game.Instance.gameState == Game.GameState.GS_Play, 5f);
        Engine.RunSeconds(2f);
        SfxPlayer sfx = Sfx(100), bg = Sfx(100);
        bg.IsBGMusic = true;
        sfx.Play();
        bg.Play();
        // Pause stops ordinary effects but not a player marked IsBGMusic or the background music;
        // Resume starts the effect again.
        Do("tap PauseBtn");
        Assert.True(Game.Instance.IsPause());
        Assert.False(sfx.audio.isPlaying);
        Assert.True(bg.audio.isPlaying && Music.isPlaying);
        Do("tap ResumeBtn");
        Assert.True(sfx.audio.isPlaying);
        // StopAll stops both players, and SoundManager.Resume starts both again.
        SoundManager.Instance.StopAll();
        Assert.False(sfx.audio.isPlaying || bg.audio.isPlaying);
        SoundManager.Instance.Resume();
        Assert.True(sfx.audio.isPlaying && bg.audio.isPlaying);
    }

    [Fact]
    public void VoiceInterruptsOnlyByPriorityAndSoundOffSilencesAll()
    {
        Unlocked();
        VoiceDirector voice = Utils.Voice;
        AudioSource line = voice.audio;
        // The critical line is not replaced at once by collect-more; two seconds later
        // out-of-ammo, played after collect-more, is the line that plays.
        voice.PlayWhenCarCritical();
        Assert.StartsWith("VoiceCarCritical", line.clip.name);
        voice.PlayWhenCollectMore();
        Assert.StartsWith("VoiceCarCritical", line.clip.name);
        Engine.RunSeconds(2f);
        voice.PlayWhenCollectMore();
        voice.PlayWhenOutOfAmmo();
        Assert.StartsWith("VoiceOutOfAmmo", line.clip.name);
        Assert.True(line.isPlaying);

        Do("tap OptionBtn");
        // With sound off, music and voice stop, and six seconds later a new voice line and the
        // logo sound still stay silent.
        Do("tap SoundBtn");
        Assert.False(SettingsManager.Instance.SoundEnabled);
        Assert.False(Music.isPlaying || line.isPlaying);
        Engine.RunSeconds(6f);
        voice.PlayWhenStart();
        Menu._logoSfxPlayer.Play();
        Assert.False(Music.isPlaying || line.isPlaying || Menu._logoSfxPlayer.audio.isPlaying);
    }

    [Fact]
    public void WidgetsWorkInTheirScenes()
    {
        Unlocked();
        Do("tap MissionBtn");
        FeaturedMissionController featured = InGameTaskUIController.Instance._featuredMission;
        // The featured mission shows the current task's title and one active icon.
        Assert.Equal(TaskManager.Instance.CurrentTask.Title, featured._title.Text);
        Assert.Equal(1, featured._anchorTaskIcon.childCount);
        Assert.True(featured._anchorTaskIcon.GetChild(0).gameObject.activeInHierarchy);
        Do("tap TaskCloseBtn");

        ChangeSimpleSpriteColorUIButton play = (ChangeSimpleSpriteColorUIButton)Menu._btnPlay;
        // Press tints the play text with the button's active colour; the tap returns it to white
        // and starts the run.
        play.SimulateInput(POINTER_INFO.INPUT_EVENT.PRESS);
        Assert.Equal(play._activeColor, Menu._ssPlay.color);
        play.SimulateInput(POINTER_INFO.INPUT_EVENT.TAP);
        Assert.Equal(Color.white, Menu._ssPlay.color);
        Wait(() => Game.Instance.gameState == Game.GameState.GS_Play, 5f);

        HUDManager.Instance.ShowPowerupIcon(CollectiblesManager.CollectiblesType.NitroBox);
        PickupItem pickup = HUDManager.Instance._powerupIcon;
        Assert.True(pickup.gameObject.active);
        Engine.RunSeconds(1f);
        // After one second the icon's top clip is below 1 and the black overlay's bottom clip is
        // its complement, to four decimals.
        Assert.True(pickup._icon.TopClipPct < 1f);
        Assert.Equal(1f - pickup._icon.TopClipPct, pickup._black.BottomClipPct, 4);

        Vector3 at = Game.Instance.Player.transform.position + Vector3.forward * 30f;
        // Death messages are sent 30 ahead of the player until a PerfectUI appears, with 999 as
        // the cap.
        for (int i = 0; i < 999 && Object.FindObjectOfType<PerfectUI>() == null; i++)
        {
            LootManager.Instance.OnDeathMessage(at, 0f);
        }
        PerfectUI perfect = Object.FindObjectOfType<PerfectUI>();
        Assert.NotEqual(Vector3.zero, perfect.transform.position);
        // The loot manager is reset and re-initialised, and the currency noted, before the first
        // frame of the Perfect effect.
        LootManager.Instance.Reset();
        LootManager.Instance.Init(null);
        int coins = Game.Instance.PlayerProfile.CurrentCurrency;
        Engine.Frame();
        // After one frame only the Perfect sound plays; after 1.6 seconds the Perfect object is
        // gone, currency rose by its loot times the coin multiplier, and the pickup sound plays.
        Assert.True(Playing(perfect._sfx));
        Assert.False(Playing(LootManager.Instance._pickupSfx));
        Engine.RunSeconds(1.6f);
        Assert.True(perfect == null);
        Assert.Equal(coins + perfect.Loot._softCurrency * SpecialLevelManager.Instance.CoinMultiplier, Game.Instance.PlayerProfile.CurrentCurrency);
        Assert.True(Playing(LootManager.Instance._pickupSfx));
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void WidgetEdgeCases()
    {
        Unlocked();
        TaskChestManager chests = TaskChestManager.Instance;
        chests.ShowChests();
        Engine.RunSeconds(0.5f);
        // After tapping the first chest, the second tap leaves SelectIndex at 1 and only the first
        // chest's spotlights lit.
        Do("tap ChestBtn1");
        Do("tap ChestBtn2");
        Assert.Equal(1, chests.SelectIndex);
        Assert.True(GameObject.Find("ChestBtn1").transform.parent.Find("Spotlights").gameObject.active);
        Assert.False(GameObject.Find("ChestBtn2").transform.parent.Find("Spotlights").gameObject.active);
        // Clear removes the chest buttons within half a second.
        chests.Clear();
        Engine.RunSeconds(0.5f);
        Assert.Null(GameObject.Find("ChestBtn1"));

        // Each entry pairs a menu button with a reader for the colour it tints; pressing changes
        // the colour and moving off returns it to white.
        var tinted = new (UIButton b, System.Func<Color> c)[] { (Menu._btnPlay, () => Menu._ssPlay.color), (Menu._btnStore, () => Menu._stBtnTextList[1].color), (Menu._btnOptions, () => Menu._btnOptions.color) };
        foreach (var (b, c) in tinted)
        {
            b.SimulateInput(POINTER_INFO.INPUT_EVENT.PRESS);
            Assert.NotEqual(Color.white, c());
            b.SimulateInput(POINTER_INFO.INPUT_EVENT.MOVE_OFF);
            Assert.Equal(Color.white, c());
        }

        PickupItem pickup = HUDManager.Instance._powerupIcon;
        // With the black overlay removed, setting BlackValue01 to 0.25 still sets the icon's top
        // clip to 0.75.
        pickup._black = null;
        pickup.BlackValue01 = 0.25f;
        Assert.Equal(0.75f, pickup._icon.TopClipPct);

        // Showing the unlock task panel twice leaves a single task icon.
        InGameTaskUIController.Instance.ShowUnlockTaskPanel();
        InGameTaskUIController.Instance.ShowUnlockTaskPanel();
        Engine.Frame();
        Assert.Equal(1, InGameTaskUIController.Instance._featuredMission._anchorTaskIcon.childCount);
        Assert.Equal(0, Engine.ErrorCount);
    }
}
