/*
 * Runs one level of a drag-and-drop food-serving game: customers walk in with a random food and
 * sauce order and a patience bar, and the player drags items through a chain of stations to fill
 * that order. Food goes from the mixture bowl to an unlocked machine, from the tray plate to that
 * machine, through two button presses, from the machine plate to the fryer, onto a table plate and
 * from there to the customer. Sauce goes as a bowl to a sauce slot, then a sauce bottle into the
 * bowl, then the bowl to the customer. Every drag uses a begin, drag and end handler sharing Pos
 * and CurDragID, and boolean arrays indexed by machine, plate or slot decide whether each drop is
 * accepted. Four tick objects record what each customer received; a full pair shows a coin, sends
 * the customer out so the next can enter, and coins add to the score until the level target is
 * met.
 */
using UnityEngine;
using UnityEngine.UI;
public class churios : MonoBehaviour
{
    /// <summary>
    /// Found by name in Start and used for every drop sound, particle sound and sound stop.
    /// </summary>
    private SettingsManager settingsMngr;
    public string LevelName;
    public int level1MaxCount = 2;
    /// <summary>
    /// Patience bar durations, one per level, read at BarSpeed[currentLevel - 1], so level 1 uses
    /// element 0 and only levels 1 to 6 have an entry.
    /// </summary>
    public float[] BarSpeed = new float[6];
    /// <summary>
    /// Parallel arrays: Charecters, CharPopUp, CharLoaders and CharLoadBar share a customer index
    /// (0 or 1), the machine arrays share a machine index (0 to 2), and ticks holds four objects
    /// where 0 and 1 are the food and sauce of customer 0 and 2 and 3 are the food and sauce of
    /// customer 1, as checkAllServed reads them.
    /// </summary>
    public GameObject[] Charecters, CharPos, CharPopUp, CharLoaders, CharLoadBar, charEyeset, machineLoaders, MachineLoadBars, MachineLocks
                                     , machinetop, PlateOnMachines, BowlRunObjs, EmptyBowls, machinecream, creams, ketchups, SauceHit, CketchupOvertop, MketchupOvertop, tableclothOntable
                                    , PlateOnTables, FoodOnMachinePlate, FoodOnPlate, SauceInsideBowl, ticks, machineBtns, MachineBtnArrows, coinBtns, RunObjects, TutotrialObjs;
    public GameObject PopUpFood1, PopupSauce1, PopupFood2, plateOnTray, PopupSauce2, fryer, fryerLoader, FryLoadBar, fryinPart
                                    , dustbin, scoreboard, Cream, MixtureBowl, Hand, foodPlate, CurObj, bowlObj, tempCurObj, SuceTempObj, levelStarPanel, levelCompletePanel
                                    , finalSauceObj, KetchupTempObj, myManager, fryerTempObj, levelComplete;
    /// <summary>
    /// Drop radii in world units: hitValue for machine plates, fryer, table and sauce slots,
    /// CharHit for customers and the dustbin in the final drags, BowlHit for the mixture bowl on a
    /// machine top.
    /// </summary>
    public float hitValue, CharHit, BowlHit;
    private float fryerDist;
    public Text scoreText, levelText, TargetText, finalscoretext, finallevelText, FinalTargetText;
    /// <summary>
    /// Which fried food sits on each table plate; written when food is dropped on plate f and read
    /// back into fryFoodID while that plate is dragged to a customer.
    /// </summary>
    public int[] fryFoodOnPlateId = new int[3];
    public int[] levels, StaticLevelsScore;
    /// <summary>
    /// CurDragID is the index parsed from the name of the item being dragged; FoodorderID and
    /// SauceOrderID hold the current order, PrebowlID the ordered bowl type, and PostBowlID and
    /// PostBowlID2 the bowl types placed in sauce slots 0 and 1.
    /// </summary>
    public int CharEntryCount, CurDragID, CharID, MachineID, fryFoodID, sauceID, sauceID2, FoodorderID
                         , SauceOrderID, PrebowlID, PostBowlID, PostBowlID2, finalcount;
    /// <summary>
    /// MBtnClickCount is one counter for all machines and decides whether a button press starts or
    /// collects; guidecount stays 0 until the first final sauce pick-up, and each hand hint is
    /// shown only while it is 0.
    /// </summary>
    private int MBtnClickCount, ChockID, MilkID, RandFood, mixturebowlCount, guidecount, points;
    public Sprite[] CharecterSpr, FoodSpr, FryFoodSpr, SuaceSpr, fryerSpr, FinalFrySpr, tableplateSpr, SauceBowlSpr;
    public Sprite PlateSpr, greenBtnSpr, redBtnSpr, frynetSpr;
    /// <summary>
    /// Start position of the current drag; each begin handler overwrites it and each end handler
    /// snaps the dragged item back to it, so only one drag can be in progress at a time.
    /// </summary>
    private Vector3 Pos;
    /// <summary>
    /// IsMachineFilled is set by a mixture drop and cleared by the tray plate drop, IsPlateOnTable
    /// and IsFoodOnPlate track the three table plates, and IsSauceOnTable and IsSauceFilled track
    /// the two sauce slots.
    /// </summary>
    public bool[] CharPresentOnScreen = new bool[2], ISMachineStart = new bool[3], IsMachineFilled = new bool[3], IsMachineLock = new bool[3]
                , isfryPlateEnabled = new bool[3], IsPlateOnTable = new bool[3], IsFoodOnPlate = new bool[3], IsSauceOnTable = new bool[2]
                , IsSauceFilled = new bool[2], SauceTick = new bool[2], FoodTick = new bool[2];
    /// <summary>
    /// Set when a machine loader finishes and cleared by the next press of that machine's button.
    /// </summary>
    private bool[] MloaderComplete = new bool[3];
    /// <summary>
    /// Cleared when a machine is filled and set again when frying ends, so the mixture bowl feeds
    /// one batch at a time.
    /// </summary>
    public bool mixtureBowlEnable = true;
    public bool IsCharecterOnScreen, IsFoodOnFryer, IsdoubleCharStart;
    //-------Start------
    void Start()
    {
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
    }

