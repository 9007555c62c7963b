using System.Linq;
using UnityEngine;
using Xunit;
using static LevelKit;

/// <summary>
/// The burger shop, from the level button through customers, burgers, coins and the target to the
/// next level.
/// </summary>
public class BurgerLevelTests
{
    /// <summary>
    /// Builds a level with two burger slots, eight topping trays, a grill and a bin. Each drop
    /// target has its own place: the burgers at x = 4n - 2 (-2 and 2), their buns 2 lower, and the
    /// trays along y = -8 at x 0 to 7.
    /// </summary>
    static (BurgerLevel, Seats) Scene()
    {
        TestKit.Sound();
        var lvl = TestKit.Obj("Burger").AddComponent<BurgerLevel>();
        var seats = Shop(lvl, "Burger", lvl.PreSetGameFunctions, lvl.updateTarget);
        // Popup children 1-4 hold the order's slots per level.
        foreach (var popup in seats.popups) for (int k = 1; k < 5; k++) TestKit.Imgs("Slot", 6, TestKit.Obj("Slots" + k, popup));

        lvl.cookHit = At("Grill", 0, -4);
        lvl.Dustbin = At("Dustbin", 8, -4);
        lvl.Bar = TestKit.Imgs("CookBar", 2);
        lvl.Loader = TestKit.Imgs("Loader", 2, active: false);
        lvl.FreshMeat = TestKit.Imgs("RawPatty", 2, active: false);
        lvl.CookedMeat = TestKit.Imgs("CookedPatty", 2, active: false);
        // Cooked patties start where the grill is, so a cooked patty is dragged from the grill to
        // the burger.
        foreach (var meat in lvl.CookedMeat) { meat.transform.position = lvl.cookHit.transform.position; meat.AddComponent<CanvasGroup>(); }
        lvl.BurgerHit = new GameObject[2];
        lvl.bunTop = new GameObject[2];
        lvl.SauceTopping = new GameObject[2];
        for (int n = 0; n < 2; n++)
        {
            lvl.BurgerHit[n] = At(n + "-1-Burger", 4 * n - 2, 0);
            lvl.bunTop[n] = At(n + "-0-Bun", 4 * n - 2, -2);
            // Each burger's sauce image is a hidden child of that burger.
            lvl.SauceTopping[n] = Fx(TestKit.Img("Sauce" + n, lvl.BurgerHit[n], false));
        }
        lvl.Topping1 = Enumerable.Range(0, 6).Select(i => Fx(TestKit.Img("Layer" + i, lvl.BurgerHit[0]))).ToArray();
        lvl.Topping2 = Enumerable.Range(0, 6).Select(i => Fx(TestKit.Img("Layer" + i, lvl.BurgerHit[1]))).ToArray();
        lvl.ToppingsBtn = Enumerable.Range(0, 8).Select(i => At(i + "-Tray", i, -8)).ToArray();
        // One empty slot per tray; the level fills them as needed.
        lvl.RunObj = new GameObject[8];
        lvl.DragDummySprite = new Sprite[8];
        lvl.ToppingSpr = TestKit.Sprs("Topping", 8);
        lvl.popToppingSpr = TestKit.Sprs("OrderIcon", 8);
        lvl.charSpr = TestKit.Sprs("Customer", 4);
        lvl.freshMeatSpr = TestKit.Sprs("Raw", 2);
        lvl.CookedMeatSpr = TestKit.Sprs("Cooked", 2);
        lvl.bunSpr = TestKit.Spr("Bun");
        // One frame runs before returning, so the scene's first-frame setup is done before a test
        // starts a level.
        Engine.Frame();
        return (lvl, seats);
    }

    /// <summary>Builds a burger on slot 0 from the items given (topping ids, then patty, then sauce, as
    /// an order lists them), cooks the patty, puts the bun on, and hands it to the seat.</summary>
    static void MakeAndServe(BurgerLevel lvl, int[] items, int seat)
    {
        // The patty is the second-to-last item and the sauce is the last. For example, {2, 5, 0,
        // 1} gives toppings 2 and 5, patty 0 and sauce 1.
        var burger = lvl.BurgerHit[0];
        Drag(lvl.beginItemsDrag, lvl.onDragItems, lvl.EndDragItems, lvl.ToppingsBtn[items[^2]], lvl.cookHit);
        // A wait just past five seconds of engine time lets the patty finish cooking before it is
        // moved.
        Engine.Run(5.1f);
        // The patty goes on first, because toppings dropped on a burger with no patty are refused.
        Drag(lvl.beginMeatDrag, lvl.onDragItems, lvl.EndMeatDrag, lvl.CookedMeat[0], burger);
        foreach (int t in items.Take(items.Length - 2))
            Drag(lvl.beginItemsDrag, lvl.onDragItems, lvl.EndDragItems, lvl.ToppingsBtn[t], burger);
        // The bun goes on before the sauce, so the sauce is the final drop before the burger is
        // served.
        Drag(lvl.beginMeatDrag, lvl.onDragItems, lvl.EndBunTopDrag, lvl.bunTop[0], burger);
        Drag(lvl.beginItemsDrag, lvl.onDragItems, lvl.EndDragItems, lvl.ToppingsBtn[items[^1]], burger);
        Drag(lvl.beginPizzaDrag, lvl.dragPizza, lvl.EndPizzaDrag, burger, lvl.characters[seat]);
    }

