/*
 * Runs one level of a serving game: two seats receive customers who each show an order of
 * toppings, and the player serves them by dragging items onto them before a per-level timer runs
 * out. PreSetGameFunctions reads the level from CommonManager.curTargetLevel and sizes the order,
 * mark and tick arrays. It then calls InitGame, which starts customers arriving. Popcorn is filled
 * by dragging the spoon to Machine and then to popcorn, while the fry item needs a cooking timer
 * at the fryer first; the progress is held in isCatched, isPop, isCooked and isFry. Served
 * customers leave, and reEnter refills their seat while target is below the level target; the
 * level ends once both seats are empty.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.HouseAds.Api;

public class PopCornLevel : MonoBehaviour
{
    public EyeBlinkControl[] CharEye;
    public SwitchScene switchSn;
    private SettingsManager _settingsMngr;
    public GameObject TopPanel;
    public GameObject cookHit;
    public GameObject Dustbin;
    public GameObject hand;
    public GameObject Loader;
    public GameObject Bar;
    public GameObject fryer;
    public GameObject fryerCook;
    public GameObject popcorn;
    public GameObject fry;
    public GameObject Machine;
    public GameObject spoon;
    public GameObject plate;
    public Text coinTxt;
    public Text TargetTxt;
    public Text LvlTxt;
    public GameObject[] characters;
    public GameObject[] CharStartPos;
    public GameObject[] CharEndPos;
    public GameObject[] charPopup;
    public GameObject[] curCharPopup;
    public GameObject[] popup1Topping;
    public GameObject[] popup2Topping;
    public GameObject[] Tick1;
    public GameObject[] Tick2;
    public Sprite[] popToppingSpr;
    public Sprite[] fryerSpr;
    public Sprite[] popSpr;
    public Sprite[] frySpr;
    public Sprite[] spoonSpr;
    public Sprite[] charSpr;

    /// <summary>
    /// Number before the first '-' in the dragged object's name; 0 and 1 select the popcorn and fry
    /// paths, and the fryer drag handlers also read it, so beginDragItems must run before them.
    /// </summary>
    private int _curDragID;
    private int _curLevel;
    private int _curTarget;
    private int _tempID;

    /// <summary>
    /// Order length for the level: 2 at level 0, 3 at levels 1 and 2, 4 at levels 3 to 5.
    /// </summary>
    private int _maxTopping;

    private int groupID;

    /// <summary>
    /// Topping IDs wanted by the customer at seat 0 (Order2 for seat 1); a served slot is
    /// overwritten with 99 so the same item can't match it again.
    /// </summary>
    public int[] Order1;
    public int[] Order2;
    private float dist;
    private GameObject _curObj;

    private Vector3 _pos;
    private Sprite _tempSprite;

    public bool isPop;
    public bool isFry;
    public bool isCooked;
    public bool isCatched;
    public bool isGuideMode = true;
    /// <summary>
    /// Becomes true once the first fry is filled; until then most steps show a hand arrow toward
    /// the next step.
    /// </summary>
    public bool isFirst;

    /// <summary>
    /// Per-slot served marks for seat 0 (Design2 for seat 1): -1 waiting, 5 served; checkFood
    /// counts the 5s to decide whether the order is complete.
    /// </summary>
    public int[] Design1;

    public int[] Design2;
    public GameObject[] popBar;
    public GameObject[] tableCoin;

    public GameObject[] lockTopping;
    public GameObject LevelPop;

    /// <summary>
    /// Coins earned this level, raised by updateTarget; reEnter compares it with _curTarget to
    /// decide whether another customer comes.
    /// </summary>
    public int target;

    int charCount = 0;
    /// <summary>
    /// Seat state: -1 empty, 1 occupied or walking in.
    /// </summary>
    public int[] charOnScreen = { -1, -1 };

    /// <summary>
    /// Seconds the order timer takes to empty, indexed by _curLevel; coinPerCustomer is indexed the
    /// same way, and both hold six entries for levels 0 to 5.
    /// </summary>
    float[] popupTime = {60f ,60f , 50f, 50f,40f,50f };
    int[] coinPerCustomer = { 50, 50, 100, 150, 200, 250 };

    /// <summary>
    /// Four indices into charSpr, filled once in Start; moveCharToScreen cycles through them with
    /// charCount.
    /// </summary>
    public int[] randCharSprArr = new int[4];
    public TargetManager targetMngr;
    private bool isFirstCharacter;
    public GameObject LevelComplete;
    public Text Score_Txt2;
    public Text Level_Txt2;
    public Text Coins_Txt2;
    public void restartLevelOnComplete()
    {
        switchSn.LoadLevelWithLoadingScreenAndAd(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
    /// <summary>
    /// Shows the level target as the score and the coins earned as the coin count; the level text
    /// is 1-based.
    /// </summary>
    private void showLevelComplete()
    {
        LevelComplete.SetActive(true);
        Score_Txt2.text = _curTarget.ToString();
        Coins_Txt2.text = target.ToString();
        Level_Txt2.text = (_curLevel + 1).ToString();
    }

    private void Start()
    {
        _settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        TopPanel.SetActive(false);
        PlayerPrefs.DeleteKey("CoinCount"); //Reset Coin Count at Start

        charCount = 0;
        LevelPop.SetActive(true);
        // Filled once per scene load, so customer looks repeat in the same cycle of four for the
        // whole level.
        randCharSprArr.GenerateRandArray(4);
    }

    public void PreSetGameFunctions()
    {
        _settingsMngr.BtnClickSnd();
        // _curLevel also indexes popupTime and coinPerCustomer, which hold one entry for each
        // level handled below.
        _curLevel = CommonManager.curTargetLevel;
        _curTarget = CommonManager.LevelTargets[_curLevel];
        
        LvlTxt.text = (_curLevel + 1).ToString();
        TargetTxt.text = _curTarget.ToString();
        coinTxt.text = PlayerPrefs.GetInt("CoinCount", 0).ToString();

        Bar.SetScale(1f, 1f, 1f);

        //Character Popup UI ==========================================
        curCharPopup = new GameObject[2];
        // The popup child used is the one at index _maxTopping - 1; for example, level 3 uses four
        // toppings and child 3.
        if (_curLevel == 0)
        {
            _maxTopping = 2;
            curCharPopup[0] = charPopup[0].transform.GetChild(1).gameObject;
            curCharPopup[1] = charPopup[1].transform.GetChild(1).gameObject;
        }
        else if (_curLevel == 1)
        {
            _maxTopping = 3;
            curCharPopup[0] = charPopup[0].transform.GetChild(2).gameObject;
            curCharPopup[1] = charPopup[1].transform.GetChild(2).gameObject;
        }
        else if (_curLevel == 2)
        {
            _maxTopping = 3;
            curCharPopup[0] = charPopup[0].transform.GetChild(2).gameObject;
            curCharPopup[1] = charPopup[1].transform.GetChild(2).gameObject;
        }
        else if (_curLevel == 3)
        {
            _maxTopping = 4;
            curCharPopup[0] = charPopup[0].transform.GetChild(3).gameObject;
            curCharPopup[1] = charPopup[1].transform.GetChild(3).gameObject;
        }
        else if (_curLevel == 4 || _curLevel == 5)
        {
            _maxTopping = 4;
            curCharPopup[0] = charPopup[0].transform.GetChild(3).gameObject;
            curCharPopup[1] = charPopup[1].transform.GetChild(3).gameObject;
        }

        // All per-seat arrays share the length _maxTopping, so index i means the same order slot
        // in the Order, Design, Tick and popup arrays.
        popup1Topping = new GameObject[_maxTopping];
        popup2Topping = new GameObject[_maxTopping];
        Tick1 = new GameObject[_maxTopping];
        Tick2 = new GameObject[_maxTopping];
        Design1 = new int[_maxTopping];
        Design2 = new int[_maxTopping];
        
        for (var i = 0; i < _maxTopping; i++)//Generate topping popup objects and initialize curDesign arrays
        {
            popup1Topping[i] = curCharPopup[0].transform.GetChild(i).gameObject;
            popup2Topping[i] = curCharPopup[1].transform.GetChild(i).gameObject;
            Design1[i] = -1;
            Design2[i] = -1;
        }
            
            
        // Each pass finds a child named "T" and renames it "T0", "T1" and so on, so the next Find
        // returns a different child; each popup needs at least _maxTopping children named "T".
        for (var i = 0; i < Tick1.Length; i++)
        {
            Tick1[i] = curCharPopup[0].transform.Find("T").gameObject;
            Tick1[i].name = "T" + i;
        }

        for (var i = 0; i < Tick2.Length; i++)
        {
            Tick2[i] = curCharPopup[1].transform.Find("T").gameObject;
            Tick2[i].name = "T" + i;
        }

        Order1 = new int[_maxTopping];
        Order2 = new int[_maxTopping];

        InitGame();
    }

    public void InitGame()
    {
        TopPanel.SetActive(true);//Top Canvas Show
        // characterEntry runs now and then every 2 seconds until both seats are taken.
        InvokeRepeating("characterEntry", 0, 2);
    }


    #region drag and drop items

    public void beginDragItems(GameObject obj)
    {
        hand.HideHand();
        _curObj = obj;
        // For example, a name "2-x" gives 2; int.Parse throws if the text before the first '-' is
        // not a number.
        _curDragID = int.Parse(obj.name.Split('-')[0]);
        // Remembered so the item snaps back here when released.
        _pos = _curObj.GetPosition();
    }

    /// <summary>
    /// Popcorn (ID 0) follows the pointer only while filled (isPop), and fry (ID 1) only while
    /// filled (isFry); other IDs always follow.
    /// </summary>
    public void onDragItems()
    {
        if (_curDragID == 0)
            if (isPop) _curObj.getMousePosition();
        if (_curDragID == 1)
            if (isFry) _curObj.getMousePosition();
        if (_curDragID != 0 && _curDragID != 1) _curObj.getMousePosition();
    }

    public void EndDragItems()
    {
        // Only the first customer within distance 2 receives the item; the item returns to its
        // start position whether or not it was delivered.
        for (var i = 0; i < characters.Length; i++)
        {
            dist = _curObj.getDistance(characters[i]);
            if (dist < 2)
            {
                checkFood(i);
                break;
            }
        }

        _curObj.SetPosition(_pos);
    }

    private void checkFood(int n)
    {
        if (n == 0)
        {
            // The first slot holding this ID is marked; 99 stops it from matching again and 5
            // flags it as served.
            for (var i = 0; i < Order1.Length; i++)
                if (Order1[i] == _curDragID)
                {
                    Order1[i] = 99;
                    Design1[i] = 5;
                    _settingsMngr.RevealSnd();
                    // Delivering fry or popcorn resets it to its first sprite and clears its flag,
                    // so it must be refilled before it can be dragged again.
                    if (_curDragID == 1)
                    {
                        fry.SetSprite(frySpr[0], 100, true);
                        fry.PlayRewardParticle();
                        isFry = false;
                    }

                    if (_curDragID == 0)
                    {
                        popcorn.SetSprite(popSpr[0], 100, true);
                        popcorn.PlayRewardParticle();
                        isPop = false;
                        if (!isFirst)
                        {
                            hand.arrowhandAnim(plate, fryer, 1);
                        }
                    }

                    break;
                }

            // Ticks are recounted from Design1 on each delivery; when every slot is served, for
            // example 4 of 4 at level 3, the customer leaves and the seat's coin object is shown.
            var tickc = 0;
            for (var i = 0; i < Design1.Length; i++)
                if (Design1[i] == 5)
                {
                    Tick1[i].SetActive(true);
                    tickc++;
                }

            if (tickc >= _maxTopping)
            {
                characterExit(n);
                characters[n].PlayRewardParticle();
                _settingsMngr.RevealSnd();
                for (var i = 0; i < Design1.Length; i++)
                {
                    Design1[i] = -1;
                    Tick1[i].SetActive(false);
                    tableCoin[n].SetActive(true);
                    
                    // Seat 1 is freed for the next customer unless one already sits there.
                    if (n == 0 && !isFirstCharacter)
                    {
                        isFirstCharacter = true;
                        if (charOnScreen[1] != 1) charOnScreen[1] = -1;
                    }
                }
            }
        }
        else if (n == 1)
        {
            // Same steps as seat 0, run against Order2, Design2 and Tick2.
            for (var i = 0; i < Order2.Length; i++)
            {
                if (Order2[i] != _curDragID) continue;
                Order2[i] = 99;
                _settingsMngr.RevealSnd();
                Design2[i] = 5;
                if (_curDragID == 1)
                {
                    fry.SetSprite(frySpr[0], 100, true);
                    fry.PlayRewardParticle();
                    isFry = false;
                }
                    

                if (_curDragID == 0)
                {
                    popcorn.SetSprite(popSpr[0], 100, true);
                    popcorn.PlayRewardParticle();
                    isPop = false;
                    if (!isFirst)
                    {
                        hand.arrowhandAnim(plate, fryer, 1);
                    }
                }

                break;
            }

            var tickc = 0;
            for (var i = 0; i < Design2.Length; i++)
                if (Design2[i] == 5)
                {
                    Tick2[i].SetActive(true);
                    tickc++;
                }

            if (tickc >= _maxTopping)
            {
                _settingsMngr.RevealSnd();
                characterExit(n);
                characters[n].PlayRewardParticle();
                for (var i = 0; i < Design2.Length; i++)
                {
                    Design2[i] = -1;
                    Tick2[i].SetActive(false);
                    tableCoin[n].SetActive(true);
                    
                    if (n == 0 && !isFirstCharacter)
                    {
                        isFirstCharacter = true;
                        charOnScreen[1] = -1;
                    }
                }
            }
        }
    }

    #endregion

    #region Popcorn

    public void onDragFryItems()
    {
        _curObj.getMousePosition();
    }

    public void EndDragFryItems()
    {
        // ID 0 dropped within 2 of the fryer shows the cooking sprite and starts the 5-second
        // timer.
        if (_curDragID == 0)
        {
            dist = _curObj.getDistance(fryer);
            if (dist < 2)
            {
                fryer.SetSprite(fryerSpr[1], 100, true);
                fryerCook.SetActive(true);
                startCook(fryerCook);
            }
        }

        // ID 1 fills the fry only after cooking has finished; fryer dragging then stays off until
        // stopCooking turns it back on.
        if (_curDragID == 1)
        {
            dist = _curObj.getDistance(fry);
            if (dist < 2 && isCooked)
            {
                fryerCook.SetActive(false);
                fry.SetSprite(frySpr[1], 100, true);
                isFry = true;
                _settingsMngr.DropSnd();
                fryer.EnableDrag(false);
                if (!isFirst)
                {
                    // The guide arrow points to seat 0 if it is taken, else to seat 1.
                    if(charOnScreen[0] != -1)
                    {
                        hand.arrowhandAnim(fry, characters[0], 1);
                    }
                    else
                    {
                        hand.arrowhandAnim(fry, characters[1], 1);
                    }

                    isFirst = true;
                }
            }
        }

        _curObj.SetPosition(_pos);
    }

    private void startCook(GameObject obj)
    {
        // Bar grows from 0 to full width over 5 seconds and names stopCooking as the tween's
        // completion call, while obj is faded over the same 5 seconds.
        Loader.SetActive(true);
        Bar.SetScale(0F, 1, 1);
        Bar.scaleTo(1, 1, 1, 5F, gameObject, "stopCooking");
        obj.gameObject.SetActive(true);
        obj.gameObject.FadeTo(0F, 1F, 5F);

        _settingsMngr.PlayParticleSnd(2);
    }

    private void stopCooking()
    {
        // Ends the cooking run and re-enables fryer dragging, so ID 1 can then be dropped on fry.
        _settingsMngr.StopSounds();
        Loader.SetActive(false);
        isCooked = true;
        fryer.EnableDrag(true);
        fryer.SetSprite(fryerSpr[0], 100, true);
        if (!isFirst)
        {
            hand.arrowhandAnim(fryer, fry, 1);
        }
    }

    #endregion

    #region characters

    private void characterEntry()
    {
        // Random.Range with int arguments excludes the upper bound, so rand is 0 or 1; an occupied
        // seat is skipped and tried again on the next call.
        var rand = Random.Range(0, 2);
        if (rand == 2) rand--;
        if (charOnScreen[rand] == -1)
        {
            charOnScreen[rand] = 1;
            moveCharToScreen(rand);
        }
        

        // Once both seats are taken the repeat stops; after that, seats are refilled only by
        // reEnter.
        if (charOnScreen[0] == 1 && charOnScreen[1] == 1)
        {
            CancelInvoke("characterEntry");
        }
    }

    private void moveCharToScreen(int n)
    {
        // charCount walks the four randCharSprArr entries and wraps: at 4 it resets to 0, uses
        // entry 0 and becomes 1.
        if (charCount < 4)
        {
            characters[n].SetSprite(charSpr[randCharSprArr[charCount]], 100, true);
            CharEye[n].SetMySprite(randCharSprArr[charCount]);
            charCount++;
        }
        else
        {
            charCount = 0;
            characters[n].SetSprite(charSpr[randCharSprArr[charCount]], 100, true);
            CharEye[n].SetMySprite(randCharSprArr[charCount]);
            charCount++;
        }
        
        // After the 2-second walk, showPopup is called with the seat number.
        characters[n].moveTo(CharStartPos[n], CharEndPos[n], 2, gameObject, "showPopup", n);
    }

    /// <summary>
    /// Stops the popup's countdown tween first, so a served customer doesn't trigger a second
    /// characterExit when the timer runs out. The seat's served marks and ticks are cleared too, so
    /// a customer who leaves unserved passes none of them on to the next one.
    /// </summary>
    private void characterExit(int n)
    {
        if (iTween.Count(popBar[n]) > 0) iTween.Stop(popBar[n]);
        charPopup[n].SetActive(false);
        var design = n == 0 ? Design1 : Design2;
        var ticks = n == 0 ? Tick1 : Tick2;
        for (var i = 0; i < design.Length; i++)
        {
            design[i] = -1;
            ticks[i].SetActive(false);
        }
        // The customer walks back to the start position, and reEnter(n) then decides what fills
        // the seat.
        characters[n].moveTo(CharEndPos[n], CharStartPos[n], 2, gameObject, "reEnter", n);
    }

    private void reEnter(int n)
    {
        charOnScreen[n] = -1;
        
        if (charOnScreen[n] == -1)
        {
            // New customers keep coming while target is below _curTarget; once it is reached, the
            // level ends only on the exit that leaves both seats empty.
            if (target < _curTarget)
            {
                charOnScreen[n] = 1;
                moveCharToScreen(n);
            }
            else if (charOnScreen[0] == -1 && charOnScreen[1] == -1)
            {
                targetMngr.LevelEndCheck();
                showLevelComplete();
            }
        }
    }

    public void updateTarget()
    {
        // Adds the level's coins per customer; for example, 150 at _curLevel 3, so a target of 600
        // would take four calls.
        target += coinPerCustomer[_curLevel];
        _settingsMngr.RevealSnd();
        coinTxt.gameObject.PlayRewardParticle();
    }

    private void showPopup(int n)
    {
        // Orders always start with toppings 0 and 1; the third is 2 or 3 and the fourth is 4 or 5,
        // and only the first _maxTopping of them are used.
        var topA = 0;
        var topB = 1;
        var topC = Random.Range(2, 4);
        if (topC == 4) topC--;
        var topD = Random.Range(4, 6);
        if (topD == 6) topD--;
        if (_maxTopping == 2)
            if (n == 0)
            {
                Order1[0] = topA;
                Order1[1] = topB;
            }
            else if (n == 1)
            {
                Order2[0] = topA;
                Order2[1] = topB;
            }

        if (_maxTopping == 3)
            if (n == 0)
            {
                Order1[0] = topA;
                Order1[1] = topB;
                Order1[2] = topC;
            }
            else if (n == 1)
            {
                Order2[0] = topA;
                Order2[1] = topB;
                Order2[2] = topC;
            }

        if (_maxTopping == 4)
            if (n == 0)
            {
                Order1[0] = topA;
                Order1[1] = topB;
                Order1[2] = topC;
                Order1[3] = topD;
            }
            else if (n == 1)
            {
                Order2[0] = topA;
                Order2[1] = topB;
                Order2[2] = topC;
                Order2[3] = topD;
            }

        // Popup sprites are looked up in popToppingSpr by the ordered IDs, so it needs at least
        // six entries.
        if (n == 0)
            for (var i = 0; i < _maxTopping; i++)
                popup1Topping[i].SetSprite(popToppingSpr[Order1[i]], 100, true);
        else if (n == 1)
            for (var i = 0; i < _maxTopping; i++)
                popup2Topping[i].SetSprite(popToppingSpr[Order2[i]], 100, true);
        
        charPopup[n].SetActive(true);
        curCharPopup[n].SetActive(true);
        //guideMode
        if (isGuideMode && !isFirst) hand.arrowhandAnim(spoon, Machine, 1.5f);

        // The timer bar shrinks from 1 to 0 over popupTime[_curLevel] seconds, for example 50 at
        // level 2, and then calls characterExit(n) for a customer left unserved.
        popBar[n].SetScale(1);
        popBar[n].scaleTo(0, 1, 1, popupTime[_curLevel], gameObject, "characterExit", n);
    }

    #endregion

    #region drag and drop tools

    public void beginDragTool(GameObject obj)
    {
        // Tools record their own start position but leave _curDragID unchanged.
        hand.HideHand();
        _curObj = obj;
        _pos = _curObj.GetPosition();
    }

    public void onDragTool()
    {
        _curObj.getMousePosition();
        // The spoon is loaded once it comes within 1 of Machine during the drag, and stays loaded
        // until it is dropped near popcorn.
        if (!isCatched)
        {
            dist = _curObj.getDistance(Machine);
            if (dist < 1)
            {
                isCatched = true;
                _settingsMngr.DropSnd();
                if (!isFirst)
                {
                    hand.arrowhandAnim(Machine, popcorn, 1);
                }

                spoon.SetSprite(spoonSpr[1], 100, true);
            }
        }
    }

    public void EndDragTool()
    {
        // A loaded spoon released within 1.5 of popcorn fills the popcorn and empties the spoon;
        // released elsewhere it snaps back still loaded.
        if (isCatched)
        {
            dist = spoon.getDistance(popcorn);
            hand.HideHand();
            if (dist < 1.5f)
            {
                isCatched = false;
                spoon.SetSprite(spoonSpr[0], 100, true);
                _curObj.SetPosition(_pos);
                popcorn.SetSprite(popSpr[1], 100, true);
                isPop = true;
                _settingsMngr.DropSnd();
                if (!isFirst)
                {
                    hand.arrowhandAnim(popcorn, characters[0], 1);
                }
            }
            else
            {
                _curObj.SetPosition(_pos);
            }
        }
        else
        {
            _curObj.SetPosition(_pos);
        }
    }

    #endregion
}