    //------OnEnable------
    void OnEnable()
    {
        // Runs each time the level object is enabled: shows level, target and current points,
        // unlocks machines by level and starts the first customer.
        print("LevelCount------------->>>>" + CommonManager.levelCount);
        levelText.text = CommonManager.currentLevel.ToString();
        TargetText.text = CommonManager.curTarget.ToString();
        scoreText.text = points.ToString();
        print("target" + TargetText.text);
        print("Points-Reset---->>>" + points);
        // Levels 1 and 2 unlock machine 0 only, levels 3 and 4 machines 0 and 1, and level 5
        // onward all three; the unlocked set also limits which foods CharecterEntry can order.
        if (CommonManager.currentLevel < 3)
        {
            IsMachineLock[0] = false;
            IsMachineLock[1] = true;
            IsMachineLock[2] = true;
        }
        else if (CommonManager.currentLevel == 3)
        {
            IsMachineLock[0] = false;
            IsMachineLock[1] = false;
            IsMachineLock[2] = true;
        }
        else if (CommonManager.currentLevel == 4)
        {
            IsMachineLock[0] = false;
            IsMachineLock[1] = false;
            IsMachineLock[2] = true;
        }
        else if (CommonManager.currentLevel > 4)
        {
            IsMachineLock[0] = false;
            IsMachineLock[1] = false;
            IsMachineLock[2] = false;
        }

        // This loop only hides the lock objects of unlocked machines and never shows one.
        for (int i = 0; i < MachineLocks.Length; i++)
        {
            if (!IsMachineLock[i])
            {
                MachineLocks[i].SetActive(false);
            }
        }
        // The tray plate stays hidden until fillMachine shows it after a machine has been filled.
        RunObjects[0].SetActive(false);
        // Starts the first customer; each later one is started when the previous one walks out in
        // CharecterExit.
        CharecterEntry();
    }
    public void LevelCheck(int e)
    {
    }

