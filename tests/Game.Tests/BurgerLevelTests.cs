using System;
using System.Linq;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Job 6: the burger shop, from the level button through customers, burgers, coins and the target to the
/// next level. Also the seats and drags that the pizza shop shares.
/// </summary>
public class BurgerLevelTests
{
    /// <summary>A point on the canvas plane, 100 in front of the camera, where dragged objects land.</summary>
    internal static Vector3 At(float x, float y) => new Vector3(x, y, 100);

    /// <summary>An object with an Image and a reward particle under it.</summary>
    internal static GameObject Fx(string name, GameObject parent = null, Vector3 pos = default, bool active = true)
    {
        var go = TestKit.Img(name, parent, true, pos);
        TestKit.Particle("Fx", go);
        go.SetActive(active);
        return go;
    }

    /// <summary>The two seats of a shop: customers walking from off-screen to the counter, their eyes,
    /// order popups (children 1-4 hold the slots per level), patience bars and the coins they leave.</summary>
    internal sealed class Seats
    {
        public GameObject[] customers = new GameObject[2], from = new GameObject[2], to = new GameObject[2],
            popups = new GameObject[2], bars = new GameObject[2], coins = new GameObject[2];
        public EyeBlinkControl[] eyes = new EyeBlinkControl[2];

        public Seats(Text coinTxt, UnityAction updateTarget)
        {
            for (int n = 0; n < 2; n++)
            {
                float x = n == 0 ? -6 : 6;
                customers[n] = Fx("Customer" + n, pos: At(x * 3, 6));
                from[n] = TestKit.Img("Door" + n, pos: At(x * 3, 6));
                to[n] = TestKit.Img("Counter" + n, pos: At(x, 6));
                eyes[n] = TestKit.Img("Eyes", customers[n]).AddComponent<EyeBlinkControl>();
                eyes[n].myPos = new GameObject[0];
                popups[n] = TestKit.Obj("Order" + n, active: false);
                for (int k = 0; k < 5; k++) TestKit.Imgs("Slot", 6, TestKit.Obj("Slots" + k, popups[n]));
                bars[n] = TestKit.Img("Patience" + n);
                coins[n] = TestKit.Img("TableCoin" + n, active: false, pos: At(x, 3));
                coins[n].AddComponent<CanvasGroup>();
                var coin = coins[n].AddComponent<CoinDragControl>();
                coin.endPos = coinTxt.gameObject;
                coin.coinTxt = coinTxt;
                coin.updateTarget = new UnityEvent();
                UnityEventTools.AddPersistentListener(coin.updateTarget, updateTarget);
            }
        }

        /// <summary>Runs frames until a customer shows an order; of two, the one with more patience left.</summary>
        public int Next()
        {
            for (int i = 0; i < 1000 && !popups[0].activeSelf && !popups[1].activeSelf; i++) Engine.Frame();
            if (popups[0].activeSelf && popups[1].activeSelf)
                return bars[0].transform.localScale.x >= bars[1].transform.localScale.x ? 0 : 1;
            return popups[0].activeSelf ? 0 : 1;
        }

        /// <summary>The player taps the coin the served customer left; it flies to the counter.</summary>
        public void Collect(int seat)
        {
            coins[seat].GetComponent<CoinDragControl>().AnimCoin();
            Engine.Run(0.7f);
        }
    }

    /// <summary>A drag: begin on obj, move the pointer onto target, release.</summary>
    internal static void Drag(GameObject obj, GameObject target, Action<GameObject> begin, Action on, Action end)
    {
        begin(obj);
        TestKit.PointAt(target);
        on();
        end();
    }

