/*
 * Runs a pizza-making level with two customer seats, two pizzas with their plates, and two grills,
 * each tracked by index 0 or 1 in parallel arrays. PreSetGameFunctions sizes orders and designs
 * for the level, then InitGame brings customers in. On arrival, showPopup builds an order and
 * starts a patience bar that calls characterExit when it runs out. Drags move toppings onto
 * plates, raw pizzas to a grill, cooked pizzas back to their plate and plated pizzas to a
 * customer; the group number in each dragged object's name picks the step. checkPizza compares the
 * plated design with the order, and reEnter ends the level once target reaches curTarget and both
 * seats are empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.HouseAds.Api;
public class PizzaLevel : MonoBehaviour
{
    public EyeBlinkControl[] CharEye;
    /// <summary>
    /// Number of filled slots in each pizza's design; the next topping or sauce is written at this
    /// index.
    /// </summary>
    private int[] toppingCount = new int[2];
    public SwitchScene switchSn;
    /// <summary>
    /// For each plate, the pizza index last put on it by setPizzaOnPlate; beginPizzaDrag and the
    /// sauce step in DecoratePizza read it.
    /// </summary>
    private int[] onPlateID = new int[2];
    /// <summary>
    /// For each grill, the pizza index cooking on it, used to mark the right pizza cooked and to
    /// free the grill later.
    /// </summary>
    private int[] onGrillID = new int[2];
    private SettingsManager settingsMngr;
    public GameObject TopPanel;
    /// <summary>
    /// While true, hand hints follow each step; the first served order turns it off for the rest of
    /// the level.
    /// </summary>
    public bool isGuideMode = true;

    /// <summary>
    /// Reloads the active scene through SwitchScene, so the level restarts from a fresh load.
    /// </summary>
    public void restartLevelOnComplete()
    {
        switchSn.LoadLevelWithLoadingScreenAndAd(SceneManager.GetActiveScene().name);
    }

	/// <summary>
	/// Fills the completion popup with the level goal as score, the coins earned in target, and a
	/// one-based level number.
	/// </summary>
	private void showLevelComplete()
	{
		LevelComplete.SetActive(true);
		Score_Txt2.text = curTarget.ToString();
        Coins_Txt2.text = target.ToString();
		Level_Txt2.text = (curLevel + 1).ToString();
	}

	//button object
	public GameObject cookHit;
	public GameObject Dustbin;
	public GameObject hand;
	public Text coinTxt;
	public Text TargetTxt;
	public Text LvlTxt;
	public GameObject[] popup1Topping;
	public GameObject[] popup2Topping;
	public GameObject[] lockTopping;
	public GameObject[] PizzaCookObjs;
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

	//sprites
	public Sprite[] lockSprite;
	public Sprite[] DragDummySprite;
	public Sprite[] ToppingSpr;
	public Sprite[] charSpr;
	public Sprite[] popToppingSpr;

	//local variables
	private int curDragID;
	private int curLevel;
	private int curTarget;
	private int tempID;
	private int MaxTopping;
	private int groupID;
	/// <summary>
	/// Topping and sauce IDs on pizza 0 in drop order, with -1 for an empty slot; pizzaDesign2 is
	/// the same for pizza 1.
	/// </summary>
	public int[] pizzaDesign1;
	public int[] pizzaDesign2;
	/// <summary>
	/// Order of the customer in seat 0 (Order2 for seat 1): MaxTopping-2 random toppings, then
	/// pepperoni (8), then one sauce (9 or 10).
	/// </summary>
	public int[] Order1;
	public int[] Order2;
	private float dist;
	private GameObject curObj;
	private Vector3 Pos;
	private Sprite tempSprite;

	//PopBar
	private float[] PopupTime = new float[] { 60f, 60f, 50f, 50f, 40f, 50f };
	private int[] coinPerCustomer = new int[] { 50, 50, 100, 150, 200, 250 };
	public GameObject[] popBar;
	public GameObject[] tableCoin;
	//Level Pop
	public GameObject LevelPop;
    /// <summary>
    /// Coins earned this level; reEnter compares it with curTarget to decide whether more customers
    /// come.
    /// </summary>
    public int target;
	/// <summary>
	/// Seat state: -1 empty, 1 occupied or walking in.
	/// </summary>
	public int[] charOnScreen = new int[] { -1, -1 };
	//level mngr reference
	public TargetManager targetMngr;
	private bool isFirstCharacter;
	//complete popup reference
	public GameObject LevelComplete;
	public Text Score_Txt2;
	public Text Level_Txt2;
	public Text Coins_Txt2;
	public bool[] isBase = new bool[2];
	/// <summary>
	/// Per-pizza isCooked is set when its grill finishes; grill marks each grill busy; PlateStatus
	/// is false while that pizza has left its plate for a grill.
	/// </summary>
	public bool[] isCooked = new bool[2];
	public bool[] grill = new bool[2];
	public bool[] PlateStatus = new bool[2];
	private int charCount = 0;
	/// <summary>
	/// Customer sprite indexes that moveCharToScreen walks through four at a time.
	/// </summary>
	public int[] randCharSprArr = new int[4];

    #region PreDefined Method
    /// <summary>
    /// Deletes the saved CoinCount so the coin label starts from 0, allocates the two grill slots
    /// in PizzaCookObjs and fills randCharSprArr through GenerateRandArray(4); customers only start
    /// arriving once InitGame runs.
    /// </summary>
    void Start()
	{
		settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
		TopPanel.SetActive(false);
		PizzaCookObjs = new GameObject[2];
        PlayerPrefs.DeleteKey("CoinCount");
        charCount = 0;
		LevelPop.SetActive(true);
		randCharSprArr.GenerateRandArray(4);
    }
	

	#endregion

	/// <summary>
	/// Reads the level from CommonManager.curTargetLevel and configures it. Each higher level
	/// unlocks one more locked topping button and raises MaxTopping. For example, level 2 unlocks
	/// Locks[0] and Locks[1], gives five order slots and uses child 3 of each customer popup;
	/// levels 4 and 5 share one setup.
	/// </summary>
	public void PreSetGameFunctions()
	{
		settingsMngr.BtnClickSnd();

		curLevel = CommonManager.curTargetLevel;
		curTarget = CommonManager.LevelTargets[curLevel];
		LvlTxt.text = (curLevel + 1).ToString();
		TargetTxt.text = curTarget.ToString();

		// Reads the CoinCount that Start deleted, so this shows 0 unless it is written in between.
		coinTxt.text = PlayerPrefs.GetInt("CoinCount", 0).ToString();
		Bar[0].SetScale(1f, 1f,1f);
		Bar[1].SetScale(1f, 1f,1f);


		curCharPopup = new GameObject[2];
		if(curLevel == 0)
		{
			MaxTopping = 3;
			curCharPopup[0] = charPopup[0].transform.GetChild(1).gameObject;
			curCharPopup[1] = charPopup[1].transform.GetChild(1).gameObject;
		}
		else if(curLevel == 1)
		{
			for(int i =0; i < 1; i++)
			{
				Locks[i].SetSprite(lockSprite[1], 100f, true);
				Locks[i].EnableDrag(false);
				lockTopping[i].EnableDrag(true);
			}
			MaxTopping = 4;
			curCharPopup[0] = charPopup[0].transform.GetChild(2).gameObject;
			curCharPopup[1] = charPopup[1].transform.GetChild(2).gameObject;
		}
		else if(curLevel == 2)
		{
			for(int i =0; i < 2; i++)
			{
				Locks[i].SetSprite(lockSprite[1], 100f, true);
				Locks[i].EnableDrag(false);
				lockTopping[i].EnableDrag(true);
			}
			MaxTopping = 5;
			curCharPopup[0] = charPopup[0].transform.GetChild(3).gameObject;
			curCharPopup[1] = charPopup[1].transform.GetChild(3).gameObject;
		}
		else if(curLevel == 3)
		{
			for(int i =0; i < 3; i++)
			{
				Locks[i].SetSprite(lockSprite[1], 100f, true);
				Locks[i].EnableDrag(false);
				lockTopping[i].EnableDrag(true);
			}
			MaxTopping = 6;
			curCharPopup[0] = charPopup[0].transform.GetChild(4).gameObject;
			curCharPopup[1] = charPopup[1].transform.GetChild(4).gameObject;
		}
		else if(curLevel == 4 || curLevel == 5)
		{
			for(int i =0; i < 4; i++)
			{
				Locks[i].SetSprite(lockSprite[1], 100f, true);
				Locks[i].EnableDrag(false);
				lockTopping[i].EnableDrag(true);
			}
			MaxTopping = 6;
			curCharPopup[0] = charPopup[0].transform.GetChild(4).gameObject;
			curCharPopup[1] = charPopup[1].transform.GetChild(4).gameObject;
		}
		
		
		

		// Popup icons, designs and orders are all sized to MaxTopping, so showPopup and checkPizza
		// can index them with the same loop bound.
		popup1Topping = new GameObject[MaxTopping];
		popup2Topping = new GameObject[MaxTopping];
		for(int i= 0; i < MaxTopping; i++)
		{
			popup1Topping[i] = curCharPopup[0].transform.GetChild(i).gameObject;
			popup2Topping[i] = curCharPopup[1].transform.GetChild(i).gameObject;
		}

		pizzaDesign1 = new int[MaxTopping];
		pizzaDesign2 = new int[MaxTopping];
		Order1 = new int[MaxTopping];
		Order2 = new int[MaxTopping];

		// Both pizzas start with -1 designs before any customer arrives.
		resetPizza(0,0);
		resetPizza(1,0);
		InitGame();
	}

	/// <summary>
	/// Shows the top bar and calls characterEntry at once and then every 2 seconds until both seats
	/// are taken.
	/// </summary>
	public void InitGame()
	{
		TopPanel.SetActive(true);
		InvokeRepeating("characterEntry" ,0f , 2.0f);
    }

	/// <summary>
	/// Clears pizza n: design slots go to -1, its topping sprites are hidden, it is marked not
	/// cooked and on its plate, and its count goes to 0. Stages 0 and 1 do the same; stage 2, used
	/// after serving or binning a plated pizza, also hides SauceTopping at onPlateID[n].
	/// </summary>
	private void resetPizza(int n, int stage)
	{
		switch(stage)
		{
			case 0:
			{
				if(n == 0)
				{
					for(int i =0; i < pizzaDesign1.Length; i++)
					{
						pizzaDesign1[i] = -1;
					}
					for(int i =0; i < Topping1.Length; i++)
					{
						Topping1[i].SetActive(false);
					}
					isCooked[n] = false;
					PlateStatus[n] = true;
					toppingCount[n] = 0;
				}
				else if(n == 1)
				{
					for(int i =0; i < pizzaDesign2.Length; i++)
					{
						pizzaDesign2[i] = -1;
					}
					for(int i =0; i < Topping2.Length; i++)
					{
						Topping2[i].SetActive(false);
					}
					isCooked[n] = false;
					PlateStatus[n] = true;
					toppingCount[n] = 0;
				}
			}
			break;
			case 1:
			{
				if(n == 0)
				{
					for(int i =0; i < pizzaDesign1.Length; i++)
					{
						pizzaDesign1[i] = -1;
					}
					for(int i =0; i < Topping1.Length; i++)
					{
						Topping1[i].SetActive(false);
					}
					isCooked[n] = false;
					PlateStatus[n] = true;
					toppingCount[n] = 0;
				}
				else if(n == 1)
				{
					for(int i =0; i < pizzaDesign2.Length; i++)
					{
						pizzaDesign2[i] = -1;
					}
					for(int i =0; i < Topping2.Length; i++)
					{
						Topping2[i].SetActive(false);
					}
					isCooked[n] = false;
					PlateStatus[n] = true;
					toppingCount[n] = 0;
				}
				
			}
			break;
			case 2:
			{
				if(n == 0)
				{
					for(int i =0; i < pizzaDesign1.Length; i++)
					{
						pizzaDesign1[i] = -1;
					}
					for(int i =0; i < Topping1.Length; i++)
					{
						Topping1[i].SetActive(false);
					}
					isCooked[n] = false;
					PlateStatus[n] = true;
					toppingCount[n] = 0;
				}
				else if(n == 1)
				{
					for(int i =0; i < pizzaDesign2.Length; i++)
					{
						pizzaDesign2[i] = -1;
					}
					for(int i =0; i < Topping2.Length; i++)
					{
						Topping2[i].SetActive(false);
					}
					isCooked[n] = false;
					PlateStatus[n] = true;
					toppingCount[n] = 0;
				}
				SauceTopping[onPlateID[n]].SetActive(false);
			}
			break;
		}
	}
	

	#region pizza Decoration
	/// <summary>
	/// Starts a topping or sauce drag. The number before the first '-' in the button name is the
	/// item ID. When RunObj has an entry for it, that object is dragged instead of the button. A
	/// DragDummySprite, if set, replaces the sprite until EndDragItems puts tempSprite back, and
	/// Pos keeps the start point.
	/// </summary>
	public void beginItemsDrag(GameObject obj)
	{
		hand.HideHand();
		curDragID = int.Parse(obj.name.Split('-')[0]);
		if(RunObj[curDragID] != null)
			curObj = RunObj[curDragID];//->RunObj for Buttons on Botton of the screen
		else
			curObj = obj;

		if(DragDummySprite[curDragID] != null)
		{
			tempSprite = curObj.GetSprite();
			curObj.SetSprite(DragDummySprite[curDragID], 100f, true);
		}
		Pos = curObj.GetPosition();
	}

	/// <summary>
	/// Updates the dragged object on each drag event through the getMousePosition extension.
	/// </summary>
	public void onDragItems()
	{
		curObj.getMousePosition();
	}

	/// <summary>
	/// IDs up to 10 are toppings and sauces, and only the first plate within 0.9 units takes the
	/// drop. The item always returns to Pos afterward, since the pizza shows the topping through
	/// its own Topping sprites.
	/// </summary>
	public void EndDragItems()
	{
		if(curDragID <= 10)
		{
			for(int i =0; i < Plate.Length; i++)
			{
				dist = curObj.getDistance(Plate[i]);
				if(dist < 0.9f)
				{
					tempID = curDragID;
					DecoratePizza(i);
					break;
				}
			}
		}
		if(tempSprite != null)
		{
			curObj.SetSprite(tempSprite, 100f, true);
		}
		// Cleared so a later drag without a dummy sprite does not restore this one.
		tempSprite = null;
		curObj.SetPosition(Pos);
	}

	/// <summary>
	/// Adds item tempID to the pizza on plate n; IDs below 9 are toppings, and 9 and 10 are sauces.
	/// </summary>
	private void DecoratePizza(int n)
	{
		if(tempID < 9)//Locking work
		{
			if(isBase[n] == false)
			{
				// Toppings fill at most MaxTopping-1 slots, leaving the last for the sauce: with
				// MaxTopping 3, slots 0 and 1 take toppings and slot 2 waits for the sauce. A
				// topping already in the design is not added twice, and nothing is added while
				// isBase[n] is true.
				if(toppingCount[n] < MaxTopping-1)
				{
					settingsMngr.DropSnd();
					if(n == 0)
					{
						int toppingCheck = 0;
						for(int i =0; i < pizzaDesign1.Length; i++)
						{
							if(pizzaDesign1[i] == tempID)
							{
								toppingCheck++;
							}
						}
						
						if(toppingCheck < 1)
						{
							Topping1[toppingCount[n]].SetSprite(ToppingSpr[tempID], 100f, true);
							pizzaDesign1[toppingCount[n]] = tempID;
							Topping1[toppingCount[n]].PlayRewardParticle();
							toppingCount[n]++;
						}
						else{
							print("Already Their");
						}
					}
					else if(n == 1)
					{
						int toppingCheck = 0;
						for(int i =0; i < pizzaDesign2.Length; i++)
						{
							if(pizzaDesign2[i] == tempID)
							{
								toppingCheck++;
							}
						}
						
						if(toppingCheck < 1)
						{
							Topping2[toppingCount[n]].SetSprite(ToppingSpr[tempID], 100f, true);
							pizzaDesign2[toppingCount[n]] = tempID;
							Topping2[toppingCount[n]].PlayRewardParticle();
							toppingCount[n]++;

						} else {
							print("Already Their");
						}
					}
				}
			}
			// Once only the sauce slot is left, the guide points from the plate to the grill drop
			// point cookHit.
			if(toppingCount[n] == (MaxTopping-1) && isGuideMode)
			{
				hand.arrowhandAnim(Plate[n], cookHit, 1.5f);
			}
		}
		// Sauces only count once the pizza is cooked and back on a plate; the sauce goes into the
		// design of the pizza on that plate, chosen by onPlateID, unless it is already there.
		if(tempID == 9 || tempID == 10)
		{
			if(isCooked[n] == true && PlateStatus[n] == true)
			{
				settingsMngr.DropSnd();
				if(n == 0)
				{
					SauceTopping[n].SetSprite(ToppingSpr[tempID], 100f, true);
					SauceTopping[n].PlayRewardParticle();
					if(onPlateID[0] == 0)
					{
						// The sauce ID is written only if a slot is free and this sauce is not in
						// the design yet; the plate's sauce sprite is set either way.
						if(toppingCount[0] < MaxTopping && System.Array.IndexOf(pizzaDesign1, tempID) < 0)
						{
							pizzaDesign1[toppingCount[0]] = tempID;
							toppingCount[0]++;
						}
					}
					else if(onPlateID[0] == 1)
					{
						if(toppingCount[1] < MaxTopping && System.Array.IndexOf(pizzaDesign2, tempID) < 0)
						{
							pizzaDesign2[toppingCount[1]] = tempID;
							toppingCount[1]++;
						}
					}
					
					if(isGuideMode)
					{
						if(!isFirstCharacter)
							hand.arrowhandAnim(Plate[0], characters[0], 1.5f);
					}
					SauceTopping[n].transform.SetAsLastSibling();
				}
				if(n == 1)
				{
					SauceTopping[n].SetSprite(ToppingSpr[tempID], 100f, true);
					SauceTopping[n].PlayRewardParticle();
					if(onPlateID[1] == 0)
					{
						if(toppingCount[0] < MaxTopping && System.Array.IndexOf(pizzaDesign1, tempID) < 0)
						{
							pizzaDesign1[toppingCount[0]] = tempID;
							toppingCount[0]++;
						}
					}
					else if(onPlateID[1] == 1)
					{
						if(toppingCount[1] < MaxTopping && System.Array.IndexOf(pizzaDesign2, tempID) < 0)
						{
							pizzaDesign2[toppingCount[1]] = tempID;
							toppingCount[1]++;
						}
					}
					SauceTopping[n].transform.SetAsLastSibling();
				}
			}
		}
	}
	#endregion

	#region Pizza Drag
	/// <summary>
	/// Starts dragging a pizza whose name reads "ID-group-...". Group 0 goes to a grill, group 1 is
	/// the copy on a grill and group 2 the copy on a plate. For group 2 the plate itself is
	/// dragged, carrying the pizza as its child.
	/// </summary>
	public void beginPizzaDrag(GameObject obj)
	{
		hand.HideHand();
		curDragID = int.Parse(obj.name.Split('-')[0]);
		groupID = int.Parse(obj.name.Split('-')[1]);

		if(groupID == 2)
		{
			curObj = Plate[onPlateID[curDragID]];
		}
		else 
		{
			curObj = obj;
		}
		Pos = curObj.GetPosition();
	}

	public void dragPizza()
	{
		curObj.getMousePosition();
	}
	/// <summary>
	/// Handles the drop by group. Group 0 goes to a grill within 2 units of cookHit or is cleared
	/// near the dustbin. Group 2 is served to the first customer within 2 units or binned. Every
	/// dragged object is put back at Pos at the end.
	/// </summary>
	public void EndPizzaDrag()
	{
		if(groupID == 0)
		{
			dist = curObj.getDistance(cookHit);
			if(dist < 2.0f)
			{
				setPizzaOnGrill(curDragID);
				// The raw pizza is hidden; its grill copy is what moves on from here.
				curObj.SetActive(false);
			}
			else{
				dist = curObj.getDistance(Dustbin);
				if(dist < 1.5f)
				{
					Dustbin.PlayRewardParticle();
					settingsMngr.PlayAtOnce(1);
					resetPizza(curDragID, groupID);
				}
			}
		}
		else if(groupID == 1)
		{
			// Grilled pizza: dropped near a plate it moves there, near the dustbin it is thrown
			// away and its grill and plate are freed.
			for(int i =0; i < Plate.Length; i++)
			{
				dist = curObj.getDistance(Plate[i]);
				if(dist < 2.0f )
				{
					setPizzaOnPlate(curObj,i);
					break;
				}
			}
			dist = curObj.getDistance(Dustbin);
			if(dist < 1.5f)
			{
				resetPizza(curDragID, groupID);
				// Frees whichever grill held this pizza: grill 0 if onGrillID[0] matches,
				// otherwise grill 1.
				grill[onGrillID[0] == curDragID ? 0 : 1] = false;
				Destroy(curObj.gameObject);
				// Child 1 of the pizza's plate is shown again and PlateStatus goes back to true,
				// as after resetPizza.
				Plate[curDragID].transform.GetChild(1).gameObject.SetActive(true);
				PlateStatus[curDragID] = true;
				settingsMngr.PlayAtOnce(1);
			}
		}
		else if(groupID == 2)
		{
			for(int i =0; i < characters.Length; i++)
			{
				dist = curObj.getDistance(characters[i]);
				if(dist < 2.0f )
				{
					checkPizza(i, curDragID);
					print("PLATE" + curDragID);
					break;
				}
			}
			// Binning a plated pizza clears it through destroyPizza, the same path a served pizza
			// takes.
			dist = curObj.getDistance(Dustbin);
			if(dist < 1.5f)
			{
				settingsMngr.PlayAtOnce(1);
				destroyPizza(curObj.gameObject, curDragID);
			}
		}
		curObj.SetPosition(Pos);
	}

	/// <summary>
	/// Takes the first free grill, 0 before 1, and records which pizza is on it. A copy of
	/// PizzaSet[n] is put there, named "ID-1-PizzaOven" so the next drag reads as group 1. The copy
	/// cannot be dragged until stopCooking enables it.
	/// </summary>
	private void setPizzaOnGrill(int n)
	{
		// Marks the pizza as away from its plate, which setPizzaOnPlate requires before taking it
		// back.
		PlateStatus[curDragID] = false;
		if(grill[0] == false)
		{
			grill[0] = true;
			settingsMngr.DropSnd();
			onGrillID[0] = curDragID;
			GameObject obj = Instantiate(PizzaSet[n]);
			obj.transform.SetParent(CookParent[0].transform);
			obj.SetLocalPosition(new Vector3(0f,0f,0f));
			obj.SetScale(1f);
			obj.name = curDragID + "-1-PizzaOven";
			obj.EnableDrag(false);
			startCook(obj,0);
		}
		else if(grill[1] == false)
		{
			grill[1] = true;
			settingsMngr.DropSnd();
			onGrillID[1] = curDragID;
			GameObject obj = Instantiate(PizzaSet[n]);
			obj.transform.SetParent(CookParent[1].transform);
			obj.SetLocalPosition(new Vector3(0f,0f,0f));
			obj.SetScale(1f);
			obj.name = curDragID + "-1-PizzaOven";
			obj.EnableDrag(false);
			startCook(obj,1);
		}
	}

	/// <summary>
	/// Accepts a grilled pizza only onto its own plate (pizza 0 to plate 0, pizza 1 to plate 1) and
	/// only while it is away from it. The grill copy is cloned under the plate, renamed to group 2
	/// and made draggable, and then destroyed.
	/// </summary>
	private void setPizzaOnPlate(GameObject obj, int n)
	{
		if(PlateStatus[0] == false && curDragID == 0)
		{
			PlateStatus[0] = true;
			GameObject newObj = Instantiate(obj);
			newObj.transform.SetParent(Plate[0].transform);
			newObj.SetLocalPosition(new Vector3(0f,0f,0f));
			newObj.SetScale(1f);
			newObj.name = curDragID + "-2-PizzaOven";
			newObj.EnableDrag(true);
			Destroy(obj.gameObject);
			onPlateID[0] = curDragID;
			settingsMngr.DropSnd();
			// The hint points from the ordered sauce, the last Order1 slot, to plate 0.
			if(isGuideMode)
			{
				if(!isFirstCharacter)
					hand.arrowhandAnim(ToppingsBtn[Order1[MaxTopping-1]], Plate[0], 1.5f);
			}
		}
		if(PlateStatus[1] == false && curDragID == 1)
		{
			PlateStatus[1] = true;
			settingsMngr.DropSnd();
			GameObject newObj = Instantiate(obj);
			newObj.transform.SetParent(Plate[1].transform);
			newObj.SetLocalPosition(new Vector3(0f,0f,0f));
			newObj.SetScale(1f);
			onPlateID[1] = curDragID;
			newObj.name = curDragID + "-2-PizzaOven";
			newObj.EnableDrag(true);
			Destroy(obj.gameObject);
		}

		// Frees the grill recorded for this pizza, checking grill 0 first.
		if(onGrillID[0] == curDragID)
		{
			grill[0] = false;
		}
		else if(onGrillID[1] == curDragID)
		{
			grill[1] = false;
		}
	}

	/// <summary>
	/// Cooks on grill n for 5 seconds: the bar grows from 0 to full width and then calls
	/// stopCooking(n), while child 1 of the pizza fades out over the same 5 seconds. PizzaCookObjs
	/// keeps the object so stopCooking can make it draggable.
	/// </summary>
	private void startCook(GameObject obj, int n)
	{
		Loader[n].SetActive(true);
		Bar[n].SetScale(0f,1f,1f);
		Bar[n].scaleTo(1f,1f,1f, 5f, gameObject, "stopCooking", n);
		PizzaCookObjs[n] = obj;
		obj.transform.GetChild(1).gameObject.SetActive(true);
		obj.transform.GetChild(1).gameObject.FadeTo(0f, 1f, 5f);

		settingsMngr.PlayParticleSnd(2);
	}

	/// <summary>
	/// Ends cooking on grill n: the pizza becomes draggable and the pizza in onGrillID[n] is marked
	/// cooked, which the sauce step requires.
	/// </summary>
	private void stopCooking(int n)
	{
		Loader[n].SetActive(false);
		PizzaCookObjs[n].EnableDrag(true);
		isCooked[onGrillID[n]] = true;
		if(Bar.GetScale().x == 2)
		{
			settingsMngr.StopSounds();
		}
		// The guide points from this grill to the first plate still waiting for its pizza.
		if(isGuideMode)
		{
			if(PlateStatus[0] == false)
			{
				hand.arrowhandAnim(CookParent[n], Plate[0], 1.5f);
			}
			else if(PlateStatus[1] == false)
			{
				hand.arrowhandAnim(CookParent[n], Plate[1], 1.5f); 
			}
		}
	}
	#endregion

	#region Customer Enter and Exit
	/// <summary>
	/// Integer Random.Range excludes its upper bound, so rand is 0 or 1. An empty seat is marked 1
	/// at once, before the walk-in finishes, so later calls skip it; once both seats are marked,
	/// the repeat stops.
	/// </summary>
	private void characterEntry()
	{
		int rand = Random.Range(0,2);
		if(rand == 2)
		{
			rand = 1;
		}
		if(charOnScreen[rand] == -1)
		{
			charOnScreen[rand] = 1;
			moveCharToScreen(rand);
		}
		if(charOnScreen[0] == 1 && charOnScreen[1] == 1)
		{
			CancelInvoke("characterEntry");
		}
	}

	/// <summary>
	/// Gives the customer the next sprite from randCharSprArr, wrapping after four customers, so
	/// the fifth uses randCharSprArr[0] again. It sets the matching eye sprite, then walks the
	/// customer in over 2 seconds and calls showPopup(n) on arrival.
	/// </summary>
	private void moveCharToScreen(int n)
	{
		if(charCount < 4)
		{
			characters[n].SetSprite(charSpr[randCharSprArr[charCount]], 100f, true);
			CharEye[n].SetMySprite(randCharSprArr[charCount]);
			charCount++;
		}
		else
		{
			charCount = 0;
			characters[n].SetSprite(charSpr[randCharSprArr[charCount]], 100f, true);
			CharEye[n].SetMySprite(randCharSprArr[charCount]);
			charCount++;
		}
		characters[n].moveTo(CharStartPos[n], CharEndPos[n], 2f, gameObject, "showPopup", n);
	}
	
	/// <summary>
	/// Sends the customer in seat n away, whether the order was served or the wait ran out.
	/// Stopping the running popBar tween keeps its characterExit callback from firing again, and
	/// the walk-out ends in reEnter(n).
	/// </summary>
	private void characterExit(int n)
	{
		if(iTween.Count(popBar[n]) > 0)
		{
			iTween.Stop(popBar[n]);
		}
		charPopup[n].SetActive(false);
		characters[n].moveTo(CharEndPos[n], CharStartPos[n], 2f, gameObject, "reEnter", n);
	}

	/// <summary>
	/// Frees seat n. While target is below curTarget, the next customer is sent at once; once the
	/// goal is met and both seats are empty, the level end check runs and the completion popup
	/// shows.
	/// </summary>
	private void reEnter(int n)
	{
		charOnScreen[n] = -1;
		if(charOnScreen[n] == -1)
		{
			if(target < curTarget)
			{
				charOnScreen[n] = 1;
				moveCharToScreen(n);
			}
			else {
				if(charOnScreen[0] == -1 && charOnScreen[1] == -1)
				{
					targetMngr.LevelEndCheck();
					showLevelComplete();
				}
			}
		}
	}
	#endregion
	//upadte target


	#region Manage Pizza
	public void updateTarget()
	{
		// Adds the level's reward, e.g. 100 coins per customer on level 2, to the total that
		// reEnter checks.
		target = target + coinPerCustomer[curLevel];
		settingsMngr.RevealSnd();
		coinTxt.gameObject.PlayRewardParticle();
	}

	/// <summary>
	/// Builds and shows the order for seat n when its customer arrives; integer Random.Range(9, 11)
	/// returns 9 or 10, the two sauce IDs.
	/// </summary>
	private void showPopup(int n)
	{
		int rand = UnityEngine.Random.Range(9,11);
		if(rand == 11)
		{
			rand = 10;
		}
		int pepperoni = 8;
		// TopRand has seven slots, and GenerateRandArray gets a larger argument on higher levels
		// (4 up to 7); only the first MaxTopping-2 entries are used.
		int[] TopRand = new int[7];
		if(curLevel == 0)
		{
			TopRand.GenerateRandArray(4);
		}
		else if(curLevel == 1)
		{
			TopRand.GenerateRandArray(5);
		}
		else if(curLevel == 2)
		{
			TopRand.GenerateRandArray(6);
		}
		else if(curLevel == 3)
		{
			TopRand.GenerateRandArray(7);
		}
		else if(curLevel == 4 || curLevel == 5)
		{
			TopRand.GenerateRandArray(7);
		}
		
		// Random toppings come first, pepperoni is second to last and the sauce is last; with
		// MaxTopping 4, Order1 is {TopRand[0], TopRand[1], 8, 9 or 10}.
		if(MaxTopping == 3)
		{
			if(n == 0)
			{
				Order1[0] = TopRand[0];
				Order1[1] = pepperoni;
				Order1[2] = rand;
			}
			else if(n == 1)
			{
				Order2[0] = TopRand[0];
				Order2[1] = pepperoni;
				Order2[2] = rand;
			}
		}
		else if(MaxTopping == 4)
		{
			if(n == 0)
			{
				Order1[0] = TopRand[0];
				Order1[1] = TopRand[1];
				Order1[2] = pepperoni;
				Order1[3] = rand;
			}
			else if(n == 1)
			{
				Order2[0] = TopRand[0];
				Order2[1] = TopRand[1];
				Order2[2] = pepperoni;
				Order2[3] = rand;
			}
		}
		else if(MaxTopping == 5)
		{
			if(n == 0)
			{
				Order1[0] = TopRand[0];
				Order1[1] = TopRand[1];
				Order1[2] = TopRand[2];
				Order1[3] = pepperoni;
				Order1[4] = rand;
			}
			else if(n == 1)
			{
				Order2[0] = TopRand[0];
				Order2[1] = TopRand[1];
				Order2[2] = TopRand[2];
				Order2[3] = pepperoni;
				Order2[4] = rand;
			}
		}
		else if(MaxTopping == 6)
		{
			if(n == 0)
			{
				Order1[0] = TopRand[0];
				Order1[1] = TopRand[1];
				Order1[2] = TopRand[2];
				Order1[3] = TopRand[3];
				Order1[4] = pepperoni;
				Order1[5] = rand;
			}
			else if(n == 1)
			{
				Order2[0] = TopRand[0];
				Order2[1] = TopRand[1];
				Order2[2] = TopRand[2];
				Order2[3] = TopRand[3];
				Order2[4] = pepperoni;
				Order2[5] = rand;
			}
		}
		

		if(n == 0)
		{
			for(int j =0; j < MaxTopping; j++)
			{
				popup1Topping[j].SetSprite(popToppingSpr[Order1[j]], 100f, true);
			}
		}
		else if(n == 1)
		{
			for(int j =0; j < MaxTopping; j++)
			{
				popup2Topping[j].SetSprite(popToppingSpr[Order2[j]], 100f, true);
			}
		}
		// Shows the popup and, inside it, the icon layout chosen for this level.
		charPopup[n].SetActive(true);
		curCharPopup[n].SetActive(true);

		// Until the first customer in seat 0 is served, the guide points from the first ordered
		// topping to plate 0.
		if(isGuideMode)
		{
			if(!isFirstCharacter)
				hand.arrowhandAnim(ToppingsBtn[Order1[0]], Plate[0], 1.5f);
		}
		
		// The patience bar shrinks from full to 0 over PopupTime[curLevel] seconds, e.g. 50 on
		// level 2, then calls characterExit(n).
		popBar[n].SetScale(1f);
		popBar[n].scaleTo(0f, 1f, 1f, PopupTime[curLevel], gameObject, "characterExit", n);
	}

	/// <summary>
	/// Scores the pizza on plate plateID against seat charID's order by counting every pair of
	/// equal IDs across the two MaxTopping-long arrays; empty design slots hold -1, which matches
	/// no order ID. With MaxTopping 3, order {2, 8, 9} and design {8, 2, 9} count 3 and succeed,
	/// while design {8, 2, -1} counts 2 and fails.
	/// </summary>
	private void checkPizza(int charID, int plateID)
	{
		print("Printing");
		int count = 0;
		if(plateID == 0)
		{
			if(charID == 0)
			{
				for(int i =0; i < MaxTopping; i++)
				{
					for(int j=0; j < MaxTopping; j++)
					{
						if(Order1[i] == pizzaDesign1[j])
						{
							count++;
						}
					}
				}
			}
			else{
				for(int i =0; i < MaxTopping; i++)
				{
					for(int j=0; j < MaxTopping; j++)
					{
						if(Order2[i] == pizzaDesign1[j])
						{
							count++;
						}
					}
				}
			}
		}
		else if(plateID == 1)
		{
			if(charID == 0)
			{
				for(int i =0; i < MaxTopping; i++)
				{
					for(int j=0; j < MaxTopping; j++)
					{
						if(Order1[i] == pizzaDesign2[j])
						{
							count++;
						}
					}
				}
			}
			else{
				for(int i =0; i < MaxTopping; i++)
				{
					for(int j=0; j < MaxTopping; j++)
					{
						if(Order2[i] == pizzaDesign2[j])
						{
							count++;
						}
					}
				}
			}
		}
		
		// On success the customer leaves, the plate is cleared, guide hints end and the table coin
		// appears; on failure the guide points the pizza to the dustbin 0.3 seconds later.
		if(count >= MaxTopping)
		{
			characters[charID].PlayRewardParticle();
			characterExit(charID);
			destroyPizza(curObj.gameObject, curDragID);
			isGuideMode = false;
			settingsMngr.RevealSnd();
			tableCoin[charID].SetActive(true);
			if(charID == 0)
			{
				if(!isFirstCharacter)
				{
					isFirstCharacter = true;
					// Seat 1 is freed for the next customer unless one already sits there.
					if(charOnScreen[1] != 1)
						charOnScreen[1] = -1;
				}		
			}
		}
		else{
			Invoke("showDustbinGuide", 0.3f);
		}
	}

	/// <summary>
	/// Starts the hint at curObj, the last dragged pizza.
	/// </summary>
	private void showDustbinGuide()
	{
		hand.arrowhandAnim(curObj, Dustbin, 1.5f);
	}
	#endregion
	/// <summary>
	/// Removes the pizza from plate obj: child 2 is taken when the third part of its '-'-split name
	/// is "PizzaOven", otherwise child 3. Child 1 of the plate is shown again, and the pizza is
	/// reset at stage 2, which also hides its sauce.
	/// </summary>
	private void destroyPizza(GameObject obj, int curId)
	{
		GameObject destObj = obj.transform.GetChild(2).gameObject;
		if(destObj.name.Split('-')[2] != "PizzaOven")
		{
			destObj = obj.transform.GetChild(3).gameObject;
		}
		if(destObj != null)
		{
			Destroy(destObj.gameObject);
		}
		obj.transform.GetChild(1).gameObject.SetActive(true);
		resetPizza(curId, 2);
	}
}