    [Fact]
    public void ServedBurgersEarnTheTargetThenTheLevelCompletesAndOpensTheNext()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(6);
        var (lvl, seats) = Scene();
        // Before any play, only the first level button is open.
        Assert.Equal("100000", LevelSelectTests.Shown(lvl.targetMngr));

        lvl.targetMngr.startLevel(0);
        // The level 1 target is 350, so seven burgers at 50 coins each reach it exactly.
        Assert.Equal("350", lvl.TargetTxt.text);
        for (int served = 1; served <= 7; served++)
        {
            int seat = seats.Next();
            MakeAndServe(lvl, seat == 0 ? lvl.Order1 : lvl.Order2, seat);
            Assert.False(seats.popups[seat].activeSelf);
            seats.Collect(seat);
            // Coins and the target rise 50 for each burger paid; after the third burger, both are
            // 150.
            Assert.Equal(50 * served, PlayerPrefs.GetInt("CoinCount"));
            Assert.Equal(50 * served, lvl.target);
        }
        // Reaching the target does not end the level at once.
        Assert.False(lvl.LevelComplete.activeSelf);

        Engine.Run(65f);
        Assert.True(lvl.LevelComplete.activeSelf);
        Assert.Equal("350", lvl.Coins_Txt2.text);
        // Completing the level opens the second level button.
        Assert.Equal("110000", LevelSelectTests.Shown(lvl.targetMngr));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AWrongBurgerIsRefusedAndGoesToTheBinWhileToppingsWaitForThePatty()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(1);
        var (lvl, seats) = Scene();
        lvl.targetMngr.startLevel(0);
        int seat = seats.Next();
        var order = seat == 0 ? lvl.Order1 : lvl.Order2;

        // A topping dropped before the patty is refused, so every design slot stays -1.
        Drag(lvl.beginItemsDrag, lvl.onDragItems, lvl.EndDragItems, lvl.ToppingsBtn[order[0]], lvl.BurgerHit[0]);
        Assert.All(lvl.pizzaDesign1, id => Assert.Equal(-1, id));

        // Here the order is topping, patty, sauce, and topping 3 takes the place of the ordered
        // topping.
        MakeAndServe(lvl, new[] { 3, order[1], order[2] }, seat);
        Assert.True(seats.popups[seat].activeSelf);
        Assert.False(seats.coins[seat].activeSelf);
        Assert.False(lvl.hand.activeSelf);
        Engine.Run(0.32f);
        // The refused burger leaves the customer waiting unpaid, and the hand appears only after
        // about 0.32 s.
        Assert.True(lvl.hand.activeSelf);

        // Binning the burger clears its design and brings its bun top back, with no coins paid.
        Drag(lvl.beginPizzaDrag, lvl.dragPizza, lvl.EndPizzaDrag, lvl.BurgerHit[0], lvl.Dustbin);
        Assert.All(lvl.pizzaDesign1, id => Assert.Equal(-1, id));
        Assert.True(lvl.bunTop[0].activeSelf);
        Assert.Equal(0, lvl.target);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ACustomerWhosePatienceRunsOutLeavesUnpaidAndANewOneComes()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(2);
        var (lvl, seats) = Scene();
        lvl.targetMngr.startLevel(0);
        int seat = seats.Next();

        // After 60.1 s without service, the customer leaves and neither the popup nor the coin
        // shows.
        Engine.Run(60.1f);
        Assert.False(seats.popups[seat].activeSelf);
        Assert.False(seats.coins[seat].activeSelf);
        // 4.5 s later, a new customer orders at the same seat. The unserved customer paid nothing.
        Engine.Run(4.5f);
        Assert.True(seats.popups[seat].activeSelf);
        Assert.Equal(0, lvl.target);
        Assert.Equal(0, PlayerPrefs.GetInt("CoinCount"));
        Assert.Empty(Engine.Exceptions);
    }
}