    static (BurgerLevel, Seats) Scene()
    {
        TestKit.Sound();
        var lvl = TestKit.Obj("Burger").AddComponent<BurgerLevel>();
        lvl.targetMngr = LevelSelectTests.Select("Burger", lvl.PreSetGameFunctions);
        lvl.LevelPop = lvl.targetMngr.gameObject;
        lvl.TopPanel = TestKit.Obj("TopPanel");
        lvl.LevelComplete = TestKit.Obj("LevelComplete", active: false);
        lvl.hand = TestKit.Img("Hand");
        lvl.coinTxt = TestKit.Label("Coins");
        TestKit.Particle("Fx", lvl.coinTxt.gameObject);
        lvl.TargetTxt = TestKit.Label("Target");
        lvl.LvlTxt = TestKit.Label("Level");
        lvl.Score_Txt2 = TestKit.Label("Score2");
        lvl.Level_Txt2 = TestKit.Label("Level2");
        lvl.Coins_Txt2 = TestKit.Label("Coins2");
        var seats = new Seats(lvl.coinTxt, lvl.updateTarget);
        (lvl.characters, lvl.CharStartPos, lvl.CharEndPos, lvl.charPopup, lvl.popBar, lvl.tableCoin, lvl.CharEye) =
            (seats.customers, seats.from, seats.to, seats.popups, seats.bars, seats.coins, seats.eyes);

        lvl.cookHit = TestKit.Img("Grill", pos: At(0, -4));
        lvl.Dustbin = TestKit.Img("Dustbin", pos: At(8, -4));
        lvl.Bar = TestKit.Imgs("CookBar", 2);
        lvl.Loader = TestKit.Imgs("Loader", 2, active: false);
        lvl.FreshMeat = TestKit.Imgs("RawPatty", 2, active: false);
        lvl.CookedMeat = TestKit.Imgs("CookedPatty", 2, active: false);
        foreach (var meat in lvl.CookedMeat) { meat.transform.position = lvl.cookHit.transform.position; meat.AddComponent<CanvasGroup>(); }
        lvl.BurgerHit = new GameObject[2];
        lvl.bunTop = new GameObject[2];
        lvl.SauceTopping = new GameObject[2];
        for (int n = 0; n < 2; n++)
        {
            lvl.BurgerHit[n] = TestKit.Img(n + "-1-Burger", pos: At(4 * n - 2, 0));
            lvl.bunTop[n] = TestKit.Img(n + "-0-Bun", pos: At(4 * n - 2, -2));
            lvl.SauceTopping[n] = Fx("Sauce" + n, lvl.BurgerHit[n], active: false);
        }
        lvl.Topping1 = Enumerable.Range(0, 6).Select(i => Fx("Layer" + i, lvl.BurgerHit[0])).ToArray();
        lvl.Topping2 = Enumerable.Range(0, 6).Select(i => Fx("Layer" + i, lvl.BurgerHit[1])).ToArray();
        lvl.ToppingsBtn = Enumerable.Range(0, 8).Select(i => TestKit.Img(i + "-Tray", pos: At(i, -8))).ToArray();
        lvl.RunObj = new GameObject[8];
        lvl.DragDummySprite = new Sprite[8];
        lvl.ToppingSpr = TestKit.Sprs("Topping", 8);
        lvl.popToppingSpr = TestKit.Sprs("OrderIcon", 8);
        lvl.charSpr = TestKit.Sprs("Customer", 4);
        lvl.freshMeatSpr = TestKit.Sprs("Raw", 2);
        lvl.CookedMeatSpr = TestKit.Sprs("Cooked", 2);
        lvl.bunSpr = TestKit.Spr("Bun");
        Engine.Frame();
        return (lvl, seats);
    }

    /// <summary>Builds a burger on slot 0 from the items given (topping ids, then patty, then sauce, as
    /// an order lists them), cooks the patty, puts the bun on, and hands it to the seat.</summary>
    static void MakeAndServe(BurgerLevel lvl, int[] items, int seat)
    {
        var burger = lvl.BurgerHit[0];
        Drag(lvl.ToppingsBtn[items[^2]], lvl.cookHit, lvl.beginItemsDrag, lvl.onDragItems, lvl.EndDragItems);
        Engine.Run(5.1f);
        Drag(lvl.CookedMeat[0], burger, lvl.beginMeatDrag, lvl.onDragItems, lvl.EndMeatDrag);
        foreach (int t in items.Take(items.Length - 2))
            Drag(lvl.ToppingsBtn[t], burger, lvl.beginItemsDrag, lvl.onDragItems, lvl.EndDragItems);
        Drag(lvl.bunTop[0], burger, lvl.beginMeatDrag, lvl.onDragItems, lvl.EndBunTopDrag);
        Drag(lvl.ToppingsBtn[items[^1]], burger, lvl.beginItemsDrag, lvl.onDragItems, lvl.EndDragItems);
        Drag(burger, lvl.characters[seat], lvl.beginPizzaDrag, lvl.dragPizza, lvl.EndPizzaDrag);
    }

    [Fact]
    public void ServedBurgersEarnTheTargetThenTheLevelCompletesAndOpensTheNext()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(6);
        var (lvl, seats) = Scene();
        Assert.Equal("100000", LevelSelectTests.Shown(lvl.targetMngr));

        lvl.targetMngr.startLevel(0);
        Assert.Equal("350", lvl.TargetTxt.text);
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

        Engine.Run(65f);
        Assert.True(lvl.LevelComplete.activeSelf);
        Assert.Equal("350", lvl.Coins_Txt2.text);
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

        Drag(lvl.ToppingsBtn[order[0]], lvl.BurgerHit[0], lvl.beginItemsDrag, lvl.onDragItems, lvl.EndDragItems);
        Assert.All(lvl.pizzaDesign1, id => Assert.Equal(-1, id));

        MakeAndServe(lvl, new[] { 3, order[1], order[2] }, seat);
        Assert.True(seats.popups[seat].activeSelf);
        Assert.False(seats.coins[seat].activeSelf);
        Assert.False(lvl.hand.activeSelf);
        Engine.Run(0.32f);
        Assert.True(lvl.hand.activeSelf);

        Drag(lvl.BurgerHit[0], lvl.Dustbin, lvl.beginPizzaDrag, lvl.dragPizza, lvl.EndPizzaDrag);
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

        Engine.Run(60.1f);
        Assert.False(seats.popups[seat].activeSelf);
        Assert.False(seats.coins[seat].activeSelf);
        Engine.Run(4.5f);
        Assert.True(seats.popups[seat].activeSelf);
        Assert.Equal(0, lvl.target);
        Assert.Equal(0, PlayerPrefs.GetInt("CoinCount"));
        Assert.Empty(Engine.Exceptions);
    }
}