    //------Charecter------
    void CharecterEntry()
    {
        // Resets every patience bar to full scale before the new customer is chosen.
        for (int i = 0; i < CharLoaders.Length; i++)
        {
            CharLoadBar[i].SetScale(1f, 1f, 1f);
        }
        // CharEntryCount counts earlier entries, so this runs from the fourth customer on: entries
        // one to three see 0, 1 and 2.
        if (CharEntryCount > 2)
        {
            Hand.HideHand();
            IsdoubleCharStart = true;
            print("double customer entry");
        }

        // The food is drawn only from unlocked machines, since integer Random.Range excludes its
        // top: three open gives 0 to 2, machines 0 and 1 give 0 or 1, machine 0 alone gives 0.
        if (!IsMachineLock[0] && !IsMachineLock[1] && !IsMachineLock[2])
        {
            RandFood = Random.Range(0, 3);
        }
        else if (!IsMachineLock[0] && !IsMachineLock[1] && IsMachineLock[2])
        {
            RandFood = Random.Range(0, 2);
        }
        else if (!IsMachineLock[0] && IsMachineLock[1] && IsMachineLock[2])
        {
            RandFood = 0;
        }

        // One draw sets both the sauce and the bowl type of the order, so a correct sauce needs a
        // bowl and a sauce of the same index.
        int rand = Random.Range(0, 2);

        int Tempchar = Random.Range(0, 2);

        // Tempchar picks customer slot 0 or 1 and Tempeye one of four sprites; the eye set follows
        // from both, so slot 0 with Tempeye 0 or 1 turns on charEyeset[0], while slot 1 with
        // Tempeye 2 or 3 turns on charEyeset[3].
        int Tempeye = Random.Range(0, 4);
        if ((Tempchar == 0 && Tempeye == 0) || (Tempchar == 0 && Tempeye == 1))
        {
            charEyeset[0].SetActive(true);
        }
        if ((Tempchar == 0 && Tempeye == 2) || (Tempchar == 0 && Tempeye == 3))
        {
            charEyeset[2].SetActive(true);
        }
        if ((Tempchar == 1 && Tempeye == 0) || (Tempchar == 1 && Tempeye == 1))
        {
            charEyeset[1].SetActive(true);
        }
        if ((Tempchar == 1 && Tempeye == 2) || (Tempchar == 1 && Tempeye == 3))
        {
            charEyeset[3].SetActive(true);
        }
        // These fields hold the order that CheckOrderFood and checkSauceOrder compare against.
        CharID = Tempchar;
        FoodorderID = RandFood;
        SauceOrderID = rand;
        PrebowlID = rand;
        print("SauceOrderID-------PrebowlID=" + rand);
        // Slot 0 walks from CharPos[0] to CharPos[1] and slot 1 from CharPos[2] to CharPos[3];
        // CharecterExit sends them back to CharPos[0] and CharPos[2].
        if (Tempchar == 0)
        {
            CharPresentOnScreen[Tempchar] = true;
            Charecters[Tempchar].SetSprite(CharecterSpr[Tempeye]);
            Charecters[Tempchar].moveTo(CharPos[Tempchar], CharPos[1], 1f);
            PopUpFood1.SetSprite(FoodSpr[RandFood]);
            PopupSauce1.SetSprite(SauceBowlSpr[rand]);
            PopupSauce1.transform.GetChild(0).gameObject.SetSprite(SuaceSpr[rand]);
            // Invoke runs PopUPs after 1.5 seconds with no argument, so PopUPs reads the customer
            // slot from CharID.
            Invoke("PopUPs", 1.5f);
            print("RandChar1----------------->>>" + Tempchar);
        }
        else
        {
            CharPresentOnScreen[Tempchar] = true;
            Charecters[Tempchar].SetSprite(CharecterSpr[Tempeye]);
            Charecters[Tempchar].moveTo(CharPos[Tempchar + 1], CharPos[3], 1f);
            PopupFood2.SetSprite(FoodSpr[RandFood]);
            PopupSauce2.SetSprite(SauceBowlSpr[rand]);
            PopupSauce2.transform.GetChild(0).gameObject.SetSprite(SuaceSpr[rand]);
            Invoke("PopUPs", 1.5f);
            print("RandChar2----------------->>>" + Tempchar);
        }
        CharEntryCount++;
    }
    void PopUPs()
    {
        // Shows the order bubble of the current customer and, while the guide is active, points
        // the hand from the mixture bowl to machine top 0 as the first step.
        CharPopUp[CharID].popUp(0, 1f, 1f, false, false);
        if (guidecount == 0)
        {
            Hand.arrowhandAnim(MixtureBowl, machinetop[0], 1f);
        }
        StartCharLoader(CharID);

    }
    void StartCharLoader(int a)
    {
        CharLoaders[a].SetActive(true);
        // The bar scales from full width to 0 over the level's BarSpeed duration and is given
        // CharecterExit with index a as the method to run on this object afterward, so an unserved
        // customer leaves when the bar runs out.
        CharLoadBar[a].scaleTo(0, 1, 1, BarSpeed[CommonManager.currentLevel - 1], this.gameObject, "CharecterExit", a);
        print("BarSpeed-------------->>>" + BarSpeed[CommonManager.currentLevel - 1]);
    }
    void CharecterExit(int c)
    {
        // Hides all four eye sets, since only the entering customer's set was turned on.
        for (int i = 0; i < charEyeset.Length; i++)
        {
            charEyeset[i].SetActive(false);
        }
        // A served customer still has a running bar; stopping it keeps that tween from finishing
        // after the customer has already left.
        if (iTween.Count(CharLoadBar[c]) > 0) { iTween.Stop(CharLoadBar[c]); }
        CharLoadBar[c].SetScale(0, 1, 1f);
        CharLoaders[c].SetActive(false);
        CharPopUp[c].popUp(1f, 0, 1f, false, false);
        SauceTick[c] = false;
        FoodTick[c] = false;
        if (c == 0)
        {
            CharLoadBar[c].SetScale(0, 1, 1f);
            CharLoaders[c].SetActive(false);
            // The walk back names CharecterEntry as the method to run when it ends, which keeps
            // customers coming one after another.
            Charecters[c].moveTo(Charecters[c], CharPos[0], 1f, this.gameObject, "CharecterEntry", c);
            CharPresentOnScreen[c] = false;
            // All four ticks are cleared, not only this customer's pair.
            for (int i = 0; i < ticks.Length; i++)
            {
                ticks[i].SetActive(false);
            }
        }
        if (c == 1)
        {
            CharLoadBar[c].SetScale(0, 1, 1f);
            CharLoaders[c].SetActive(false);
            Charecters[c].moveTo(Charecters[c], CharPos[2], 1f, this.gameObject, "CharecterEntry", c);
            CharPresentOnScreen[c] = false;
            for (int i = 0; i < ticks.Length; i++)
            {
                ticks[i].SetActive(false);
            }
        }
    }
    //-------------------------Runtime Objects Setup--------------------------

    //MixtuteBowl
    public void mixBowlBeginDrag(GameObject obj)
    {
        // Hides any hint hand as soon as an item is picked; every begin handler starts this way.
        Hand.HideHand();
        bowlObj = obj;
        // The part after the first '-' in the object name is the item index, so a name of the form
        // X-2 gives 2; a name without a numeric second part makes int.Parse or the array index
        // throw.
        CurDragID = int.Parse(bowlObj.name.Split('-')[1]);
        Pos = bowlObj.transform.position;
    }
    public void MixBowlOnDrag()
    {
        // Follows the pointer at a fixed depth of 100 from the camera, so the item moves on one
        // plane.
        bowlObj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
    }
    public void EndDrag()
    {
        // The first unlocked machine whose top lies closer than BowlHit takes the bowl; locked
        // machines are skipped even when in range.
        for (int i = 0; i < machinetop.Length; i++)
        {
            float dist2 = Vector3.Distance(bowlObj.transform.position, machinetop[i].transform.position);
            if (!IsMachineLock[i])
            {
                if (dist2 < BowlHit)
                {
                    bowlObj.SetActive(false);
                    machinetop[i].SetActive(true);
                    machinecream[i].SetActive(true);
                    settingsMngr.DropSnd();
                    settingsMngr.PlayParticleSnd(1);
                    MachineID = i;
                    print("MachineID------------------>>" + MachineID);
                    // Invoke cannot pass arguments, so MachineID carries the chosen machine to
                    // fillMachine 1.5 seconds later.
                    Invoke("fillMachineCall", 1.5f);
                    break;
                }
            }
        }
        // The bowl snaps back on every drop; on a hit it was hidden first, so the return is not
        // seen.
        bowlObj.transform.position = Pos;
    }

    void fillMachineCall()
    {
        fillMachine(MachineID);
    }
    /// <summary>
    /// Marks machine f filled, shows the tray plate RunObjects[0] for the next step and stops the
    /// mixture bowl from being dragged until finishfrying frees it.
    /// </summary>
    void fillMachine(int f)
    {

        settingsMngr.StopSounds();
        machinecream[f].SetActive(false);
        MixtureBowl.SetActive(true);
        IsMachineFilled[f] = true;
        RunObjects[0].SetActive(true);
        mixtureBowlEnable = false;
        machinetop[f].SetActive(false);
        if (!mixtureBowlEnable)
        {
            MixtureBowl.EnableDrag(false);
        }
        if (guidecount == 0)
        {
            Hand.arrowhandAnim(plateOnTray, PlateOnMachines[f], 1f);
        }
    }

