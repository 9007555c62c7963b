/*
 * Builds a JuiceLevel scene by hand on LevelKit's shop fixtures (level select, panels, two seats),
 * then plays it with drags and timed Engine.Run steps. Build fills the level's scene fields and
 * runs one frame so Start sees them. Each test then calls startLevel(0) before any customer
 * appears. MakeJuice is the fixed recipe: a fruit and items 6 to 10 into the jar, a timed mix, a
 * pour into a glass, then item 11 onto the glass. The tests cover coins up to completion, a
 * refused wrong juice, a customer timing out, and a glass judged by its own pour.
 */
using UnityEngine;
using Xunit;
using static LevelKit;

/// <summary>
/// The juice level started from level select, customers served with juices made in the jar,
/// their coins toward the target, the level-complete panel and the next level; a wrong juice and a
/// customer who waits too long.
/// </summary>
public class JuiceLevelTests
{
    /// <summary>
    /// Lays n objects left to right from x = -10 in steps of 2 at height y; for n = 3 they sit at
    /// -10, -8 and -6. With active false the whole row starts hidden.
    /// </summary>
    static GameObject[] Row(string name, int n, float y, GameObject parent = null, bool active = true)
    {
        var row = new GameObject[n];
        for (int i = 0; i < n; i++)
        {
            row[i] = At(name, -10 + 2 * i, y, parent);
            row[i].SetActive(active);
        }
        return row;
    }

    /// <summary>The level's scene, the level select that starts it, and the sound objects; Start has run.</summary>
    static JuiceLevel Build(out TargetManager tm)
    {
        TestKit.Sound();
        var lv = TestKit.Obj("JuiceLevel").AddComponent<JuiceLevel>();
        // Popup child 1 holds the order's icons.
        foreach (var popup in Shop(lv, "Juice", lv.PreSetGameFunctions, lv.updateTarget).popups)
            TestKit.Imgs("topping", 2, TestKit.Obj("toppings", popup, false));
        // tm is the level select Shop created for this level; it is handed back so a test can
        // start level 0.
        tm = lv.targetMngr;
        lv.Dustbin = At("Dustbin", 8, -8);
        lv.mixer = At("mixer", 0, 3);
        lv.outerParent = TestKit.Obj("outer");

        var table = TestKit.Obj("table");
        lv.jar = At("0-jar", 0, 0, table);
        lv.jarHit = At("jarHit", 0, 0, lv.jar);
        lv.fruitOnJar = At("fruitOnJar", 0, 0, lv.jar);
        lv.IceOnJar = At("IceOnJar", 0, 0, lv.jar);
        lv.juiceOnJar = At("juiceOnJar", 0, 0, lv.jar);
        lv.list = At("list", 0, 10);
        lv.arrow = At("arrow", 0, 3);
        lv.JarPlace = At("JarPlace");
        lv.mixerBtn = At("mixerBtn", 0, 3);
        lv.mixerBtn.AddComponent<CanvasGroup>();
        lv.runIce = At("runIce", 0, 0, table);
        lv.runStraw = At("runStraw", 0, 0, table);
        // ItemsOnJar and AnimObjs have 11 entries, one per item id 0 to 10 that goes into the jar.
        // dragItems has 12, and the last one is what MakeJuice drops on the glass.
        lv.ItemsOnJar = Row("onJar", 11, 0, lv.jar, false);
        lv.AnimObjs = Row("anim", 11, 0, table, false);
        lv.dragItems = Row("item", 12, -10, TestKit.Obj("shelf"));
        for (int i = 0; i < 12; i++) lv.dragItems[i].name = i + "-item";
        lv.listTick = Row("tick", 4, 10, lv.list, false);
        lv.AnimTime = new float[11];
        // Each jar animation takes 0.5 s, which MakeJuice covers by running 0.6 s after every
        // drag.
        for (int i = 0; i < 11; i++) lv.AnimTime[i] = 0.5f;

        var glasses = TestKit.Obj("glasses");
        lv.Glass = Row("glass", 3, -5, glasses);
        for (int i = 0; i < 3; i++) lv.Glass[i].name = i + "-glass";
        lv.GlassHit = Row("glassHit", 3, -5);
        lv.glassJuice = Row("glassJuice", 3, -5, null, false);
        lv.glassStraw = Row("glassStraw", 3, -5, null, false);
        lv.jarAnim = Row("jarAnim", 3, 0, null, false);
        lv.jarAnimJuice = Row("jarAnimJuice", 3, 0, table);
        lv.jarAnimPart = new ParticleSystem[3];
        for (int i = 0; i < 3; i++)
        {
            lv.glassJuice[i].AddComponent<Animator>();
            lv.jarAnimPart[i] = TestKit.Particle("pour" + i, lv.jarAnim[i]);
        }
        lv.ItemsOnJar[6].AddComponent<Animator>();
        lv.ItemsOnJar[8].AddComponent<Animator>();
        lv.JuiceColors = new Color[6];

        lv.popToppingSpr = TestKit.Sprs("fruitPop", 6);
        lv.glassPopSpr = TestKit.Sprs("glassPop", 3);
        lv.fruitonJarSpr = TestKit.Sprs("fruitOnJar", 6);
        lv.JuiceJarSpr = TestKit.Sprs("juiceJar", 6);
        lv.glassJuiceSpr = TestKit.Sprs("glassJuice", 18);
        lv.charSpr = TestKit.Sprs("char", 4);

        // One frame runs Start on the new components before the test touches them.
        Engine.Frame();
        return lv;
    }

