/*
 * Builds a PizzaLevel scene on LevelKit's shop fixtures and plays it with drags. Toppings go onto
 * plate 0's raw pizza, the pizza goes to the oven and comes back from grill 0, then the sauce,
 * then the plate to a customer. Scene sets up two plates, grills and baking templates, eleven tray
 * items, and each popup's order slots, then runs a frame for Start. Random.InitState seeds the
 * random sequence in two tests so their runs repeat. The tests cover seven served pizzas reaching
 * the target, a refused and binned wrong pizza, sauce refused before baking, and a grill reused
 * after binning.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static LevelKit;

/// <summary>
/// The pizza shop, from the level button through topped, baked, sauced and served pizzas, coins
/// and the target to the next level.
/// </summary>
public class PizzaLevelTests
{
    static (PizzaLevel, Seats) Scene()
    {
        TestKit.Sound();
        var lvl = TestKit.Obj("Pizza").AddComponent<PizzaLevel>();
        var seats = Shop(lvl, "Pizza", lvl.PreSetGameFunctions, lvl.updateTarget);
        // Popup children 1-4 hold the order's slots per level.
        foreach (var popup in seats.popups) for (int k = 1; k < 5; k++) TestKit.Imgs("Slot", 6, TestKit.Obj("Slots" + k, popup));

        lvl.cookHit = At("Oven", 0, -4);
        lvl.Dustbin = At("Dustbin", 8, -4);
        lvl.Bar = TestKit.Imgs("CookBar", 2);
        lvl.Loader = TestKit.Imgs("Loader", 2, active: false);
        lvl.Plate = new GameObject[2];
        lvl.CookParent = new GameObject[2];
        lvl.PizzaSet = new GameObject[2];
        lvl.SauceTopping = new GameObject[2];
        var toppings = new GameObject[2][];
        for (int n = 0; n < 2; n++)
        {
            // A plate holds its shadow, the raw pizza the toppings go on, and the sauce.
            lvl.Plate[n] = At("Plate" + n, 4 * n - 2, 0);
            TestKit.Img("Shadow", lvl.Plate[n]);
            var raw = TestKit.Img(n + "-0-Pizza", lvl.Plate[n]);
            // Each raw pizza gets six topping images with reward particles; Topping1 gets plate
            // 0's and Topping2 gets plate 1's.
            toppings[n] = Enumerable.Range(0, 6).Select(i => Fx(TestKit.Img("Topping" + i, raw))).ToArray();
            lvl.SauceTopping[n] = Fx(TestKit.Img("Sauce-on-" + n, lvl.Plate[n], false));
            lvl.CookParent[n] = At("Grill" + n, 4 * n - 2, -4);
            // The baking pizza the oven makes a copy of: its raw overlay (child 1) fades as it bakes.
            lvl.PizzaSet[n] = At("BakingPizza" + n, 40, 40);
            lvl.PizzaSet[n].AddComponent<CanvasGroup>();
            TestKit.Imgs("Layer", 2, lvl.PizzaSet[n]);
        }
        (lvl.Topping1, lvl.Topping2) = (toppings[0], toppings[1]);
        // Eleven tray buttons 0 to 10, each named with its index before a dash, one step apart at
        // y = -8.
        lvl.ToppingsBtn = Enumerable.Range(0, 11).Select(i => At(i + "-Tray", i, -8)).ToArray();
        lvl.RunObj = new GameObject[11];
        lvl.DragDummySprite = new Sprite[11];
        lvl.ToppingSpr = TestKit.Sprs("Topping", 11);
        lvl.popToppingSpr = TestKit.Sprs("OrderIcon", 11);
        lvl.charSpr = TestKit.Sprs("Customer", 4);
        Engine.Frame();
        return (lvl, seats);
    }

    /// <summary>Tops the raw pizza on plate 0 with the items given (toppings, then the sauce, as an order
    /// lists them), bakes it, brings it back to the plate, sauces it and hands the plate to the seat.</summary>
    static void MakeAndServe(PizzaLevel lvl, int[] items, int seat)
    {
        var plate = lvl.Plate[0];
        // Every item but the last is a topping. The last, items[^1], is the sauce, added only
        // after the bake.
        foreach (int t in items.Take(items.Length - 1))
            Drag(lvl.beginItemsDrag, lvl.onDragItems, lvl.EndDragItems, lvl.ToppingsBtn[t], plate);
        // Child 1 is the raw pizza Scene placed on the plate. After the 5.1 s bake the baked copy
        // is grill 0's first child. After the sauce, the plate's child 2 is what is handed to the
        // seat.
        Drag(lvl.beginPizzaDrag, lvl.dragPizza, lvl.EndPizzaDrag, plate.transform.GetChild(1).gameObject, lvl.cookHit);
        Engine.Run(5.1f);
        Drag(lvl.beginPizzaDrag, lvl.dragPizza, lvl.EndPizzaDrag, lvl.CookParent[0].transform.GetChild(0).gameObject, plate);
        Engine.Frame();
        Drag(lvl.beginItemsDrag, lvl.onDragItems, lvl.EndDragItems, lvl.ToppingsBtn[items[^1]], plate);
        Drag(lvl.beginPizzaDrag, lvl.dragPizza, lvl.EndPizzaDrag, plate.transform.GetChild(2).gameObject, lvl.characters[seat]);
    }

    [Fact]
    public void ServedPizzasEarnTheTargetThenTheLevelCompletesAndOpensTheNext()
    {
        Engine.Reset();
        // A fixed seed makes the random sequence, and so the run, repeat.
        Random.InitState(6);
        var (lvl, seats) = Scene();
        Assert.Equal("100000", LevelSelectTests.Shown(lvl.targetMngr));

        lvl.targetMngr.startLevel(0);
        Assert.Equal("350", lvl.TargetTxt.text);
        // Seven pizzas at 50 coins each reach 350, the level-1 target shown on the top panel.
        for (int served = 1; served <= 7; served++)
        {
            int seat = seats.Next();
            MakeAndServe(lvl, seat == 0 ? lvl.Order1 : lvl.Order2, seat);
            Assert.False(seats.popups[seat].activeSelf);
            seats.Collect(seat);
            Assert.Equal(50 * served, PlayerPrefs.GetInt("CoinCount"));
            Assert.Equal(50 * served, lvl.target);
        }
        Assert.False(lvl.LevelComplete.activeSelf);

        // Reaching the target alone does not complete the level; after 65 s more of game time the
        // panel shows 350 coins and level 2 is open.
        Engine.Run(65f);
        Assert.True(lvl.LevelComplete.activeSelf);
        Assert.Equal("350", lvl.Coins_Txt2.text);
        Assert.Equal("110000", LevelSelectTests.Shown(lvl.targetMngr));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AWrongPizzaIsRefusedAndBinnedWhileSauceWaitsForTheBake()
    {
        Engine.Reset();
        Random.InitState(1);
        var (lvl, seats) = Scene();
        lvl.targetMngr.startLevel(0);
        int seat = seats.Next();
        var order = seat == 0 ? lvl.Order1 : lvl.Order2;

        Drag(lvl.beginItemsDrag, lvl.onDragItems, lvl.EndDragItems, lvl.ToppingsBtn[order[2]], lvl.Plate[0]);
        // Sauce dropped on an unbaked pizza is refused: pizzaDesign1 stays all -1.
        Assert.All(lvl.pizzaDesign1, id => Assert.Equal(-1, id));

        // The first topping is shifted by one modulo 4, so it differs from the order; for example,
        // order[0] = 3 becomes 0. Item 8 comes next, then the ordered sauce.
        MakeAndServe(lvl, new[] { (order[0] + 1) % 4, 8, order[2] }, seat);
        Assert.True(seats.popups[seat].activeSelf);
        Assert.False(seats.coins[seat].activeSelf);
        Assert.False(lvl.hand.activeSelf);
        // The hand hint appears only after a delay, not at the moment of refusal.
        Engine.Run(0.32f);
        Assert.True(lvl.hand.activeSelf);

        Drag(lvl.beginPizzaDrag, lvl.dragPizza, lvl.EndPizzaDrag, lvl.Plate[0].transform.GetChild(2).gameObject, lvl.Dustbin);
        Engine.Frame();
        Assert.All(lvl.pizzaDesign1, id => Assert.Equal(-1, id));
        // Binning leaves the plate with its three children, and the raw pizza shows again ready
        // for a new order.
        Assert.Equal(3, lvl.Plate[0].transform.childCount);
        Assert.True(lvl.Plate[0].transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal(0, lvl.target);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ABinnedGrilledPizzaFreesItsGrill()
    {
        Engine.Reset();
        var (lvl, _) = Scene();
        lvl.targetMngr.startLevel(0);
        var raw = lvl.Plate[0].transform.GetChild(1).gameObject;
        // The second bake lands on grill 0 again, which shows that binning the first baked pizza
        // freed that grill.
        for (int i = 0; i < 2; i++)
        {
            Drag(lvl.beginPizzaDrag, lvl.dragPizza, lvl.EndPizzaDrag, raw, lvl.cookHit);
            Engine.Run(5.1f);
            Assert.Equal(1, lvl.CookParent[0].transform.childCount); // each bakes on grill 0
            Drag(lvl.beginPizzaDrag, lvl.dragPizza, lvl.EndPizzaDrag, lvl.CookParent[0].transform.GetChild(0).gameObject, lvl.Dustbin);
            Engine.Frame();
            Assert.True(raw.activeSelf);
        }
        Assert.Empty(Engine.Exceptions);
    }
}