    //PlateOnMachines
    public void Plate2MachineBeginDrag(GameObject obj)
    {
        Hand.HideHand();
        // The dragged item is always RunObjects[0], whichever object started the drag.
        Pos = RunObjects[0].transform.position;
    }
    public void Plate2MachineOnDrag()
    {
        RunObjects[0].transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
    }
    public void Plate2MachineEndDrag()
    {
        for (int i = 0; i < PlateOnMachines.Length; i++)
        {
            // Vector2.Distance compares x and y only, so a depth difference between the tray plate
            // and a machine plate does not count.
            float dist2 = Vector2.Distance(RunObjects[0].transform.position, PlateOnMachines[i].transform.position);
            print(dist2);
            // The first machine plate in range ends the search even if its machine is locked or
            // not filled, and then the tray plate just snaps back.
            if (dist2 < hitValue)
            {
                print("in");
                if (!IsMachineLock[i])
                {
                    if (IsMachineFilled[i])
                    {
                        settingsMngr.DropSnd();
                        print("hIT");
                        RunObjects[0].SetActive(false);
                        IsMachineFilled[i] = false;
                        PlateOnMachines[i].SetActive(true);
                        PlateOnMachines[i].popUp(0, 1f, 1f, false, false);
                        PlateOnMachines[i].EnableDrag(false);
                        machineBtns[i].EnableDrag(true);
                        // The machine plate is placed but not draggable; the machine button is
                        // armed for its first press.
                        MachineBtnArrs(i);
                    }
                }
                break;
            }
        }
        RunObjects[0].transform.position = Pos;
    }
    void MachineBtnArrs(int a)
    {
        MachineBtnArrows[a].SetActive(true);
        machineBtns[a].SetActive(true);
        machineBtns[a].EnableDrag(true);
    }

    //Machine Generators
    public void machinebtnClick(int a)
    {
        // A finished loader is cleared here so the next run can complete again.
        if (MloaderComplete[a])
        {
            MloaderComplete[a] = false;
            machineBtns[a].SetActive(true);
        }
        if (ISMachineStart[a])
        {
            machineBtns[a].EnableDrag(false);
        }
        // Because MBtnClickCount is shared, presses alternate: a press with the counter at 0
        // starts machine a and sets it to 1, and the next press, on whatever button, runs the
        // collect branch for that button and sets it back to 0.
        if (MBtnClickCount == 0)
        {
            MachineBtnArrows[a].SetActive(false);
            machineBtns[a].EnableDrag(false);
            creams[a].SetActive(true);
            machineBtns[a].SetSprite(greenBtnSpr);
            // Starts the loader; finishPlateFill runs when it ends and re-enables the button for
            // the collecting press.
            MachineLoaderFun(a);
            ISMachineStart[a] = true;
            MBtnClickCount++;
            print("clickBtn" + MBtnClickCount);
        }
        else
        {
            settingsMngr.BtnClickSnd();
            // Collect branch: the machine plate becomes draggable to the fryer,
            // isfryPlateEnabled[a] lets FryerBeginDrag take it, and the tray plate shows again for
            // the next batch.
            PlateOnMachines[a].EnableDrag(true);
            MachineBtnArrows[a].SetActive(false);
            machineBtns[a].SetSprite(redBtnSpr);
            machineLoaders[a].SetActive(false);
            machineBtns[a].EnableDrag(false);
            isfryPlateEnabled[a] = true;
            MBtnClickCount = 0;
            RunObjects[0].SetActive(true);
            if (guidecount == 0)
            {
                Hand.arrowhandAnim(PlateOnMachines[a], fryer, 1f);
            }
        }
        mixturebowlCount++;
        print("mixturebowlcounting----->>" + mixturebowlCount);
    }
    public void MachineLoaderFun(int m)
    {
        if (ISMachineStart[m])
        {
            machineBtns[m].EnableDrag(false);
        }
        machineLoaders[m].SetActive(true);
        // Adds 1 to the food sprite's alpha to make it visible; checkFryerFood sets it back to 0
        // when the food goes into the fryer.
        FoodOnMachinePlate[m].setAlpha(FoodOnMachinePlate[m].getAlpha() + 1f);
        // The bar grows to full scale in 1 second and is given finishPlateFill with m to run
        // afterward.
        MachineLoadBars[m].scaleTo(1, 1, 1, 1, this.gameObject, "finishPlateFill", m);
        settingsMngr.PlayParticleSnd(3);
    }
    void finishPlateFill(int h)
    {
        // Only a machine still marked started undoes its start state; the arrow and loader changes
        // below happen on every call.
        if (ISMachineStart[h])
        {
            creams[h].SetActive(false);
            settingsMngr.StopSounds();
            machineBtns[h].EnableDrag(true);
            ISMachineStart[h] = false;
        }
        MloaderComplete[h] = true;
        MachineBtnArrows[h].SetActive(true);
        machineLoaders[h].SetActive(false);
    }

