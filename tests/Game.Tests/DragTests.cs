/*
 * Drives the drag managers by calling their begin, drag and end handlers directly. Before each
 * drag call the test puts the pointer over an object or point, so what lies under the pointer at
 * the last drag call decides where a drop lands. Each builder resets the engine, wires the
 * manager's fields by hand and adds a persistent listener that increments the shared completed
 * counter. It then advances at least one frame so Start-time setup has run before the test acts.
 * Drop, Carry, Fill and Step bundle the begin, drag, end order each manager expects, and several
 * tests end by asserting the engine recorded no exceptions.
 */
using System;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The drag mini-games. Objects dropped on their own targets, a tool that carries items to a
/// target, a tool that fills slots in order, and the simple drag steps (pieces, groups, model parts, feeding).
/// </summary>
public class DragTests
{
    /// <summary>
    /// Counts completion-event calls within one test; xunit builds a new instance per test, so it
    /// starts at 0 each time, but it is not cleared when a test builds a second manager.
    /// </summary>
    int completed;

    /// <summary>A point on the canvas plane, 100 in front of the camera, where dragged objects land.</summary>
    static Vector3 At(float x, float y) => new Vector3(x, y, 100);

    /// <summary>An image at (x, y) on the canvas plane, showing a sprite named after it.</summary>
    static GameObject O(string name, float x, float y, bool active = true, GameObject parent = null)
    {
        var go = TestKit.Img(name, parent, active);
        // Dropped objects are expected back at exactly this position after a miss, so the tests
        // compare against At(x, y) built the same way.
        go.transform.position = At(x, y);
        // Naming the sprite after the object lets tests tell which item ended up in a slot or on a
        // tool, e.g. a slot showing sprite "Fruit1" holds the item built as Fruit1.
        go.GetComponent<Image>().sprite = TestKit.Spr(name);
        return go;
    }

    /// <summary>n images in a row, 5 apart, at height y.</summary>
    static GameObject[] Os(string prefix, float y, int n, bool active = true)
    {
        var list = new GameObject[n];
        // Spacing is along x only: Os("Item", 0, 3) puts Item0 at (0, 0), Item1 at (5, 0) and
        // Item2 at (10, 0), so items and their targets never share a point.
        for (int i = 0; i < n; i++) list[i] = O(prefix + i, 5 * i, y, active);
        return list;
    }

    /// <summary>Puts the pointer on a point or object and runs the drag handler, as a drag over it would.</summary>
    static void Over(GameObject target, Action onDrag) { TestKit.PointAt(target); onDrag(); }

    /// <summary>Three objects in steps {2,1}, their targets and end images; the setup runs a second after Start.</summary>
    DragAndDropManager DragAndDrop(bool freeze = false)
    {
        // Clears objects and recorded exceptions left by earlier tests before this scene is built.
        Engine.Reset();
        TestKit.Sound();
        var m = TestKit.Obj("DragAndDrop").AddComponent<DragAndDropManager>();
        m.DragObjects = Os("Item", 0, 3);
        m.DragHit = Os("Place", 10, 3);
        m.DragEndObjects = Os("Placed", 10, 3);
        // Step sizes, not indexes: two objects form step 0 and one forms step 1, which is why the
        // first test expects the objects renamed DragObjects-0-0, DragObjects-0-1 and
        // DragObjects-1-2.
        m.ItemSeparator = new[] { "2", "1" };
        // Built inactive; the first test checks that setup turns it on as a hint.
        m.HandArrow = O("Hand", 0, 0, false);
        m.StarParticle = TestKit.Particle("Stars");
        m.isFreezeMode = freeze;
        // A persistent listener is stored on the event's serialized list, so it is what the
        // manager's own Invoke reaches; each call bumps completed.
        UnityEventTools.AddPersistentListener(m.onCompleteDrag, () => completed++);
        // Running a little past one second leaves margin so the delayed setup has surely finished
        // before any drag.
        Engine.Run(1.1f);
        return m;
    }

    /// <summary>
    /// Only one drag call is made, over the target, so the drop is judged against that single
    /// pointer position.
    /// </summary>
    static void Drop(DragAndDropManager m, GameObject obj, GameObject target)
    {
        m.beginDragItems(obj);
        Over(target, m.onDragItems);
        m.EndDragItems();
    }