    /// <summary>Fruit, water, sugar, milk, ice and lid into the jar, a mix, a pour into the glass and a straw.</summary>
    static void MakeJuice(JuiceLevel lv, int fruit, int glass)
    {
        // The fruit comes first and the lid (10) last. The second test shows that a lid dropped
        // before the other five ingredients does not go on.
        foreach (int id in new[] { fruit, 6, 7, 8, 9, 10 })
        {
            Drag(lv.beginDragItems, lv.onDragItems, lv.EndDragItems, lv.dragItems[id], lv.jar);
            Engine.Run(0.6f);
        }
        // The first call starts the mixer and the second, 5.1 s later, stops it. The 2.1 s after
        // the pour lets the pour finish before the last drop.
        lv.onOffControl();
        Engine.Run(5.1f);
        lv.onOffControl();
        Drag(lv.beginDragJar, lv.onDragJar, lv.EndDragJar, lv.jar, lv.GlassHit[glass]);
        Engine.Run(2.1f);
        // Item 11 is moved with the jar's drag handlers and dropped on the glass itself, not on
        // its GlassHit area.
        Drag(lv.beginDragJar, lv.onDragJar, lv.EndDragJar, lv.dragItems[11], lv.Glass[glass]);
    }

    [Fact]
    public void ServedJuicesEarnCoinsUntilTheLevelIsCompleteAndTheNextOpens()
    {
        Engine.Reset();
        var lv = Build(out var tm);
        tm.startLevel(0);
        Assert.Equal("350", lv.TargetTxt.text);

        // NextCustomer returns -1 once LevelComplete is active or 20 s pass with no order showing.
        // Each pass makes the fruit order[0] in glass order[1], serves the waiting seat k and
        // collects the coin that seat left.
        for (int k; (k = NextCustomer(lv.charPopup, lv.LevelComplete)) >= 0;)
        {
            var order = k == 0 ? lv.Order1 : lv.Order2;
            MakeJuice(lv, order[0], order[1]);
            Drag(lv.beginDragGlass, lv.onDragGlass, lv.EndDragGlass, lv.Glass[order[1]], lv.characters[k]);
            lv.tableCoin[k].GetComponent<CoinDragControl>().AnimCoin();
            Engine.Run(0.7f);
        }
        // The extra 0.4 s lets the level select show level 2 open, which Completed checks.
        Engine.Run(0.4f);

        Assert.True(lv.target >= 350);
        Completed(lv, "Juice");
    }

    [Fact]
    public void WrongJuiceIsRefusedAndTheDustbinEmptiesTheGlass()
    {
        Engine.Reset();
        var lv = Build(out var tm);
        tm.startLevel(0);
        int k = NextCustomer(lv.charPopup, lv.LevelComplete);
        var order = k == 0 ? lv.Order1 : lv.Order2;
        // Adding one modulo the count always picks a different fruit and glass; for example, order
        // {5, 2} becomes fruit 0 and glass 0.
        int fruit = (order[0] + 1) % 6, glass = (order[1] + 1) % 3;

        // The lid goes on only after the other five ingredients.
        Drag(lv.beginDragItems, lv.onDragItems, lv.EndDragItems, lv.dragItems[10], lv.jar);
        Assert.False(lv.ItemsOnJar[10].activeSelf);

        MakeJuice(lv, fruit, glass);
        Assert.True(lv.glassStraw[glass].activeSelf);
        Drag(lv.beginDragGlass, lv.onDragGlass, lv.EndDragGlass, lv.Glass[glass], lv.characters[k]);
        Engine.Run(0.4f);
        Assert.True(lv.charPopup[k].activeSelf);
        Assert.False(lv.tableCoin[k].activeSelf);
        Assert.True(lv.hand.activeSelf); // points from the glass to the dustbin

        Drag(lv.beginDragGlass, lv.onDragGlass, lv.EndDragGlass, lv.Glass[glass], lv.Dustbin);
        Assert.False(lv.glassJuice[glass].activeSelf);
        Assert.False(lv.glassStraw[glass].activeSelf);
        // A refused juice earns nothing, so target stays 0.
        Assert.Equal(0, lv.target);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CustomerWhoseTimerRunsOutLeavesWithoutCoinsAndTheNextComes()
    {
        Engine.Reset();
        var lv = Build(out var tm);
        tm.startLevel(0);
        int k = NextCustomer(lv.charPopup, lv.LevelComplete);

        // Past 60 s the customer leaves with no coin; 4.2 s later the same seat shows a new order.
        Engine.Run(60.1f);
        Assert.False(lv.charPopup[k].activeSelf);
        Assert.False(lv.tableCoin[k].activeSelf);

        Engine.Run(4.2f);
        Assert.True(lv.charPopup[k].activeSelf);
        Assert.Equal(0, lv.target);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AGlassIsJudgedByTheFruitPouredIntoItNotTheJarsLastMix()
    {
        Engine.Reset();
        var lv = Build(out var tm);
        tm.startLevel(0);
        int k = NextCustomer(lv.charPopup, lv.LevelComplete);
        var order = k == 0 ? lv.Order1 : lv.Order2;
        MakeJuice(lv, order[0], order[1]);
        // The second mix uses another fruit and another glass, so the jar's last juice is wrong.
        // Glass order[1] still holds the ordered juice, and serving it makes the coin appear.
        MakeJuice(lv, (order[0] + 1) % 6, (order[1] + 1) % 3);
        Drag(lv.beginDragGlass, lv.onDragGlass, lv.EndDragGlass, lv.Glass[order[1]], lv.characters[k]);
        Assert.True(lv.tableCoin[k].activeSelf);
    }
}
