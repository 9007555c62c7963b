using System;
using System.Linq;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

/// <summary>
/// The grooming stage (CleaningManager), the cleaning scene (CleanControl) and a single
/// cleaning tool (CleanToolControl), played with a player's drags; items dropped off their targets, tools
/// out of their turn, the zoom tool's patches, scrubbing on after a bar is full and a shampoo tube dropped
/// away from the head.
/// </summary>
public class CleaningTests
{
    public CleaningTests()
    {
        Engine.Reset(); // xunit builds this class anew for each test
    }

    /// <summary>An Image on the canvas plane, 100 in front of the camera, where dragged objects land.</summary>
    static GameObject At(string name, float x, float y, bool active = true) => TestKit.Img(name, null, active, new Vector3(x, y, 100));

    /// <summary>A draggable tool (its CanvasGroup turns dragging on and off).</summary>
    static GameObject Tool(string name, float x, float y, bool active = true)
    {
        var go = At(name, x, y, active);
        go.AddComponent<CanvasGroup>();
        return go;
    }

    /// <summary>n objects in a row, gap apart.</summary>
    static GameObject[] Row(string name, int n, float y, float gap)
    {
        var row = new GameObject[n];
        for (int i = 0; i < n; i++) row[i] = At(name + i, gap * i, y);
        return row;
    }

    /// <summary>Scrubs over each spot in turn, as a player does, until that spot is clean or the bar is full.</summary>
    static void Scrub(Action drag, GameObject[] spots, Func<bool> done)
    {
        foreach (var s in spots)
        {
            TestKit.PointAt(s);
            for (int i = 0; i < 200 && s.getAlpha() > 0 && !done(); i++) drag();
        }
    }

    static bool Draggable(GameObject go) => go.GetComponent<CanvasGroup>().interactable;

    //------------------------- CleaningManager -------------------------

    /// <summary>
    /// A grooming stage: three items in two groups ("21") for two targets, then the shower (0), the sponge
    /// (1) and any further tools over two dust pieces, as objects or behind icons; Start has run.
    /// </summary>
    static CleaningManager Stage(string order, bool icons = false, int tools = 2)
    {
        TestKit.Sound();
        var m = TestKit.Obj("Stage").AddComponent<CleaningManager>();
        m.DragObjects = Row("item", 3, -8, 2);
        m.dragItemsSeperator = "21";
        m.DragHit = new[] { At("shelf", 0, 6), At("box", 6, 6) };
        m.DragEndObjs = Row("placed", 3, 6, 2);
        m.StarParticle = TestKit.Particle("stars");
        m.handArrow = At("hand", 0, 0);
        m.cleanObjPanel = TestKit.Obj("cleanPanel");
        m.CleanObjects = Enumerable.Range(0, tools).Select(i => At("tool" + i, 8, -6)).ToArray();
        m.cleanIconBtn = icons ? Row("icon", 2, -10, 2) : new GameObject[0];
        m.CleanPopup = new GameObject[0];
        m.CleanParticle = new ParticleSystem[0];
        m.dust1 = Row("dust", 2, 0, 3);
        m.drops = Row("drop", 2, 0, 3);
        foreach (var d in m.drops) d.setAlpha(0);
        m.loader = TestKit.Obj("loader", null, false);
        m.bar = TestKit.Obj("bar");
        m.cleaningOrder = order;
        m.isIconClean = icons;
        m.isDragObjAtStart = !icons;
        m.onCompleteDragItem = new UnityEvent();
        m.onCompleteCleaning = new UnityEvent();
        Engine.Frame();
        return m;
    }

    static void Drop(CleaningManager m, GameObject item, Vector3 at)
    {
        m.beginDragItems(item);
        Engine.SetPointer(at);
        m.onDragItems();
        m.EndDragItems();
    }

    static void Clean(CleaningManager m, GameObject tool, GameObject[] spots = null)
    {
        m.BeginClean(tool);
        Scrub(m.onDrag, spots ?? m.dust1, () => !tool.activeSelf);
        m.EndClean();
    }

