using System.Linq;
using UnityEngine;
using Xunit;
using static LevelKit;

/// <summary>
/// The chicken level as its scene joins it. The level select starts it, customers walk in,
/// chicken pieces are grilled and plated and legs fried into their cup with the drag handlers and
/// served, table coins pay toward the target, the level ends and the next level opens.
/// </summary>
public class ChickenLevelTests
{
    /// <summary>The chicken scene: the level, its items, grills, fryer, plates and seats, and the level select.</summary>
    static ChickenLevel Build()
    {
        Random.InitState(7);
        TestKit.Sound();
        var level = TestKit.Obj("ChickenLevel").AddComponent<ChickenLevel>();
        Shop(level, "Chicken", level.PreSetGameFunctions, level.updateTarget);
        var table = TestKit.Obj("Table");
        level.OuterParent = TestKit.Obj("DragLayer");
        level.Dustbin = At("Dustbin", 80, 0, table);
        level.charSpr = TestKit.Sprs("Customer", 4);
        level.popToppingSpr = level.cookSprite = TestKit.Sprs("Food", 4);
        level.lockSprite = level.legCupSpr = level.cornCupSpr = TestKit.Sprs("State", 2);
        level.Grillspr = TestKit.Sprs("Fryer", 5);

        // Items by id: 0 and 1 are grilled pieces, 2 the leg and 3 the corn that are fried.
        level.ToppingsBtn = Enumerable.Range(0, 4).Select(i => Item(i + "-Item", table, At(2 * i, -20))).ToArray();
        level.RunObj = new GameObject[4];
        level.DragDummySprite = new Sprite[4];
        level.Locks = Enumerable.Range(0, 2).Select(i => Item("Lock" + i, table, At(2 * i, -25))).ToArray();
        level.lockTopping = new[] { level.ToppingsBtn[2], level.ToppingsBtn[3] };
        level.CookParent = new GameObject[2];
        level.Loader = new GameObject[2];
        level.Bar = new GameObject[2];
        for (int g = 0; g < 2; g++)
        {
            level.CookParent[g] = At("Grill" + g, 30 + 10 * g, 0, table);
            TestKit.Img("Rack", level.CookParent[g]);
            TestKit.Img("Raw", level.CookParent[g]);
            Item("Cooked", level.CookParent[g], level.CookParent[g].GetPosition(), false);
            level.Loader[g] = TestKit.Obj("Loader" + g, active: false);
            level.Bar[g] = TestKit.Obj("Bar", level.Loader[g]);
        }
        level.Plate = new GameObject[2];
        for (int p = 0; p < 2; p++)
        {
            level.Plate[p] = Item("Plate-" + p, table, At(10 * p, 0));
            TestKit.Img("Dish", level.Plate[p]);
        }
        level.Grill = Item("Fryer", table, At(50, 0));
        level.GrillCooked = TestKit.Img("Fried", level.Grill);
        level.Loader3 = TestKit.Obj("FryLoader", active: false);
        level.Bar3 = TestKit.Obj("Bar", level.Loader3);
        level.legCup = Fx(Item("Cup-2", table, At(60, 0)));
        level.cornCup = Fx(Item("Cup-3", table, At(70, 0)));

        // Popup child k (1 to 3, after the patience bar) is the layout for orders of k items: k icons, then a tick "T" for each.
        foreach (var popup in level.charPopup)
        {
            for (int k = 1; k < 4; k++)
            {
                var layout = TestKit.Obj("Layout" + k, popup, false);
                TestKit.Imgs("Icon", k, layout);
                for (int i = 0; i < k; i++) TestKit.Img("T", layout, false);
            }
        }
        return level;
    }

    /// <summary>A fresh scene whose first frame has run and whose level button n has been tapped.</summary>
    static ChickenLevel Play(int n, string saved = null)
    {
        Engine.Reset();
        if (saved != null)
        {
            PlayerPrefs.SetInt("Chicken1", 1);
            PlayerPrefs.SetString("Chicken", saved);
        }
        var level = Build();
        Engine.Frame();
        level.targetMngr.startLevel(n);
        return level;
    }

    /// <summary>
    /// Makes item id and hands it to the customer in the seat: a piece is grilled, put on the first
    /// free plate and the plate served; a leg or corn is fried, put in its cup and the cup served.
    /// </summary>
    static void Serve(ChickenLevel level, int seat, int id)
    {
        if (id < 2)
        {
            var plate = level.Plate.First(p => p.Length() < 2);
            Drag(level.beginItemsDrag, level.onDragItems, level.EndDragItems, level.ToppingsBtn[id], level.CookParent[0]);
            Engine.Run(5.1f);
            var cooked = level.CookParent[0].transform.GetChild(2).gameObject;
            Drag(level.beginPizzaDrag, level.dragPizza, level.EndPizzaDrag, cooked, plate);
            Drag(level.BeginPlateDrag, level.OnDragPlate, level.EndPlateDrag, plate, level.characters[seat]);
        }
        else
        {
            var cup = id == 2 ? level.legCup : level.cornCup;
            Drag(level.beginItemsDrag, level.onDragItems, level.EndDragItems, level.ToppingsBtn[id], level.Grill);
            Engine.Run(3.1f);
            Drag(level.BeginDragGrill, level.OnDragGrill, level.EndDragGrill, level.Grill, cup);
            Drag(level.BeginPlateDrag, level.OnDragPlate, level.EndPlateDrag, cup, level.characters[seat]);
        }
    }