    [Fact]
    public void DragAndDrop_EachObjectOnItsTargetStaysAndTheLastFiresOnCompleteDrag()
    {
        var m = DragAndDrop();
        var audio = GameObject.FindGameObjectWithTag("Player").GetComponent<AudioManager>();
        Assert.Equal(new[] { "DragObjects-0-0", "DragObjects-0-1", "DragObjects-1-2" }, Array.ConvertAll(m.DragObjects, o => o.name));
        Assert.All(m.DragEndObjects, o => Assert.False(o.activeSelf));
        Assert.All(m.DragObjects, o => Assert.True(o.GetComponent<CanvasGroup>().blocksRaycasts));
        Assert.True(m.HandArrow.activeSelf);

        // Item 1 is placed before item 0, which works because both belong to step 0.
        Drop(m, m.DragObjects[1], m.DragHit[1]);
        Assert.False(m.DragObjects[1].activeSelf);
        Assert.True(m.DragEndObjects[1].activeSelf);
        Assert.False(m.HandArrow.activeSelf);
        Assert.True(m.StarParticle.isPlaying);
        // Exactly one reveal sound per correct drop; a second would fail Assert.Single.
        Assert.Single(audio.revealSrc.played);
        // One correct drop out of three must not fire the completion event.
        Assert.Equal(0, completed);

        Drop(m, m.DragObjects[0], m.DragHit[0]);
        Drop(m, m.DragObjects[2], m.DragHit[2]);
        Assert.All(m.DragEndObjects, o => Assert.True(o.activeSelf));
        // After all three drops the counters read 3 completed and 0 remaining, and the event has
        // fired once, not once per drop.
        Assert.Equal(3, m.CompletedItems);
        Assert.Equal(0, m.RemainingItems);
        Assert.Equal(1, completed);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DragAndDrop_DropOnAnotherTargetOrOffTargetGoesBackAndCountsNothing()
    {
        var m = DragAndDrop();
        var item = m.DragObjects[0];
        // Item 0 on target 1: a real target, but not its own, so nothing is placed and the end
        // image stays hidden.
        Drop(m, item, m.DragHit[1]);
        Assert.True(item.activeSelf);
        // A refused drop puts the item back at its start, (0, 0), not where the pointer left it.
        Assert.Equal(At(0, 0), item.transform.position);
        Assert.False(m.DragEndObjects[1].activeSelf);

        m.beginDragItems(item);
        // No object was built at (0, 5), so this drop lands on nothing.
        Engine.SetPointer(At(0, 5));
        m.onDragItems();
        m.EndDragItems();
        Assert.True(item.activeSelf);
        Assert.Equal(At(0, 0), item.transform.position);
        Assert.Equal(0, m.CompletedItems);
        Assert.Equal(0, completed);
    }

    [Fact]
    public void DragAndDrop_FreezeModeLocksDraggingAfterEachCorrectDrop()
    {
        var m = DragAndDrop(freeze: true);
        Drop(m, m.DragObjects[0], m.DragHit[0]);
        // A correct drop in freeze mode sets isFreeze, which blocks the next drag.
        Assert.True(m.isFreeze);

        Drop(m, m.DragObjects[1], m.DragHit[1]);
        Assert.True(m.DragObjects[1].activeSelf);
        // The frozen drop of item 1 is sent back to its start (5, 0) and not counted, leaving
        // CompletedItems at 1.
        Assert.Equal(At(5, 0), m.DragObjects[1].transform.position);
        Assert.Equal(1, m.CompletedItems);

        // Clearing the flag by hand is what lets the same drop count on retry.
        m.isFreeze = false;
        Drop(m, m.DragObjects[1], m.DragHit[1]);
        Assert.Equal(2, m.CompletedItems);
    }

    /// <summary>A tool (with the image it carries as a child), two items, one target and two end slots.</summary>
    DragAndDropWithToolManager ToolCarry(bool tutorial = true)
    {
        Engine.Reset();
        TestKit.Sound();
        var m = TestKit.Obj("ToolCarry").AddComponent<DragAndDropWithToolManager>();
        m.DragTool = O("Spoon", -10, 0);
        m.DragTool.AddComponent<CanvasGroup>();
        // The carried image is a child of the tool, built hidden; pickup shows it with the picked
        // item's sprite.
        m.hitObjOnTool = O("OnSpoon", -10, 0, false, m.DragTool);
        m.DragObjects = Os("Fruit", 0, 2);
        // One shared target for both items, unlike DragAndDrop where each item has its own.
        m.DragHit = new[] { O("Bowl", 0, 10) };
        m.DragEndObjects = Os("InBowl", 10, 2);
        // Both fruits form one step, so either may be carried first.
        m.ItemSeparator = new[] { "2" };
        m.HandArrow = O("Hand", 0, 0, false);
        m.StarParticle = TestKit.Particle("Stars");
        m.TutorialMode = tutorial;
        UnityEventTools.AddPersistentListener(m.onCompleteDrag, () => completed++);
        // One frame is enough here; this manager needs no delayed setup.
        Engine.Frame();
        return m;
    }

    static void Carry(DragAndDropWithToolManager m, GameObject item, GameObject target)
    {
        m.beginDragTool(m.DragTool);
        // Passing over the item first is what picks it up; the second drag call, over the target,
        // is where EndDragTool drops it.
        Over(item, m.onDragTool);
        Over(target, m.onDragTool);
        m.EndDragTool();
    }

    [Fact]
    public void ToolCarry_TheToolPicksItemsUpAndDropsThemOnTheTargetThenOnCompleteDrag()
    {
        var m = ToolCarry();
        var audio = GameObject.FindGameObjectWithTag("Player").GetComponent<AudioManager>();
        Assert.All(m.DragEndObjects, o => Assert.False(o.activeSelf));

        m.beginDragTool(m.DragTool);
        Over(m.DragObjects[1], m.onDragTool);
        // Pickup hides the fruit, shows it on the tool and plays the drop sound once.
        Assert.False(m.DragObjects[1].activeSelf);
        Assert.True(m.hitObjOnTool.activeSelf);
        Assert.Equal("Fruit1", m.hitObjOnTool.GetSprite().name);
        Assert.Single(audio.dropSrc.played);
        Over(m.DragHit[0], m.onDragTool);
        m.EndDragTool();
        Assert.False(m.hitObjOnTool.activeSelf);
        // After a successful drop the tool goes back to its start (-10, 0) with nothing on it.
        Assert.Equal(At(-10, 0), m.DragTool.transform.position);
        Assert.True(m.DragEndObjects[0].activeSelf);
        // End slots fill in drop order: Fruit1, carried first, lands in slot 0 even though its
        // index is 1.
        Assert.Equal("Fruit1", m.DragEndObjects[0].GetSprite().name);
        Assert.True(m.StarParticle.isPlaying);
        Assert.Equal(0, completed);

        Carry(m, m.DragObjects[0], m.DragHit[0]);
        Assert.Equal("Fruit0", m.DragEndObjects[1].GetSprite().name);
        // After the last item the tool is hidden and the event fires once.
        Assert.False(m.DragTool.activeSelf);
        Assert.Equal(1, completed);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ToolCarry_AMissedDropKeepsTheItemOnTheToolAndItCarriesOneAtATime()
    {
        var m = ToolCarry();
        m.beginDragTool(m.DragTool);
        Over(m.DragObjects[0], m.onDragTool);
        Over(m.DragObjects[1], m.onDragTool);
        // While the tool carries Fruit0, passing over Fruit1 does not pick it up.
        Assert.True(m.DragObjects[1].activeSelf);
        m.EndDragTool();
        // A missed end sends the tool back to its start but keeps Fruit0 on it.
        Assert.Equal(At(-10, 0), m.DragTool.transform.position);
        Assert.True(m.hitObjOnTool.activeSelf);
        Assert.False(m.DragEndObjects[0].activeSelf);

        m.beginDragTool(m.DragTool);
        // The next drag goes straight to the target, dropping the fruit still carried.
        Over(m.DragHit[0], m.onDragTool);
        m.EndDragTool();
        Assert.Equal("Fruit0", m.DragEndObjects[0].GetSprite().name);
        Assert.Equal(1, m.CompletedItems);
        Assert.Equal(0, completed);
    }

    [Fact]
    public void ToolCarry_WithTheTutorialOffOrNoHandThePickupShowsNoHintAndTheItemsGoIn()
    {
        var m = ToolCarry(tutorial: false);
        m.beginDragTool(m.DragTool);
        Over(m.DragObjects[0], m.onDragTool);
        // With the tutorial off, pickup leaves the hand hidden.
        Assert.False(m.HandArrow.activeSelf);

        m = ToolCarry();
        // Carrying must still work with no hand object assigned.
        m.HandArrow = null; // none set in the scene
        Carry(m, m.DragObjects[0], m.DragHit[0]);
        Carry(m, m.DragObjects[1], m.DragHit[0]);
        // completed spans both builds in this test; the first never finished, so 1 means the
        // second run fired exactly once.
        Assert.Equal(1, completed);
    }

    /// <summary>A tool whose ObjManager names it and its hit point, three items, the drop place and three slots.</summary>
    DragToolManager ToolSlots()
    {
        Engine.Reset();
        TestKit.Sound();
        var tool = O("Whisk", -10, 0);
        tool.AddComponent<CanvasGroup>();
        // The tool's ObjManager names the tool itself as btn and its hidden tip as myParts[0];
        // tests read the tip to see whether something is carried.
        var om = tool.AddComponent<ObjManager>();
        om.btn = tool;
        om.myParts = new[] { O("WhiskTip", -10, 0, false, tool) };
        var m = TestKit.Obj("ToolSlots").AddComponent<DragToolManager>();
        // Looked up by name, so a SettingPanel object must exist by this point.
        m.settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        m.dragToolMngr = om;
        m.hand = O("Hand", 0, 0);
        m.items = Os("Egg", 0, 3);
        m.dropPos = O("Pan", 0, 10);
        // Slots start hidden and are shown one by one as items are dropped.
        m.endItems = Os("InPan", 10, 3, false);
        m.rewP = TestKit.Particle("Reward");
        UnityEventTools.AddPersistentListener(m.NextStep, () => completed++);
        Engine.Frame();
        return m;
    }

    static void Fill(DragToolManager m, GameObject item)
    {
        m.ToolBeginDrag();
        Over(item, m.ToolDrag);
        Over(m.dropPos, m.ToolDrag);
        m.ToolEndDrag();
    }

    [Fact]
    public void ToolSlots_EachDropFillsTheNextSlotAndTheLastFiresNextStep()
    {
        var m = ToolSlots();
        var tool = m.dragToolMngr.btn;
        // Egg2 is dropped first yet fills slot 0: slots follow drop order, not item index.
        Fill(m, m.items[2]);
        Assert.False(m.items[2].activeSelf);
        Assert.True(m.endItems[0].activeSelf);
        Assert.Equal("Egg2", m.endItems[0].GetSprite().name);
        Assert.Equal(At(-10, 0), tool.transform.position);
        // The tip hides again once the item is delivered.
        Assert.False(m.dragToolMngr.myParts[0].activeSelf);
        Assert.True(m.rewP.isPlaying);

        Fill(m, m.items[0]);
        Assert.Equal("Egg0", m.endItems[1].GetSprite().name);
        Assert.False(m.endItems[2].activeSelf);
        Assert.Equal(0, completed);
        Fill(m, m.items[1]);
        Assert.Equal("Egg1", m.endItems[2].GetSprite().name);
        Assert.False(tool.activeSelf);
        Assert.Equal(1, completed);
        // Three fills, three reveal sounds.
        Assert.Equal(3, GameObject.FindGameObjectWithTag("Player").GetComponent<AudioManager>().revealSrc.played.Count);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ToolSlots_AMissedDropLeavesTheToolAtThePickedItemsSpotStillCarrying()
    {
        var m = ToolSlots();
        var tool = m.dragToolMngr.btn;
        m.ToolBeginDrag();
        Over(m.items[1], m.ToolDrag);
        m.ToolEndDrag();
        // Unlike ToolCarry, a missed drop leaves this tool where the item was picked up, (5, 0),
        // with the tip still shown.
        Assert.Equal(At(5, 0), tool.transform.position);
        Assert.True(m.dragToolMngr.myParts[0].activeSelf);
        Assert.False(m.endItems[0].activeSelf);

        m.ToolBeginDrag();
        Over(m.dropPos, m.ToolDrag);
        m.ToolEndDrag();
        // The retried drop delivers Egg1 to slot 0 and only then sends the tool home.
        Assert.Equal("Egg1", m.endItems[0].GetSprite().name);
        Assert.Equal(At(-10, 0), tool.transform.position);
    }

    /// <summary>
    /// One step of the simple drag manager: two pieces named by their target index, group 0 with two slots
    /// and group 1 with one, a model with one end image per character, a mouth and the food it swallows.
    /// </summary>
    SimpleDragManager SimpleDrag()
    {
        Engine.Reset();
        TestKit.Sound();
        // Static character id; with 1 the model drop shows end image 1 rather than the one for the
        // piece index.
        CommonManager.charID = 1;
        var m = TestKit.Obj("SimpleDrag").AddComponent<SimpleDragManager>();
        m.settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        m.hand = O("Hand", 0, 0, false);
        m.runObj = O("Dragged", 0, 0, false);
        m.dragObjsParent = TestKit.Obj("Pieces");
        // Pieces are children of Pieces named "0" and "1"; tests read them back through m.dragObjs
        // and drop each on the target whose index matches its name.
        for (int i = 0; i < 2; i++) O(i.ToString(), 5 * i, 0, true, m.dragObjsParent);
        // Model parts are moved under this object while dragged and back under dragObjsParent
        // after a miss.
        m.dragObjsEndparent = TestKit.Obj("Dragging");
        m.endObjs = Os("Target", 10, 2, false);
        m.group0EndObjs = Os("Group0Slot", 20, 2, false);
        m.group1EndObjs = Os("Group1Slot", 30, 1, false);
        m.model = O("Model", 0, 40);
        m.mouth = O("Mouth", 20, 40);
        m.animFood = O("Bite", 0, 0, false);
        m.rewP = TestKit.Particle("Reward");
        m.hitValue = 2;
        UnityEventTools.AddPersistentListener(m.OnComplete, () => completed++);
        Engine.Frame();
        // Called after the frame; a test calls it again later, after which a slot it had refused
        // accepts a piece.
        m.StartDrag();
        return m;
    }

    /// <summary>
    /// Taking the begin and end handlers as delegates lets one helper cover plain, group, model and
    /// feeding drops.
    /// </summary>
    static void Step(SimpleDragManager m, Action<GameObject> begin, GameObject piece, GameObject target, Action end)
    {
        begin(piece);
        Over(target, m.Drag);
        end();
    }

    [Fact]
    public void SimpleDrag_PiecesLandOnTheirTargetsAndGroupsCompleteTheStep()
    {
        var m = SimpleDrag();
        var pieces = m.dragObjs;
        Assert.True(m.hand.activeSelf);

        m.BeginDrag(pieces[1]);
        Assert.False(m.hand.activeSelf);
        // While dragged the piece fades to alpha 0 and runObj shows its sprite in its place.
        Assert.Equal(0f, pieces[1].getAlpha());
        Assert.True(m.runObj.activeSelf);
        Assert.Equal("1", m.runObj.GetSprite().name);
        Over(m.endObjs[1], m.Drag);
        m.EndDrag();
        Assert.False(pieces[1].activeSelf);
        Assert.True(m.endObjs[1].activeSelf);
        Assert.False(m.runObj.activeSelf);
        Assert.True(m.rewP.isPlaying);

        Step(m, m.BeginDrag, pieces[0], m.endObjs[0], m.EndDrag);
        // Group pieces are named group-index; "0-0" dropped on group 0's slot 1 fills that slot
        // and leaves slot 0 hidden.
        Step(m, m.BeginDragGroup, O("0-0", 0, 50), m.group0EndObjs[1], m.EndDragGroup);
        Assert.True(m.group0EndObjs[1].activeSelf);
        Assert.False(m.group0EndObjs[0].activeSelf);
        Step(m, m.BeginDragGroup, O("0-1", 5, 50), m.group0EndObjs[0], m.EndDragGroup);
        // Both group 0 slots are full but group 1 is not, so no completion yet.
        Assert.Equal(0, completed);
        Step(m, m.BeginDragGroup, O("1-0", 10, 50), m.group1EndObjs[0], m.EndDragGroup);
        Assert.Equal(1, completed);
        // Completion also fades the manager's own CanvasGroup to 0.
        Assert.Equal(0f, m.gameObject.GetComponent<CanvasGroup>().alpha);
        // Five reveal sounds: two plain pieces plus three group pieces.
        Assert.Equal(5, GameObject.FindGameObjectWithTag("Player").GetComponent<AudioManager>().revealSrc.played.Count);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SimpleDrag_MissesAndFilledSlotsGiveThePieceBack()
    {
        var m = SimpleDrag();
        var piece = m.dragObjs[0];
        Step(m, m.BeginDrag, piece, m.endObjs[1], m.EndDrag);
        Assert.True(piece.activeSelf);
        // A refused piece gets its alpha back to 1 and runObj hides.
        Assert.Equal(1f, piece.getAlpha());
        Assert.False(m.endObjs[1].activeSelf);
        Assert.False(m.runObj.activeSelf);

        Step(m, m.BeginDragGroup, O("0-0", 0, 50), m.group0EndObjs[0], m.EndDragGroup);
        var second = O("0-1", 5, 50);
        // Group 0's slot 0 is already filled by "0-0", so "0-1" dropped there is refused.
        Step(m, m.BeginDragGroup, second, m.group0EndObjs[0], m.EndDragGroup);
        Assert.True(second.activeSelf);
        Assert.Equal(1f, second.getAlpha());
        Assert.False(m.group0EndObjs[1].activeSelf);

        // After StartDrag runs again, the same drop on slot 0 is accepted.
        m.StartDrag();
        Step(m, m.BeginDragGroup, second, m.group0EndObjs[0], m.EndDragGroup);
        Assert.False(second.activeSelf);
        Assert.Equal(0, completed);
    }

    [Fact]
    public void SimpleDrag_ModelPartsShowTheCharactersImageAndAPieceOnTheModelCompletes()
    {
        var m = SimpleDrag();
        // With charID 1, piece 0 on the model shows endObjs[1], not endObjs[0].
        Step(m, m.BeginDrag, m.dragObjs[0], m.model, m.EndDragModel);
        Assert.False(m.dragObjs[0].activeSelf);
        Assert.True(m.endObjs[1].activeSelf);
        Assert.False(m.endObjs[0].activeSelf);
        Assert.Equal(0, completed);

        var part = m.dragObjs[1];
        m.BeginDragObj(part);
        Assert.Same(m.dragObjsEndparent.transform, part.transform.parent);
        // Nothing was built at (0, 30), so this drop misses the model.
        Engine.SetPointer(At(0, 30));
        m.DragObj();
        m.EndDragModelObj();
        Assert.Same(m.dragObjsParent.transform, part.transform.parent);
        // A missed part returns to its old parent and its start (5, 0).
        Assert.Equal(At(5, 0), part.transform.position);

        m.BeginDragObj(part);
        Over(m.model, m.DragObj);
        m.EndDragModelObj();
        // A hit leaves the part active at the model's position and completes the step.
        Assert.Equal(m.model.transform.position, part.transform.position);
        Assert.True(part.activeSelf);
        Assert.Equal(1, completed);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SimpleDrag_FeedingTakesOnlyTheExpectedFoodOneBiteAtATimeAndEndsInFeedEndCheck()
    {
        var m = SimpleDrag();
        // Only food with id 1 is taken; piece "0" dropped on the mouth is refused.
        m.curFoodId = 1;
        Step(m, m.BeginDrag, m.dragObjs[0], m.mouth, m.EndDragFeed);
        Assert.True(m.dragObjs[0].activeSelf);
        Assert.Equal(1f, m.dragObjs[0].getAlpha());
        Assert.False(m.animFood.activeSelf);

        Step(m, m.BeginDrag, m.dragObjs[1], m.mouth, m.EndDragFeed);
        Assert.False(m.dragObjs[1].activeSelf);
        Assert.True(m.animFood.activeSelf);
        // The accepted bite appears at the mouth with the eaten piece's sprite.
        Assert.Equal(m.mouth.transform.position, m.animFood.transform.position);
        Assert.Equal("1", m.animFood.GetSprite().name);

        var again = O("1", 0, 50);
        // A second piece named "1" is refused while the bite is still playing.
        Step(m, m.BeginDrag, again, m.mouth, m.EndDragFeed);
        Assert.True(again.activeSelf);

        Engine.Run(2.5f);
        // Halfway through, the bite has shrunk to between 0.1 and 0.9 of its size.
        Assert.InRange(m.animFood.transform.localScale.x, 0.1f, 0.9f);
        Assert.Equal(0, completed);
        // By 5.1 seconds in total the bite is hidden and OnComplete has fired once.
        Engine.Run(2.6f);
        Assert.False(m.animFood.activeSelf);
        Assert.Equal(1, completed);

        // Once the bite ends, the same food is accepted again.
        Step(m, m.BeginDrag, again, m.mouth, m.EndDragFeed);
        Assert.False(again.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }
}