    //Fryer
    public void FryerBeginDrag(GameObject obj)
    {
        Hand.HideHand();
        // CurObj and Pos are taken only when some machine plate has been collected; the part after
        // the second '-' of the name gives the machine index, so a name of the form X-Y-1 gives 1.
        for (int j = 0; j < FoodOnMachinePlate.Length; j++)
        {
            if (isfryPlateEnabled[j])
            {
                CurObj = obj;
                CurDragID = int.Parse(CurObj.name.Split('-')[2]);
                Pos = CurObj.transform.position;
            }
        }
    }
    public void FryerOnDrag()
    {
        CurObj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
    }
    public void FryerEndDrag()
    {
        // Only one food can be in the fryer; while IsFoodOnFryer is set every drop just snaps
        // back.
        if (!IsFoodOnFryer)
        {
            float dist1 = Vector3.Distance(CurObj.transform.position, fryer.transform.position);
            if (dist1 < hitValue)
            {
                IsFoodOnFryer = true;
                settingsMngr.PlayParticleSnd(2);
                CurObj.SetActive(false);
                fryinPart.SetActive(true);
                // The machine index doubles as the food index, so machine 1 yields food 1,
                // matching the orders CharecterEntry draws from unlocked machines.
                fryer.SetSprite(fryerSpr[CurDragID]);
                checkFryerFood(CurDragID);
            }
        }
        CurObj.transform.position = Pos;
    }
    void checkFryerFood(int Fryerfood)
    {
        // Empties the machine plate and its bar so that machine can run again.
        FoodOnMachinePlate[CurDragID].setAlpha(0);
        MachineLoadBars[CurDragID].SetScale(0, 1, 1);
        fryerLoader.SetActive(true);
        // Frying takes 1 second, after which finishfrying gets the same index.
        FryLoadBar.scaleTo(1, 1, 1, 1, this.gameObject, "finishfrying", Fryerfood);
    }
    void finishfrying(int r)
    {
        // Frees the mixture bowl for the next batch; together with fillMachine this allows one
        // batch between filling a machine and finishing the fry.
        mixtureBowlEnable = true;
        MixtureBowl.EnableDrag(true);
        fryinPart.SetActive(false);
        settingsMngr.StopSounds();
        isfryPlateEnabled[r] = false;
        fryer.SetSprite(FinalFrySpr[r]);
        // fryFoodID holds the fried food until it is dropped on a table plate, where it is copied
        // into fryFoodOnPlateId.
        fryFoodID = r;
        FryLoadBar.SetScale(0, 1, 1);
        fryerLoader.SetActive(false);
        fryer.EnableDrag(true);
        // The hand hint toward the table plate is shown only when no plate is on the table yet.
        if (IsPlateOnTable[0] || IsPlateOnTable[1] || IsPlateOnTable[2])
        {

            print("plate is already on table");


        }
        else
        {
            if (guidecount == 0)
            {
                Hand.arrowhandAnim(foodPlate, PlateOnTables[0], 1f);
            }
        }

    }

    //Plate
    public void Plate2TableBD(GameObject obj)
    {
        Hand.HideHand();
        // Whatever object started the drag, RunObjects[3] gets the plate sprite and becomes the
        // dragged item.
        RunObjects[3].SetSprite(PlateSpr);
        CurObj = RunObjects[3];
        Pos = RunObjects[3].transform.position;
    }
    public void Plate2TableOD()
    {
        CurObj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
    }
    public void Plate2TableED()
    {
        // The first cloth in range ends the search; a plate is placed only if that spot has none.
        for (int k = 0; k < tableclothOntable.Length; k++)
        {
            float dist = Vector3.Distance(CurObj.transform.position, tableclothOntable[k].transform.position);
            if (dist < hitValue)
            {
                if (!IsPlateOnTable[k])
                {
                    settingsMngr.DropSnd();
                    CurObj.SetActive(false);
                    print("platehit");
                    PlateOnTables[k].popUp(0, 1f, 1f, false, false);
                    IsPlateOnTable[k] = true;
                    if (guidecount == 0)
                    {
                        Hand.arrowhandAnim(fryer, PlateOnTables[k], 1f);
                    }
                }
                break;
            }
        }

        CurObj.transform.position = Pos;
    }

