/*
 * Runs one level of a serving game: customers come to two seats, show an order, and are served
 * with items cooked on a two-slot grill or fried and poured into two cups. Start clears the stored
 * coin count, and PreSetGameFunctions must then run to size the order, popup and tick arrays
 * before InitGame starts a once-per-second arrival check. Drag handlers read dash-separated object
 * names to decide the move: an item goes to the grill, a cooked one to a plate, and a plate or
 * filled cup to a customer, where checkPizza marks matching order entries with 99. A customer
 * leaves when every entry is marked or the popup timer runs out, and reEnter refills the seat
 * until target reaches curTarget, then shows level complete.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.HouseAds.Api;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class ChickenLevel : MonoBehaviour {

	public EyeBlinkControl[] CharEye;        
	public SwitchScene switchSn;

	private SettingsManager settingsMngr;

	public GameObject TopPanel;
	public GameObject cookHit;
	public GameObject Dustbin;

	public GameObject		hand;





	public GameObject Grill;
	public GameObject GrillCooked;
	public GameObject cornCup;
	public GameObject legCup;

	public GameObject Loader3;
	public GameObject Bar3;

	public GameObject OuterParent;



	public Text coinTxt;
	public Text TargetTxt;
	public Text LvlTxt;

	public GameObject[] popup1Topping;
	public GameObject[] popup2Topping;

	public GameObject[] lockTopping;
	public GameObject[] Tick1;
	public GameObject[] Tick2;
    public GameObject[] Locks;               

	public GameObject[] ToppingsBtn;
	public GameObject[] RunObj;

	public GameObject[] Plate;

	public GameObject[] Topping1;
	public GameObject[] Topping2;
	public GameObject[] Base2; 

	public GameObject[] CookParent;
	public GameObject[] PizzaSet;
	public GameObject[] Loader;
	public GameObject[] Bar;
	public GameObject[] SauceTopping;

	public GameObject[] characters;
	public GameObject[] CharStartPos;
	public GameObject[] CharEndPos;
	public GameObject[] charPopup;
	public GameObject[] curCharPopup;

	public Sprite[] lockSprite;
	public Sprite[] DragDummySprite;

	public Sprite[] ToppingSpr;
	public Sprite[] charSpr;
	public Sprite[] popToppingSpr;
	public Sprite[] cookSprite;
	public Sprite[] cornCupSpr;
	public Sprite[] legCupSpr;
	public Sprite[] Grillspr;

	private int curDragID;
	private int curLevel;
	private int curTarget;
	private int tempID;
	private int MaxTopping;
	private int groupID;
	private int tempIndex;

    /// <summary>
    /// Seat state per slot: -1 means free to fill, 1 means a customer is there or walking in, and 0
    /// (set only for seat 0 by reEnter) holds the seat empty until the second guided customer is
    /// served.
    /// </summary>
    public int[] charOnScreen = new int[] { -1, -1 };
    private int[] toppingCount = new int[2];
	/// <summary>
	/// Item id on each plate, or -1 when empty; checkPizza reads it to learn what a dragged plate
	/// holds.
	/// </summary>
	private int[] onPlateID = new int[2];
	/// <summary>
	/// Item id placed in each grill slot, used by stopCooking to set isCooked for that item.
	/// </summary>
	private int[] onGrillID = new int[2];

	public int[] pizzaDesign1;
	public int[] pizzaDesign2;
	/// <summary>
	/// Item ids ordered at seat 0 and seat 1, one entry per order slot; 99 marks a slot already
	/// served.
	/// </summary>
	public int[] Order1;
	public int[] Order2;

	/// <summary>
	/// Both are indexed by curLevel: PopupTime is the patience given to each popup bar, and
	/// coinPerCustomer is what updateTarget adds. For example, at level index 3 a customer waits 50
	/// and pays 150.
	/// </summary>
	private float[] PopupTime = new float[]{60f,60f,50f,50f,40f,50f};
	private int[] coinPerCustomer = new int[]{50,50,100,150,200,250};
    /// <summary>
    /// Filled by GenerateRandArray in Start; moveCharToScreen walks through it in turn to choose
    /// each customer's look.
    /// </summary>
    public int[] randCharSprArr = new int[4];       

	private float dist;
	private GameObject curObj;
	private Vector3 Pos;
	private Sprite tempSprite;

    public bool isGuideMode = true;
	/// <summary>
	/// True while the fryer holds an item, from SetItemOnGrill2 until resetGrill; BoilingID is that
	/// item's id, 2 or 3.
	/// </summary>
	public bool isBoiler;
	public bool isBoiling;
	public bool isFried;
	public int BoilingID;
	public bool[] isBase = new bool[2];
	public bool[] isCooked = new bool[2];
	public bool[] grill = new bool[2];
	public bool[] PlateStatus = new bool[2];
	/// <summary>
	/// Indexed by drag id: 0 and 1 are plates, 2 and 3 are cups; set in BeginPlateDrag and cleared
	/// in EndPlateDrag.
	/// </summary>
	private bool[] plateDragable = new bool[4];
	/// <summary>
	/// Grill slot of the cooked item being dragged, parsed from its name, so plating or binning
	/// frees the right slot.
	/// </summary>
	private int tempGrillID;
	private bool isLegCup;
	private bool isCornCup;

    public GameObject[] popBar;
    public GameObject[] tableCoin;
    public GameObject LevelPop;
    public GameObject tempParent;

	/// <summary>
	/// Coins earned this level; the level ends once this reaches curTarget and both seats are free.
	/// </summary>
	public int target;
	private int charCount;

	public TargetManager targetMngr;

	private bool isFirstCharacter;
	private bool isSecondCharacter;
	private bool isThirdCharacter;
	private bool isFourthCharacter;
	private bool isOneMove;

	public GameObject LevelComplete;
	public Text Score_Txt2;
	public Text Level_Txt2;
	public Text Coins_Txt2;
    public void restartLevelOnComplete()
    {
        switchSn.LoadLevelWithLoadingScreenAndAd(SceneManager.GetActiveScene().name);
    }
	/// <summary>
	/// The score text shows the level target, the coin text shows coins earned, and the level
	/// number is shown one-based.
	/// </summary>
	void showLevelComplete(){
		LevelComplete.SetActive(true);
		Score_Txt2.text = curTarget.ToString();
		Coins_Txt2.text = target.ToString();
		Level_Txt2.text = (curLevel+1).ToString();
	}

	/// <summary>
	/// Deleting CoinCount makes PreSetGameFunctions show 0, because GetInt falls back to its
	/// default. An object named SettingPanel must exist, since every sound call in this class goes
	/// through settingsMngr.
	/// </summary>
	void Start () {
		settingsMngr = GameObject.Find ("SettingPanel").GetComponent<SettingsManager>();
		TopPanel.SetActive (false);
		PlayerPrefs.DeleteKey ("CoinCount");
		charCount = 0;
        LevelPop.SetActive(true);
        randCharSprArr.GenerateRandArray(4);
	}

	/// <summary>
	/// Reads the level from CommonManager.curTargetLevel and fixes MaxTopping, the order length for
	/// the whole level, then builds every array sized by it; no drag or arrival may happen before
	/// this runs.
	/// </summary>
	public void PreSetGameFunctions(){
		settingsMngr.BtnClickSnd ();

		curLevel = CommonManager.curTargetLevel;
		curTarget = CommonManager.LevelTargets [curLevel];

		LvlTxt.text = (curLevel+1).ToString();
		TargetTxt.text = curTarget.ToString ();

		coinTxt.text = PlayerPrefs.GetInt ("CoinCount",0).ToString ();

		Bar[0].SetScale(1, 1, 1);
		Bar[1].SetScale(1, 1, 1);

        // The popup layout is the child whose index equals MaxTopping: level 0 uses child 1,
        // levels 1 to 3 child 2, levels 4 to 6 child 3.
        curCharPopup = new GameObject[2];
        if (curLevel == 0) {
			MaxTopping = 1;
			curCharPopup [0] = charPopup [0].transform.GetChild (1).gameObject;
			curCharPopup [1] = charPopup [1].transform.GetChild (1).gameObject;


        } else if (curLevel == 1 ||curLevel == 2 ||curLevel == 3) {
            // Levels 1 and 2 unlock one lock and level 3 unlocks two; level 3 is the only two-slot
            // level whose orders may ask for item 3.
            int k = 1;
            if (curLevel == 3)
            {
                k = 2;
            }
            for (int y = 0; y < k; y++)
            {
                Locks[y].SetSprite(lockSprite[1]);
                Locks[y].EnableDrag(false);
                lockTopping[y].EnableDrag(true);
            }
            MaxTopping = 2;
			curCharPopup [0] = charPopup [0].transform.GetChild (2).gameObject;
			curCharPopup [1] = charPopup [1].transform.GetChild (2).gameObject;
        } else if (curLevel == 4 || curLevel == 5 || curLevel == 6) {
            for (int y = 0; y < 2; y++)
            {
                Locks[y].SetSprite(lockSprite[1]);
                Locks[y].EnableDrag(false);
                lockTopping[y].EnableDrag(true);
            }
            MaxTopping = 3;
			curCharPopup [0] = charPopup [0].transform.GetChild (3).gameObject;
			curCharPopup [1] = charPopup [1].transform.GetChild (3).gameObject;
        }

        // Each popup slot is the i-th child of the chosen layout, so the layout needs at least
        // MaxTopping children.
        popup1Topping = new GameObject[MaxTopping];
        popup2Topping = new GameObject[MaxTopping];
        for (int i = 0; i < MaxTopping; i++)
        {
			popup1Topping[i] = curCharPopup[0].transform.GetChild (i).gameObject;
			popup2Topping[i] = curCharPopup[1].transform.GetChild (i).gameObject;
		}

		Tick1 = new GameObject[MaxTopping];
		Tick2 = new GameObject[MaxTopping];
		// Find returns the first child named T; renaming each found child lets the next Find reach
		// another one still named T, so the layout needs one T child per order slot.
		for (int i = 0; i < Tick1.Length; i++) {
			Tick1 [i] = curCharPopup [0].transform.Find ("T").gameObject;
			Tick1 [i].name = "T" + i;
		}
		for (int n = 0; n < Tick2.Length; n++) {
			Tick2 [n] = curCharPopup [1].transform.Find ("T").gameObject;
			Tick2 [n].name = "T" + n;
		}


        pizzaDesign1 = new int[MaxTopping];
        pizzaDesign2 = new int[MaxTopping];
        Order1 = new int[MaxTopping];
        Order2 = new int[MaxTopping];


         
        // Clearing both plates before arrivals sets onPlateID to -1 instead of its default 0,
        // which would read as holding item 0.
        resetPizza(0);
        resetPizza(1);
        InitGame();
    }

    public void InitGame()
    {
        TopPanel.SetActive(true);
		// characterEntry runs at once and then every second until both seats hold a customer.
		InvokeRepeating ("characterEntry", 0f, 1f);
    }

    /// <summary>
    /// Frees a plate; the copy placed by setPizzaOnPlate is looked for at child index 1, and
    /// Unity's Destroy only takes effect at the end of the frame.
    /// </summary>
    void resetPizza(int n) {
        PlateStatus[n] = false;    
        onPlateID[n] = -1;
		if(Plate[n].Length() >=2 ){
            Destroy(Plate[n].transform.GetChild(1).gameObject);
        }  
    }

    /// <summary>
    /// The id is the number before the first dash in the button's name. When RunObj has an object
    /// for that id, it is shown and dragged in place of the button, and DragDummySprite can swap
    /// its sprite; the old sprite and start position are kept for EndDragItems.
    /// </summary>
    public void beginItemsDrag(GameObject obj) {
        hand.HideHand();     	
        curDragID = int.Parse(obj.name.Split('-')[0]);

        if (RunObj[curDragID] != null)
        {
            RunObj[curDragID].SetActive(true);
            curObj = RunObj[curDragID];
            
        }
        else {
            curObj = obj;
        }

        if (DragDummySprite[curDragID] != null) {
            tempSprite = curObj.GetSprite();
            curObj.SetSprite(DragDummySprite[curDragID]);
        }
        
        Pos = curObj.GetPosition();
    }  

    public void onDragItems() {
		curObj.getMousePosition();
    }  

    public void EndDragItems() {
        // Ids 0 and 1 are grill items and must land within 2 units of the first grill slot, though
        // setPizzaOnGrill still picks the first free slot; higher ids go to the fryer within 4
        // units.
        if (curDragID <= 1) {        	
            dist = curObj.getDistance(CookParent[0]);

			if (dist < 2f) {
				setPizzaOnGrill(curDragID);
			} 

        } else {
            
            dist = curObj.getDistance(Grill);

            if (dist < 4f) {                
                SetItemOnGrill2(curDragID);
            }           
        }

        // Whether or not the drop was accepted, the dragged object returns to its start with its
        // sprite restored; an accepted item shows on the grill through that grill's own sprites.
        if (tempSprite != null) {
            curObj.SetSprite(tempSprite);
        }
        tempSprite = null;
        curObj.SetPosition(Pos);
        if (RunObj[curDragID] != null)
        {
            RunObj[curDragID].SetActive(false);
        }
    }

    private void DecoratePizza(int n) {
    } 
    
    /// <summary>
    /// Reads names set by setPizzaOnGrill and setPizzaOnPlate: Oven-id-1-slot for a cooked item on
    /// the grill, Oven-id-2 for a plated copy. Group 1 records the grill slot; group 2 drags the
    /// Plate picked through onPlateID[curDragID].
    /// </summary>
    public void beginPizzaDrag(GameObject obj) { 
        
        hand.HideHand();     	
        curDragID = int.Parse(obj.name.Split('-')[1]);
        groupID = int.Parse(obj.name.Split('-')[2]);		

        if(groupID == 1)
            tempGrillID = int.Parse(obj.name.Split('-')[3]);

        if (groupID == 2)
        {
            curObj = Plate[onPlateID[curDragID]];
        }
        else {
            curObj = obj;
        }       

        Pos = curObj.GetPosition();        
    }

    public void dragPizza() {
		curObj.getMousePosition();                
    }   

    /// <summary>
    /// Only group 1 drops act: within 1 unit of a plate the item is plated, within 1.5 units of the
    /// bin it is thrown away. The object is then put back at its start, where an item that was
    /// plated or binned is already hidden.
    /// </summary>
    public void EndPizzaDrag() {
        if (groupID == 1) {
            for (int i = 0; i < Plate.Length; i++)
            {	              
                dist = curObj.getDistance(Plate[i]);
                    
                if (dist < 1)
                {
                    setPizzaOnPlate(curObj, i);
                    break;
                }
            }
	
            dist = curObj.getDistance(Dustbin);            

            // Dropping a grilled item near the bin takes it off its grill, as plating does, and frees the grill.
            if (dist < 1.5f) {  
                curObj.EnableDrag(false);
                curObj.SetActive(false);
                grill[tempGrillID] = false;

				settingsMngr.PlayAtOnce(1);
            }                    
        } 
        curObj.SetPosition(Pos);        
    }   
          
    /// <summary>
    /// Takes slot 0 if free, else slot 1; with both busy the drop is ignored. Child 1 gets
    /// cookSprite[id] and child 2 cookSprite[id + 2], so cookSprite needs four entries, and child 2
    /// is renamed for beginPizzaDrag: item 1 in slot 1 becomes Oven-1-1-1.
    /// </summary>
    void setPizzaOnGrill(int n) {

        if (!grill[0]) {

            grill[0] = true;
			settingsMngr.DropSnd();

            onGrillID[0] = curDragID;

			CookParent [0].transform.GetChild (1).gameObject.SetSprite(cookSprite [curDragID]);
			CookParent [0].transform.GetChild (2).gameObject.SetSprite(cookSprite [curDragID + 2], false);
			CookParent [0].transform.GetChild (2).gameObject.name = "Oven-" + curDragID + "-1-0";

            startCook(0);
		
        } else if (!grill[1]) {

			settingsMngr.DropSnd();
			grill[1] = true;
            onGrillID[1] = curDragID;
			
			CookParent [1].transform.GetChild (1).gameObject.SetSprite(cookSprite [curDragID]);
			CookParent [1].transform.GetChild (2).gameObject.SetSprite(cookSprite [curDragID + 2], false);
			CookParent [1].transform.GetChild (2).gameObject.name = "Oven-" + curDragID + "-1-1";

			startCook(1);

		}
    }

    /// <summary>
    /// Fills plate 0 if free, else plate 1, regardless of which plate the item was near; with both
    /// taken nothing happens and the item stays on the grill. The copy goes under the plate named
    /// as group 2, the original is hidden, and slot tempGrillID is freed. Only the plate 0 branch
    /// moves the guide hand.
    /// </summary>
    void setPizzaOnPlate(GameObject obj, int n) {

        if (!PlateStatus[0])
        {
            PlateStatus[0] = true;
			GameObject tempTopping =Instantiate (obj) as GameObject;
			tempTopping.transform.SetParent (Plate[0].transform);
			tempTopping.SetLocalPosition (new Vector3 (0, 0, 0));
			tempTopping.SetScale (1);
			tempTopping.name = "Oven-" + curDragID + "-2";
			obj.EnableDrag (false);
			obj.SetActive (false);
			tempTopping.EnableDrag (false);
            

            onPlateID[0] = curDragID;

			settingsMngr.DropSnd();
            if(isGuideMode)
                if (!isFirstCharacter)
                {                    
                    hand.arrowhandAnim(Plate[0], characters[0]);
                }
                else {                    
                    hand.arrowhandAnim(Plate[0], characters[1]);
                }

            if (tempGrillID == 0)
            {
                grill[0] = false;
            }
            else if (tempGrillID == 1)
            {
                grill[1] = false;
            }
        }
        else if (!PlateStatus[1])
        {            
            PlateStatus[1] = true;

			settingsMngr.DropSnd();
			GameObject tempTopping1 =Instantiate (obj) as GameObject;
			tempTopping1.transform.SetParent (Plate[1].transform);
			tempTopping1.SetLocalPosition (new Vector3 (0, 0, 0));
			tempTopping1.SetScale (1);
			tempTopping1.name = "Oven-" + curDragID + "-2";
			obj.EnableDrag (false);
			obj.SetActive (false);
			tempTopping1.EnableDrag (false);

            onPlateID[1] = curDragID;           
            
            if (tempGrillID == 0)
            {
                grill[0] = false;
            }
            else if (tempGrillID == 1)
            {
                grill[1] = false;
            }
        } 
    }
    
    /// <summary>
    /// Restarts the slot's bar at zero width and scales it back to full, naming stopCooking with
    /// the slot index as the finishing call, while FadeTo runs on the cooked sprite child.
    /// </summary>
    void startCook(int n) {
		
		Loader [n].SetActive (true);
			
		Bar[n].SetScale(0,1,1);
        Bar [n].scaleTo(1, 1, 1, 5,gameObject,"stopCooking",n);
			
		CookParent [n].transform.GetChild (2).gameObject.SetActive (true);

		CookParent [n].transform.GetChild (2).gameObject.FadeTo (0,1,5);

		settingsMngr.PlayParticleSnd(2);
    }

    /// <summary>
    /// Hides the raw sprite and makes the cooked child draggable, which is what lets beginPizzaDrag
    /// pick it up. isCooked is indexed by item id through onGrillID, not by slot.
    /// </summary>
    void stopCooking(int n) {

		CookParent [n].transform.GetChild (1).gameObject.SetActive (false);

		CookParent [n].transform.GetChild (2).gameObject.EnableDrag (true);

        Loader[n].SetActive(false);
        isCooked[onGrillID[n]] = true;
		if(Bar.GetScale().x == 2){
			settingsMngr.StopSounds ();
		}
		if (isGuideMode) {
			if (!isFirstCharacter) {
				hand.arrowhandAnim (CookParent [0], Plate [0]);
			} else if(!isSecondCharacter){
				hand.arrowhandAnim (CookParent [0], Plate [0]);
			}
		}
    }

    /// <summary>
    /// Integer Random.Range excludes its upper bound, so rand is 0 or 1 with equal odds. A free
    /// seat is marked 1 before its walk-in so later ticks skip it.
    /// </summary>
    void characterEntry() {        
        int rand = Random.Range(0, 2);
        rand = (rand == 2) ? 1 : rand;     
        if (charOnScreen[rand] == -1) {            
            charOnScreen[rand] = 1;
            moveCharToScreen(rand);
        }               
        if ((charOnScreen[0] == 1) && (charOnScreen[1] == 1)) {
            CancelInvoke("characterEntry");
        }
	}
	/// <summary>
	/// Picks the customer's sprite and eyes from randCharSprArr in order, wrapping after four: with
	/// charCount at 4 it goes to 0, entry 0 is used, and charCount becomes 1. The walk-in names
	/// showPopup with the seat as its finishing call.
	/// </summary>
	void moveCharToScreen(int n) {   		
        if (charCount < 4)
        {
			characters [n].gameObject.SetSprite (charSpr [randCharSprArr [charCount]]);
			CharEye [n].SetMySprite (randCharSprArr [charCount]);
            charCount++;
        }
        else
        {
            charCount = 0;
			characters [n].gameObject.SetSprite (charSpr [randCharSprArr [charCount]]);
			CharEye [n].SetMySprite (randCharSprArr [charCount]);
            charCount++;
        }
		characters [n].moveTo (CharStartPos [n], CharEndPos [n], 2, gameObject, "showPopup", n);
	}

    /// <summary>
    /// Stopping the patience bar first keeps a customer served in time from getting a second
    /// characterExit when the bar would have finished.
    /// </summary>
    void characterExit(int n) {
        if (iTween.Count(popBar[n]) > 0)
        {
            iTween.Stop(popBar[n]);
        }
        charPopup [n].SetActive (false);		
		characters [n].moveTo (CharEndPos [n], CharStartPos [n], 2, gameObject, "reEnter", n);                            
    }

	/// <summary>
	/// Before the second guided customer is served, seat 0 is held at 0 once the first has been
	/// served, so the next customer goes to seat 1; otherwise the seat becomes -1. A -1 seat is
	/// refilled while target is below curTarget; once it is met, the level completes only when both
	/// seats are -1.
	/// </summary>
	void reEnter(int n){
		if (n == 0 && !isSecondCharacter) {
			if (isFirstCharacter) {
				charOnScreen [n] = 0;
			} else if (!isFirstCharacter) {
				charOnScreen [n] = -1;
			}
		} else {
			charOnScreen [n] = -1;
		}

		if (charOnScreen [n] == -1) {
			if (target < curTarget) {
				charOnScreen [n] = 1;
				moveCharToScreen (n);
				// Once the second guided customer is served, slot 0 is brought back one time only,
				// unless a customer still sits there; isOneMove stops this from repeating.
				if (isSecondCharacter && n == 1 && !isOneMove && charOnScreen [0] != 1) {
					isOneMove = true;
					charOnScreen [0] = 1;
					moveCharToScreen (0);
				}
			} else {
				if (charOnScreen [0] == -1 && charOnScreen [1] == -1) {
                    targetMngr.LevelEndCheck();
					showLevelComplete ();
				}
			}
		}
	}

    /// <summary>
    /// Adds this level's pay per customer to target; at level index 4 each call adds 200.
    /// </summary>
    public void updateTarget()
    {        
        target += coinPerCustomer[curLevel];
		settingsMngr.RevealSnd ();
		coinTxt.gameObject.PlayRewardParticle ();
    }

    /// <summary>
    /// Random.Range(0, 3) gives 0, 1 or 2, and 2 is folded into 1, so the first slot is item 0
    /// about a third of the time and item 1 about two thirds. The second slot is item 2, or at
    /// level 3 item 2 or 3; the third is item 3. Only MaxTopping entries are written, matching the
    /// array sizes.
    /// </summary>
    void showPopup(int n)
    {
        int rand = Random.Range(0, 3);
        rand = (rand == 2) ? 1 : rand;       
        int topping2 = 2;
        if (curLevel == 3) {
            topping2 = Random.Range(2, 4);
            topping2 = (topping2 == 4) ? 3 : topping2;
        } 

        int topping3 = 3;

        if (MaxTopping == 1)
        {
            if (n == 0)
            {
                Order1[0] = rand;
            }
            else if (n == 1)
            {
                Order2[0] = rand;
            }
        }
        else if (MaxTopping == 2)
        {            
            if (n == 0)
            {
                Order1[0] = rand;
                Order1[1] = topping2;
            }
            else if (n == 1)
            {
                Order2[0] = rand;
                Order2[1] = topping2;
            }
        }
        else if (MaxTopping == 3)
        {
            if (n == 0)
            {
                Order1[0] = rand;
                Order1[1] = topping2;
                Order1[2] = topping3;
            }
            else if (n == 1)
            {
                Order2[0] = rand;
                Order2[1] = topping2;
                Order2[2] = topping3;
            }
        }
        // During guide mode the first customer (seat 0) always orders item 0 and, after that, the
        // second (seat 1) always orders item 1 first, so the guide hand can point at a fixed
        // button. Each is set only when its own seat's popup shows.
        if (!isFirstCharacter && n == 0)
        {
            Order1[0] = 0;
        }
        else if (isFirstCharacter && !isSecondCharacter && n == 1)
        {
            Order2[0] = 1;
        }

        // Ticks are hidden and each slot's picture is taken from popToppingSpr by item id, so it
        // needs entries for ids 0 to 3.
        if (n == 0) {
			for (int i = 0; i < MaxTopping; i++) {
				Tick1 [i].SetActive(false);
                popup1Topping [i].SetSprite(popToppingSpr [Order1 [i]]);
			}
		}
		else if (n == 1) {
			for (int i = 0; i < MaxTopping; i++) {
				Tick2 [i].SetActive(false);
                popup2Topping [i].SetSprite(popToppingSpr [Order2 [i]]);
			}
		}

		charPopup [n].SetActive (true);
		curCharPopup [n].SetActive (true);

		if (isGuideMode){		
			if (!isFirstCharacter && n == 0) {			
				hand.arrowhandAnim (ToppingsBtn [Order1 [0]], CookParent [0]);
			} else if(isFirstCharacter && !isSecondCharacter && n == 1){
				hand.arrowhandAnim (ToppingsBtn [Order2 [0]], CookParent [0]);
			}
		} 
			
		// The bar starts full and scales down over PopupTime[curLevel]; when it finishes,
		// characterExit sends the customer off with the order still open.
		popBar [n].SetScale (1);
		
		popBar [n].scaleTo(0, 1, 1, PopupTime[curLevel], gameObject, "characterExit", n);              
    }

	/// <summary>
	/// A plate hands over onPlateID[plateID]; a cup (plateID -1) hands over its own id, 2 or 3.
	/// Only the first matching entry is marked 99, and the plate or cup is emptied only on a match,
	/// so a wrong item stays put. For example, Order1 {1, 2} with a plate holding 1 gives {99, 2}
	/// and count 1; a filled cup 2 then gives {99, 99}, count 2, and the customer leaves.
	/// </summary>
	void checkPizza(int charID,int plateID) {
	
		int tempPizza = 0;
        int count = 0;

		if (plateID != -1) {
			tempPizza = onPlateID [plateID];
		} else {
			tempPizza = curDragID;
		}

		if (charID == 0) {
			for (int i = 0; i < Order1.Length; i++) {
				if (Order1 [i] == tempPizza) {															
					Order1 [i] = 99;					
					settingsMngr.RevealSnd ();					
					if (curDragID < 2) {
						resetPizza (plateID);
					}
					if (curDragID == 2) {						
						legCup.SetSprite(legCupSpr[0]);
						legCup.PlayRewardParticle ();
						isLegCup = false;
					}
					if (curDragID == 3) {						
						cornCup.SetSprite(cornCupSpr[0]);
						cornCup.PlayRewardParticle ();
						isCornCup = false;
					}
					break;
				}
			}
            
			for (int i = 0; i < Order1.Length; i++) {
				if (Order1 [i] == 99) {
					Tick1 [i].SetActive(true);                    
					count++;
				}
			}

		} else if (charID == 1) {
			for (int i = 0; i < Order2.Length; i++) {
				if (Order2 [i] == tempPizza) {					
					Order2 [i] = 99;					
					settingsMngr.RevealSnd ();					
					if (curDragID < 2) {
						resetPizza (plateID);
					}
					if (curDragID == 2) {						
						legCup.SetSprite(legCupSpr[0]);
						legCup.PlayRewardParticle ();
						isLegCup = false;
					}
					if (curDragID == 3) {						
						cornCup.SetSprite(cornCupSpr[0]);
						cornCup.PlayRewardParticle ();
						isCornCup = false;
					}
					break;
				}
			}

			for (int i = 0; i < Order2.Length; i++) {
				if (Order2 [i] == 99) {
					Tick2 [i].SetActive(true);                    
					count++;
				}
			}
		}

        if (count >= MaxTopping)
        {
			if (charID == 0) {
				if (!isFirstCharacter) {
					isFirstCharacter = true;
					// Finishing the first guided customer frees the other slot so reEnter can
					// bring the second guided customer in, unless a customer is already there.
					if (charOnScreen [1] != 1)
						charOnScreen [1] = -1;
				}
			} else if (charID == 1) {
				if(!isSecondCharacter){
					isSecondCharacter = true;										
					if (charOnScreen [0] != 1)
						charOnScreen [0] = -1;
				}
			}


            characterExit(charID);
			characters[charID].PlayRewardParticle ();



			settingsMngr.RevealSnd ();
			for (int i = 0; i < Order1.Length;i++) {
				tableCoin [charID].SetActive (true);
			}			
        }		
	}

    void showDustbinGuide()
    {
        hand.arrowhandAnim(curObj, Dustbin);
    }

    /// <summary>
    /// Takes child 2 as the topping, or child 3 when the third dash part of child 2's name is not
    /// PizzaOven, destroys it, shows child 1 again and clears plate curId.
    /// </summary>
    void destroyPizza(GameObject obj, int curId)
    {
        GameObject tempTopping = obj.transform.GetChild(2).gameObject;
        if (tempTopping.name.Split('-')[2] != "PizzaOven")
        {
            tempTopping = obj.transform.GetChild(3).gameObject;
        }
        if (tempTopping != null)
        {
            Destroy(tempTopping.gameObject);
        }      
        obj.transform.GetChild(1).gameObject.SetActive(true);
        resetPizza(curId);
    }

    /// <summary>
    /// Plates 0 and 1 can be dragged only while Length() reports at least 2, cups 2 and 3 only
    /// while filled; otherwise curObj and Pos keep their old values and OnDragPlate does nothing.
    /// </summary>
    public void BeginPlateDrag(GameObject obj)
    {
        hand.HideHand();     	
        curDragID = int.Parse(obj.name.Split('-')[1]);        
        if (curDragID < 2)
        {
            if (obj.Length() >= 2)
            {
				plateDragable[curDragID] = true;
            }
            else {
                plateDragable[curDragID] = false;
            }
        }
        else if (curDragID == 2)
        {
            if (isLegCup)
            {
                plateDragable[curDragID] = true;
            }
            else
            {
                plateDragable[curDragID] = false;
            }
        }
        else if (curDragID == 3)
        {
            if (isCornCup)
            {
                plateDragable[curDragID] = true;
            }
            else
            {
                plateDragable[curDragID] = false;
            }
        }       

		if (plateDragable[curDragID])
		{
			curObj = obj;
			Pos = curObj.GetPosition();
		} 
	}
	public void OnDragPlate()
	{
		if (plateDragable[curDragID])
		{
			curObj.getMousePosition ();
		} 
	}
	/// <summary>
	/// Hands the drop to checkPizza for the first customer within 2 units, with the plate index for
	/// plates or -1 for cups, then returns the object to its start.
	/// </summary>
	public void EndPlateDrag()
	{
		if (plateDragable[curDragID])
		{
			plateDragable [curDragID] = false;
		} 

        for (int i = 0; i < characters.Length; i++)
        {
            dist = curObj.getDistance(characters[i]);
            if (dist < 2)
            {
                if (curDragID < 2)
                {
                    checkPizza(i, curDragID);
                }
                else
                {
                    checkPizza(i, -1);
                }
                break;
            }
        }
		curObj.SetPosition(Pos);
	}

    /// <summary>
    /// The fryer is lifted out of its parent for the drag through GetParent, and EndDragGrill puts
    /// it back through SetParent.
    /// </summary>
    public void BeginDragGrill(GameObject obj)
    {
        hand.HideHand();     	
        curObj = obj;
        Pos = curObj.GetPosition ();
        GetParent(curObj);
    }
    public void OnDragGrill()
    {
        curObj.getMousePosition();
    }
    /// <summary>
    /// BoilingID picks the cup: item 2 pours into legCup, item 3 into cornCup, when dropped within
    /// 2 units.
    /// </summary>
    public void EndDragGrill()
    {
		if (BoilingID == 2)
		{
			dist = curObj.getDistance(legCup);
		} 
		else if (BoilingID == 3)
		{
			dist = curObj.getDistance(cornCup);
		} 
        if (dist < 2)
        {
            FillCups(BoilingID);
        }
        SetParent(curObj);
        curObj.SetPosition(Pos);
    }

    /// <summary>
    /// Fills only an empty cup; with the cup still full, the fried item stays on the fryer until
    /// checkPizza empties that cup.
    /// </summary>
    void FillCups(int id)
    {        
        if (id == 2)
        {
            if (!isLegCup)
            {                
                isLegCup = true;
                legCup.SetSprite(legCupSpr[1]);
                resetGrill();
            }
        }
        else if (id == 3)
        {
            if (!isCornCup)
            {                
                isCornCup = true;
                cornCup.SetSprite(cornCupSpr[1]);
                resetGrill();
            }
        }
    }

    /// <summary>
    /// Returns the fryer to Grillspr[0], locks it against dragging and clears isBoiler so
    /// SetItemOnGrill2 takes the next item.
    /// </summary>
    void resetGrill()
    {
        GrillCooked.SetActive(false);
		Grill.EnableDrag (false);       
        
		Grill.FadeTo (0 , 1, 0);
        
		Grill.SetSprite(Grillspr[0]);

        isBoiler = false;
    }

    /// <summary>
    /// Accepts ids 2 and 3 only while the fryer is empty; item 2 puts Grillspr 1 and 2 on Grill and
    /// GrillCooked, item 3 puts Grillspr 3 and 4.
    /// </summary>
    void SetItemOnGrill2(int curID)
    {
        if (!isBoiler)
        {
            if(curID == 2)
            {
                
                isBoiler = true;
                Grill.SetSprite(Grillspr[1]);

                GrillCooked.SetSprite(Grillspr[2], false);

                StartFrying(curID);
                BoilingID = curID;
            }
            else if (curID == 3)
            {
                
				isBoiler = true;
                Grill.SetSprite(Grillspr[3]);
                GrillCooked.SetSprite(Grillspr[4], false);
					StartFrying (curID);
                    BoilingID = curID;
            }
        }
    }
    /// <summary>
    /// Runs FadeTo on Grill and GrillCooked and scales Bar3 to full, naming StopFrying as the
    /// finishing call.
    /// </summary>
    void StartFrying(int n)
    {

		Grill.FadeTo (1, 0, 3);
		GrillCooked.FadeTo (0, 1, 3);

        Loader3.SetActive(true);

        Bar3.scaleTo(1,1,1, 3, gameObject, "StopFrying", n);
		settingsMngr.PlayParticleSnd (2);
    }
    /// <summary>
    /// Stops the sound, hides the bar and unlocks the fryer for dragging to a cup; in guide mode
    /// the hand points from the fryer to legCup.
    /// </summary>
    void StopFrying()
    {
		settingsMngr.StopSounds();
        Loader3.SetActive(false);

        Bar3.SetScale(0);

        Grill.EnableDrag ( true);

		if (isGuideMode)
		{
			hand.HideHand ();
			hand.arrowhandAnim (Grill, legCup);
		}
    }

    /// <summary>
    /// Only one parent and sibling index are saved, so drags that use this pair must not overlap.
    /// </summary>
    void GetParent(GameObject Obj)
    {
        tempIndex = Obj.transform.GetSiblingIndex();
        tempParent = Obj.transform.parent.gameObject;
        Obj.transform.SetParent(OuterParent.transform);
    }

    /// <summary>
    /// The parent is restored before the sibling index, since the index only means something among
    /// that parent's children.
    /// </summary>
    void SetParent(GameObject Obj)
    {
        Obj.transform.SetParent(tempParent.transform);
        Obj.transform.SetSiblingIndex(tempIndex);
    }
}
