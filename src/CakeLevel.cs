/*
 * Runs one level of a serving game in which customers take two seats, show an order popup with a
 * shrinking patience bar, and leave when served or when the bar runs out. Each drag starts in
 * beginItemsDrag and ends in EndDragItems, which reads the numeric prefix of the dragged object's
 * name and sends the drop to cake building, drink building, the grill, a customer check or the
 * dustbin. Shared arrays (isBase, isCreamFilled, grill, pizzaDesign1, cupDesign1/2) record what
 * has been built, and checkPizza and checkCups compare them with Order1/Order2.
 * PreSetGameFunctions must run before play, because it sizes those arrays and starts customer
 * arrival. In guide mode the first customer walks the player through a cake and the second through
 * a drink, after which every item unlocks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CakeLevel : MonoBehaviour
{
    /// <summary>
    /// One eye controller per seat; it gets the same sprite index as the character in that seat, so
    /// eyes and body match.
    /// </summary>
    public EyeBlinkControl[] CharEye;
    public WelbeVel.HouseAds.Api.SwitchScene switchSn;
    SettingsManager settingsMngr;

    public GameObject Loader, Bar, TopPanel, cookHit, Dustbin, hand, Lid, MachineBtn, arrow1, arrow2, outerParent, baseBun;

    public Text coinTxt, TargetTxt, LvlTxt;

    /// <summary>
    /// Topping1 holds the cake layer objects and is indexed by toppingCount. RunObj is indexed by
    /// drag id, and a non-null entry is shown and moved in place of the touched object while
    /// dragging.
    /// </summary>
    public GameObject[] popup1Topping, popup2Topping, lockTopping, Plate, Cups,platePop, cupPop,  TableDragItems, characters, CharStartPos,CharEndPos, charPopup, curCharPopup,RunObj,Topping1, MachineBaseFresh, MachineBaseCooked, cupTopping1, cupTopping2;

    /// <summary>
    /// DragDummySprite is indexed by drag id; a non-null entry replaces the sprite of the dragged
    /// object until the drop. popToppingSpr is indexed by the order ids stored in Order1/Order2.
    /// </summary>
    public Sprite[] lockSprite, DragDummySprite, ToppingSpr, charSpr, popToppingSpr, lidSpr;

    /// <summary>
    /// Four slots per cup: slot 0 holds the cup's own drag id (13 or 14, set by resetCups), slot 1
    /// the id-11 item, slot 2 ids 16 to 18, and slot 3 ids 8 to 10. checkCups compares these slots
    /// with a drink order.
    /// </summary>
    public int[] cupDesign1 = new int[4], cupDesign2 = new int[4];

    public bool isGuideMode = true;

    /// <summary>
    /// curDragID is the integer before the first '-' in the dragged object's name. MaxTopping is
    /// the number of cake slots; a drink uses one fewer.
    /// </summary>
    private int curDragID, curLevel, curTarget, tempID,MaxTopping, groupID;

    /// <summary>
    /// pizzaDesign1 records the ids placed on plate 0. Order1 and Order2 are the orders of seat 0
    /// and seat 1, filled in showPopup.
    /// </summary>
    public int[] pizzaDesign1, pizzaDesign2, Order1, Order2;

    private float dist;

    private GameObject curObj;

    private Vector3 Pos;

    private Sprite tempSprite;

    /// <summary>
    /// isBase and isCreamFilled mark the two sponge layers and two cream layers of the single cake
    /// on plate 0. grill marks the two grill slots as holding a bun.
    /// </summary>
    public bool[] isBase = new bool[2], isCooked = new bool[2], grill = new bool[2], PlateStatus = new bool[2], isCreamFilled = new bool[2];

    public GameObject[] popBar, tableCoin;

    public GameObject LevelPop;
    /// <summary>
    /// toppingCount counts the layers placed on each plate; DecoratePizza uses it as the index into
    /// pizzaDesign1 and Topping1.
    /// </summary>
    private int[] toppingCount = new int[2], onPlateID = new int[2], onGrillID = new int[2];

    /// <summary>
    /// Seat state: -1 is empty and may take a new customer, 1 is occupied, and 0 is held empty
    /// (reEnter uses 0 for seat 0 during the guided drink).
    /// </summary>
    public int[] charOnScreen = new int[2] {-1, -1};

    /// <summary>
    /// Coins earned in this level so far; reEnter stops bringing customers once it reaches
    /// curTarget.
    /// </summary>
    public int target;
    /// <summary>
    /// Index into randCharSprArr for the next customer's look; moveCharToScreen wraps it back to 0
    /// after four customers.
    /// </summary>
    int charCount;

    /// <summary>
    /// Patience time in seconds for each customer popup. It has six entries, indexed by curLevel
    /// from 0 to 5.
    /// </summary>
    float[] PopupTime = new float[] {80, 75, 70, 65, 60, 60};

    /// <summary>
    /// Coins added by updateTarget for each served customer. It is indexed by curLevel, like
    /// PopupTime.
    /// </summary>
    int[] coinPerCustomer = new int[] {50, 50, 100, 150, 200, 250};

    public TargetManager targetMngr;

    public int[] randCharSprArr = new int[4];

    /// <summary>
    /// isFirstCharacter becomes true once seat 0 is served a cake, and isSecondCharacter once seat
    /// 1 is served a drink. lidStatus means the grill lid is open, and machineStatus means the cook
    /// button has been used and waits for its reset press.
    /// </summary>
    bool isFirstCharacter, lidStatus = false, machineStatus = false, isSecondCharacter = false;

    /// <summary>
    /// tempIndx and tempParent store where the dragged object sat in the hierarchy, so EndDragItems
    /// can put it back.
    /// </summary>
    int tempIndx;

    GameObject tempParent;
    public GameObject LevelComplete;
    public Text Score_Txt2, Level_Txt2, Coins_Txt2;

    public void restartLevelOnComplete()
    {
        // Reloads the current scene by its name through the ad-aware scene switcher.
        switchSn.LoadLevelWithLoadingScreenAndAd(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    void showLevelComplete()
    {
        // The score field shows the level target and the coins field shows the coins earned; the
        // level number is shown starting from 1.
        LevelComplete.SetActive(true);
        Score_Txt2.text = curTarget.ToString();
        Coins_Txt2.text = target.ToString();
        Level_Txt2.text = (curLevel + 1).ToString();
    }
    // Use this for initialization

    private void Start()
    {
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        TopPanel.SetActive(false);
        // Clearing the stored coin count makes PreSetGameFunctions show 0 coins at the start of
        // every level.
        PlayerPrefs.DeleteKey("CoinCount");
        charCount = 0;
        LevelPop.SetActive(true);
        // Fills the four look indices used in turn by moveCharToScreen.
        randCharSprArr.GenerateRandArray(4);

        // In guide mode every table item starts locked, so only the items the guide enables one
        // step at a time can be dragged.
        if (isGuideMode)
        {
            for (int i = 0; i < TableDragItems.Length; i++)
            {
                if (TableDragItems[i] != null)
                {
                    TableDragItems[i].EnableDrag(false);
                }
            }
        }
    }

    public void PreSetGameFunctions()
    {
        settingsMngr.BtnClickSnd();
        // The level index comes from CommonManager, and it picks the target, the patience time and
        // the coins per customer.
        curLevel = CommonManager.curTargetLevel;
        curTarget = CommonManager.LevelTargets[curLevel];
        LvlTxt.text = "" + (curLevel + 1);
        TargetTxt.text = "" + curTarget;
        coinTxt.text = "" + PlayerPrefs.GetInt("CoinCount", 0);
        Bar.SetScale(1, 1, 1);

        // MaxTopping is assigned only here, to 5 when curLevel is 6 or lower, and it sets the
        // length of the four arrays below.
        if (curLevel <= 6)
        {
            MaxTopping = 5;
        }

        pizzaDesign1 = new int[MaxTopping];
        pizzaDesign2 = new int[MaxTopping];
        Order1 = new int[MaxTopping];
        Order2 = new int[MaxTopping];

        // The arrays must exist before these resets, because the resets write -1 into every design
        // slot.
        resetPizza(0, 0);
        resetPizza(1, 0);
        resetCups(1);
        resetCups(0);
        InitGame();
    }

    public void InitGame()
    {
        TopPanel.SetActive(true);
        // Calls characterEntry right away and then once a second, until characterEntry cancels the
        // repeat when both seats are filled.
        InvokeRepeating("characterEntry", 0, 1);
        MachineBtn.EnableDrag(true);
    }

    #region pizza //Topping-to-Place logic//

    /// <summary>
    /// Each value of stage runs the same steps. For n == 0 it clears the plate-0 design, hides
    /// every cake layer, clears both sponge and both cream flags, locks the plate, and unlocks the
    /// lid if it is open. For n == 1 it clears only pizzaDesign2 and that plate's counters.
    /// </summary>
    private void resetPizza(int n, int stage)
    {
        if (stage == 0)
        {
            if (n == 0)
            {
                for (int i = 0; i < pizzaDesign1.Length; i++)
                {
                    pizzaDesign1[i] = -1;
                }

                for (int i = 0; i < Topping1.Length; i++)
                {
                    Topping1[i].SetActive(false);
                }

                isCooked[n] = false;

                PlateStatus[n] = true;

                toppingCount[n] = 0;

                // These flags describe the single cake, so they are cleared only with plate 0.
                isBase[0] = isBase[1] = isCreamFilled[0] = isCreamFilled[1] = false;

                Plate[0].EnableDrag(false);

                // If the lid is already open, it stays draggable, so buns can still be taken from
                // or put on the grill after a reset.
                if (lidStatus)
                {
                    Lid.EnableDrag(true);
                }
            }
            else if (n == 1)
            {
                for (int i = 0; i < pizzaDesign2.Length; i++)
                {
                    pizzaDesign2[i] = -1;
                }

                isCooked[n] = false;

                PlateStatus[n] = true;

                toppingCount[n] = 0;
            }
        }
        else if (stage == 1)
        {
            if (n == 0)
            {
                for (int i = 0; i < pizzaDesign1.Length; i++)
                {
                    pizzaDesign1[i] = -1;
                }

                for (int i = 0; i < Topping1.Length; i++)
                {
                    Topping1[i].SetActive(false);
                }

                isCooked[n] = false;

                PlateStatus[n] = true;

                toppingCount[n] = 0;

                isBase[0] = isBase[1] = isCreamFilled[0] = isCreamFilled[1] = false;

                Plate[0].EnableDrag(false);

                if (lidStatus)
                {
                    Lid.EnableDrag(true);
                }
            }
            else if (n == 1)
            {
                for (int i = 0; i < pizzaDesign2.Length; i++)
                {
                    pizzaDesign2[i] = -1;
                }

                isCooked[n] = false;

                PlateStatus[n] = true;

                toppingCount[n] = 0;
            }
        }
        else if (stage == 2)
        {
            if (n == 0)
            {
                for (int i = 0; i < pizzaDesign1.Length; i++)
                {
                    pizzaDesign1[i] = -1;
                }

                for (int i = 0; i < Topping1.Length; i++)
                {
                    Topping1[i].SetActive(false);
                }

                isCooked[n] = false;

                PlateStatus[n] = true;

                toppingCount[n] = 0;

                isBase[0] = isBase[1] = isCreamFilled[0] = isCreamFilled[1] = false;

                Plate[0].EnableDrag(false);

                if (lidStatus)
                {
                    Lid.EnableDrag(true);
                }
            }
            else if (n == 1)
            {
                for (int i = 0; i < pizzaDesign2.Length; i++)
                {
                    pizzaDesign2[i] = -1;
                }

                isCooked[n] = false;

                PlateStatus[n] = true;

                toppingCount[n] = 0;
            }
        }
    }

    private void resetCups(int n)
    {
        if (n == 0)
        {
            // The loop starts at 1, so element 0 (the cup itself) stays visible; only the added
            // drink items are hidden.
            for (int i = 1; i < cupTopping1.Length; i++)
            {
                cupTopping1[i].SetActive(false);
            }

            for (int i = 0; i < cupDesign1.Length; i++)
            {
                cupDesign1[i] = -1;
            }

            // Slot 0 always holds the cup's own drag id. A drink order's first entry is 13 or 14,
            // so it matches only the cup the player actually carries to the customer.
            cupDesign1[0] = 13;
        }
        else if (n == 1)
        {
            for (int i = 1; i < cupTopping2.Length; i++)
            {
                cupTopping2[i].SetActive(false);
            }

            for (int i = 0; i < cupDesign2.Length; i++)
            {
                cupDesign2[i] = -1;
            }

            cupDesign2[0] = 14;
        }
    }

    public void beginItemsDrag(GameObject obj)
    {
        hand.HideHand();
        // For an object named "12-...", curDragID becomes 12. int.Parse throws a FormatException
        // if the prefix is not a number.
        curDragID = System.Int32.Parse(obj.name.Split('-')[0]);

        if (RunObj[curDragID] != null)
        {
            RunObj[curDragID].SetActive(true);
            curObj = RunObj[curDragID];
        }
        else
        {
            curObj = obj;
        }

        if (DragDummySprite[curDragID] != null)
        {
            // The original sprite is saved so EndDragItems can put it back after the drop.
            tempSprite = curObj.GetSprite();
            curObj.SetSprite(DragDummySprite[curDragID]);
        }

        // Position, sibling index and parent are saved before reparenting under outerParent;
        // EndDragItems restores all three.
        Pos = curObj.GetPosition();

        tempIndx = curObj.transform.GetSiblingIndex();
        tempParent = curObj.transform.parent.gameObject;
        curObj.transform.SetParent(outerParent.transform);

    }

    public void onDragItems()
    {
        // Called on each drag event and moves curObj, the object chosen in beginItemsDrag.
        curObj.getMousePosition();
    }

    public void EndDragItems()
    {
        //topping placing logic idsets

        if (curDragID <= 10)
        {
            for (int i = 0; i < Plate.Length; i++)
            {
                dist = curObj.getDistance(Plate[i]);
                if (dist < 2)
                {
                    tempID = curDragID;
                    DecoratePizza(i);
                    break;
                }
            }

            for (int i = 0; i < Cups.Length; i++)
            {
                dist = curObj.getDistance(Cups[i]);
                if (dist < 1.5f)
                {
                    tempID = curDragID;
                    DecorateCups(i);
                    break;
                }
            }
        }

        // Id 11 and ids 16 to 18 are drink-only items and are tested only against the cups.
        if (curDragID == 11 || curDragID == 16 || curDragID == 17 || curDragID == 18)
        {
            for (int i = 0; i < Cups.Length; i++)
            {
                dist = curObj.getDistance(Cups[i]);
                if (dist < 1.5f)
                {
                    tempID = curDragID;
                    DecorateCups(i);
                    break;
                }
            }
        }

        // Dropitems to set on the Grill
        if (curDragID == 15)
        {
            dist = curObj.getDistance(Lid);

            if (dist < 1.5f)
            {
                tempID = curDragID;
                setPizzaOnGrill(0);
            }
        }

        //Drop PlateWiht Pizza to CustomeerA
        if (curDragID == 12)
        {
            for (int i = 0; i < characters.Length; i++)
            {
                dist = curObj.getDistance(characters[i]);

                if (dist < 1.5f)
                {
                    tempID = curDragID;

                    checkPizza(i, 0);
                    break;
                }
            }

            dist = curObj.getDistance(Dustbin);
            if (dist < 1.5f)
            {
                resetPizza(0, 2);
                settingsMngr.PlayAtOnce(1);
            }
        }

        //Drp Cups to the CharacterA
        if (curDragID == 13 || curDragID == 14)
        {
            for (int i = 0; i < Cups.Length; i++)
            {
                dist = curObj.getDistance(characters[i]);
                if (dist < 1.5f)
                {
                    tempID = curDragID;

                    if (curDragID == 13)
                    {
                        checkCups(i, 0);
                    }
                    else if (curDragID == 14)
                    {
                        checkCups(i, 1);
                    }

                    break;
                }
            }

            dist = curObj.getDistance(Dustbin);
            if (dist < 1.5f)
            {
                if (curDragID == 13)
                {
                    resetCups(0);
                    settingsMngr.PlayAtOnce(1);
                }
                else if (curDragID == 14)
                {
                    resetCups(1);
                    settingsMngr.PlayAtOnce(1);
                }
            }
        }

        // Every drop, matched or not, ends here: the object gets its sprite, parent, position and
        // order back and snaps home. A successful drop shows its effect through other objects.
        if (tempSprite != null)
        {
            curObj.SetSprite(tempSprite);
        }

        tempSprite = null;
        curObj.transform.SetParent(tempParent.transform);
        curObj.SetPosition(Pos);
        curObj.transform.SetSiblingIndex(tempIndx);

        if (RunObj[curDragID] != null)
        {
            RunObj[curDragID].SetActive(false);
        }
    }

    /// <summary>
    /// Each item type fills one fixed cup slot, and only while that slot's object is inactive.
    /// Example: a drink order {13, 11, 16, 9} is met by cupDesign1 = {13, 11, 16, 9} after dropping
    /// 11, then 16, then 9 on Cups[0].
    /// </summary>
    private void DecorateCups(int n)
    {
        if (tempID == 11)
        {
            if (n == 0)
            {
                if (!cupTopping1[1].activeSelf)
                {
                    cupTopping1[1].SetSprite(ToppingSpr[tempID]);
                    cupDesign1[1] = tempID;
                    cupTopping1[1].PlayRewardParticle();
                    settingsMngr.DropSnd();

                    // During the guided drink, each step unlocks the next item from the seat-1
                    // order: Order2[2] after id 11, Order2[3] after ids 16 to 18, and finally the
                    // cup itself, pointed at seat 1.
                    if (isGuideMode && !isSecondCharacter)
                    {
                        TableDragItems[Order2[2]].EnableDrag(true);

                        hand.arrowhandAnim(TableDragItems[Order2[2]], Cups[0], 1);
                    }
                }
            }
            else if (n == 1)
            {

                if (!cupTopping2[1].activeSelf)
                {
                    cupDesign2[1] = tempID;
                    cupTopping2[1].SetSprite(ToppingSpr[tempID]);
                    cupTopping2[1].PlayRewardParticle();
                    settingsMngr.DropSnd();

                    if (isGuideMode && !isSecondCharacter)
                    {
                        TableDragItems[Order2[2]].EnableDrag(true);

                        hand.arrowhandAnim(TableDragItems[Order2[2]], Cups[1], 1);
                    }
                }
            }
        }

        if (tempID == 16 || tempID == 17 || tempID == 18)
        {
            if (n == 0)
            {
                if (!cupTopping1[2].activeSelf)
                {
                    cupTopping1[2].SetSprite(ToppingSpr[tempID]);
                    cupDesign1[2] = tempID;
                    cupTopping1[2].PlayRewardParticle();

                    cupTopping1[2].popUp(0, 1, .5f);
                    settingsMngr.DropSnd();

                    if (isGuideMode && !isSecondCharacter)
                    {
                        TableDragItems[Order2[3]].EnableDrag(true);
                        hand.arrowhandAnim(TableDragItems[Order2[3]], Cups[0], 1);
                    }
                }
            }
            else if (n == 1)
            {
                if (!cupTopping2[2].activeSelf)
                {
                    cupDesign2[2] = tempID;
                    cupTopping2[2].SetSprite(ToppingSpr[tempID]);
                    cupTopping2[2].PlayRewardParticle();
                    cupTopping2[2].popUp(0, 1, .5f);
                    settingsMngr.DropSnd();

                    if (isGuideMode && !isSecondCharacter)
                    {
                        TableDragItems[Order2[3]].EnableDrag(true);

                        hand.arrowhandAnim(TableDragItems[Order2[3]], Cups[1], 1);
                    }
                }
            }
        }

        if (tempID == 8 || tempID == 9 || tempID == 10)
        {
            if (n == 0)
            {
                if (!cupTopping1[3].activeSelf)
                {
                    cupTopping1[3].SetSprite(ToppingSpr[tempID]);
                    cupDesign1[3] = tempID;
                    cupTopping1[3].PlayRewardParticle();
                    settingsMngr.DropSnd();

                    if (isGuideMode && !isSecondCharacter)
                    {
                        Cups[0].EnableDrag(true);

                        hand.arrowhandAnim(Cups[0], characters[1], 1);
                    }
                }
            }
            else if (n == 1)
            {
                if (!cupTopping2[3].activeSelf)
                {
                    cupDesign2[3] = tempID;
                    cupTopping2[3].SetSprite(ToppingSpr[tempID]);
                    cupTopping2[3].PlayRewardParticle();
                    settingsMngr.DropSnd();

                    if (isGuideMode && !isSecondCharacter)
                    {
                        Cups[1].EnableDrag(true);

                        hand.arrowhandAnim(Cups[1], characters[1], 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds the cake in a fixed sequence: sponge (id 0 or 4), cream (1 to 3), second sponge
    /// (needs the first cream), second cream (stored as id + 4, so 5 to 7), then a top item (8 to
    /// 10). A finished cake such as {0, 2, 4, 6, 9} matches the cake order layout made in
    /// showPopup.
    /// </summary>
    private void DecoratePizza(int n)
    {
        if (tempID == 0 || tempID == 4)
        {
            
            // The first sponge always goes into slot 0, because toppingCount is 0 after a reset.
            if (!isBase[0])
            {
                isBase[0] = true;
                
                Topping1[0].SetActive(true);
                
                pizzaDesign1[toppingCount[n]] = tempID;
                
                Topping1[toppingCount[n]].PlayRewardParticle();
               
                toppingCount[n]++;
                
                settingsMngr.DropSnd();

                // Id 0 is tied to grill slot 0 and id 4 to slot 1. Using a sponge empties its
                // slot, hides its cooked bun, and makes the fresh bun fully opaque.
                if (tempID == 0)
                {
                    grill[0] = false;
                    MachineBaseCooked[0].SetActive(false);
                    MachineBaseCooked[0].EnableDrag(false);
                    
                    MachineBaseFresh[0].GetComponent<CanvasRenderer>().SetAlpha(1);
                }
                else if (tempID == 4)
                {
                    grill[1] = false;
                    MachineBaseCooked[1].SetActive(false);
                    MachineBaseCooked[1].EnableDrag(false);
                   
                    MachineBaseFresh[1].GetComponent<CanvasRenderer>().SetAlpha(1);
                }
                // The guide next unlocks the cream item Order1[1] and points from it to the plate.
                if (!isFirstCharacter && isGuideMode)
                {
                    TableDragItems[Order1[1]].EnableDrag(true);
                    hand.arrowhandAnim(TableDragItems[Order1[1]], Plate[0], 1.5f);
                }
            }
            else if (!isBase[1] && isCreamFilled[0])
            {

                isBase[1] = true;

                Topping1[2].SetActive(true);
                pizzaDesign1[toppingCount[n]] = tempID;
                Topping1[toppingCount[n]].PlayRewardParticle();
                toppingCount[n]++;

                settingsMngr.DropSnd();

                if (tempID == 0)
                {
                    grill[0] = false;

                    MachineBaseCooked[0].SetActive(false);
                    MachineBaseCooked[0].EnableDrag(false);

                    MachineBaseFresh[0].GetComponent<CanvasRenderer>().SetAlpha(1);
                }
                else if (tempID == 4)
                {
                    grill[1] = false;
                   

                    MachineBaseCooked[1].SetActive(false);
                    MachineBaseCooked[1].EnableDrag(false);

                    MachineBaseFresh[1].GetComponent<CanvasRenderer>().SetAlpha(1);
                    
                }

                if (!isFirstCharacter && isGuideMode)
                {
                    // Order1[3] is 5 to 7, so subtracting 4 gives 1 to 3, which is the same cream
                    // item dragged a second time. Example: Order1[3] = 6 unlocks
                    // TableDragItems[2].
                    TableDragItems[Order1[3] - 4].EnableDrag(true);

                    hand.arrowhandAnim(TableDragItems[Order1[3] - 4], Plate[0], 1.5f);
                }

                Lid.EnableDrag(true);
                arrow1.SetActive(true);
            }
        }

        if (tempID == 1 || tempID == 2 ||
                 tempID == 3)
        {

            
            // The first cream needs the first sponge and always goes to slot 1. The second cream
            // needs the second sponge and uses sprite and id tempID + 4, so the same cream item
            // gives a different layer.
            if (!isCreamFilled[0])
            {
                if (isBase[0])
                {
                    isCreamFilled[0] = true;
                   
                    Topping1[toppingCount[n]].SetSprite(ToppingSpr[tempID]);
                    Topping1[toppingCount[n]].popUp(0, 1, .5f);
                    pizzaDesign1[1] = tempID;
                   
                    settingsMngr.DropSnd();
                    Topping1[1].PlayRewardParticle();
                    toppingCount[n]++;

                    if (!isFirstCharacter && isGuideMode)
                    {
                        hand.arrowhandAnim( Lid, Plate[0], 1.5f);
                    }
                }
            }
            else if (!isCreamFilled[1] && isBase[1])
            {
                isCreamFilled[1] = true;
                
                Topping1[toppingCount[n]].SetSprite(ToppingSpr[tempID + 4]);
                Topping1[toppingCount[n]].popUp(0, 1, .5f);
                pizzaDesign1[3] = tempID + 4;
                Topping1[3].PlayRewardParticle();
                toppingCount[n]++;
                settingsMngr.DropSnd();

                if (!isFirstCharacter && isGuideMode)
                {
                    TableDragItems[Order1[4]].EnableDrag(true);

                    hand.arrowhandAnim(TableDragItems[Order1[4]], Plate[0], 1.5f);
                }
            }
        }

        if (tempID == 8 || tempID == 9 || tempID == 10)
        {
            // The top item is accepted only after the second cream and while there is room. It
            // unlocks the plate, so the finished cake can be carried to a customer.
            if (isCreamFilled[1] && toppingCount[n] < MaxTopping)
            {
                Topping1[toppingCount[n]].SetSprite(ToppingSpr[tempID]);
                pizzaDesign1[4] = tempID;

                Topping1[4].PlayRewardParticle();
                toppingCount[n]++;
                Plate[0].EnableDrag(true);
                
                settingsMngr.DropSnd();
                if (!isFirstCharacter && isGuideMode)
                {
                    hand.arrowhandAnim(Plate[0], characters[0], 1.5f);
                }
            }
        }
    }

    public void LidOpenClose()
    {
        settingsMngr.BtnClickSnd();
       
        arrow1.SetActive(false);
        
        // Opening shows the open-lid sprite. If slot 0 already holds a bun, its cooked bun becomes
        // draggable. If slot 1 holds a bun, the lid is locked until a sponge is used.
        if (!lidStatus)
        {
            lidStatus = true;
            
            Lid.SetSprite(lidSpr[1]);

            if (!isFirstCharacter && isGuideMode)
            {
                TableDragItems[15].EnableDrag(true);

                hand.arrowhandAnim(baseBun, MachineBaseFresh[0], 1.5f);
            }

            if (grill[0])
            {
                MachineBaseCooked[0].EnableDrag(true);

                if (isGuideMode)
                {
                    hand.arrowhandAnim(MachineBaseFresh[1], Plate[0], 1.5f);
                }
            }

            if (grill[1])
            {
                MachineBaseCooked[1].EnableDrag(true);
                Lid.EnableDrag(false);
            }
        }
        else
        {
            // Closing is allowed only with both slots filled, which unlocks the cook button, or
            // with both slots empty. With one slot filled, pressing does nothing.
            if (grill[0] && grill[1])
            {
                lidStatus = false;
                Lid.SetSprite(lidSpr[0]);
                MachineBtn.EnableDrag(true);
                arrow2.SetActive(true);
                Lid.EnableDrag(false);
            }
            else if (!grill[0] && !grill[1])
            {
                lidStatus = false;
                Lid.SetSprite(lidSpr[0]);
            }
        }
    }

    /// <summary>
    /// The first press cooks, but only when both grill slots hold a bun; a press before that does
    /// nothing. The next press resets, so the lid can be opened again.
    /// </summary>
    public void StartCookingBase()
    {
        arrow2.SetActive(false);
        settingsMngr.BtnClickSnd();

        if (!machineStatus)
        {
            // machineStatus becomes true only when both grill slots hold a bun, so a press before
            // that leaves the button in its first state.
            machineStatus = grill[0] && grill[1];

            if (grill[0] && grill[1])
            {
                MachineBtn.EnableDrag(false);
                startCook();
            }
        }
        else
        {
            machineStatus = false;
            // The reset press unlocks the lid and shows its arrow, so the cooked buns can be taken
            // out.
            Lid.EnableDrag(true);
            MachineBtn.EnableDrag(false);
            arrow1.SetActive(true);
        }
    }

    private void setPizzaOnGrill(int n)
    {
        // Buns can be placed only while the lid is open. They fill slot 0 first, then slot 1, and
        // a third drop with both slots filled does nothing.
        if (lidStatus)
        {
            if (!grill[0])
            {
                grill[0] = true;

                
                settingsMngr.DropSnd();
                
                MachineBaseFresh[0].SetActive(true);

                if (!isFirstCharacter && isGuideMode)
                {
                    TableDragItems[15].EnableDrag(true);
                    hand.arrowhandAnim(baseBun, MachineBaseFresh[1], 1.5f);
                }
            }
            else if (!grill[1])
            {
                grill[1] = true;
              
                settingsMngr.DropSnd();
                MachineBaseFresh[1].SetActive(true);
                // With both slots filled, the lid is unlocked and its arrow shown, prompting the
                // player to close it before cooking.
                Lid.EnableDrag(true);
                arrow1.SetActive(true);
            }
        }
    }

    private void setPizzaOnPlate(GameObject obj, int n)
    {
        // A copy of obj is parented to plate 0 for id 0 or to plate 1 for id 1, and the original
        // is destroyed. The name "id-2-PizzaOven" lets destroyPizza find the copy later by the
        // third part of its name.
        if (!PlateStatus[0] && curDragID == 0)
        {
            PlateStatus[0] = true;

            GameObject p = Instantiate(obj);

            p.transform.SetParent(Plate[0].transform);

            p.SetLocalPosition(new Vector3(0, 0, 0));
            p.SetScale(1);
            p.name = curDragID + "-2-PizzaOven";
            p.EnableDrag(true);

            Destroy(obj.gameObject);

            onPlateID[0] = curDragID;

            settingsMngr.DropSnd();
        }

        if (!PlateStatus[1] && curDragID == 1)
        {
            PlateStatus[1] = true;
            settingsMngr.DropSnd();
            GameObject p = Instantiate(obj);

            p.transform.SetParent(Plate[1].transform);

            p.SetLocalPosition(new Vector3(0, 0, 0));
            p.SetScale(1);
            onPlateID[1] = curDragID;
            p.name = curDragID + "-2-PizzaOven";
            p.EnableDrag(true);

            Destroy(obj.gameObject);
        }

        // Whichever grill slot recorded this id is marked empty.
        if (onGrillID[0] == curDragID)
        {
            grill[0] = false;
        }
        else if (onGrillID[1] == curDragID)
        {
            grill[1] = false;
        }
    }

    private void startCook()
    {
        Loader.SetActive(true);
        // The progress bar grows from 0 to full over 5 seconds and then calls stopCooking. The
        // cooked buns fade in over the same 5 seconds.
        Bar.SetScale(0, 1, 1);
        Bar.scaleTo(1, 1, 1, 5, gameObject, "stopCooking");
        MachineBaseCooked[0].SetActive(true);
        MachineBaseCooked[1].SetActive(true);
        MachineBaseCooked[0].FadeTo(0, 1, 5);
        MachineBaseCooked[1].FadeTo(0, 1, 5);
        settingsMngr.PlayParticleSnd(2);
        
    }

    private void stopCooking()
    {
        settingsMngr.StopSounds();
        settingsMngr.PlayAtOnce(2);
        Loader.SetActive(false);

        MachineBtn.EnableDrag(true);
        arrow2.SetActive(true);

        // Hiding the fresh buns leaves only the cooked ones on the grill. The re-enabled button
        // waits for the reset press in StartCookingBase.
        MachineBaseFresh[0].SetActive(false);
        MachineBaseFresh[1].SetActive(false);
    }

    #endregion

    #region charactersmanage

    private void characterEntry()
    {
        // The integer Random.Range excludes its maximum, so n is 0 or 1. A seat is filled only
        // when it is -1, so a held seat (0) is skipped.
        int n = Random.Range(0, 2); //Generate seats
        if (n == 2)
        {
            n = 1;
        }

        if (charOnScreen[n] == -1)
        {
            charOnScreen[n] = 1;
            moveCharToScreen(n);
        }

        if (charOnScreen[0] == 1 && charOnScreen[1] == 1)
        {
            CancelInvoke("characterEntry");
        }
    }

    void moveCharToScreen(int n)
    {
        // charCount walks the four shuffled look indices and wraps after the fourth, so looks
        // repeat every four customers.
        if (charCount < 4)
        {
            characters[n].SetSprite(charSpr[randCharSprArr[charCount]]);
            CharEye[n].SetMySprite(randCharSprArr[charCount]);
            charCount++;
        }
        else
        {
            charCount = 0;
            characters[n].SetSprite(charSpr[randCharSprArr[charCount]]);
            CharEye[n].SetMySprite(randCharSprArr[charCount]);
            charCount++;
        }

        // The walk-in takes 2 seconds, and then showPopup(n) displays the order.
        characters[n].moveTo(CharStartPos[n], CharEndPos[n], 2, gameObject, "showPopup", n);
    }

    void characterExit(int n)
    {
        // Stopping the patience bar tween prevents its own characterExit callback from firing
        // again for a customer who is already leaving.
        if (iTween.Count(popBar[n]) > 0)
        {
            iTween.Stop(popBar[n]);
        }

        charPopup[n].SetActive(false);
        // The walk-out takes 2 seconds, and then reEnter(n) decides what happens to the seat.
        characters[n].moveTo(CharEndPos[n], CharStartPos[n], 2, gameObject, "reEnter", n);
    }

    void reEnter(int n)
    {
        print("Comeeeeeeeeeeeee---------->" + n);
        charOnScreen[n] = -1;
        if (n == 0)
        {
            print("11111111111");

            // In guide mode, after the first cake is served, seat 0 is held at 0 so no new cake
            // customer interrupts the drink lesson. If the first customer left unserved, a new one
            // arrives at once.
            if (!isSecondCharacter && isFirstCharacter)
            {
                print("222222222");

                charOnScreen[n] = 0;
            }
            else if (!isSecondCharacter && !isFirstCharacter)
            {
                print("55555555555555");

                charOnScreen[n] = 1;
                moveCharToScreen(n);
            }
        }

        if (charOnScreen[n] == -1)
        {
            print("3333333333333");

            // While coins are below the target, an emptied seat gets a new customer. Example: with
            // curTarget 300 and 50 coins per customer, six served customers reach the target.
            if (target < curTarget)
            {
                print("4444444444444");
                charOnScreen[n] = 1;
                moveCharToScreen(n);
            }

            //win check
            else if (charOnScreen[0] == -1 && charOnScreen[1] == -1)
            {
                targetMngr.LevelEndCheck();
                showLevelComplete();
            }
        }
    }

    public void updateTarget()
    {
        // Adds the current level's per-customer coins to the level total.
        target += coinPerCustomer[curLevel];
        settingsMngr.RevealSnd();
        coinTxt.gameObject.PlayRewardParticle();
    }

    private void showPopup(int n)
    {
        // randpic 0 means a cake order and 1 means a drink order. During the guide, the first
        // customer always orders a cake and the next one a drink.
        int randpic = Random.Range(0, 2); //selectPlate and Lid Logic

        if (randpic == 2)
        {
            randpic = 0;
        }

        if (!isFirstCharacter)
        {
            randpic = 0;
            arrow1.SetActive(true);
            Lid.EnableDrag(true);
        }
        else if (!isSecondCharacter)
        {
            randpic = 1;
        }


        // Integer Random.Range excludes its maximum. So o2 is 1 to 3, o4 is 5 to 7, o5 is 8 to 10,
        // o6 is 13 or 14, o7 is 16 or 17, and o8 is 8 or 9.
        int o1 = 0;
        int o2 = Random.Range(1, 4);

        if (o2 == 4)
            o2 = 3;

        int o3 = 4;

        int o4 = Random.Range(5, 8);

        if (o4 == 8)
            o4 = 7;
        int o5 = Random.Range(8, 11);

        if (o5 == 11)
            o5 = 10;

        int o6 = Random.Range(13, 15);

        if (o6 == 15)
            o6 = 14;

        int o7 = Random.Range(16, 18);

        int o8 = Random.Range(8, 10);

        int o9 = 11;

        // A cake order uses five slots, {0, cream, 4, cream + 4, top}. A drink order uses four,
        // {cup, 11, 16 or 17, 8 or 9}; index 4 is not written and keeps its earlier value.
        if (MaxTopping == 5)
        {
            if (n == 0)
            {
                if (randpic == 0)
                {
                    Order1[0] = o1;
                    Order1[1] = o2;
                    Order1[2] = o3;
                    Order1[3] = o4;
                    Order1[4] = o5;
                }
                else
                {
                    Order1[0] = o6;
                    Order1[1] = o9;
                    Order1[2] = o7;
                    Order1[3] = o8;
                }
            }
            else if (n == 1)
            {
                if (randpic == 0)
                {
                    Order2[0] = o1;
                    Order2[1] = o2;
                    Order2[2] = o3;
                    Order2[3] = o4;
                    Order2[4] = o5;
                }
                else
                {
                    Order2[0] = o6;
                    Order2[1] = o9;
                    Order2[2] = o7;
                    Order2[3] = o8;
                }
            }
        }
        // l is the number of order icons shown: five children of the cake popup or four of the
        // drink popup.
        int l = 0;

        if (randpic == 0)
        {
            l = 5;
        }
        else
        {
            l = 4;
        }
        curCharPopup[n].SetActive(false);

        if (n == 0)
        {
            if (randpic == 0)
            {
                curCharPopup[0] = platePop[0];

                for (int i = 0; i < l; i++)
                {
                    popup1Topping[i] = curCharPopup[0].transform.GetChild(i).gameObject;
                }
            }
            else
            {
                curCharPopup[0] = cupPop[0];

                for (int i = 0; i < l; i++)
                {
                    popup1Topping[i] = curCharPopup[0].transform.GetChild(i).gameObject;
                }
            }

            for (int i = 0; i < l; i++)
            {
                popup1Topping[i].SetSprite( popToppingSpr[Order1[i]]);
            }
        }
        else if (n == 1)
        {
            if (randpic == 0)
            {
                curCharPopup[1] = platePop[1];

                for (int i = 0; i < l; i++)
                {
                    popup2Topping[i] = curCharPopup[1].transform.GetChild(i).gameObject;
                }
            }
            else
            {
                curCharPopup[1] = cupPop[1];

                for (int i = 0; i < l; i++)
                {
                    popup2Topping[i] = curCharPopup[1].transform.GetChild(i).gameObject;
                }
            }

            for (int i = 0; i < l; i++)
            {
                popup2Topping[i].SetSprite( popToppingSpr[Order2[i]]);
            }
        }

        charPopup[n].SetActive(true);
        curCharPopup[n].SetActive(true);

        // For the guided drink, item 11 is unlocked and the hand points to the cup named first in
        // the order: Cups[0] for id 13 and Cups[1] for id 14.
        if (isFirstCharacter && isGuideMode && !isSecondCharacter)
        {
            if (Order2[0] == 13)
            {
                TableDragItems[11].EnableDrag(true);

                hand.arrowhandAnim(TableDragItems[11], Cups[0], 1);
            }
            else
            {
                TableDragItems[11].EnableDrag(true);

                hand.arrowhandAnim(TableDragItems[11], Cups[1], 1);
            }
        }

        // The patience bar shrinks from full to 0 over the level's PopupTime and then sends the
        // customer away through characterExit.
        popBar[n].SetScale(1);
        popBar[n].scaleTo(0, 1, 1, PopupTime[curLevel], gameObject, "characterExit", n);

    }

    private void checkPizza(int charID, int plateID)
    {
        print("Printing");
        // Counts every order/design pair with equal ids. Empty design slots hold -1 and never
        // match an order id. Example: Order1 {0, 2, 4, 6, 9} with pizzaDesign1 {0, 2, 4, 6, 9}
        // gives 5, which passes.
        int correctPoints = 0;

        if (plateID == 0) //plateOne
        {
            if (charID == 0)
            {
                for (int i = 0; i < MaxTopping; i++)
                {
                    for (int j = 0; j < MaxTopping; j++)
                    {
                        if (Order1[i] == pizzaDesign1[j])
                        {
                            correctPoints++;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < MaxTopping; i++)
                {
                    for (int j = 0; j < MaxTopping; j++)
                    {
                        if (Order2[i] == pizzaDesign1[j])
                        {
                            correctPoints++;
                        }
                    }
                }
            }
        }

        // On success the customer leaves, the cake is cleared, and a coin appears at that seat. On
        // failure the dustbin hint follows after 0.3 seconds.
        if (correctPoints >= MaxTopping)
        {
            characters[charID].PlayRewardParticle();
            characterExit(charID);
            resetPizza(0, 2);

            if (charID == 0 && !isFirstCharacter)
            {
                isFirstCharacter = true;
                // After the first guided cake, seat 1 is freed so the drink customer can arrive,
                // unless a customer already sits there.
                if (charOnScreen[1] != 1)
                    charOnScreen[1] = -1;
            }

            settingsMngr.RevealSnd();

            tableCoin[charID].SetActive(true);
        }
        else
        {
           
            Invoke("showDustbinGuide", 0.3f);

        }
    }

    private void checkCups(int charID, int plateID)
    {
        // Scores the first MaxTopping - 1 slots (four), using cupDesign1 for cup 0 and cupDesign2
        // for cup 1.
        int correctPoints = 0;
        if (plateID == 0) //plateOne
        {
            if (charID == 0)
            {
                for (int i = 0; i < MaxTopping - 1; i++)
                {
                    for (int j = 0; j < MaxTopping - 1; j++)
                    {
                        if (Order1[i] == cupDesign1[j])
                        {
                            correctPoints++;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < MaxTopping - 1; i++)
                {
                    for (int j = 0; j < MaxTopping - 1; j++)
                    {
                        if (Order2[i] == cupDesign1[j])
                        {
                            correctPoints++;
                        }
                    }
                }
            }
        }

        if (plateID == 1)
        {
            if (charID == 0)
            {
                for (int i = 0; i < MaxTopping - 1; i++)
                {
                    for (int j = 0; j < MaxTopping - 1; j++)
                    {
                        if (Order1[i] == cupDesign2[j])
                        {
                            correctPoints++;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < MaxTopping - 1; i++)
                {
                    for (int j = 0; j < MaxTopping - 1; j++)
                    {
                        if (Order2[i] == cupDesign2[j])
                        {
                            correctPoints++;
                        }
                    }
                }
            }
        }


        // The first correct drink ends guide mode for the rest of the level, and every table item
        // is unlocked.
        if (correctPoints >= MaxTopping - 1)
        {
            characters[charID].PlayRewardParticle();
            characterExit(charID);
            resetCups(plateID);

            isGuideMode = false;

            for (int i = 0; i < TableDragItems.Length; i++)
            {
                if (TableDragItems[i] != null)
                {
                    TableDragItems[i].EnableDrag(true);
                }
            }

            settingsMngr.RevealSnd();

            tableCoin[charID].SetActive(true);

            if (charID == 1 && !isSecondCharacter)
            {
                isSecondCharacter = true;
                // Seat 0, which reEnter was holding empty during the guide, takes a customer again.
                charOnScreen[0] = 1;
                moveCharToScreen(0);
            }
        }
        else
        {
            Invoke("showDustbinGuide", 0.3f);
        }
    }

    void showDustbinGuide()
    {
        // curObj is still the last dragged object when this runs, so the hand points from it to
        // the dustbin.
        hand.arrowhandAnim( curObj, Dustbin, 1.5f);
    }
    void destroyPizza(GameObject obj, int curId)
    {
        // Child 2 is checked first; if the third dash-separated part of its name is not
        // "PizzaOven", child 3 is taken instead. Split('-')[2] throws an IndexOutOfRangeException
        // when child 2's name has fewer than two dashes.
        GameObject p = obj.transform.GetChild(2).gameObject;

        if (p.name.Split('-')[2] != "PizzaOven")
        {
            p = obj.transform.GetChild(3).gameObject;
        }

        if (p != null)
        {
            Destroy(p.gameObject);
        }

        // Shows child 1 of obj, then resets that plate's state.
        obj.transform.GetChild(1).gameObject.SetActive(true);

        resetPizza(curId, 2);
    }

    #endregion
}