    //DraggingFoodObjects to PlateOnTable
    public void Fryer2ServeBD(GameObject obj)
    {
        Hand.HideHand();
        fryerTempObj = obj;
        // The food put on a plate comes from fryFoodID set in finishfrying, not from this parsed
        // index.
        CurDragID = int.Parse(fryerTempObj.name.Split('-')[1]);
        Pos = fryerTempObj.transform.position;
    }
    public void Fryer2ServeOD()
    {
        fryerTempObj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
    }
    public void Fryer2ServeED()
    {
        // The dustbin distance is measured before the plates are tried, and both the plate loop
        // and the dustbin check run on the same drop.
        float dist2 = Vector3.Distance(fryerTempObj.transform.position, dustbin.transform.position);
        for (int f = 0; f < PlateOnTables.Length; f++)
        {
            // A plate still holding food takes no more until that food is served or binned.
            if (PlateOnTables[f].activeSelf && !IsFoodOnPlate[f])
            {

                fryerDist = Vector3.Distance(fryerTempObj.transform.position, PlateOnTables[f].transform.position);
                if (fryerDist < hitValue)
                {
                    print("gotYou");
                    if (PlateOnTables[f].activeSelf)
                    {
                        // FoodOnPlate[f] shows the fried sprite; the three branches below each
                        // write fryFoodOnPlateId[f] for their own f.
                        FoodOnPlate[f].SetSprite(FryFoodSpr[fryFoodID]);
                        if (f == 0)
                        {
                            settingsMngr.DropSnd();
                            fryer.SetSprite(frynetSpr);
                            fryFoodOnPlateId[0] = fryFoodID;
                        }
                        else if (f == 1)
                        {
                            settingsMngr.DropSnd();
                            fryer.SetSprite(frynetSpr);
                            fryFoodOnPlateId[1] = fryFoodID;
                        }
                        else if (f == 2)
                        {
                            settingsMngr.DropSnd();
                            fryer.SetSprite(frynetSpr);
                            fryFoodOnPlateId[2] = fryFoodID;
                        }
                        // Marks the plate full, empties the fryer and hands dragging over from the
                        // fryer to the plate.
                        IsFoodOnPlate[f] = true;
                        IsFoodOnFryer = false;
                        fryer.EnableDrag(false);
                        PlateOnTables[f].EnableDrag(true);
                        if (guidecount == 0)
                        {
                            Hand.arrowhandAnim(PlateOnTables[f], charEyeset[CharID], 1f);
                        }

                    }
                    else
                    {
                        FoodOnPlate[f].SetActive(false);
                    }

                }
            }

        }
        // A drop on the dustbin throws away the fried food and empties the fryer without serving
        // anything; food already on a plate stays there.
        if (dist2 < hitValue)
        {
            for (int r = 0; r < FoodOnPlate.Length; r++)
            {
                settingsMngr.DropSnd();
                IsFoodOnFryer = false;
                fryer.EnableDrag(false);
                if (!IsFoodOnPlate[r])
                {
                    FoodOnPlate[r].SetActive(false);
                    PlateOnTables[r].EnableDrag(false);
                }
                fryer.SetSprite(frynetSpr);
            }
        }
        fryerTempObj.transform.position = Pos;
    }
    public void SauceBowlBG(GameObject obj)
    {
        Hand.HideHand();
        // Whichever sauce bowl is grabbed, the shared RunObjects[1] is dragged, dressed with the
        // bowl sprite of the parsed index.
        SuceTempObj = RunObjects[1];
        CurDragID = int.Parse(obj.name.Split('-')[1]);
        RunObjects[1].SetSprite(SauceBowlSpr[CurDragID]);
        Pos = SuceTempObj.transform.position;
    }
    public void SauceBowlOD()
    {
        SuceTempObj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
    }
    public void SauceBowlED()
    {
        for (int j = 0; j < SauceHit.Length; j++)
        {
            float dist3 = Vector3.Distance(SuceTempObj.transform.position, SauceHit[j].transform.position);
            // The first free slot in range takes the bowl; an occupied slot is passed over, so a
            // drop can still land in the other slot.
            if (dist3 < hitValue && !IsSauceOnTable[j])
            {
                SauceHit[j].SetSprite(SauceBowlSpr[CurDragID]);
                // The bowl type is stored per slot, slot 0 in PostBowlID and slot 1 in
                // PostBowlID2, for checkSauceOrder.
                if (j == 0)
                {
                    PostBowlID = CurDragID;
                }
                else
                {
                    PostBowlID2 = CurDragID;
                }
                settingsMngr.DropSnd();
                SauceHit[j].popUp(0, 1f, 1f, false, false);
                if (guidecount == 0)
                {
                    Hand.arrowhandAnim(ketchups[j], SauceHit[j], 1f);
                }
                IsSauceOnTable[j] = true;
                if (IsSauceOnTable[j])
                {
                    // Once any slot has a bowl, both sauce bottles can be dragged.
                    ketchups[0].EnableDrag(true);
                    ketchups[1].EnableDrag(true);
                }
                break;
            }
        }
        SuceTempObj.transform.position = Pos;
    }

    //Sauce
    public void SauceBeginDrag(GameObject obj)
    {
        Hand.HideHand();
        KetchupTempObj = obj;
        CurDragID = int.Parse(obj.name.Split('-')[1]);
        Pos = KetchupTempObj.transform.position;
    }
    public void SauceOnDrag()
    {
        KetchupTempObj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
    }
    public void SauceEndDrag()
    {
        // A pour needs a slot in range that has a bowl and is not yet filled; the loop stops only
        // after a pour, so a drop near a full slot can still fill the other.
        for (int i = 0; i < SauceHit.Length; i++)
        {
            float dist3 = Vector3.Distance(KetchupTempObj.transform.position, SauceHit[i].transform.position);
            if (dist3 < hitValue)
            {
                if (IsSauceOnTable[i])
                {
                    if (!IsSauceFilled[i])
                    {
                        settingsMngr.DropSnd();
                        ketchupDrop(i);
                        // The sauce type goes into sauceID for slot 0 and sauceID2 for slot 1;
                        // ketchupDrop runs first and reads CurDragID directly.
                        if (i == 0)
                        {
                            sauceID = CurDragID;
                        }
                        else
                        {
                            sauceID2 = CurDragID;
                        }
                        break;
                    }
                }
            }
        }
        KetchupTempObj.transform.position = Pos;
    }

    void ketchupDrop(int k)
    {
        // For slot 0 or 1, sauce index 0 takes the CketchupOvertop branch and index 1 the
        // MketchupOvertop branch; any other index pours nothing.
        if ((CurDragID == 0 && k == 0) || (CurDragID == 0 && k == 1))
        {
            KetchupTempObj.SetActive(false);
            // The slot is kept in ChockID because the delayed tempchoc gets no argument; MilkID
            // plays the same part for tempMilk.
            ChockID = k;
            CketchupOvertop[k].SetActive(true);
            settingsMngr.PlayParticleSnd(1);
            IsSauceFilled[k] = true;
            SauceHit[k].transform.GetChild(0).gameObject.SetSprite(SuaceSpr[CurDragID]);
            SauceHit[k].transform.GetChild(0).gameObject.SetActive(true);
            // After 2.5 seconds tempchoc hides the pour effect and shows ketchups[0] again.
            Invoke("tempchoc", 2.5f);
        }
        if ((CurDragID == 1 && k == 0) || (CurDragID == 1 && k == 1))
        {
            KetchupTempObj.SetActive(false);
            MketchupOvertop[k].SetActive(true);
            settingsMngr.PlayParticleSnd(1);
            MilkID = k;
            IsSauceFilled[k] = true;
            SauceHit[k].transform.GetChild(0).gameObject.SetSprite(SuaceSpr[CurDragID]);
            SauceHit[k].transform.GetChild(0).gameObject.SetActive(true);
            Invoke("tempMilk", 2.5f);
        }
    }
    void tempchoc()
    {
        CketchupOvertop[ChockID].SetActive(false);
        settingsMngr.StopSounds();
        ketchups[0].SetActive(true);
        if (guidecount == 0)
        {
            Hand.arrowhandAnim(SauceHit[ChockID], charEyeset[CharID], 1f);
        }

    }
    void tempMilk()
    {
        MketchupOvertop[MilkID].SetActive(false);
        settingsMngr.StopSounds();
        ketchups[1].SetActive(true);
        if (guidecount == 0)
        {
            Hand.arrowhandAnim(SauceHit[MilkID], charEyeset[CharID], 1f);
        }
    }
    //DraggingFoodObjs2Customer

