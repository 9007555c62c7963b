using System;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The scene parts the shop levels' tests share: places on the canvas, reward particles, the player's drags,
/// and what every shop scene holds around its table (level select, panels, labels, hand and the two seats).
/// </summary>
internal static class LevelKit
{
    /// <summary>A point on the canvas plane, 100 in front of the camera, where dragged objects land.</summary>
    internal static Vector3 At(float x, float y) => new Vector3(x, y, 100);

    /// <summary>An object with an Image at that point on the canvas plane.</summary>
    internal static GameObject At(string name, float x = 0, float y = 0, GameObject parent = null) => TestKit.Img(name, parent, pos: At(x, y));

    /// <summary>An object the player can drag (it has the CanvasGroup that EnableDrag switches).</summary>
    internal static GameObject Item(string name, GameObject parent, Vector3 pos, bool active = true)
    {
        var go = TestKit.Img(name, parent, active, pos);
        go.AddComponent<CanvasGroup>();
        return go;
    }

    /// <summary>Gives the object the reward particle that PlayRewardParticle plays.</summary>
    internal static GameObject Fx(GameObject go)
    {
        TestKit.Particle("Reward", go);
        return go;
    }

    /// <summary>A drag as the player makes it: begin on the item, move the pointer onto the target, let go.</summary>
    internal static void Drag(Action<GameObject> begin, Action on, Action end, GameObject item, GameObject target)
    {
        begin(item);
        TestKit.PointAt(target);
        on();
        end();
    }

    /// <summary>Runs frames until done holds, at most the given seconds.</summary>
    internal static void Until(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 0.02f) Engine.Frame();
        Assert.True(done());
    }

    /// <summary>Runs frames until a customer's order shows (its seat) or the level is over (-1).</summary>
    internal static int NextCustomer(GameObject[] popups, GameObject levelComplete)
    {
        for (float end = Time.time + 20; Time.time < end && !levelComplete.activeSelf; Engine.Frame())
        {
            int k = Array.FindIndex(popups, p => p.activeSelf);
            if (k >= 0) return k;
        }
        return -1;
    }

    /// <summary>A finished level 1 of a shop: the panel, the saved and shown coins and scores, and level 2
    /// open in the save and, 0.4 s later, on the level select.</summary>
    internal static void Completed(dynamic level, string mode)
    {
        Assert.True(level.LevelComplete.activeSelf);
        Assert.Equal((int)level.target, PlayerPrefs.GetInt("CoinCount"));
        string coins = level.target.ToString();
        Assert.Equal(new[] { coins, "350", "1", coins }, new string[] { level.coinTxt.text, level.Score_Txt2.text, level.Level_Txt2.text, level.Coins_Txt2.text });
        Assert.Equal("110000", PlayerPrefs.GetString(mode));
        Engine.Run(0.4f);
        Assert.True(level.targetMngr.btns[1].activeSelf);
        Assert.False(level.targetMngr.locks[1].activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Sets a shop level's scene fields (the level classes share their names but no type): the level select whose
    /// buttons start the level, the top panel and level-complete panel with their labels, the hand and the seats.
    /// </summary>
    internal static Seats Shop(dynamic level, string mode, UnityAction init, UnityAction paid)
    {
        var top = TestKit.Obj("TopPanel");
        var done = TestKit.Obj("LevelComplete", active: false);
        var coins = TestKit.Label("Coins", top);
        Fx(coins.gameObject);
        level.TopPanel = top;
        level.coinTxt = coins;
        level.TargetTxt = TestKit.Label("Target", top);
        level.LvlTxt = TestKit.Label("Level", top);
        level.LevelComplete = done;
        level.Score_Txt2 = TestKit.Label("Score", done);
        level.Level_Txt2 = TestKit.Label("Level", done);
        level.Coins_Txt2 = TestKit.Label("Coins", done);
        level.hand = TestKit.Img("Hand", active: false);
        TargetManager select = LevelSelectTests.Select(mode, init);
        level.targetMngr = select;
        level.LevelPop = select.gameObject;
        var seats = new Seats(coins, paid);
        level.characters = seats.customers;
        level.CharStartPos = seats.from;
        level.CharEndPos = seats.to;
        level.CharEye = seats.eyes;
        level.charPopup = seats.popups;
        level.popBar = seats.bars;
        level.tableCoin = seats.coins;
        return seats;
    }

    /// <summary>The two seats of a shop: customers walking from off-screen to their places, their eyes, order popups
    /// (child 0 the patience bar, then the level's order layouts), and the coins they leave.</summary>
    internal sealed class Seats
    {
        public GameObject[] customers = new GameObject[2], from = new GameObject[2], to = new GameObject[2],
            popups = new GameObject[2], bars = new GameObject[2], coins = new GameObject[2];
        public EyeBlinkControl[] eyes = new EyeBlinkControl[2];

        public Seats(Text coinTxt, UnityAction paid)
        {
            for (int n = 0; n < 2; n++)
            {
                from[n] = At("Door" + n, 20 * n - 50, 60);
                to[n] = At("Seat" + n, 20 * n, 30);
                customers[n] = Fx(At("Customer" + n, 20 * n - 50, 60));
                eyes[n] = TestKit.Img("Eyes", customers[n]).AddComponent<EyeBlinkControl>();
                popups[n] = TestKit.Obj("Order", customers[n], false);
                bars[n] = TestKit.Obj("Patience", popups[n]);
                coins[n] = Item("Coin" + n, null, At(10 * n, 10), false);
                var coin = coins[n].AddComponent<CoinDragControl>();
                coin.endPos = coinTxt.gameObject;
                coin.coinTxt = coinTxt;
                UnityEventTools.AddPersistentListener(coin.updateTarget, paid);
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
}