    [Fact]
    public void CustomersAreServedUntilTheTargetThenTheNextLevelOpens()
    {
        var level = Play(0);
        Assert.Equal("350", level.TargetTxt.text);
        Until(() => level.charPopup[0].activeSelf, 10); // the guide's first customer

        int served = 0;
        for (; served < 20 && !level.LevelComplete.activeSelf; served++)
        {
            Until(() => level.charPopup[0].activeSelf || level.charPopup[1].activeSelf, 10);
            int seat = level.charPopup[0].activeSelf ? 0 : 1;
            Serve(level, seat, (seat == 0 ? level.Order1 : level.Order2)[0]);
            Assert.False(level.charPopup[seat].activeSelf);
            level.tableCoin[seat].GetComponent<CoinDragControl>().AnimCoin();
            Engine.Run(2.1f);
        }

        // The level ends once the target is reached and both seats are empty: 50 coins a customer on level 1.
        Assert.InRange(level.target, 350, 400);
        Assert.Equal(50 * served, level.target);
        Completed(level, "Chicken");
    }

    [Fact]
    public void AnOrderOfTwoIsPaidOnlyWhenBothAreServedAndAWrongPieceIsRefused()
    {
        var level = Play(1, "110000");
        Until(() => level.charPopup[0].activeSelf, 10);
        Assert.Equal(new[] { 0, 2 }, level.Order1); // the guide's first customer: piece 0 and a leg

        Serve(level, 0, 1);
        Assert.Equal(new[] { 0, 2 }, level.Order1);
        Assert.Equal(2, level.Plate[0].Length()); // the refused piece stays on its plate
        Assert.False(level.Tick1[0].activeSelf);

        Serve(level, 0, 0);
        Assert.True(level.Tick1[0].activeSelf);
        Assert.True(level.charPopup[0].activeSelf);
        Assert.False(level.tableCoin[0].activeSelf);

        Serve(level, 0, 2);
        Assert.True(level.Tick1[1].activeSelf);
        Assert.False(level.charPopup[0].activeSelf);
        Assert.True(level.tableCoin[0].activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ACustomerWhoseTimeRunsOutLeavesUnpaidAndANewOneComes()
    {
        var level = Play(0);
        Until(() => level.charPopup[0].activeSelf || level.charPopup[1].activeSelf, 10);
        int seat = level.charPopup[0].activeSelf ? 0 : 1;

        Engine.Run(60.5f);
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
    public void ABinnedGrilledPieceFreesItsGrillAndLeavesThePlates()
    {
        var level = Play(0);
        var audio = GameObject.FindGameObjectWithTag("Player").GetComponent<AudioManager>();
        var cooked = level.CookParent[0].transform.GetChild(2).gameObject;
        for (int i = 0; i < 2; i++)
        {
            Drag(level.beginItemsDrag, level.onDragItems, level.EndDragItems, level.ToppingsBtn[0], level.CookParent[0]);
            Engine.Run(5.1f);
            Assert.True(cooked.activeSelf);
            Drag(level.beginPizzaDrag, level.dragPizza, level.EndPizzaDrag, cooked, level.Dustbin);
            Assert.False(cooked.activeSelf);
        }
        Assert.Equal(new[] { false, false }, level.grill);
        Assert.Equal(new[] { 1, 1 }, level.Plate.Select(p => p.Length())); // only their dishes
        Assert.Contains(audio.clips[1], audio.specialSrc1.played);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnItemWithoutADragSpriteEndsItsDragWithItsOwnSprite()
    {
        var level = Play(0);
        var items = level.ToppingsBtn;
        var own = items[3].GetSprite();
        items[2].GetComponent<UnityEngine.UI.Image>().sprite = TestKit.Spr("Leg");
        level.DragDummySprite[2] = TestKit.Spr("Dragged");
        foreach (int id in new[] { 2, 3 }) Drag(level.beginItemsDrag, level.onDragItems, level.EndDragItems, items[id], level.Dustbin);
        Assert.Same(own, items[3].GetSprite());
    }

    [Fact]
    public void TheFirstCustomerKeepsWaitingWhenTheSecondSeatIsServedFirst()
    {
        var level = Play(0);
        Until(() => level.charPopup[0].activeSelf && level.charPopup[1].activeSelf, 20);
        var at = level.characters[0].GetPosition();
        Serve(level, 1, level.Order2[0]);
        for (int i = 0; i < 250; i++, Engine.Frame()) Assert.Equal(at, level.characters[0].GetPosition());
        Serve(level, 0, level.Order1[0]);
        Assert.True(level.tableCoin[0].activeSelf);
        Assert.Empty(Engine.Exceptions);
    }
}