    public void FinalSauceBD(GameObject obj)
    {
        // guidecount rises on every final sauce pick-up, so the first one ends all guide hints for
        // the rest of the level.
        guidecount++;
        Hand.HideHand();
        finalSauceObj = obj;
        CurDragID = int.Parse(finalSauceObj.name.Split('-')[1]);
        Pos = finalSauceObj.transform.position;
    }
    public void FinalSauceOD()
    {
        finalSauceObj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
    }
    public void FinalSauceED()
    {
        for (int j = 0; j < Charecters.Length; j++)
        {
            // A hit on a customer stops the loop; the dustbin check runs once per customer tested
            // and clears the slot without serving.
            float dist4 = Vector3.Distance(finalSauceObj.transform.position, Charecters[j].transform.position);
            float dist5 = Vector3.Distance(finalSauceObj.transform.position, dustbin.transform.position);
            if (dist4 < CharHit)
            {
                if (j == 1)
                {
                    print("sauceOrderID------------" + SauceOrderID);
                    print("sauceID-------------" + sauceID);
                    print("sauceID2-------------" + sauceID2);
                    print("prebowlID----------" + PrebowlID);
                    print("postbowlID---------" + PostBowlID);
                    print("postbowlID2---------" + PostBowlID2);
                }
                settingsMngr.DropSnd();
                // The argument is the sauce slot; the comparison uses the order stored by the
                // latest CharecterEntry.
                checkSauceOrder(CurDragID);
                print("Saucehit");
                break;
            }
            if (dist5 < CharHit)
            {
                finalSauceObj.SetActive(false);
                SauceHit[CurDragID].transform.GetChild(0).gameObject.SetActive(false);
                settingsMngr.DropSnd();
                print("sauceWasted");
                IsSauceOnTable[CurDragID] = false;
                IsSauceFilled[CurDragID] = false;
            }
        }
        finalSauceObj.transform.position = Pos;
    }
    void checkSauceOrder(int j)
    {
        // Slot 0 matches when its poured sauce and its bowl type both equal the order: with rand 1
        // it needs bowl 1 and sauce 1, while bowl 0 with sauce 1 fails; on a mismatch nothing
        // changes and the bowl returns to its place.
        if (j == 0)
        {
            if (SauceOrderID == sauceID && PrebowlID == PostBowlID)
            {
                SauceTick[j] = true;
                // The sauce tick is ticks[1] for customer 0 and ticks[3] for customer 1, chosen by
                // CharID.
                if (CharID == 0)
                {
                    ticks[1].SetActive(true);
                }
                else
                {
                    ticks[3].SetActive(true);
                }
                // 99 cannot equal SauceOrderID, which is 0 or 1, so the same pour cannot be
                // counted twice; sauceID2 uses 999 the same way.
                sauceID = 99;
                finalSauceObj.SetActive(false);
                SauceHit[CurDragID].transform.GetChild(0).gameObject.SetActive(false);
                IsSauceOnTable[CurDragID] = false;
                IsSauceFilled[CurDragID] = false;
                // Frees the slot for a new bowl, then checks whether the customer now has both
                // ticks.
                checkAllServed();

            }
        }
        else
        {
            if (SauceOrderID == sauceID2 && PrebowlID == PostBowlID2)
            {
                SauceTick[j] = true;
                if (CharID == 0)
                {
                    ticks[1].SetActive(true);
                }
                else
                {
                    ticks[3].SetActive(true);
                }
                sauceID2 = 999;
                finalSauceObj.SetActive(false);
                SauceHit[CurDragID].transform.GetChild(0).gameObject.SetActive(false);
                IsSauceOnTable[CurDragID] = false;
                IsSauceFilled[CurDragID] = false;
                checkAllServed();

            }
        }
    }

