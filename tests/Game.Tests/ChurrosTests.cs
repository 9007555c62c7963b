/*
 * Plays the churros level through its level panel: choosing a level, making and serving an order,
 * scoring, and going back to the panel for the next level. Build creates the panel and the level
 * anew each time it is called, storing them in the two fields the helpers share. Open starts a
 * level and waits for a customer, MakeFood and MakeSauce chain the level's drag handlers and
 * button presses with waits between steps, and ServeFood and ServeSauce hand the results to a
 * target. Tests call these in that order and check the level's flags, texts, locks and the saved
 * "Grade".
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static LevelKit;
using Random = UnityEngine.Random;

/// <summary>
/// The churros level, from its level panel through an order made with bowl, machine, fryer, plate
/// and sauce, served for points, to level complete and the next level.
/// </summary>
public class ChurrosTests
{
    /// <summary>
    /// Set by each Build. A test that builds twice replaces both objects.
    /// </summary>
    churiosLP panel;
    churios level;

    /// <summary>The level panel (shown) and the churros level (hidden until a level is chosen), as the scene holds them.</summary>
    void Build(int currentLevel = 1, int grade = 0)
    {
        Engine.Reset();
        Random.InitState(7);
        // CommonManager is static, so each build sets the current level and a fresh completion
        // array with one entry for each of the six levels.
        CommonManager.currentLevel = currentLevel;
        CommonManager.IsLevelCompleted = new bool[6];
        if (grade > 0)
        {
            // A grade above 0 is stored as saved progress with the "callOnce" flag, as a returning
            // player's prefs. Grade 3 opens three levels on the panel.
            PlayerPrefs.SetInt("callOnce", 1);
            PlayerPrefs.SetInt("Grade", grade);
        }
        TestKit.Sound();
        int n = 0;
        // Every object has its own place, so a drop hits only the one it is aimed at, on the canvas plane 100
        // in front of the camera, where a drag puts what it moves.
        GameObject O(string name, bool active = true)
        {
            // n increases with each object, so objects lie at x = 0, 10, 20 and so on.
            var go = TestKit.Img(name, null, active, new Vector3(10 * n++, 0, 100));
            go.AddComponent<CanvasGroup>();
            return go;
        }
        GameObject[] Os(string prefix, int count, bool active = true) => Enumerable.Range(0, count).Select(i => O(prefix + "-" + i, active)).ToArray();
        // Sauce popups and sauce slots get an "Inside" child image.
        GameObject WithChild(GameObject go) { TestKit.Img("Inside", go); return go; }

        var levelObj = TestKit.Obj("Churros", active: false);
        var c = level = levelObj.AddComponent<churios>();
        c.levelText = TestKit.Label("Level");
        c.TargetText = TestKit.Label("Target");
        c.scoreText = TestKit.Label("Score");
        c.finallevelText = TestKit.Label("FinalLevel");
        c.finalscoretext = TestKit.Label("FinalScore");
        c.FinalTargetText = TestKit.Label("FinalTarget");
        // Each array holds one entry per level. The target of level k is StaticLevelsScore[k - 1],
        // so level 3's target is 75.
        c.BarSpeed = new float[] { 20, 20, 20, 20, 20, 20 };
        c.StaticLevelsScore = new[] { 25, 50, 75, 100, 125, 150 };
        c.hitValue = c.CharHit = c.BowlHit = 1;
        c.Charecters = Os("Customer", 2);
        c.CharPos = Os("CustomerPlace", 4);
        c.CharPopUp = Os("Bubble", 2);
        c.CharLoaders = Os("Patience", 2, false);
        c.CharLoadBar = Os("PatienceBar", 2);
        c.charEyeset = Os("Eyes", 4, false);
        c.PopUpFood1 = O("BubbleFood1");
        c.PopupSauce1 = WithChild(O("BubbleSauce1"));
        c.PopupFood2 = O("BubbleFood2");
        c.PopupSauce2 = WithChild(O("BubbleSauce2"));
        c.MixtureBowl = O("MixtureBowl-0");
        c.machinetop = Os("MachineTop", 3, false);
        c.machinecream = Os("MachineCream", 3, false);
        c.MachineLocks = Os("MachineLock", 3);
        // There is one entry per machine, three in all. The tests show machine m making food kind
        // m.
        c.PlateOnMachines = Os("PlateOnMachine-M", 3, false);
        c.machineBtns = Os("MachineButton", 3, false);
        c.MachineBtnArrows = Os("MachineArrow", 3, false);
        c.creams = Os("Cream", 3, false);
        c.machineLoaders = Os("MachineLoader", 3, false);
        c.MachineLoadBars = Os("MachineBar", 3);
        c.FoodOnMachinePlate = Os("MachineFood", 3);
        c.fryer = O("Fryer-0");
        c.fryerLoader = O("FryerLoader", false);
        c.FryLoadBar = O("FryerBar");
        c.fryinPart = O("Frying", false);
        c.foodPlate = O("PlateStack");
        c.plateOnTray = O("TrayPlates");
        c.tableclothOntable = Os("TablePlace", 3);
        c.PlateOnTables = Os("PlateOnTable", 3);
        c.FoodOnPlate = Os("FoodOnPlate", 3);
        c.EmptyBowls = Os("EmptyBowl", 2);
        c.ketchups = Os("Sauce", 2);
        c.SauceHit = Os("SauceSlot", 2).Select(WithChild).ToArray();
        c.SauceInsideBowl = Os("SauceInside", 2, false);
        c.CketchupOvertop = Os("PourSauce0", 2, false);
        c.MketchupOvertop = Os("PourSauce1", 2, false);
        // There are two ticks per customer: who * 2 for food and who * 2 + 1 for sauce.
        c.ticks = Os("Tick", 4, false);
        c.coinBtns = Os("Coin", 2, false);
        // RunObjects[0] is the tray plate that MakeFood carries under a machine.
        c.RunObjects = Os("Carried", 4);
        c.dustbin = O("Dustbin");
        c.Hand = O("Hand");
        c.levelCompletePanel = O("LevelComplete");
        c.myManager = levelObj;
        c.CharecterSpr = TestKit.Sprs("Customer", 4);
        c.FoodSpr = TestKit.Sprs("Food", 3);
        c.FryFoodSpr = TestKit.Sprs("FriedFood", 3);
        c.fryerSpr = TestKit.Sprs("Frying", 3);
        c.FinalFrySpr = TestKit.Sprs("Fried", 3);
        c.SauceBowlSpr = TestKit.Sprs("Bowl", 2);
        c.SuaceSpr = TestKit.Sprs("Sauce", 2);
        c.PlateSpr = TestKit.Spr("Plate");
        c.greenBtnSpr = TestKit.Spr("Green");
        c.redBtnSpr = TestKit.Spr("Red");
        c.frynetSpr = TestKit.Spr("FryNet");
        // What pops up is held shown at scale 0 until then.
        foreach (var go in c.CharPopUp.Concat(c.PlateOnTables).Concat(c.SauceHit).Append(c.levelCompletePanel))
            go.transform.localScale = Vector3.zero;

        // The panel has six locks and six level buttons.
        var panelObj = TestKit.Obj("LevelPanel", active: false);
        panel = panelObj.AddComponent<churiosLP>();
        panel.locksP = TestKit.Obj("Locks");
        panel.BtnsP = TestKit.Obj("LevelButtons");
        for (int i = 0; i < 6; i++)
        {
            TestKit.Img("Lock" + i, panel.locksP);
            TestKit.Img("Level" + i, panel.BtnsP).AddComponent<CanvasGroup>();
        }
        panel.LevelTargert = new[] { 25, 50, 75, 100, 125, 150 };
        // The panel object is both the level-select popup and the level's star panel, so finishing
        // a level leads back to it.
        panel.levelPopUp = c.levelStarPanel = panelObj;
        panel.churiosManager = levelObj;
        // The panel is switched on last and given a frame, after the saved grade is in place,
        // because its locks follow "Grade".
        panelObj.SetActive(true);
        Engine.Frame();
    }

    /// <summary>Chooses a level on the panel and waits for the customer to walk in and show the order.</summary>
    void Open(int button)
    {
        panel.LevelSelectBtns(button);
        // A 2.6 s wait lets the customer walk in and show the order.
        Engine.Run(2.6f);
    }

    /// <summary>Mixture into machine m, tray plate under it, the machine run, the batch fried and put on table plate 0.</summary>
    void MakeFood(int m)
    {
        var c = level;
        // The machine must be unlocked; on level 1 only machine 0 is unlocked.
        Drag(c.mixBowlBeginDrag, c.MixBowlOnDrag, c.EndDrag, c.MixtureBowl, c.machinetop[m]);
        Engine.Run(1.6f);
        Drag(c.Plate2MachineBeginDrag, c.Plate2MachineOnDrag, c.Plate2MachineEndDrag, c.RunObjects[0], c.PlateOnMachines[m]);
        // The machine button is pressed twice, 1.1 s apart, before the plate is taken to the
        // fryer.
        c.machinebtnClick(m);
        Engine.Run(1.1f);
        c.machinebtnClick(m);
        Drag(c.FryerBeginDrag, c.FryerOnDrag, c.FryerEndDrag, c.PlateOnMachines[m], c.fryer);
        Engine.Run(1.1f);
        // Table place 0 gets a plate from the stack before the fry is moved onto it. This sets
        // IsFoodOnPlate[0].
        Drag(c.Plate2TableBD, c.Plate2TableOD, c.Plate2TableED, c.foodPlate, c.tableclothOntable[0]);
        Drag(c.Fryer2ServeBD, c.Fryer2ServeOD, c.Fryer2ServeED, c.fryer, c.PlateOnTables[0]);
    }

    /// <summary>A bowl of one kind put in sauce slot 0 and a sauce of one kind poured into it.</summary>
    void MakeSauce(int bowl, int sauce)
    {
        var c = level;
        // Slot 0 takes a bowl first, and then the sauce is poured into it.
        Drag(c.SauceBowlBG, c.SauceBowlOD, c.SauceBowlED, c.EmptyBowls[bowl], c.SauceHit[0]);
        Drag(c.SauceBeginDrag, c.SauceOnDrag, c.SauceEndDrag, c.ketchups[sauce], c.SauceHit[0]);
        Engine.Run(2.6f);
    }

    void ServeFood(GameObject to) => Drag(level.food2customerBD, level.food2customerOD, level.food2customerED, level.PlateOnTables[0], to);

    void ServeSauce(GameObject to) => Drag(level.FinalSauceBD, level.FinalSauceOD, level.FinalSauceED, level.SauceHit[0], to);

    [Fact]
    public void OrderMadeAndServedEarnsPointsCompletesTheLevelAndOpensTheNext()
    {
        Build();
        Assert.False(panel.locks[0].activeSelf);
        Assert.True(panel.locks[1].activeSelf);
        Open(0);
        var c = level;
        int who = c.CharID;
        Assert.Equal("25", c.TargetText.text);
        Assert.False(panel.gameObject.activeSelf);
        // Customer 0 stands at CharPos[1] and customer 1 at CharPos[3].
        Assert.Equal(c.CharPos[who == 0 ? 1 : 3].transform.position, c.Charecters[who].transform.position);
        Assert.Equal(Vector3.one, c.CharPopUp[who].transform.localScale);

        MakeFood(0);
        Assert.True(c.IsFoodOnPlate[0]);
        ServeFood(c.Charecters[who]);
        Assert.True(c.ticks[who * 2].activeSelf);
        MakeSauce(c.PrebowlID, c.SauceOrderID);
        ServeSauce(c.Charecters[who]);
        Assert.True(c.coinBtns[who].activeSelf);
        Assert.False(c.CharPresentOnScreen[who]);

        // Scoring pays level 1's 25 points and raises "Grade" to 2. It also hides the level, and
        // the completion panel then grows from scale 0 to 1 within 1.1 s.
        c.scoreCard(who);
        Assert.Equal("25", c.scoreText.text);
        Assert.Equal(2, PlayerPrefs.GetInt("Grade"));
        Assert.False(c.gameObject.activeSelf);
        Assert.Equal("25", c.finalscoretext.text);
        Engine.Run(1.1f);
        Assert.Equal(Vector3.one, c.levelCompletePanel.transform.localScale);

        // Going back to the panel shows level 2 open and level 3 still locked.
        c.TempNext();
        Assert.True(panel.gameObject.activeSelf);
        Assert.False(panel.locks[1].activeSelf);
        Assert.True(panel.locks[2].activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SavedGradeOpensLevelsOnThePanel()
    {
        Build(grade: 3);
        Assert.All(panel.locks.Take(3), l => Assert.False(l.activeSelf));
        Assert.All(panel.locks.Skip(3), l => Assert.True(l.activeSelf));
        // Islocked matches the lock objects: the first three are open and the last three locked.
        Assert.Equal(new[] { false, false, false, true, true, true }, panel.Islocked);
    }

    [Fact]
    public void TheTappedLevelIsPlayedAndTheSavedGradeNeitherDropsNorPassesTheLastLevel()
    {
        Build(grade: 3);
        Open(0);
        // Replaying level 1 with grade 3 leaves "Grade" at 3, so level 4 stays locked.
        level.scoreCard(0);
        Assert.Equal(3, PlayerPrefs.GetInt("Grade"));
        level.TempNext();
        Assert.True(panel.locks[3].activeSelf);
        Open(2);
        // Tapping button 2 plays level 3 with target 75, and machine 1 is unlocked on that level.
        Assert.Equal(new[] { "3", "75" }, new[] { level.levelText.text, level.TargetText.text });
        Assert.False(level.MachineLocks[1].activeSelf);

        Build(grade: 6);
        Open(5);
        // On the last level, repeated scoring keeps "Grade" at 6, and the next step returns to the
        // panel.
        for (int i = 0; i < 6; i++) level.scoreCard(0);
        level.TempNext();
        Assert.Equal(6, PlayerPrefs.GetInt("Grade"));
        Assert.True(panel.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LockedMachineRefusesTheMixtureAndLevelFiveOpensAll()
    {
        Build();
        Open(0);
        Assert.False(level.MachineLocks[0].activeSelf);
        Assert.True(level.MachineLocks[1].activeSelf);
        // Machine 1 is locked on level 1, so the mixture stays in its bowl and the machine stays
        // unfilled.
        Drag(level.mixBowlBeginDrag, level.MixBowlOnDrag, level.EndDrag, level.MixtureBowl, level.machinetop[1]);
        Engine.Run(1.6f);
        Assert.True(level.MixtureBowl.activeSelf);
        Assert.False(level.IsMachineFilled[1]);

        Build(5);
        Open(4);
        // Level 5 unlocks all three machines.
        Assert.All(level.MachineLocks, l => Assert.False(l.activeSelf));
    }

    [Fact]
    public void CustomerWhoseBarRunsOutLeavesUnservedAndTheNextComesIn()
    {
        Build();
        Open(0);
        int who = level.CharID;
        // After 19.1 s without service, the customer has left.
        Engine.Run(19.1f);
        Assert.False(level.CharPresentOnScreen[who]);
        Assert.False(level.CharLoaders[who].activeSelf);
        Engine.Run(1f);
        // One second later, the second customer has entered. No coin shows and the score is still
        // 0.
        Assert.Equal(2, level.CharEntryCount);
        Assert.True(level.CharPresentOnScreen[level.CharID]);
        Assert.All(level.coinBtns, b => Assert.False(b.activeSelf));
        Assert.Equal("0", level.scoreText.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WrongFoodAndWrongSauceAreRefusedAndTheBinEmptiesThem()
    {
        // Level 3 is chosen so that machine 1 is unlocked and 1 - FoodorderID can make the other
        // food.
        Build(3);
        Open(2);
        var c = level;
        var customer = c.Charecters[c.CharID];
        MakeFood(1 - c.FoodorderID);
        ServeFood(customer);
        MakeSauce(c.PrebowlID, 1 - c.SauceOrderID);
        ServeSauce(customer);
        // The wrong food and sauce are refused and stay on the table.
        Assert.All(c.ticks, t => Assert.False(t.activeSelf));
        Assert.True(c.IsFoodOnPlate[0]);
        Assert.True(c.IsSauceOnTable[0]);

        // The bin clears the table plate and its food, and the sauce slot and its filled flag.
        Drag(c.food2customerBD, c.food2customerOD, c.food2customerED, c.PlateOnTables[0], c.dustbin);
        ServeSauce(c.dustbin);
        Assert.False(c.IsFoodOnPlate[0]);
        Assert.False(c.IsPlateOnTable[0]);
        Assert.False(c.IsSauceOnTable[0]);
        Assert.False(c.IsSauceFilled[0]);
        MakeSauce(c.PrebowlID, c.SauceOrderID);
        ServeSauce(customer);
        // The correct sauce then earns the customer's sauce tick.
        Assert.True(c.ticks[c.CharID * 2 + 1].activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FilledSauceSlotTakesNoSecondPourWhileTheOtherSlotStillTakesOne()
    {
        Build();
        Open(0);
        var c = level;
        // Slot 1 gets a bowl but no sauce.
        Drag(c.SauceBowlBG, c.SauceBowlOD, c.SauceBowlED, c.EmptyBowls[0], c.SauceHit[1]);
        MakeSauce(0, 1);
        MakeSauce(0, 0);
        // Slot 0 already holds sauce 1, so the second pour is refused.
        Assert.Equal(1, c.sauceID);
        Drag(c.SauceBeginDrag, c.SauceOnDrag, c.SauceEndDrag, c.ketchups[1], c.SauceHit[1]);
        // Slot 1 still takes a pour.
        Assert.Equal(1, c.sauceID2);
    }

    [Fact]
    public void BinnedFryLeavesPlatedFoodAndTheNextLevelStartsWithEmptyPlatesAndSauceSlots()
    {
        Build();
        Open(0);
        var c = level;
        MakeFood(0);
        MakeFood(0); // plate 0 is full, so this fry waits in the fryer
        // A plate goes to table place 1 and the waiting fry is binned; plate 0 keeps its food.
        Drag(c.Plate2TableBD, c.Plate2TableOD, c.Plate2TableED, c.foodPlate, c.tableclothOntable[1]);
        Drag(c.Fryer2ServeBD, c.Fryer2ServeOD, c.Fryer2ServeED, c.fryer, c.dustbin);
        Assert.True(c.FoodOnPlate[0].activeSelf);
        Assert.True(c.IsFoodOnPlate[0]);
        MakeSauce(0, 0);

        c.TempNext();
        // Going to the next level clears every table plate.
        Assert.All(c.IsPlateOnTable, Assert.False);
        Open(0);
        MakeSauce(0, 1);
        // Sauce slot 0 was filled before, but it takes a new pour on the restarted level.
        Assert.Equal(1, c.sauceID);
        Assert.Empty(Engine.Exceptions);
    }
}
