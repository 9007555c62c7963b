using UnityEngine;
using Xunit;
using static LevelKit;

/// <summary>
/// The cake level as its scene joins it. The level select starts it, customers walk in, cakes
/// (two buns baked under the lid, then layered on the plate) and cups are made with the drag handlers
/// and served, table coins pay toward the target, the level ends and the next level opens.
/// </summary>
public class CakeLevelTests
{
    /// <summary>The cake scene: the level, its table, oven and seats, and the level select that starts it.</summary>
    static CakeLevel Build()
    {
        Random.InitState(7);
        TestKit.Sound();
        var level = TestKit.Obj("CakeLevel").AddComponent<CakeLevel>();
        Shop(level, "Cake", level.PreSetGameFunctions, level.updateTarget);
        var table = TestKit.Obj("Table");
        level.Loader = TestKit.Obj("Loader", active: false);
        level.Bar = TestKit.Obj("Bar", level.Loader);
        level.arrow1 = TestKit.Obj("LidArrow");
        level.arrow2 = TestKit.Obj("MachineArrow");
        level.outerParent = TestKit.Obj("DragLayer");
        level.MachineBtn = Item("MachineButton", table, At(40, -10));
        level.Lid = Item("Lid", table, At(40, 0));
        level.Dustbin = At("Dustbin", 60, 0, table);
        level.lidSpr = TestKit.Sprs("Lid", 2);
        level.charSpr = TestKit.Sprs("Customer", 4);
        level.ToppingSpr = level.popToppingSpr = TestKit.Sprs("Topping", 19);

        // Table items by drag id: 0 and 4 are the baked bases, 12 the plate, 13 and 14 the cups, 15 the bun.
        level.TableDragItems = new GameObject[19];
        for (int i = 0; i < 19; i++) level.TableDragItems[i] = Item(i + "-Item", table, At(2 * i, -20));
        level.baseBun = level.TableDragItems[15];
        level.RunObj = new GameObject[19];
        level.DragDummySprite = new Sprite[19];
        level.MachineBaseCooked = new[] { level.TableDragItems[0], level.TableDragItems[4] };
        level.MachineBaseFresh = TestKit.Imgs("Bun", 2, level.Lid, false);
        foreach (var go in level.MachineBaseCooked) { go.transform.position = At(40, 0); go.SetActive(false); }
        level.Plate = new[] { level.TableDragItems[12] };
        level.Cups = new[] { level.TableDragItems[13], level.TableDragItems[14] };
        level.Plate[0].transform.position = At(0, 0);
        level.Cups[0].transform.position = At(10, 0);
        level.Cups[1].transform.position = At(20, 0);
        level.Topping1 = TestKit.Imgs("Layer", 5, level.Plate[0]);
        level.cupTopping1 = TestKit.Imgs("Fill", 4, level.Cups[0]);
        level.cupTopping2 = TestKit.Imgs("Fill", 4, level.Cups[1]);
        foreach (var go in level.Topping1) Fx(go);
        foreach (var go in level.cupTopping1) Fx(go);
        foreach (var go in level.cupTopping2) Fx(go);

        level.platePop = new GameObject[2];
        level.cupPop = new GameObject[2];
        for (int n = 0; n < 2; n++)
        {
            level.platePop[n] = TestKit.Obj("CakeOrder", level.charPopup[n], false);
            level.cupPop[n] = TestKit.Obj("CupOrder", level.charPopup[n], false);
            TestKit.Imgs("Icon", 5, level.platePop[n]);
            TestKit.Imgs("Icon", 4, level.cupPop[n]);
        }
        level.curCharPopup = (GameObject[])level.platePop.Clone();
        level.popup1Topping = new GameObject[5];
        level.popup2Topping = new GameObject[5];
        return level;
    }

    /// <summary>A fresh scene whose first frame has run and whose level button n has been tapped.</summary>
    static CakeLevel Play(int n)
    {
        Engine.Reset();
        var level = Build();
        Engine.Frame();
        level.targetMngr.startLevel(n);
        return level;
    }

    static void Drag(CakeLevel level, GameObject item, GameObject target) =>
        LevelKit.Drag(level.beginItemsDrag, level.onDragItems, level.EndDragItems, item, target);

