/*
 * Drives the game through scripts of presses, waits and clicks, or calls components directly. The
 * tests check that a tile counts for one realm, that goals need power within bounds and full food,
 * and that bars clamp. They also check that tweens chain across frames and that events need Init.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void ATileBelongsToOneRealmAndTotalsFollowIt()
    {
        // Claiming (1,1) and (2,1) gives Citrouille power 2, food 1 and people 3.
        Game.Start("press Start", "wait 2", "click 1 1", "click 2 1");
        Assert.Equal((2, 1, 3), (Game.Realm("Citrouille").power, Game.Realm("Citrouille").food, Game.Realm("Citrouille").people));

        Game.Run("click 2 2", "click 2 1");
        // Clicking (2,2) and then (2,1) moves (2,1) to Navet: Navet gains exactly what Citrouille
        // loses.
        Assert.Equal(new[] { 1001 }, Game.Realm("Citrouille").tiles);
        Assert.Equal((1, 0, 1), (Game.Realm("Citrouille").power, Game.Realm("Citrouille").food, Game.Realm("Citrouille").people));
        Assert.Equal((2, 1, 3), (Game.Realm("Navet").power, Game.Realm("Navet").food, Game.Realm("Navet").people));

        // Right-clicking the tile takes it back from Navet, whose totals fall by the same amounts.
        Game.Run("rclick 2 1");
        Assert.Equal((1, 0, 1), (Game.Realm("Navet").power, Game.Realm("Navet").food, Game.Realm("Navet").people));
    }

    [Fact]
    public void GoalsNeedPowerWithinItsBoundsAndEveryResource()
    {
        Game.Start();
        // A met goal shows as nextLevel becoming active.
        bool Met(int power, int food)
        {
            RealmData realm = new RealmData { power = power, minPower = 3, maxPower = 5, food = food, maxFood = 4 };
            UIManager.MyInstance.CheckValidedGoal(new List<RealmData> { realm });
            return Player.nextLevel.activeSelf;
        }

        // The power bounds are inclusive, so 3 and 5 pass. Power 6 exceeds maxPower, and food 3 is
        // below maxFood 4.
        Assert.True(Met(3, 4));
        Assert.True(Met(5, 4));
        Assert.False(Met(6, 4));
        Assert.False(Met(4, 3));
    }

    [Fact]
    public void BarsShowValuesUpToTheirMaximumAndClamp()
    {
        Game.Start("press Start", "wait 2", "click 1 1", "click 1 0", "click 0 1", "click 0 0", "click 0 2");
        Assert.Equal(5, Game.Realm("Citrouille").power);
        Assert.Equal(5, Game.Bar(Player.progressionList, "Citrouille").value);

        ResourceUI food = Player.realmsList.Find("Citrouille").Find("Food").GetComponent<ResourceUI>();
        // SetValue clamps into [0, max], so 14 becomes 4 and -3 becomes 0.
        food.SetValue(14);
        Assert.Equal(4, food.MyCurrentValue);
        food.SetValue(-3);
        Assert.Equal(0, food.MyCurrentValue);
        RealmProgression power = Player.progressionList.Find("Citrouille").GetComponent<RealmProgression>();
        power.SetValue(25);
        Assert.Equal(5, power.MyCurrentValue);
        power.SetValue(-3);
        Assert.Equal(0, power.MyCurrentValue);
    }

    [Fact]
    public void ATweenFinishesOnceAndOneAddedByItsCallbackStartsNextFrame()
    {
        Game.Start();
        TweenManager tweens = GameManager.instance.tween;
        List<float> finished = new List<float>();
        float finishedAt = 0, nextStartedAt = 0;
        // The end callback adds a second tween from inside the first one's completion.
        tweens.AddTween(AnimationCurve.Linear(0, 0, 1, 1), 0.1f, null, value =>
        {
            finished.Add(value);
            finishedAt = Time.time;
            // The conditional records only the first update time.
            tweens.AddTween(AnimationCurve.Linear(0, 0, 1, 1), 1, next => nextStartedAt = nextStartedAt > 0 ? nextStartedAt : Time.time, null);
        });

        Engine.Run(0.5f);

        Assert.Equal(new[] { 1f }, finished);
        // The added tween first updates one frame after the finish, not in the same frame.
        Assert.Equal(finishedAt + Engine.FrameTime, nextStartedAt, 4);
    }

    [Fact]
    public void EventsDoNothingBeforeInitAndSkipStoppedListeners()
    {
        EventManager events = new GameObject().AddComponent<EventManager>();
        List<string> heard = new List<string>();
        UnityAction<string> listener = heard.Add;

        // Before Init this registration is dropped; otherwise "heard" would arrive twice.
        events.StartListening("event", listener);
        events.TriggerEvent("event", "before init");
        events.Init();
        events.StartListening("event", listener);
        events.TriggerEvent("event", "heard");
        events.StopListening("event", listener);
        // After StopListening, "stopped" is never delivered.
        events.TriggerEvent("event", "stopped");

        Assert.Equal(new[] { "heard" }, heard);
    }
}
