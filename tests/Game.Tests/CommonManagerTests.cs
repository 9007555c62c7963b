/*
 * Checks CommonManager's static helpers and Int32Converter's byte overlay against worked numbers.
 * Each test calls Engine.Reset first, because CommonManager keeps state in static fields such as
 * panel3, resize, Btns and parentStartY that would otherwise carry over between tests.
 * Random.InitState makes the shuffles and spawn positions repeatable. The Panel helper sets those
 * static fields the way checkHeight expects to find them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// CommonManager's helpers (random orders, sized sprites, spawned items and money, the coin balance,
/// the dress-up prop panel's button stack) and Int32Converter, each computing what its comment says.
/// </summary>
public class CommonManagerTests
{
    /// <summary>
    /// TestKit.Img objects carry a RectTransform, so this cast is what lets the tests read and set
    /// sizeDelta.
    /// </summary>
    static RectTransform Rect(GameObject go) => (RectTransform)go.transform;

    [Fact]
    public void GenerateRandArray1_FillsTheFirstMaxNWithAPermutationAndLeavesTheRest()
    {
        Engine.Reset();
        // Five seeds give five different shuffles, so the permutation check does not depend on one
        // lucky order.
        for (int seed = 0; seed < 5; seed++)
        {
            Random.InitState(seed);
            var ary = Enumerable.Repeat(-1, 6).ToArray();
            // The array is shuffled in place and the same instance is returned. Only the first 4
            // slots get the values 0..3 in some order, and the remaining -1s are left alone.
            Assert.Same(ary, CommonManager.GenerateRandArray1(ary, 4));
            Assert.Equal(new[] { 0, 1, 2, 3 }, ary.Take(4).OrderBy(n => n));
            Assert.Equal(new[] { -1, -1 }, ary.Skip(4));
        }
    }

    [Fact]
    public void SetSpriteAndSetSpriteG_SizeTheImageFromTheSprite()
    {
        Engine.Reset();
        var img = TestKit.Img("Prop");
        CommonManager.SetSprite(img, TestKit.Spr("Cup", 128, 64));
        Assert.Equal("Cup", img.GetSprite().name);
        Assert.Equal(new Vector2(128, 64), Rect(img).sizeDelta);
        // An extra argument of 50 halves the sprite's size: 128x64 becomes 64x32.
        CommonManager.SetSprite(img, TestKit.Spr("Cup", 128, 64), 50f);
        Assert.Equal(new Vector2(64, 32), Rect(img).sizeDelta);

        // SetSpriteG fits the width to 130 and scales the height in the same ratio, dropping any
        // fraction. For example, 260x130 becomes 130x65, 70x100 becomes 130x185 (185.7 cut down),
        // and 300x200 becomes 130x86 (86.7 cut down).
        CommonManager.SetSpriteG(img, TestKit.Spr("Bow", 260, 130), null, null, null);
        Assert.Equal(new Vector2(130, 65), Rect(img).sizeDelta);
        CommonManager.SetSpriteG(img, TestKit.Spr("Hat", 70, 100), null, null, null);
        Assert.Equal(new Vector2(130, 185), Rect(img).sizeDelta);
        CommonManager.SetSpriteG(img, TestKit.Spr("Pin", 300, 200), null, null, null);
        Assert.Equal(new Vector2(130, 86), Rect(img).sizeDelta);
    }

    [Fact]
    public void CreateGameObjectAndGenerateMoney_SpawnNamedSizedItemsUnderTheParent()
    {
        Engine.Reset();
        Random.InitState(1);
        var template = TestKit.Img("Money", active: false);
        template.AddComponent<ObjManager>();
        template.transform.localScale = Vector3.one * 0.5f;
        var parent = TestKit.Obj("Tray");
        parent.transform.position = new Vector3(10, 10, 0);
        parent.transform.localScale = Vector3.one * 2;

        // The item is named after its id (7) and keeps world position (1,2,0), even though the
        // parent sits at (10,10) with scale 2. Its local scale equals the template's 0.5, and the
        // 50x50 sprite at 200 comes out as 100x100. The template itself stays inactive.
        var item = CommonManager.CreateGameObject(template, TestKit.Spr("Cake", 50, 50), new Vector3(1, 2, 0), parent.transform, 7, 200f, 3);
        Assert.Equal("7", item.name);
        Assert.True(item.activeSelf);
        Assert.Same(parent.transform, item.transform.parent);
        Assert.Equal(new Vector3(1, 2, 0), item.transform.position);
        Assert.Equal(Vector3.one * 0.5f, item.transform.localScale);
        Assert.Equal((7, 3), (item.GetComponent<ObjManager>().myID, item.GetComponent<ObjManager>().myGroup));
        Assert.Equal(new Vector2(100, 100), Rect(item).sizeDelta);
        Assert.False(template.activeSelf);

        var sprs = TestKit.Sprs("Coin", 3);
        // The amount is paid from the largest denomination down: 27 = 10 + 10 + 5 + 1 + 1. Each
        // coin's sprite index and myGroup equal its denomination's index. Each coin lands 0 or 1
        // unit below and to the left of the parent's position.
        var money = CommonManager.GenerateMoney(27, template, sprs, new[] { 1, 5, 10 }, parent.transform);
        Assert.Equal(new[] { "10", "10", "5", "1", "1" }, money.Select(m => m.name));
        Assert.Equal(new[] { "Coin2", "Coin2", "Coin1", "Coin0", "Coin0" }, money.Select(m => m.GetSprite().name));
        Assert.Equal(new[] { 2, 2, 1, 0, 0 }, money.Select(m => m.GetComponent<ObjManager>().myGroup));
        Assert.All(money, m => Assert.Contains(m.transform.position.x - 10, new[] { -1f, 0f }));
        Assert.All(money, m => Assert.Contains(m.transform.position.y - 10, new[] { -1f, 0f }));

        // With only 5 and 10 available, 28 yields 10, 10 and 5, and the remainder of 3 is dropped.
        // An amount of 0 yields no coins.
        Assert.Equal(new[] { "10", "10", "5" }, CommonManager.GenerateMoney(28, template, sprs.Skip(1).ToArray(), new[] { 5, 10 }, parent.transform).Select(m => m.name));
        Assert.Empty(CommonManager.GenerateMoney(0, template, sprs, new[] { 1, 5, 10 }, parent.transform));
    }

    [Fact]
    public void EyeControl_PlaysAStateOnlyWhenItIsNotAlreadyRunning()
    {
        Engine.Reset();
        var ac = TestKit.Obj("Customer").AddComponent<Animator>();
        // EyeControl returns the Animator it was given, and the named state becomes the current
        // state on layer 0.
        Assert.Same(ac, CommonManager.EyeControl(ac, "Blink"));
        Assert.True(ac.GetCurrentAnimatorStateInfo(0).IsName("Blink"));
        CommonManager.EyeControl(ac, "Happy");
        Assert.True(ac.GetCurrentAnimatorStateInfo(0).IsName("Happy"));
    }

    [Fact]
    public void AddCoinsAndRemoveCoins_ChangeTheSavedBalanceWhichMayGoBelowZero()
    {
        Engine.Reset();
        // After the reset no balance is saved, so two gains give 30 + 15 = 45. Removals then take
        // it to 25 and on to -15.
        CommonManager.AddCoins(30);
        CommonManager.AddCoins(15);
        Assert.Equal(45, PlayerPrefs.GetInt("CoinCount"));
        CommonManager.RemoveCoins(20);
        Assert.Equal(25, PlayerPrefs.GetInt("CoinCount"));
        CommonManager.RemoveCoins(40);
        Assert.Equal(-15, PlayerPrefs.GetInt("CoinCount"));
    }

    /// <summary>The prop panel (height panelHeight) and its buttons, as DressupManager hands them to CommonManager.</summary>
    static GameObject[] Panel(float panelHeight, params Vector2[] sizes)
    {
        // Sets the static fields that checkHeight reads: the panel's height, the parent that holds
        // the buttons, a start y of 40, and buttons made as children of that parent.
        Engine.Reset();
        CommonManager.panel3 = TestKit.Img("Panel3");
        Rect(CommonManager.panel3).sizeDelta = new Vector2(300, panelHeight);
        CommonManager.resize = TestKit.Obj("Panel3PropsParent");
        CommonManager.parentStartY = 40;
        CommonManager.Btns = sizes.Select((s, i) => { var b = TestKit.Img("Prop" + i, CommonManager.resize); Rect(b).sizeDelta = s; return b; }).ToArray();
        return CommonManager.Btns;
    }

    [Fact]
    public void CheckHeight_SpacesButtonsThatFitAndCentresTheStack()
    {
        // The two 100-high buttons fit a 577-high panel unchanged. btnHeight is 200 and btnSpace
        // is 100. Button centres sit at -50 and -250 (-(100 + 100 + 50)), and the parent ends 100
        // below parentStartY.
        var btns = Panel(577, new Vector2(200, 100), new Vector2(200, 100));
        CommonManager.checkHeight();
        Assert.Equal(new Vector2(200, 100), Rect(btns[0]).sizeDelta);
        Assert.Equal(200, CommonManager.btnHeight);
        Assert.Equal(100, CommonManager.btnSpace);
        Assert.Equal(new Vector3(0, -50, 0), btns[0].transform.localPosition);
        Assert.Equal(new Vector3(0, -250, 0), btns[1].transform.localPosition);
        Assert.Equal(new Vector3(0, 40 - 100, 0), CommonManager.resize.transform.localPosition);
    }

    [Fact]
    public void CheckHeight_ShrinksEveryButtonByOneUnitKeepingItsShapeUntilTheStackFits()
    {
        // In a 277-high panel, each 100x100 button shrinks to 95x95, so btnHeight becomes 190 and
        // the first centre sits at -47.5.
        var btns = Panel(277, new Vector2(100, 100), new Vector2(100, 100));
        CommonManager.checkHeight();
        Assert.All(btns, b => Assert.Equal(new Vector2(95, 95), Rect(b).sizeDelta));
        Assert.Equal(190, CommonManager.btnHeight);
        Assert.Equal(new Vector3(0, -47.5f, 0), btns[0].transform.localPosition);

        // One call to resizeButtons on a 200x100 rect takes one unit off each side, giving 199x99.
        CommonManager.resizeButtons(btns[0], new Rect(0, 0, 200, 100));
        Assert.Equal(new Vector2(199, 99), Rect(btns[0]).sizeDelta);
    }

    [Fact]
    public void Int32Converter_OverlaysTheFourBytesOnTheValueAndConvertsToAndFromColor32()
    {
        Engine.Reset();
        // Byte1 holds the lowest byte of the int and Byte4 the highest, so 0x01020304 reads as 4,
        // 3, 2, 1. Color32's r, g, b and a map to Byte1 to Byte4, and converting back gives the
        // same int. All bytes set to 255 give -1, and a fourth byte of 10 gives 0x0A000000.
        Int32Converter c = 0x01020304;
        Assert.Equal((4, 3, 2, 1), (c.Byte1, c.Byte2, c.Byte3, c.Byte4));
        Color32 col = c;
        Assert.Equal((4, 3, 2, 1), ((int)col.r, (int)col.g, (int)col.b, (int)col.a));
        int back = (Int32Converter)col;
        Assert.Equal(0x01020304, back);
        Assert.Equal(-1, (int)new Int32Converter(255, 255, 255, 255));
        Assert.Equal(0x0A000000, (int)new Int32Converter(0, 0, 0, 10));
    }
}