    public void food2customerBD(GameObject obj)
    {
        Hand.HideHand();
        tempCurObj = obj;
        // The part after the first '-' names the table plate being dragged.
        CurDragID = int.Parse(tempCurObj.name.Split('-')[1]);
        Pos = tempCurObj.transform.position;
    }
    public void food2customerOD()
    {
        // Reloads fryFoodID from the dragged plate on every drag frame, so CheckOrderFood compares
        // the food on that plate rather than the last food fried.
        fryFoodID = fryFoodOnPlateId[CurDragID];
        tempCurObj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));

    }
    public void food2customerED()
    {
        for (int i = 0; i < Charecters.Length; i++)
        {
            float dist5 = Vector3.Distance(tempCurObj.transform.position, Charecters[i].transform.position);
            float dist6 = Vector3.Distance(tempCurObj.transform.position, dustbin.transform.position);

            // A hit on customer i serves it; a hit on the dustbin throws the plate and its food
            // away and frees that table spot.
            if (dist5 < CharHit)
            {
                settingsMngr.DropSnd();
                CheckOrderFood(i);
                print("hit");
                break;
            }
            if (dist6 < CharHit)
            {
                IsPlateOnTable[CurDragID] = false;
                IsFoodOnPlate[CurDragID] = false;
                tempCurObj.SetActive(false);
                settingsMngr.DropSnd();
                FoodOnPlate[CurDragID].SetActive(false);
                print("wasted");
            }
        }
        tempCurObj.transform.position = Pos;
    }

    /// <summary>
    /// x is the customer hit; the food tick is ticks[0] for customer 0 and ticks[2] for customer 1,
    /// and a wrong food changes nothing, so the plate returns.
    /// </summary>
    void CheckOrderFood(int x)
    {
        if (x == 0)
        {
            if (fryFoodID == FoodorderID)
            {
                IsPlateOnTable[CurDragID] = false;
                IsFoodOnPlate[CurDragID] = false;
                ticks[x].SetActive(true);
                // 55 lies outside the food range 0 to 2, so the served food cannot match again.
                fryFoodID = 55;
                tempCurObj.SetActive(false);
                if (guidecount == 0)
                {
                    Hand.arrowhandAnim(EmptyBowls[x], SauceHit[x], 1f);
                }
                FoodOnPlate[CurDragID].SetActive(false);
                checkAllServed();
            }
        }
        else
        {
            if (fryFoodID == FoodorderID)
            {
                IsPlateOnTable[CurDragID] = false;
                IsFoodOnPlate[CurDragID] = false;
                ticks[x + 1].SetActive(true);
                fryFoodID = 55;
                tempCurObj.SetActive(false);
                if (guidecount == 0)
                {
                    Hand.arrowhandAnim(EmptyBowls[x], SauceHit[x], 1f);
                }
                FoodOnPlate[CurDragID].SetActive(false);
                checkAllServed();
            }
        }
    }

    /// <summary>
    /// Ticks 0 and 1 complete customer 0 and ticks 2 and 3 customer 1; either pair shows that
    /// customer's coin, sends the CharID customer out and adds one to finalcount.
    /// </summary>
    void checkAllServed()
    {
        if (ticks[0].activeSelf && ticks[1].activeSelf)
        {
            coinBtn(0);
            CharecterExit(CharID);
            print("Customer-0");
            finalcount++;
        }
        if (ticks[2].activeSelf && ticks[3].activeSelf)
        {
            coinBtn(1);
            print("customer-1");
            CharecterExit(CharID);
            finalcount++;
        }
    }

    void coinBtn(int V)
    {
        coinBtns[V].SetActive(true);
        coinBtns[V].EnableDrag(true);
    }
    /// <summary>
    /// Each coin collected adds 25, and the level ends only when points equal the level's target
    /// exactly, so a target of 100 is reached with the fourth coin.
    /// </summary>
    public void scoreCard(int l)
    {
        coinBtns[l].SetActive(false);
        coinBtns[l].EnableDrag(false);
        points += 25;
        scoreText.text = points.ToString();
        if (points == StaticLevelsScore[CommonManager.currentLevel - 1])
        {
            // The next level number is stored as Grade; it never goes down or passes the last level.
            int grade = Mathf.Max(PlayerPrefs.GetInt("Grade"), CommonManager.currentLevel + 1);
            PlayerPrefs.SetInt("Grade", Mathf.Min(grade, StaticLevelsScore.Length));
            print("levelcompleted  :" + PlayerPrefs.GetInt("Grade"));
            // Hides myManager and shows the completion panel with copies of the level, score and
            // target texts.
            myManager.SetActive(false);
            levelCompletePanel.popUp(0, 1f, 1, false, false);
            finallevelText.text = levelText.text;
            finalscoretext.text = scoreText.text;
            FinalTargetText.text = TargetText.text;
        }
    }
    /// <summary>
    /// Marks the level completed in CommonManager, clears sauce slots and table plates, puts a
    /// present customer back at its start point and stops its bar, then zeroes points and the
    /// summary texts before showing levelStarPanel.
    /// </summary>
    public void TempNext()
    {
        CommonManager.IsLevelCompleted[CommonManager.currentLevel - 1] = true;
        print("PreviouSlEvel-0------>>" + CommonManager.IsLevelCompleted[0]);
        for (int i = 0; i < IsSauceOnTable.Length; i++)
        {
            if (IsSauceOnTable[i] || IsSauceFilled[i])
            {
                SauceInsideBowl[i].SetActive(false);
                SauceHit[i].SetActive(false);
                IsSauceOnTable[i] = false;
                IsSauceFilled[i] = false;
            }
        }
        for (int j = 0; j < IsFoodOnPlate.Length; j++)
        {
            if (IsFoodOnPlate[j] || IsPlateOnTable[j])
            {
                FoodOnPlate[j].SetActive(false);
                PlateOnTables[j].SetActive(false);
                IsFoodOnPlate[j] = false;
                IsPlateOnTable[j] = false;
            }
        }
        if (CharPresentOnScreen[CharID])
        {
            if (CharID == 0)
            {
                // CharID 0 starts at CharPos[0] and CharID 1 at CharPos[2], the same start points
                // used by CharecterEntry.
                Charecters[CharID].SetPosition(CharPos[CharID]);
            }
            else
            {
                Charecters[CharID].SetPosition(CharPos[CharID + 1]);
            }
            CharPopUp[CharID].popUp(1f, 0f, 0.5f, false, false);
            if (iTween.Count(CharLoadBar[CharID]) > 0) { iTween.Stop(CharLoadBar[CharID]); }
        }

        finallevelText.text = "00";
        finalscoretext.text = "00";
        FinalTargetText.text = "00";
        // points is reset here so the next OnEnable shows a score of 0.
        points = 0;
        levelStarPanel.SetActive(true);
        levelStarPanel.popUp(0, 1f, 1, false, false);
    }
}
