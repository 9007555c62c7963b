using System.Linq;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The dress-up level, its props panel filled page by page, props dropped on the model, a
/// reward-locked prop unlocked by a rewarded video (VideoAdsManager → VideoAdHandler → CG_MediationHandler →
/// the Google Mobile Ads stand-in) and the level finished; a video that cannot show, props dropped off the
/// model, a click-only prop, and the look carried to the next scene.
/// </summary>
public class DressupTests
{
    public DressupTests()
    {
        Engine.Reset(); // xunit builds this class anew for each test
    }

    static GameObject At(string name, float x, float y, GameObject parent = null, bool active = true) =>
        TestKit.Img(name, parent, active, new Vector3(x, y, 100));

    static GameObject WithAnimator(string name)
    {
        var go = TestKit.Obj(name);
        go.AddComponent<Animator>();
        return go;
    }

    /// <summary>A props slot or reward cover: its own button, one link to the prop or cover it pairs with.</summary>
    static GameObject Slot(string name, float y, GameObject parent)
    {
        var go = At(name, -10, y, parent);
        go.AddComponent<CanvasGroup>();
        var om = go.AddComponent<ObjManager>();
        om.btn = go;
        om.myParts = new GameObject[1];
        return go;
    }

    /// <summary>
    /// A level with two model parts (hair, dress) and four panel slots. Each part has three props on two
    /// pages ("21"): hair 0, 1 | 2 and dress 3, 4 | 5; prop 1 is locked behind a video and prop 4 is
    /// click-only. The ad objects persist from earlier scenes; Start has run.
    /// </summary>
    static DressupManager Level(out GameObject[] slots, out VideoAdsManager videos, bool carryLook = false)
    {
        TestKit.Sound();
        TestKit.Obj("Mediation").AddComponent<CG_MediationHandler>();
        TestKit.Obj("VideoAdHandler").AddComponent<VideoAdHandler>();
        var d = TestKit.Obj("Dressup").AddComponent<DressupManager>();
        d.model = At("model", 0, 0);
        d.modelParts = new[] { At("hair", 0, 5, d.model, false), At("dress", 0, -5, d.model, false) };
        d.hitValue = 2;
        d.panel2 = WithAnimator("panel2");
        d.panel3 = WithAnimator("panel3");
        d.panel2S = TestKit.Obj("panel2S");
        d.panel3S = TestKit.Obj("panel3S");
        d.panel2G1 = TestKit.Obj("panel2G1", d.panel2);
        d.panel2G2 = TestKit.Obj("panel2G2", d.panel2, false);
        d.p3BtnUp = TestKit.Obj("p3BtnUp", d.panel3);
        d.p3BtnDown = TestKit.Obj("p3BtnDown", d.panel3);
        d.Panel3PropsParent = TestKit.Obj("props", d.panel3);
        slots = Enumerable.Range(0, 4).Select(i => Slot("slot" + i, 6 - 4 * i, d.Panel3PropsParent)).ToArray();
        d.panel3Content = (RectTransform)TestKit.Obj("content").transform;
        d.rewardBtnsParent = TestKit.Obj("rewardBtns");
        Slot("Reward", 0, d.rewardBtnsParent).SetActive(false);
        d.levelMode = "Dress";
        d.p3Groups = new[] { "21", "21" };
        d.panel3PropsCount = 3;
        d.propsGaps = new float[2];
        d.modelPropsSpr = TestKit.Sprs("prop", 6);
        d.panel3PropsSpr = new Sprite[6];
        d.rewardIds = new[] { 1 };
        d.nonDragableIds = new[] { 4 };
        d.isRewardAvailable = true;
        d.defaultStart = true;
        d.particles = new[] { TestKit.Particle("sparkle"), TestKit.Particle("unlock") };
        d.popups = new[] { TestKit.Obj("askVideo", null, false), TestKit.Obj("noVideo", null, false) };
        d.doneBtn = TestKit.Obj("done", null, false);
        d.OnComplete = new UnityEvent();
        d.isSpriteSetMode = d.isSpriteGetMode = carryLook;
        d.modelPartImgs = d.modelParts.Select(p => p.GetComponent<Image>()).ToArray();

        d.videoAdObj = TestKit.Obj("VideoAds");
        videos = d.videoAdObj.AddComponent<VideoAdsManager>();
        videos.OnComplete = new UnityEvent();
        videos.OnNotReady = new UnityEvent();
        videos.OnAvailable = new UnityEvent();
        UnityEventTools.AddPersistentListener(videos.OnComplete, d.VideoAdComplete);
        UnityEventTools.AddPersistentListener(videos.OnAvailable, d.VideoAdAvailable);
        Engine.Frame();
        return d;
    }

    static void Dress(DressupManager d, GameObject prop, Vector3 at)
    {
        d.BeginDrag(prop);
        Engine.SetPointer(at);
        d.OnDrag();
        d.EndDrag();
    }

    static Sprite Worn(GameObject part) => part.GetComponent<Image>().sprite;

    static bool Draggable(GameObject go) => go.GetComponent<CanvasGroup>().interactable;

