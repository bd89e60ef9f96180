/*
 * Plays whole runs through host commands and frame waits, checking distance, missions, revive
 * costs, coins, pause and the first-start tutorial. Play starts from a save with the tutorial
 * finished, taps PlayBtn once the menu's state is -1, and waits for GS_Play. Wreck kills the car
 * so that each test can then tap ReviveBtn or ReviveDeclineBtn. Most tests end by requiring that
 * no error was logged.
 */
using System;
using UnityEngine;
using Xunit;

public class GameFlowTests : GameTest
{
    static Game Play()
    {
        Game game = StartAtMainMenu();
        Wait(() => MainMenuManager.Instance._nState == -1, 15f);
        Do("tap PlayBtn");
        Assert.Equal(Game.GameState.GS_Ready, game.gameState);
        Wait(() => game.gameState == Game.GameState.GS_Play, 10f);
        return game;
    }

    static void Wreck(Game game)
    {
        game.Player.SelfCarState.OnDamage(1e6f, PlayerDeathType.Explosion);
        // Wait allows only 60 frames here, one second at 60 a second, so the 1e6 damage has to
        // bring up the revive offer that quickly.
        Wait(() => game.gameState == Game.GameState.GS_Revive, 1f);
    }

    [Fact]
    public void StartPlaysAndTheCarDrives()
    {
        Game game = Play();
        float distance = game.Player.SelfCarState.Distance;
        Do("wait 2");
        // Two seconds of frames must add more than 10 to Distance, which a car standing still
        // would not do.
        Assert.True(game.Player.SelfCarState.Distance > distance + 10f);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void AMissionReachedEarnsOneStarAndTheNextRunChecksTheNextMission()
    {
        Game game = Play();
        for (int run = 0; run < 3; run++)
        {
            CarState car = game.Player.SelfCarState;
            Vector3 p = car.transform.localPosition;
            // Sets the target in miles times 1609.344, minus BaseDistance, so that BaseDistance
            // plus z reaches it: 0.6 mile is about 965.6 in runs 0 and 1, and 1.6 miles is about
            // 2575 in run 2.
            car.transform.localPosition = new Vector3(p.x, p.y, (run == 2 ? 1.6f : 0.6f) * 1609.344f - car.BaseDistance);
            Do("wait 0.1");
            if (run == 2)
            {
                // Leaving the run for the store drops the mission reached in it.
                Do("tap PauseBtn");
                Do("tap PauseStoreBtn");
                Do("tap BtnCloseStore");
                Do("tap PlayBtn");
                Wait(() => game.gameState == Game.GameState.GS_Play, 10f);
            }
            Wreck(game);
            Do("tap ReviveDeclineBtn");
            // Every run expects the same values: run 0 earns the star and moves on to "Road trip",
            // run 1's 0.6 mile does not count toward it, and the store visit drops run 2's 1.6
            // miles.
            Assert.Equal(1, game.PlayerProfile.CurrentStar);
            Assert.Equal("Road trip", TaskManager.Instance.CurrentTask.Title);
            Do("tap ResultPlayAgainBtn");
            Wait(() => game.gameState == Game.GameState.GS_Play, 10f);
        }
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void ReviveCostIsCappedAndDeclineLoses()
    {
        Game game = Play();
        int[] costs = game.ReviveData._costList;
        // The revive count is set past the end of the cost list, so the charge is expected to be
        // the list's last entry.
        game.ReviveTimes = costs.Length + 3;
        game.PlayerProfile.AddHardCurrency(100);
        int hard = game.PlayerProfile.CurrentHardCurrency;
        Wreck(game);
        Do("tap ReviveBtn");
        Assert.Equal(Game.GameState.GS_Play, game.gameState);
        Assert.Equal(hard - costs[costs.Length - 1], game.PlayerProfile.CurrentHardCurrency);
        Assert.True(game.Player.SelfCarState.IsGodMode);
        Do("wait 4");
        Wreck(game);
        Do("tap ReviveDeclineBtn");
        Assert.Equal(Game.GameState.GS_Lose, game.gameState);
        float miles = game.Player.SelfCarState.GetMiles;
        // Declining adds the run's miles to TotalMileage. After a second run and a return to the
        // menu, the reloaded save must hold the sum to 4 decimal places.
        Assert.Equal(miles, game.PlayerProfile.PlayerAchievement.TotalMileage);
        Do("tap ResultPlayAgainBtn");
        Wait(() => game.gameState == Game.GameState.GS_Play, 10f);
        Do("wait 1");
        Wreck(game);
        Do("tap ReviveDeclineBtn");
        miles += game.Player.SelfCarState.GetMiles;
        Do("tap ResultMainMenuBtn");
        Assert.Equal(Game.GameState.GS_MainMenu, game.gameState);
        Assert.True(game.Load());
        Assert.Equal(miles, game.PlayerProfile.PlayerAchievement.TotalMileage, 4);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void TripleGoldTriplesLootCoinsAndAnOpenedChestActsInTheNextRun()
    {
        Game game = StartAtMainMenu();
        PlayerProfile p = game.PlayerProfile;
        p.PlayerInventory.AddItem(game.ItemDatabase["item_buffer_sc_3x"]);
        Wait(() => MainMenuManager.Instance._nState == -1, 15f);
        Do("tap PlayBtn");
        Wait(() => game.gameState == Game.GameState.GS_Play, 10f);
        Func<int> coinsOfADrop = () =>
        {
            int before = p.CurrentCurrency;
            // Drops one CoinSmall worth 5 and runs one frame, then returns the currency gained: 15
            // while the 3x buffer is owned, and 5 in the next run.
            LootManager.Instance.CreateOneLootUI(game.Player.transform.position, new LootData { _name = "CoinSmall", _softCurrency = 5 });
            Engine.Frame();
            return p.CurrentCurrency - before;
        };
        Assert.Equal(15, coinsOfADrop());
        Wreck(game);
        Do("tap ReviveDeclineBtn");
        // The chest opened here is expected to act in the next run: 10 Mutant damage then costs 5
        // HP, and no chest buff stays listed afterwards.
        Do("tap ChestBtn2");
        Do("tap ResultPlayAgainBtn");
        Wait(() => game.gameState == Game.GameState.GS_Play, 10f);
        Assert.Equal(5, coinsOfADrop());
        Do("wait 4");
        CarState car = game.Player.SelfCarState;
        float hp = car.HP;
        car.OnDamage(10f, PlayerDeathType.Mutant);
        Assert.Equal(hp - 5f, car.HP);
        Assert.Empty(p.ChestRewardBuffs);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestoresIt()
    {
        Game game = Play();
        Do("wait 2");
        Do("tap PauseBtn");
        // While paused, a second of frames must leave Distance unchanged; after ResumeBtn, the
        // command's own frames move the car again.
        Assert.Equal(0f, Time.timeScale);
        float distance = game.Player.SelfCarState.Distance;
        Do("wait 1");
        Assert.Equal(distance, game.Player.SelfCarState.Distance);
        Do("tap ResumeBtn");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(game.Player.SelfCarState.Distance > distance);
    }

    [Fact]
    public void FirstStartPlaysTheTutorialRunThenTheMenu()
    {
        Game game = StartGame();
        Assert.True(TutorialManager.Instance.IsInTutorialRun);
        Wait(() => game.gameState == Game.GameState.GS_Play, 10f);
        // The save folder is not cleared between the two starts, so the second start is expected
        // to reach the main menu without the tutorial.
        Engine.Reset();
        game = StartGame();
        Wait(() => game.gameState == Game.GameState.GS_MainMenu, 10f);
        Assert.False(TutorialManager.Instance.IsInTutorialRun);
        Assert.Equal(0, Engine.ErrorCount);
    }
}
