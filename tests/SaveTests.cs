/*
 * Checks saving and loading from end to end. It covers the first save of a new game, a
 * change-save-reload cycle, a save from another version, an unreadable save, SaveUtils round
 * trips, unpacking with keys outside the save folder, and the cloud popup flow. Saved is a
 * one-integer ISaveable component used to see a child's state survive SaveGameObject and
 * LoadGameObject. SavedCurrency reads Currency straight from the save file, so it shows what is on
 * disk rather than the profile in memory.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    public class Saved : MonoBehaviour, ISaveable
    {
        public int N;
        public void Save(SaveObject o, SaveDocument d) { o["N"] = N; }
        public void Load(SaveObject o, SaveDocument d) { N = (int)o["N"]; }
    }

    static int SavedCurrency() => (int)(SaveDocument.Load(Game.SaveFilePath).Root["PlayerProfile"] as SaveObject)["Currency"];

    [Fact]
    public void NewGameIsSavedChangedAndLoadedBack()
    {
        PlayerProfile p = StartGame().PlayerProfile;
        Assert.Equal(Path.Combine(Application.persistentDataPath, "savegame"), Game.SaveFilePath);
        // A new game is already written to disk at start, with 150 currency, before any explicit
        // save.
        Assert.Equal(150, SavedCurrency());
        WeaponData[] w = p.GetEquippedWeapon();
        Assert.Equal(new[] { "car01", "weapon01", "InCarWeapon_1" }, new[] { p.GetEquippedVehicle().Id, w[0].Id, w[1].Id });
        Assert.Equal(new[] { 0, 0 }, p.GetWeaponsBullet(w));
        Assert.True(p.IsEquipped(Game.Instance.ItemDatabase["Nitro"]) && p.IsEquipped(Game.Instance.ItemDatabase["Shock"]));
        Assert.Equal(0, p.CurrentStar + p.NitrogenLevel + p.ShockLevel + p.OnCarWeaponLevel);
        p.AddCurrency(50);
        p.CurrentStar = 3;
        p.ShockLevel = 2;
        p.AddWeaponBullet(w[0], 7);
        p.IncreaseFACount();
        int fa = p.CurrentFeaturedAppCount;
        SettingsManager.Instance.SoundEnabled = false;
        Game.Instance.Save();
        // Save does not write at once: the disk still shows 150 until one frame runs, and then it
        // shows 200 (150 + 50).
        Assert.Equal(150, SavedCurrency());
        Engine.Frame();
        Assert.Equal(200, SavedCurrency());
        Engine.Reset();
        p = StartGame().PlayerProfile;
        Assert.Equal(new[] { 200, 3, 2, 7 }, new[] { p.CurrentCurrency, p.CurrentStar, p.ShockLevel, p.GetWeaponBullet(p.GetEquippedWeapon()[0]) });
        Assert.True(p.CurrentFeaturedAppCount >= fa);
        Assert.False(SettingsManager.Instance.SoundEnabled);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void OtherVersionIsLoggedAndRecorded()
    {
        StartGame().SaveImmediately();
        SaveDocument old = SaveDocument.Load(Game.SaveFilePath);
        // Writes version 3 with 500 currency. The restart must keep the 500, log the gold result
        // event, and after saving list both 3 and 4 in HistoryVersion.
        old.Version = 3;
        ((SaveObject)old.Root["PlayerProfile"])["Currency"] = 500;
        old.Save(Game.SaveFilePath);
        Engine.Reset();
        AFlurry.LoggedEvents.Clear();
        Game game = StartGame();
        Assert.Equal(500, game.PlayerProfile.CurrentCurrency);
        Assert.Contains(AFlurry.LoggedEvents, e => e.Key == "WH_gameplay_result_gold");
        game.SaveImmediately();
        SaveArray history = (SaveArray)SaveDocument.Load(Game.SaveFilePath).Root["HistoryVersion"];
        // Sorting makes the check independent of the order in which the entries are stored.
        Assert.Equal(new[] { 3, 4 }, history.Select(v => (int)v).OrderBy(v => v));
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void UnreadableSaveStartsANewGame()
    {
        // Garbage text in the save file must lead to a new game with 150 currency, written back to
        // disk, with no error logged.
        File.WriteAllText(Game.SaveFilePath, "{ not json");
        Assert.Equal(150, StartGame().PlayerProfile.CurrentCurrency);
        Assert.Equal(150, SavedCurrency());
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void SaveUtilsRoundTrip()
    {
        GameObject go = new GameObject("thing");
        go.AddComponent<PrefabName>().Name = "Thing";
        GameObject child = new GameObject("child");
        child.transform.parent = go.transform;
        child.AddComponent<Saved>().N = 5;
        SaveDocument doc = new SaveDocument();
        doc.Root["go"] = SaveUtils.SaveGameObject(go, doc);
        doc.Root["v"] = SaveUtils.SaveVector3(new Vector3(1.5f, -2f, 0.1f));
        doc.Root["e"] = SaveUtils.SaveEnum(Game.GameState.GS_MainMenu);
        DateTime now = DateTime.UtcNow;
        doc.Root["d"] = SaveUtils.SaveDateTime(now);
        // A negative, fractional span checks that both the sign and the half millisecond survive
        // the round trip.
        doc.Root["t"] = SaveUtils.SaveTimeSpan(TimeSpan.FromMilliseconds(-1234.5));
        SaveObject r = SaveDocument.FromRawBytes(doc.ToRawBytes()).Root;
        // The registered "Thing" prefab is a copy with N set back to 0, so reading 5 afterwards
        // shows that LoadGameObject applied the saved state to a new instance instead of returning
        // the prefab.
        Resources.Prefabs["Thing"] = UnityEngine.Object.Instantiate(go);
        ((GameObject)Resources.Prefabs["Thing"]).GetComponentInChildren<Saved>().N = 0;
        GameObject copy = SaveUtils.LoadGameObject(r["go"], doc);
        Assert.NotSame(Resources.Prefabs["Thing"], copy);
        Assert.Equal(5, copy.GetComponentInChildren<Saved>().N);
        Assert.Equal(new Vector3(1.5f, -2f, 0.1f), SaveUtils.LoadVector3(r["v"]));
        Assert.Equal(Game.GameState.GS_MainMenu, SaveUtils.LoadEnum<Game.GameState>(r["e"]));
        // DateTime equality compares ticks, so the load has to keep full tick precision.
        Assert.Equal(now, SaveUtils.LoadDateTime(r["d"]));
        Assert.Equal(TimeSpan.FromMilliseconds(-1234.5), SaveUtils.LoadTimeSpan(r["t"]));
    }

    [Fact]
    public void UnpackRefusesKeysOutsideTheSaveFolder()
    {
        string pack = Path.Combine(PersistentPath, "pack");
        // Path.Combine with the absolute key returns that key itself, so the check looks directly
        // in the temp folder. Each bad key must make the unpack return false and write no file.
        foreach (string key in new[] { "../evil", Path.Combine(Path.GetTempPath(), "evil-abs") })
        {
            SaveDocument doc = new SaveDocument();
            doc.Root["ok"] = new SaveObject { ["a"] = 1 };
            doc.Root[key] = new SaveObject();
            doc.Save(pack);
            Assert.False(SaveUtils.UnpackSaveDocument(pack));
            Assert.False(File.Exists(Path.Combine(PersistentPath, key)));
        }
        // The "ok" entry is still unpacked into its own file even though the unpack returned
        // false.
        Assert.Equal(1, (int)SaveDocument.Load(Path.Combine(PersistentPath, "ok")).Root["a"]);
    }

    [Fact]
    public void CloudSaveThenLoad()
    {
        StartAtMainMenu();
        // SystemInfo reads GAME_OS, so after switching it to "OS 6.1", CheckICloud must show the
        // button that the default string left hidden.
        Assert.True(MainMenuManager.Instance._btnICloud.IsHidden());
        Environment.SetEnvironmentVariable("GAME_OS", "OS 6.1");
        try
        {
            MainMenuManager.Instance.CheckICloud();
            Assert.False(MainMenuManager.Instance._btnICloud.IsHidden());
            Do("tap ICloudBtn");
            Assert.Equal("Load your progress from the cloud, or save it there?", PopupManager.Instance._text.Text);
            // In the first popup, PopupBtn1 loads from the cloud and PopupBtn2 saves there.
            Do("tap PopupBtn1");
            Assert.Equal("No saved game was found in the cloud.", PopupManager.Instance._text.Text);
            Do("tap PopupBtn1");
            Game.Instance.PlayerProfile.AddCurrency(50);
            Do("tap ICloudBtn");
            Do("tap PopupBtn2");
            Assert.Equal("Your game is being saved to the cloud.", PopupManager.Instance._text.Text);
            // The cloud now holds 200 (150 + 50), and the extra 1000 is saved only locally, so
            // loading from the cloud brings the currency back to 200.
            Game.Instance.PlayerProfile.AddCurrency(1000);
            Game.Instance.SaveImmediately();
            Do("tap PopupBtn1");
            Do("tap ICloudBtn");
            Do("tap PopupBtn1");
            Assert.Equal("Your saved game has been loaded.", PopupManager.Instance._text.Text);
            Assert.Equal(200, Game.Instance.PlayerProfile.CurrentCurrency);
            Assert.Equal(0, Engine.ErrorCount);
        }
        finally
        {
            // Cleared in finally so that later tests get the default OS string even when an
            // assertion fails.
            Environment.SetEnvironmentVariable("GAME_OS", null);
        }
    }
}
