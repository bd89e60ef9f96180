/*
 * Tests the tutorial hints and the helicopter enemy in a running game. Check starts a first
 * launch, waits up to 10 for the pause on the first hint, swaps the tutorial list for the given
 * entries and puts the manager into its check state, so only those entries can fire. Helicopter
 * empties the tutorial list and waits up to 60 for a helicopter in the wanted state. Tests then
 * move the car, spawn mutants or damage the helicopter directly, stepping frames and reading
 * states, counters and hint text. The last test runs a wreck's fragments on their own, without a
 * game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using S = HelicopterAI.EState;

public class TutorialHelicopterTests : GameTest
{
    /// <summary>
    /// Null while no hint object exists, which lets tests tell whether a hint is shown.
    /// </summary>
    static GameObject Hint => GameObject.Find("TutorialHintText");

    // First launch, paused at the first hint, then checking only the given entries.
    static TutorialManager Check(params TutorialData[] items)
    {
        StartGame();
        Wait(() => Game.Instance.IsPause(), 10);
        TutorialManager tm = TutorialManager.Instance;
        // The list is replaced before SetTutorialState, so the check state only sees the supplied
        // entries.
        tm.TutorialDataList.Items = items.ToList();
        tm.SetTutorialState(tm.StateCheck);
        return tm;
    }

    static HelicopterAI Helicopter(S state)
    {
        StartGame();
        // With no entries, no tutorial hint can pause the game while the helicopter is awaited.
        TutorialManager.Instance.TutorialDataList.Items.Clear();
        HelicopterAI h = null;
        // h is assigned inside the predicate, so the helicopter that satisfied the wait is the one
        // returned.
        Wait(() => (h = Object.FindObjectOfType<HelicopterAI>()) != null && h.State == state, 60);
        return h;
    }

    [Fact]
    public void FirstHintPausesUntilATapAfterTheDelayAndAHintThatDoesNotPauseGoesBy()
    {
        AFlurry.LoggedEvents.Clear();
        Game game = StartGame();
        TutorialManager tm = TutorialManager.Instance;
        Wait(() => game.IsPause(), 10);
        Assert.Equal("welcome", tm.TriggerTutorialData.Id);
        Assert.Equal(tm.TriggerTutorialData.Text, Hint.GetComponent<SpriteText>().Text);
        // A touch right after the welcome hint appears leaves the game paused; after half a second
        // a second touch resumes it and hides the hint.
        Do("touch");
        Assert.True(game.IsPause());
        // Only the meter entry remains, so the next hint is meter, which shows without pausing;
        // both hints are logged under their own event keys.
        tm.TutorialDataList.Items.RemoveAll(d => d.Id != "meter");
        Do("wait 0.5");
        Do("touch");
        Assert.False(game.IsPause());
        Assert.Null(Hint);
        Wait(() => Hint != null, 30);
        Assert.False(game.IsPause());
        Assert.Null(tm.TriggerTutorialData);
        Assert.Contains(AFlurry.LoggedEvents, e => e.Key == "WH_tutorial_01_welcome");
        Assert.Contains(AFlurry.LoggedEvents, e => e.Key == "WH_tutorial_meter");
        // The meter hint goes away by itself within three seconds.
        Do("wait 3");
        Assert.Null(Hint);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void DistanceEntryFiresOnlyInsideItsWindow()
    {
        TutorialData d = new TutorialData { Id = "x", ReachMile = 1, Text = "x" };
        TutorialData later = new TutorialData { Id = "y", ReachMile = 1, Text = "y" };
        Check(d, later);
        CarState car = Game.Instance.Player.SelfCarState;
        foreach (float mile in new[] { 0.999f, 1.021f, 1f })
        {
            Assert.True(d.Enable);
            Vector3 p = car.transform.localPosition;
            // 1609.344 metres per mile, less BaseDistance, puts the car's distance at exactly the
            // given mile. The entry stays enabled after 0.999 and 1.021 and turns off only after
            // the frame at 1, while the second entry for the same mile stays enabled.
            car.transform.localPosition = new Vector3(p.x, p.y, mile * 1609.344f - car.BaseDistance);
            Engine.Frame();
        }
        Assert.False(d.Enable);
        Assert.True(later.Enable);
        Assert.Equal("x", Hint.GetComponent<SpriteText>().Text);
    }

    [Fact]
    public void MutantIsCountedOnceAndFiresWhenTheCountIsATriggersTime()
    {
        // Jumpers count only within 40 of the player. The first jumper at 10 makes the count 1,
        // not a trigger time, so no hint; the jumper at 50 and the blood mutant are not counted;
        // the next jumper makes 2 and triggers; a further one makes 3 and does not.
        TutorialManager tm = Check(new TutorialData { ConditionType = TutorialConditionType.MeetMutant, MeetMutantDistance = 40, TriggersTimes = new[] { 2 } });
        tm.MeetMutantJumperEventCount = 0;
        MutantManager.Instance.MutantInfos.Clear();
        Func<string, float, Mutant> add = (name, ahead) =>
        {
            GameObject go = new GameObject(name);
            go.transform.localPosition = Game.Instance.Player.transform.localPosition + Vector3.forward * ahead;
            Mutant m = go.AddComponent<Mutant>();
            m.Init(new MutantData { _name = name, _hp = 1 });
            MutantManager.Instance.MutantInfos.Add(new MutantInfo(go));
            // Three frames give the manager time to see each new mutant before it is checked.
            Engine.RunFrames(3);
            return m;
        };
        Assert.False(add("MutantJumper", 10).HasTriggerMeetTutorial);
        add("MutantJumper", 50);
        add("MutantBlood", 10);
        Assert.Equal(1, tm.MeetMutantJumperEventCount);
        Assert.True(add("MutantJumper", 10).HasTriggerMeetTutorial);
        Assert.False(add("MutantJumper", 10).HasTriggerMeetTutorial);
        Assert.Equal(3, tm.MeetMutantJumperEventCount);
    }

    [Fact]
    public void CornerIsCountedOnceWhileTheCarIsInsideIt()
    {
        TutorialManager tm = Check(new[] { TurnTypes.None, TurnTypes.Right, TurnTypes.TShape }
            .Select(t => new TutorialData { ConditionType = TutorialConditionType.MeetCorner, TurnType = t, TriggersTimes = new int[0] }).ToArray());
        Game.Instance.Resume();
        CarController car = Game.Instance.Player;
        Func<int> count = () => tm.MeetCornerLeftEventCount + tm.MeetCornerRightEventCount + tm.MeetCornerTShapeEventCount;
        for (int n = 1; n <= 3; n++)
        {
            Wait(() => count() == n, 30);
            int frames = 0;
            // While the car stays in the corner zone the total must stay at n, and frames > 10
            // makes sure the single count held over a long stay rather than a short one.
            for (; car.CorneringState == CarController.CarCorneringState.InLiveCornerZone; frames++)
            {
                Assert.Equal(n, count());
                Engine.Frame();
            }
            Assert.True(frames > 10);
        }
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void HelicopterComesChasesAttacksAndIsShotDown()
    {
        HelicopterAI h = Helicopter(S.Prepare);
        CarState car = Game.Instance.Player.SelfCarState;
        Assert.True(Game.Instance.CurLevel.IsHelicopterActive);
        List<S> seen = new List<S> { S.Prepare };
        bool bar = false;
        float hp = 0f, attackDamage = 0f;
        // seen records each state change once. HP is sampled on entering Attack and the loss read
        // on the return to Stay; bar notes whether exactly one HP bar existed during Stay.
        Wait(() =>
        {
            if (h.State == S.Attack && seen[seen.Count - 1] != S.Attack)
            {
                hp = car.HP;
            }
            if (h.State == S.Stay && seen[seen.Count - 1] == S.Attack)
            {
                attackDamage = hp - car.HP;
            }
            if (seen[seen.Count - 1] != h.State)
            {
                seen.Add(h.State);
            }
            bar |= h.State == S.Stay && HPBarManager.Instance.transform.childCount == 1;
            return h.State == S.Death;
        }, 60);
        Assert.Equal(new[] { S.Prepare, S.GotoTarget, S.Stay, S.Consideration, S.PrepareAttack, S.Attack, S.Stay }, seen.Take(7));
        Assert.True(bar);
        Assert.True(attackDamage >= 20f);
        Assert.Equal(0f, h.HP);
        Assert.Equal(1, StatisticsManager.Instance.AircraftDeathCounters[0]);
        Assert.False(Game.Instance.CurLevel.IsHelicopterActive);
        Transform rotor = h.transform.FindChild(h.Data._rotorName);
        float z = rotor.localRotation.eulerAngles.z;
        Engine.RunFrames(3);
        // Adding 360 and taking the remainder keeps the rotor's turn positive across wrap-around,
        // e.g. from 350 to 10 degrees gives 20, which must fall between 1 and 90 over three
        // frames.
        Assert.InRange((rotor.localRotation.eulerAngles.z - z + 360f) % 360f, 1f, 90f);
        // By Idle the wreck fragments exist, the helicopter is inactive and its HP bar is gone.
        Wait(() => h.State == S.Idle, 10);
        Assert.NotNull(Object.FindObjectOfType<FragmentDie>());
        Assert.False(h.gameObject.active);
        Assert.Equal(0, HPBarManager.Instance.transform.childCount);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void HitsSmokeOnceKillAtZeroAndLateMessagesDoNothing()
    {
        HelicopterAI h = Helicopter(S.Stay);
        Game.Instance.Pause(false);
        // AttackFinished while in Stay leaves the state as it is.
        h.AttackFinished();
        Assert.Equal(S.Stay, h.State);
        Transform smokeAt = h.transform.FindChild("DamagePos");
        // The damage leaves HP at 20% of max, e.g. 100 of 100 takes 80 and leaves 20; the
        // following hit of 1 adds no second smoke child under DamagePos.
        h.OnDamage(h.HP - 0.2f * h.Data._maxHP);
        h.OnDamage(1f);
        Assert.Equal(1, smokeAt.childCount);
        h.OnDamage(h.HP);
        Assert.Equal(S.Death, h.State);
        // Damage after death keeps HP at zero and the death counter at one.
        h.OnDamage(10f);
        Assert.Equal(0f, h.HP);
        Assert.Equal(1, StatisticsManager.Instance.AircraftDeathCounters[0]);
        Assert.False(Game.Instance.CurLevel.IsHelicopterActive);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void HelicopterKilledBeforeItChasesIsRecycled()
    {
        HelicopterAI h = Helicopter(S.Prepare);
        h.OnDamage(h.HP);
        Assert.Equal(S.Death, h.State);
        Wait(() => h.State == S.Idle, 10);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void HelicopterLeavesPastItsPatrolRange()
    {
        HelicopterAI h = Helicopter(S.Prepare);
        // A zero patrol range makes the helicopter leave; it ends in Idle, inactive, more than 50
        // to the side, with no HP bar left.
        h.Data._patrolRange = 0f;
        Wait(() => h.State == S.Leave, 30);
        Assert.False(Game.Instance.CurLevel.IsHelicopterActive);
        Wait(() => h.State == S.Idle, 10);
        Assert.False(h.gameObject.active);
        Assert.True(Mathf.Abs(h.transform.localPosition.x) > 50f);
        Assert.Equal(0, HPBarManager.Instance.transform.childCount);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void WreckFragmentsBounceThenSettleAndTheWreckGoes()
    {
        GameObject wreck = new GameObject("Wreck");
        FragmentDie f = wreck.AddComponent<FragmentDie>();
        Transform t = new GameObject("Fragment").transform;
        t.parent = wreck.transform;
        f._fragmentTRs = new[] { t };
        // Zero interval makes the single fragment start without delay.
        f._intervalTime = 0f;
        f.SwitchOn(Vector3.forward, 1f);
        int bounces = 0;
        bool falling = false;
        float y = 0f;
        Wait(() =>
        {
            // The wreck compares equal to null once it has been destroyed, which ends the wait.
            if (wreck == null)
            {
                return true;
            }
            float now = t.position.y;
            // A bounce is a rise that follows a fall; falling stays set across frames at equal
            // height, so a frame resting at the bottom does not lose it.
            bounces += now > y && falling ? 1 : 0;
            falling = now < y || (falling && now == y);
            y = now;
            return false;
        }, 60);
        // The fragment bounces five to seven times and settles within 0.01 of the ground.
        Assert.InRange(bounces, 5, 7);
        Assert.True(y < 0.01f);
    }
}