    /// <summary>
    /// Makes and serves what the customer in the seat asked for. A cup order is the cup, 11, 16 or 17,
    /// then 8 or 9; a cake order is base 0, a cream, base 4, a second cream + 4, then a decoration.
    /// With wrongCream the cake gets another first cream.
    /// </summary>
    static void Serve(CakeLevel level, int seat, bool wrongCream = false)
    {
        int[] order = seat == 0 ? level.Order1 : level.Order2;
        var items = level.TableDragItems;
        if (order[0] >= 13)
        {
            var cup = level.Cups[order[0] - 13];
            foreach (int id in new[] { 11, order[2], order[3] }) Drag(level, items[id], cup);
            Drag(level, cup, level.characters[seat]);
            return;
        }
        if (level.Lid.GetSprite() != level.lidSpr[1]) level.LidOpenClose();
        Drag(level, items[15], level.Lid);
        Drag(level, items[15], level.Lid);
        level.LidOpenClose();
        level.StartCookingBase();
        Engine.Run(5.1f);
        level.StartCookingBase();
        level.LidOpenClose();
        int cream = wrongCream ? order[1] % 3 + 1 : order[1];
        foreach (int id in new[] { 0, cream, 4, order[3] - 4, order[4] }) Drag(level, items[id], level.Plate[0]);
        Drag(level, level.Plate[0], level.characters[seat]);
    }

    /// <summary>Waits for a customer showing an order and gives the seat, the first seat first.</summary>
    static int Waiting(CakeLevel level)
    {
        Until(() => level.charPopup[0].activeSelf || level.charPopup[1].activeSelf, 10);
        return level.charPopup[0].activeSelf ? 0 : 1;
    }

    [Fact]
    public void CustomersAreServedCakesAndCupsUntilTheTargetThenTheNextLevelOpens()
    {
        var level = Play(0);
        Assert.Equal("350", level.TargetTxt.text);

        int served = 0;
        for (; served < 20 && !level.LevelComplete.activeSelf; served++)
        {
            int seat = Waiting(level);
            Serve(level, seat);
            Assert.False(level.charPopup[seat].activeSelf);
            level.tableCoin[seat].GetComponent<CoinDragControl>().AnimCoin();
            Engine.Run(2.1f);
        }

        // The level ends once the target is reached and both seats are empty: 50 coins a customer on level 1.
        Assert.InRange(level.target, 350, 400);
        Assert.Equal(50 * served, level.target);
        Completed(level, "Cake");
    }

    [Fact]
    public void AWrongCakeIsRefusedAndTheBinClearsThePlate()
    {
        var level = Play(0);
        var audio = GameObject.FindGameObjectWithTag("Player").GetComponent<AudioManager>();
        Until(() => level.charPopup[0].activeSelf, 10); // the guide's first customer orders a cake

        Serve(level, 0, wrongCream: true);
        Engine.Run(0.4f);
        Assert.True(level.charPopup[0].activeSelf);
        Assert.False(level.tableCoin[0].activeSelf);
        Assert.True(level.Topping1[4].activeSelf);
        Assert.True(level.hand.activeSelf); // the hand leads to the bin

        Drag(level, level.Plate[0], level.Dustbin);
        Assert.All(level.Topping1, layer => Assert.False(layer.activeSelf));
        Assert.Contains(audio.clips[1], audio.specialSrc1.played);

        Serve(level, 0);
        Assert.True(level.tableCoin[0].activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ACustomerWhoseTimeRunsOutLeavesUnpaidAndANewOneComes()
    {
        var level = Play(0);
        int seat = Waiting(level);

        Engine.Run(80.5f);
        Assert.False(level.charPopup[seat].activeSelf);
        Assert.False(level.tableCoin[seat].activeSelf);
        Assert.True(level.characters[seat].GetPosition().x < level.CharEndPos[seat].GetPosition().x); // walking off
        Engine.Run(4);
        Assert.True(level.charPopup[seat].activeSelf);
        Assert.Equal(0, level.target);
        Assert.Equal(0, PlayerPrefs.GetInt("CoinCount"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SeatZeroTakesACustomerAgainAfterTheGuidedRound()
    {
        var level = Play(0);
        // Seats 0 and 1 get cakes, then seat 1 the first drink, which ends the guided round.
        for (int i = 0; i < 3; i++) Serve(level, Waiting(level));
        Until(() => level.charPopup[0].activeSelf, 10);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void APressOfTheMachineButtonBeforeTheBunsAreInLetsTheLoadedBunsBake()
    {
        var level = Play(0);
        Until(() => level.charPopup[0].activeSelf, 10);
        level.StartCookingBase();
        level.LidOpenClose();
        for (int i = 0; i < 2; i++) Drag(level, level.baseBun, level.Lid);
        level.LidOpenClose();
        level.StartCookingBase();
        Assert.True(level.Loader.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }
}