    [Fact]
    public void GroomingStagePlacesTheItemsThenHandsOutEachToolInOrder()
    {
        var m = Stage("01");
        int placed = 0, cleaned = 0;
        UnityEventTools.AddPersistentListener(m.onCompleteDragItem, () => placed++);
        UnityEventTools.AddPersistentListener(m.onCompleteCleaning, () => cleaned++);
        var shower = m.CleanObjects[0];
        var sponge = m.CleanObjects[1];

        for (int i = 0; i < 3; i++) Drop(m, m.DragObjects[i], m.DragHit[i < 2 ? 0 : 1].transform.position);

        Assert.All(m.DragObjects, o => Assert.False(o.activeSelf));
        Assert.All(m.DragEndObjs, o => Assert.True(o.activeSelf));
        Assert.Equal(1, placed);
        Assert.True(shower.activeSelf);
        Assert.False(sponge.activeSelf);

        Clean(m, shower); // washes the dust into drops
        Assert.False(shower.activeSelf);
        Assert.True(sponge.activeSelf);
        Assert.True(m.drops[0].getAlpha() > 0.95f);
        Assert.Equal(0, cleaned);

        Clean(m, sponge);
        Assert.Equal(1, cleaned);
        Assert.False(m.loader.activeSelf);
        Assert.Equal(0.01f, m.bar.transform.localScale.x);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TowelAndBlowerOfATenToolKitEachEndTheirStep()
    {
        var m = Stage("068", tools: 10);
        int cleaned = 0;
        UnityEventTools.AddPersistentListener(m.onCompleteCleaning, () => cleaned++);
        m.dummy = Row("face", 2, 0, 3);
        foreach (var f in m.dummy) f.setAlpha(0.5f); // half dry
        for (int i = 0; i < 3; i++) Drop(m, m.DragObjects[i], m.DragHit[i < 2 ? 0 : 1].transform.position);
        Clean(m, m.CleanObjects[0]);
        Clean(m, m.CleanObjects[6], m.dummy);
        Assert.True(m.CleanObjects[8].activeSelf);
        Clean(m, m.CleanObjects[8], m.dummy);
        Assert.Equal(1, cleaned);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ShowerOverPiecesLyingTogetherEndsOnlyItsStep()
    {
        var m = Stage("01");
        int cleaned = 0;
        UnityEventTools.AddPersistentListener(m.onCompleteCleaning, () => cleaned++);
        for (int i = 0; i < 3; i++) Drop(m, m.DragObjects[i], m.DragHit[i < 2 ? 0 : 1].transform.position);
        m.dust1[1].SetPosition(m.dust1[0]);
        m.dust1[1].setAlpha(0.9925f); // a little lighter
        m.CleanObjects[0].transform.position = new Vector3(1, -1, 100); // the shower rests by the dust
        Clean(m, m.CleanObjects[0]);
        Assert.Equal(1, m.showerMode);
        Assert.True(m.CleanObjects[1].activeSelf);
        Assert.Equal(0, cleaned);
    }

    [Fact]
    public void ItemOffItsTargetOrOnAnotherGroupsTargetGoesBack()
    {
        var m = Stage("01");
        var comb = m.DragObjects[0];
        var start = comb.transform.position;

        Drop(m, comb, m.DragHit[1].transform.position); // the box takes only the third item
        Drop(m, comb, new Vector3(0, 2, 100)); // short of the shelf
        Assert.True(comb.activeSelf);
        Assert.Equal(start, comb.transform.position);
        Assert.False(m.DragEndObjs[0].activeSelf);

        Drop(m, comb, m.DragHit[0].transform.position);
        Drop(m, m.DragObjects[1], m.DragHit[0].transform.position);
        Assert.False(m.CleanObjects[0].activeSelf); // one item still to place
    }

    [Fact]
    public void IconModeLetsOnlyTheNextToolInTheOrderBeDragged()
    {
        var m = Stage("10", icons: true);
        var icons = m.cleanIconBtn;

        Assert.True(m.cleanObjPanel.activeSelf);
        Assert.False(Draggable(icons[0]));
        Assert.True(Draggable(icons[1]));

        m.EnableObj(1); // the sponge's icon tapped
        Clean(m, m.CleanObjects[1]);

        Assert.True(Draggable(icons[0]));
        Assert.False(Draggable(icons[1]));
    }

    //------------------------- CleanControl and CleanToolControl -------------------------

    /// <summary>What both cleaning scripts work on: dust patches, the head with six shampoo pastes and the finger
    /// that wipes them, and the parts every cleaning scene shows.</summary>
    class Parts
    {
        public GameObject hand = At("hand", 0, 0), loader = TestKit.Obj("loader", null, false), bar = TestKit.Obj("bar");
        public GameObject head = At("head", 5, 4), anim = At("animShamp", 0, 4, false), finger = At("finger", 0, -10);
        public GameObject[] dust = Row("dust", 4, 0, 3), pastes = Row("paste", 6, 4, 2);

        public Parts()
        {
            TestKit.Sound();
            foreach (var p in pastes)
            {
                p.AddComponent<CanvasGroup>().interactable = false;
                p.SetScale(0);
            }
        }
    }

    /// <summary>A cleaning scene: tool 0 (the brush, or the zoom glass in scene 5) and tool 1 (the shampoo tube)
    /// waiting below the dust; Start has run.</summary>
    static CleanControl Scene(int cleanId, string order)
    {
        var p = new Parts();
        var c = TestKit.Obj("CleanScene").AddComponent<CleanControl>();
        c.cleanId = cleanId;
        c.cleaningOrder = order;
        c.hand = p.hand;
        c.loader = p.loader;
        c.bar = p.bar;
        c.dust = p.dust;
        c.shamppastParent = p.head;
        c.animShamp = p.anim;
        c.shampPastes = p.pastes;
        c.runObj = p.finger;
        c.rewP = TestKit.Particle("reveal");
        c.cleanObjs = new[] { Tool("0", 0, -8, false), Tool("1", 2, -8, false) };
        c.cleanParticles = new[] { TestKit.Particle("bubbles"), null };
        c.cleanObjHit = new GameObject[0];
        c.OnComplete = new UnityEvent();
        Engine.Frame();
        return c;
    }

    static void Brush(CleanControl c)
    {
        var brush = c.cleanObjs[0];
        c.BeginDrag(brush);
        Scrub(c.onDrag, c.dust, () => !brush.activeSelf);
        c.EndDrag();
    }

    /// <summary>The tube dropped on the head, and the time its paste animation takes.</summary>
    static void Shampoo(CleanControl c)
    {
        c.BeginDragShamp(c.cleanObjs[1]);
        TestKit.PointAt(c.shamppastParent);
        c.onDragShamp();
        c.EndDragShamp();
        Engine.Run(8f);
    }

    [Fact]
    public void CleaningSceneRunsEachToolStepUntilItsBarIsFull()
    {
        var c = Scene(0, "01");
        int done = 0;
        c.OnComplete.AddListener(() => done++);
        var brush = c.cleanObjs[0];
        var tube = c.cleanObjs[1];
        Assert.True(brush.activeSelf);
        Assert.False(tube.activeSelf);

        Brush(c);
        Assert.False(brush.activeSelf);
        Assert.True(c.dust[0].getAlpha() <= 0);
        Assert.True(tube.activeSelf);
        Assert.Equal(0.01f, c.bar.transform.localScale.x);

        Shampoo(c);
        Assert.False(tube.activeSelf);
        Assert.All(c.shampPastes, s => Assert.Equal(Vector3.one, s.transform.localScale));
        Assert.True(Draggable(c.shampPastes[0]));

        Scrub(c.onDragFinger, c.shampPastes, () => done > 0);
        Assert.Equal(1, done);
        Assert.Equal(0f, c.GetComponent<CanvasGroup>().alpha);

        c.startCleaningProcess(); // played again from the first step
        Assert.True(brush.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FingerOverSeveralPastesEndsTheStepOnce()
    {
        var c = Scene(0, "01");
        int done = 0;
        c.OnComplete.AddListener(() => done++);
        foreach (var s in c.shampPastes) s.SetPosition(c.shamppastParent);
        Brush(c);
        Shampoo(c);

        for (int i = 0; i < 110; i++) c.onDragFinger(); // still rubbing a moment after the bar fills

        Assert.Equal(1, done);
        Assert.False(c.cleanObjs[1].activeSelf);
    }

    [Fact]
    public void ALeftoverPasteDoesNotEndTheBrushStep()
    {
        var c = Scene(0, "10");
        int done = 0;
        c.OnComplete.AddListener(() => done++);
        Shampoo(c);
        Scrub(c.onDragFinger, c.shampPastes, () => c.cleanObjs[0].activeSelf);
        c.BeginDrag(c.cleanObjs[0]);
        c.onDragFinger(); // the finger on a paste with a little left
        Assert.Equal(0, done);
        Brush(c);
        Assert.Equal(1, done);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BrushWithoutParticlesOverPatchesLyingTogetherEndsOnlyItsStep()
    {
        var c = Scene(0, "01");
        int done = 0;
        c.OnComplete.AddListener(() => done++);
        c.cleanParticles = new ParticleSystem[0];
        foreach (var d in c.dust) d.SetPosition(c.dust[0]);
        c.dust[0].setAlpha(0.985f); // one patch a little lighter
        c.cleanObjs[0].transform.position = new Vector3(1, -1, 100); // the brush rests by the dust
        Brush(c);
        Assert.True(c.cleanObjs[1].activeSelf);
        Assert.Equal(0, done);
    }

    [Fact]
    public void ASceneWhoseOnlyStepIsToolOneStarts()
    {
        var c = Scene(0, "1");
        Assert.True(c.cleanObjs[1].activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ZoomToolCountsEachPatchOnce()
    {
        var c = Scene(5, "0");
        int done = 0;
        c.OnComplete.AddListener(() => done++);
        var glass = c.cleanObjs[0];

        foreach (int i in new[] { 0, 0, 1, 2 })
        {
            c.BeginDrag(glass);
            TestKit.PointAt(c.dust[i]);
            c.onDrag();
            c.EndDragZoom();
        }
        Assert.Equal(0.75f, c.bar.transform.localScale.x);
        Assert.False(c.dust[0].activeSelf);
        Assert.Equal(0, done);

        c.BeginDrag(glass);
        TestKit.PointAt(c.dust[3]);
        c.onDrag();
        c.EndDragZoom();
        Assert.Equal(1, done);
    }

    /// <summary>A single tool, object "0" holding CleanToolControl, and a shampoo tube "1"; Start has run.</summary>
    static CleanToolControl ToolScene(out Parts p, out GameObject tube)
    {
        p = new Parts();
        var t = Tool("0", 0, -8).AddComponent<CleanToolControl>();
        t.hand = p.hand;
        t.loader = p.loader;
        t.bar = p.bar;
        t.dust = p.dust;
        t.shamppastParent = p.head;
        t.animShamp = p.anim;
        t.shampPastes = p.pastes;
        t.cleanParticle = TestKit.Particle("bubbles");
        t.runObj = p.finger;
        t.OnComplete = new UnityEvent();
        tube = Tool("1", 2, -8);
        Engine.Frame();
        return t;
    }

    [Fact]
    public void ToolFiresOnCompleteWhenItsBarFills()
    {
        var t = ToolScene(out var p, out _);
        int done = 0;
        t.OnComplete.AddListener(() => done++);
        foreach (var d in p.dust) d.SetPosition(p.dust[0]);
        p.dust[0].setAlpha(0.985f); // one piece a little lighter
        t.transform.position = new Vector3(1, -1, 100); // the tool rests by the dust
        var start = t.transform.position;

        t.BeginDrag();
        Assert.True(p.loader.activeSelf);
        Scrub(t.onDrag, p.dust, () => done > 0);
        for (int i = 0; i < 10; i++) t.onDrag(); // still rubbing a moment after the bar fills
        t.EndDrag();

        Assert.Equal(1, done);
        Assert.True(t.cleanParticle.emitted > 0);
        Assert.Equal(start, t.transform.position);
        Assert.Equal(0f, t.GetComponent<CanvasGroup>().alpha);
        Assert.False(p.loader.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ToolWithoutParticlesStillWipesTheDust()
    {
        var t = ToolScene(out var p, out _);
        int done = 0;
        t.OnComplete.AddListener(() => done++);
        t.cleanParticle = null;
        t.BeginDrag();
        Scrub(t.onDrag, p.dust, () => done > 0);
        Assert.Equal(1, done);
    }

    [Fact]
    public void FingerOverSeveralPastesFiresOnCompleteOnce()
    {
        var t = ToolScene(out var p, out _);
        int done = 0;
        t.OnComplete.AddListener(() => done++);
        foreach (var s in p.pastes) s.SetPosition(p.head);
        TestKit.PointAt(p.head);

        t.BeginDrag();
        for (int i = 0; i < 110; i++) t.onDragFinger(); // still rubbing a moment after the bar fills
        t.EndDrag();

        Assert.Equal(1, done);
    }

    [Fact]
    public void ShampooDroppedAwayGoesBackAndOnTheHeadEndsWithThePasteAnimation()
    {
        var t = ToolScene(out var p, out var tube);
        int done = 0;
        t.OnComplete.AddListener(() => done++);
        var start = tube.transform.position;

        void DropTube(Vector3 at)
        {
            t.BeginDragShamp(tube);
            Engine.SetPointer(at);
            t.onDragShamp();
            t.EndDragShamp();
        }

        DropTube(new Vector3(20, -8, 100));
        Engine.Run(8f);
        Assert.True(tube.activeSelf);
        Assert.Equal(start, tube.transform.position);
        Assert.False(p.anim.activeSelf);
        Assert.Equal(0, done);

        DropTube(p.head.transform.position);
        Assert.False(tube.activeSelf);
        Engine.Run(7.5f);
        Assert.True(p.anim.activeSelf);
        Assert.Equal(0, done);
        Engine.Run(0.4f);
        Assert.False(p.anim.activeSelf);
        Assert.All(p.pastes, s => Assert.Equal(Vector3.one, s.transform.localScale));
        Assert.Equal(1, done);
        Assert.Empty(Engine.Exceptions);
    }
}
