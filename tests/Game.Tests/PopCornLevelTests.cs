using UnityEngine;
using Xunit;
using static LevelKit;

/// <summary>
/// The popcorn level started from level select, customers served popcorn and fries, their
/// coins toward the target, the level-complete panel and the next level; items not ready or not
/// ordered, and a customer who waits too long.
/// </summary>
public class PopCornLevelTests
{
    /// <summary>The level's scene (level 1 orders popcorn and fries), the level select that starts it, and the sound objects; Start has run.</summary>
    static PopCornLevel Build(out TargetManager tm)
    {
        TestKit.Sound();
        var lv = TestKit.Obj("PopCornLevel").AddComponent<PopCornLevel>();
        // Popup child 1 holds the order's icons.
        foreach (var popup in Shop(lv, "PopCorn", lv.PreSetGameFunctions, lv.updateTarget).popups)
        {
            var toppings = TestKit.Obj("toppings", popup, false);
            TestKit.Imgs("topping", 2, toppings);
            TestKit.Obj("T", toppings, false);
            TestKit.Obj("T", toppings, false);
        }
        tm = lv.targetMngr;
        lv.Loader = At("Loader", 0, 8);
        lv.Bar = At("Bar", 0, 0, lv.Loader);

        lv.Machine = At("Machine", -8, 0);
        lv.spoon = At("spoon", -8, -4);
        lv.popcorn = At("0-popcorn", -4, -4);
        lv.plate = At("plate", 0, -4);
        At("0-fries", 4, -8);
        lv.fryer = At("1-fryer", 4, -4);
        lv.fryer.AddComponent<CanvasGroup>();
        lv.fryerCook = At("fryerCook", 0, 0, lv.fryer);
        lv.fryerCook.SetActive(false);
        lv.fry = At("1-fry", 8, -4);
        TestKit.Particle("reward", lv.popcorn);
        TestKit.Particle("reward", lv.fry);

        lv.popToppingSpr = TestKit.Sprs("topping", 6);
        lv.fryerSpr = TestKit.Sprs("fryer", 2);
        lv.popSpr = TestKit.Sprs("popcorn", 2);
        lv.frySpr = TestKit.Sprs("fry", 2);
        lv.spoonSpr = TestKit.Sprs("spoon", 2);
        lv.charSpr = TestKit.Sprs("char", 4);

        Engine.Frame();
        return lv;
    }

    /// <summary>The spoon scoops popcorn from the machine into the tub.</summary>
    static void Scoop(PopCornLevel lv)
    {
        lv.beginDragTool(lv.spoon);
        TestKit.PointAt(lv.Machine);
        lv.onDragTool();
        TestKit.PointAt(lv.popcorn);
        lv.onDragTool();
        lv.EndDragTool();
    }

    static void ServePopcorn(PopCornLevel lv, int seat)
    {
        Scoop(lv);
        Drag(lv.beginDragItems, lv.onDragItems, lv.EndDragItems, lv.popcorn, lv.characters[seat]);
    }

    /// <summary>Raw fries into the fryer, a 5 s cook, the basket onto the fry box, the fries to the customer.</summary>
    static void ServeFries(PopCornLevel lv, int seat)
    {
        Drag(lv.beginDragItems, lv.onDragFryItems, lv.EndDragFryItems, GameObject.Find("0-fries"), lv.fryer);
        Engine.Run(5.1f);
        Drag(lv.beginDragItems, lv.onDragFryItems, lv.EndDragFryItems, lv.fryer, lv.fry);
        Drag(lv.beginDragItems, lv.onDragItems, lv.EndDragItems, lv.fry, lv.characters[seat]);
    }

    [Fact]
    public void ServedOrdersEarnCoinsUntilTheLevelIsCompleteAndTheNextOpens()
    {
        Engine.Reset();
        var lv = Build(out var tm);
        tm.startLevel(0);
        Assert.Equal("350", lv.TargetTxt.text);

        for (int k; (k = NextCustomer(lv.charPopup, lv.LevelComplete)) >= 0;)
        {
            ServePopcorn(lv, k);
            ServeFries(lv, k);
            lv.tableCoin[k].GetComponent<CoinDragControl>().AnimCoin();
            Engine.Run(0.7f);
        }
        Engine.Run(0.4f);

        Assert.True(lv.target >= 350);
        Completed(lv, "PopCorn");
    }

    [Fact]
    public void ItemsNotReadyOrNotOrderedAreNotServed()
    {
        Engine.Reset();
        var lv = Build(out var tm);
        tm.startLevel(0);
        int k = NextCustomer(lv.charPopup, lv.LevelComplete);
        var order = k == 0 ? lv.Order1 : lv.Order2;
        var ticks = k == 0 ? lv.Tick1 : lv.Tick2;

        // An empty tub does not leave its place, and the fryer gives no fries before a cook.
        Drag(lv.beginDragItems, lv.onDragItems, lv.EndDragItems, lv.popcorn, lv.characters[k]);
        Drag(lv.beginDragItems, lv.onDragFryItems, lv.EndDragFryItems, lv.fryer, lv.fry);
        Assert.False(lv.isFry);
        Assert.Equal(new[] { 0, 1 }, order);

        // A second popcorn is not on the order: it stays in the tub and the customer keeps waiting.
        ServePopcorn(lv, k);
        ServePopcorn(lv, k);
        Assert.Equal(new[] { 99, 1 }, order);
        Assert.True(lv.isPop);
        Assert.True(ticks[0].activeSelf);
        Assert.False(ticks[1].activeSelf);
        Assert.True(lv.charPopup[k].activeSelf);
        Assert.False(lv.tableCoin[k].activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CustomerWhoseTimerRunsOutLeavesWithoutCoinsAndTheNextComes()
    {
        Engine.Reset();
        var lv = Build(out var tm);
        tm.startLevel(0);
        int k = NextCustomer(lv.charPopup, lv.LevelComplete);
        ServePopcorn(lv, k);

        Engine.Run(60.1f);
        Assert.False(lv.charPopup[k].activeSelf);
        Assert.False(lv.tableCoin[k].activeSelf);

        // The next customer starts clean: the popcorn handed to the one who left is not ticked.
        Engine.Run(4.2f);
        Assert.True(lv.charPopup[k].activeSelf);
        Assert.Equal(new[] { 0, 1 }, k == 0 ? lv.Order1 : lv.Order2);
        Assert.All(k == 0 ? lv.Tick1 : lv.Tick2, t => Assert.False(t.activeSelf));
        Assert.Equal(0, lv.target);
        Assert.Empty(Engine.Exceptions);
    }
}