    [Fact]
    public void DressingEveryPartWithARewardUnlockedPropFinishesTheLevel()
    {
        var d = Level(out var slots, out _);
        var hair = d.modelParts[0];
        var dress = d.modelParts[1];
        int finished = 0;
        d.OnComplete.AddListener(() => finished++);

        d.ShowPanel2Group(1);
        Assert.False(d.panel2G1.activeSelf);
        Assert.True(d.panel2G2.activeSelf);
        d.ShowPanel3Props(0);
        Assert.True(d.panel3.activeSelf);
        Assert.Equal(new[] { "0", "1" }, slots.Take(2).Select(s => s.name));
        Assert.Same(d.modelPropsSpr[1], slots[1].GetComponent<Image>().sprite);
        Assert.False(slots[2].activeSelf);
        var cover = d.rewardBtns[0];
        Assert.True(cover.activeSelf);
        Assert.Equal(slots[1].transform.position, cover.transform.position);
        Assert.False(Draggable(slots[1]));

        d.UnlockReward(cover);
        Assert.True(d.popups[0].activeSelf);
        d.PlayVideoAds(); // the video is watched to the end
        Assert.False(d.popups[0].activeSelf);
        Assert.False(cover.activeSelf);
        Assert.True(Draggable(slots[1]));
        Assert.Equal(1, PlayerPrefs.GetInt("Dress0"));

        var slotPos = slots[1].transform.position;
        Dress(d, slots[1], hair.transform.position);
        Assert.True(hair.activeSelf);
        Assert.Same(d.modelPropsSpr[1], Worn(hair));
        Assert.Equal(slotPos, slots[1].transform.position);
        Assert.False(d.doneBtn.activeSelf);

        d.ShowPanel3Props(1);
        Assert.False(d.rewardBtns[0].activeSelf); // the unlocked prop's cover is not put back on the dress page
        Dress(d, slots[0], dress.transform.position);
        Assert.Same(d.modelPropsSpr[3], Worn(dress));
        Assert.True(d.doneBtn.activeSelf);

        d.LevelFinished();
        Assert.False(d.doneBtn.activeSelf);
        Assert.Equal(1, finished);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PagesShowTheirOwnPropsAndArrows()
    {
        var d = Level(out var slots, out _);

        d.ShowPanel3Props(1);
        Assert.Equal(new[] { "3", "4" }, slots.Take(2).Select(s => s.name));
        Assert.True(d.p3BtnDown.activeSelf);
        Assert.False(d.p3BtnUp.activeSelf);

        d.ShowPanel3Props(-1);
        Assert.Equal("5", slots[0].name);
        Assert.Same(d.modelPropsSpr[5], slots[0].GetComponent<Image>().sprite);
        Assert.False(slots[1].activeSelf);
        Assert.False(d.p3BtnDown.activeSelf);
        Assert.True(d.p3BtnUp.activeSelf);

        d.ShowPanel3Props(-2);
        Assert.Equal("3", slots[0].name);
        Assert.True(slots[1].activeSelf);

        d.p3Groups[0] = "3"; // the hair's props on one page
        d.ShowPanel3Props(0);
        Assert.False(d.p3BtnDown.activeSelf);
        Assert.False(d.p3BtnUp.activeSelf);
    }

    [Fact]
    public void AVideoThatCannotShowLeavesThePropLocked()
    {
        var d = Level(out var slots, out var videos);
        int notReady = 0;
        videos.OnNotReady.AddListener(() => notReady++);
        d.ShowPanel3Props(0);
        CG_MediationHandler.Instance.rewardBasedVideo.Show(); // the loaded video is used up elsewhere

        d.UnlockReward(d.rewardBtns[0]);
        d.PlayVideoAds();
        Assert.Equal(1, notReady);
        Assert.True(d.rewardBtns[0].activeSelf);
        Assert.False(Draggable(slots[1]));
        Assert.Equal(0, PlayerPrefs.GetInt("Dress0"));

        d.UnlockReward(d.rewardBtns[0]); // a new video was requested meanwhile
        d.PlayVideoAds();
        Assert.True(Draggable(slots[1]));
    }

    [Fact]
    public void PropsDroppedOffTheModelOrClickOnlyDressNothing()
    {
        var d = Level(out var slots, out _);
        var dress = d.modelParts[1];
        d.ShowPanel3Props(1);
        var start = slots[0].transform.position;

        Dress(d, slots[0], dress.transform.position + new Vector3(3, 0, 0));
        Assert.Equal(start, slots[0].transform.position);
        Assert.False(dress.activeSelf);

        var clickOnly = slots[1];
        var clickStart = clickOnly.transform.position;
        Dress(d, clickOnly, dress.transform.position);
        Assert.False(dress.activeSelf);
        Assert.Equal(clickStart, clickOnly.transform.position);
        d.OnClick(clickOnly);
        Assert.Contains("On click 4", Engine.Logs);

        Dress(d, slots[0], dress.transform.position);
        Dress(d, slots[0], dress.transform.position); // the same part again
        Assert.True(dress.activeSelf);
        Assert.False(d.doneBtn.activeSelf);
    }

    [Fact]
    public void TheDressedLookCarriesToTheNextScene()
    {
        CommonManager.dress = new Sprite[8]; // a fresh start of the game
        var d = Level(out var slots, out _, carryLook: true);
        d.ShowPanel3Props(0);
        Dress(d, slots[0], d.modelParts[0].transform.position);
        var worn = Worn(d.modelParts[0]);

        Engine.Reset(); // the next scene
        var next = Level(out _, out _, carryLook: true);

        Assert.Same(worn, next.modelPartImgs[0].sprite);
        Assert.Null(next.modelPartImgs[1].sprite);
    }
}
