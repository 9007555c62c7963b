/*
 * Runs one burger-making level with two build stations, two grills and two customer seats, indexed
 * 0 and 1 throughout. PreSetGameFunctions reads the level, sizes the order and build arrays to
 * MaxTopping, clears both stations and starts a repeating characterEntry, which brings customers
 * to empty seats; each arrival reaches showPopup, which rolls that seat's order and starts a
 * patience bar. Drag handlers read an item ID from the dragged object's name and route it: raw
 * meat to a grill, cooked meat as a station's base, toppings and the bun into the station's slots,
 * and sauce last. Dropping a burger on a customer calls checkPizza, and a full match sends the
 * customer out through characterExit. reEnter refills the seat until target reaches curTarget,
 * then shows the level-complete panel once both seats are empty.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using WelbeVel.HouseAds.Api;
using UnityEngine.SceneManagement;

public class BurgerLevel : MonoBehaviour {

	/// <summary>
	/// Indexed by seat; moveCharToScreen gives each entry the same sprite index as the character
	/// sitting at that seat.
	/// </summary>
	public EyeBlinkControl[] CharEye;

	public SwitchScene switchSn;
	SettingsManager settingsMngr;
	public GameObject TopPanel,cookHit,Dustbin,hand,LevelPopup;
	public Text coinTxt,TargetTxt,LvlTxt;
	/// <summary>
	/// popup1Topping and popup2Topping are rebuilt in PreSetGameFunctions from the first MaxTopping
	/// children of the chosen popup, so their inspector contents are replaced.
	/// </summary>
	public GameObject[] popup1Topping,popup2Topping,BurgerHit,FreshMeat,CookedMeat,bunTop,Locks,ToppingsBtn,RunObj,Plate,Topping1,Topping2,Base2,CookParent,PizzaSet,Loader,Bar,SauceTopping,characters,CharStartPos,CharEndPos,charPopup,curCharPopup;
	public Sprite[] lockSprite,DragDummySprite,ToppingSpr,charSpr,popToppingSpr,freshMeatSpr,CookedMeatSpr;
	Sprite tempSprite;
	public Sprite bunSpr;
	/// <summary>
	/// curDragID is the number before the first '-' in the dragged object's name: 0 to 3 are
	/// toppings, 4 and 5 meats, 6 and 7 sauces. MaxTopping is the number of slots in one burger,
	/// set per level.
	/// </summary>
	int curDragID,curLevel,curTarget,tempID,MaxTopping,groupID;
	public int[] pizzaDesign1,pizzaDesign2,Order1,Order2;
	/// <summary>
	/// Seconds a customer waits before leaving, indexed by curLevel. This array and coinPerCustomer
	/// have six entries each, so curLevel must stay between 0 and 5.
	/// </summary>
	float[] PopupTime = {60f,60f,50f,50f,40f,45f};
	/// <summary>
	/// Coins that updateTarget adds for one served customer; for example, level index 3 adds 150.
	/// </summary>
	int[] coinPerCustomer = {50,50,100,150,200,250};
	float dist;

	GameObject curObj;
	Vector3 Pos;

	public GameObject[] popBar;

	/// <summary>
	/// Next free slot per station: the meat takes slot 0, toppings follow, the bun shares the last
	/// slot, and the sauce raises the count to MaxTopping.
	/// </summary>
	int[] toppingCount = new int[2]; 

	public bool isGuideMode = true; 

	public GameObject[] tableCoin;

	public GameObject[] lockTopping;
	public GameObject LevelPop;

	/// <summary>
	/// Coins earned so far; reEnter keeps sending customers while this is below curTarget.
	/// </summary>
	public int target;
	/// <summary>
	/// Per-station flags (isBase: meat placed, isBun: bun placed, PlateStatus) plus per-grill
	/// occupancy in grill.
	/// </summary>
	public bool[] isBase = new bool[2],isBun = new bool[2],isCooked = new bool[2],grill = new bool[2],PlateStatus = new bool[2];

	private int charCount;
	/// <summary>
	/// Station recorded for each plate by setPizzaOnPlate, and for each grill by setPizzaOnGrill;
	/// stopCooking reads onGrillID to mark a station cooked.
	/// </summary>
	private int[] onPlateID = new int[2];
	private int[] onGrillID = new int[2];

	/// <summary>
	/// -1 marks an empty seat and 1 an occupied one.
	/// </summary>
	public int[] charOnScreen = new int[] { -1, -1 };
	/// <summary>
	/// Station whose meat started the guided sequence; DecoratePizza points the guide hand at this
	/// station's bun top.
	/// </summary>
	int TutoId;
	public TargetManager targetMngr;
	/// <summary>
	/// Order in which moveCharToScreen uses the four character sprites, filled in Start.
	/// </summary>
	public int[] randCharSprArr = new int[4];

	bool isFirstCharacter; 

	/// <summary>
	/// First topping slot of the guided station, kept as the end point of later guide arrows.
	/// </summary>
	GameObject BurObjHand;
	public GameObject LevelComplete;

	public Text Score_Txt2;
	public Text Level_Txt2;
	public Text Coins_Txt2;

	public void restartLevelOnComplete()
	{
		switchSn.LoadLevelWithLoadingScreenAndAd(SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// The score text shows the level goal, the coin text shows the coins earned, and the level
	/// number is shown counting from 1.
	/// </summary>
	void showLevelComplete()
	{
		LevelComplete.SetActive(true);

		Score_Txt2.text = curTarget.ToString();
		Coins_Txt2.text = target.ToString();
		Level_Txt2.text = (curLevel + 1).ToString();
	}

	void Start () {

		settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
		TopPanel.SetActive(false);
		// Deleting CoinCount makes PreSetGameFunctions read the default 0, so the coin text starts
		// at 0.
		PlayerPrefs.DeleteKey("CoinCount");
		charCount = 0;
		LevelPop.SetActive(true);
		randCharSprArr.GenerateRandArray(4);
	}
	/// <summary>
	/// Sets up the level and finishes by calling InitGame, which makes customers start arriving.
	/// </summary>
	public void PreSetGameFunctions()
	{
		settingsMngr.BtnClickSnd ();
		curLevel = CommonManager.curTargetLevel;
		curTarget = CommonManager.LevelTargets [curLevel];
		LvlTxt.text = (curLevel + 1).ToString();
		TargetTxt.text = curTarget.ToString();
		coinTxt.text = PlayerPrefs.GetInt("CoinCount", 0).ToString();
		// Both cooking bars start at full scale; startCook shrinks one to 0 and regrows it while
		// cooking.
		Bar[0].SetScale (1f, 1f, 1f);
		Bar[1].SetScale (1f, 1f, 1f);
		curCharPopup = new GameObject[2];

		// Higher levels unlock more topping buttons and use longer burgers: MaxTopping is 3, 4, 5
		// and then 6 for levels 3 to 5. The popup child index follows the level up to child 4.
		if (curLevel == 0) {
			MaxTopping = 3;
			curCharPopup[0] = charPopup[0].transform.GetChild(1).gameObject;
			curCharPopup[1] = charPopup[1].transform.GetChild(1).gameObject;
		} else if (curLevel == 1) {
			for (int k=0; k<1; k++) {
				Locks [k].SetSprite (lockSprite [1],100f,true);
				Locks[k].EnableDrag (false);
				lockTopping[k].EnableDrag (true);
			}
			MaxTopping = 4;
			curCharPopup[0] = charPopup[0].transform.GetChild(2).gameObject;
			curCharPopup[1] = charPopup[1].transform.GetChild(2).gameObject;

		} else if (curLevel == 2) {
			for (int k=0; k<2; k++) {
				Locks [k].SetSprite (lockSprite [1],100f,true);
				Locks [k].EnableDrag (false);
				lockTopping [k].EnableDrag (true);
			}
			MaxTopping = 5;
			curCharPopup[0] = charPopup[0].transform.GetChild(3).gameObject;
			curCharPopup[1] = charPopup[1].transform.GetChild(3).gameObject;

		} else if (curLevel == 3) {
			for (int k=0; k<2; k++) {
				Locks [k].SetSprite (lockSprite [1],100f,true);
				Locks [k].EnableDrag (false);
				lockTopping [k].EnableDrag (true);
			}
			MaxTopping = 6;
			curCharPopup[0] = charPopup[0].transform.GetChild(4).gameObject;
			curCharPopup[1] = charPopup[1].transform.GetChild(4).gameObject;

		} else if (curLevel == 4 || curLevel ==5 ) {
			for (int k=0; k<2; k++) {
				Locks [k].SetSprite (lockSprite [1],100f,true);
				Locks [k].EnableDrag (false);
				lockTopping [k].EnableDrag (true);
			}
			MaxTopping = 6;
			curCharPopup[0] = charPopup[0].transform.GetChild(4).gameObject;
			curCharPopup[1] = charPopup[1].transform.GetChild(4).gameObject;
		}
		 
		// Each order slot in a popup is one of its first MaxTopping children, in order.
		popup1Topping = new GameObject[MaxTopping];
		popup2Topping = new GameObject[MaxTopping];
		for (int a = 0; a < MaxTopping; a++) {
			popup1Topping [a] = curCharPopup[0].transform.GetChild (a).gameObject;
			popup2Topping [a] = curCharPopup[1].transform.GetChild (a).gameObject;
		}

		// These arrays must exist before resetPizza runs, because it loops over their lengths.
		pizzaDesign1 = new int[MaxTopping];
		pizzaDesign2 = new int[MaxTopping];
		Order1 = new int[MaxTopping];
		Order2 = new int[MaxTopping];
		resetPizza (0, 0);
		resetPizza (1, 0);
		InitGame ();
	}
	public void InitGame()
	{
		TopPanel.SetActive(true);
		// First arrival after 1 second, then a new attempt every 2 seconds until characterEntry
		// cancels itself.
		InvokeRepeating("characterEntry", 1f, 2f);
	}
	/// <summary>
	/// Clears station n: every design slot goes to -1, every topping sprite is hidden, and the
	/// flags and slot count are reset. Stage 1 also undoes what EndBunTopDrag changed, and stage 2
	/// hides the sauce of the plate's station.
	/// </summary>
	private void resetPizza(int n, int stage)
	{
		if (stage==0) {
			if (n == 0) {
				for (int a = 0; a < pizzaDesign1.Length; a++) {
					pizzaDesign1 [a] = -1;
				}
				for (int b = 0; b < Topping1.Length; b++) {
					Topping1 [b].SetActive (false);
				}
				isCooked [n] = false;
				PlateStatus [n] = true;
				toppingCount [n] = 0;
				isBun [n] = false;
				isBase [n] = false;
			} else if (n == 1) {
				for (int a = 0; a < pizzaDesign2.Length; a++) {
					pizzaDesign2 [a] = -1;
				}
				for (int b = 0; b < Topping2.Length; b++) {
					Topping2 [b].SetActive (false);
				}
				isCooked [n] = false;
				PlateStatus [n] = true;
				toppingCount [n] = 0;
				isBun [n] = false;
				isBase [n] = false;
			}
		} else if (stage==1) {
			if (n == 0) {
				for (int a = 0; a < pizzaDesign1.Length; a++) {
					pizzaDesign1 [a] = -1;
				}
				for (int b = 0; b < Topping1.Length; b++) {
					Topping1 [b].SetActive (false);
				}
				isCooked [n] = false;
				PlateStatus [n] = true;
				toppingCount [n] = 0;
				isBun [n] = false;
				isBase [n] = false;
				// Stage 1 follows a served burger: the bun top is shown again, and the last slot,
				// which ObjectOffset moved, is placed back on slot 0's position.
				bunTop [n].SetActive (true);
				Topping1 [MaxTopping-1].SetPosition (Topping1 [0]);
				SauceTopping [n].SetActive (false);
			} else if (n == 1) {
				for (int a = 0; a < pizzaDesign2.Length; a++) {
					pizzaDesign2 [a] = -1;
				}
				for (int b = 0; b < Topping2.Length; b++) {
					Topping2 [b].SetActive (false);
				}
				isCooked [n] = false;
				PlateStatus [n] = true;
				toppingCount [n] = 0;
				isBun [n] = false;
				isBase [n] = false;
				SauceTopping [n].SetActive (false);
				Topping2 [MaxTopping-1].SetPosition (Topping2 [0]);
				bunTop [n].SetActive (true);
			}
		} else if (stage==2) {
			
		if (n == 0) {
			for (int a = 0; a < pizzaDesign1.Length; a++) {
				pizzaDesign1 [a] = -1;
			}
			for (int b = 0; b < Topping1.Length; b++) {
				Topping1 [b].SetActive (false);
			}
			isCooked [n] = false;
			PlateStatus [n] = true;
			toppingCount [n] = 0;
			isBun [n] = false;
			isBase [n] = false;
		} else if (n == 1) {
			for (int a = 0; a < pizzaDesign2.Length; a++) {
				pizzaDesign2 [a] = -1;
			}
			for (int b = 0; b < Topping2.Length; b++) {
				Topping2 [b].SetActive (false);
			}
			isCooked [n] = false;
			PlateStatus [n] = true;
			toppingCount [n] = 0;
			isBun [n] = false;
			isBase [n] = false;
		}

			// onPlateID[n] picks the sauce, so this hides the sauce of the station whose burger
			// sat on plate n.
			SauceTopping [onPlateID[n]].SetActive (false);
		}
	}

	public void beginItemsDrag(GameObject obj)
	{
		hand.HideHand ();
		// A name such as "3-..." gives ID 3; a name with no number before '-' makes int.Parse
		// throw.
		curDragID = int.Parse(obj.name.Split('-')[0]);
		// When a RunObj exists for this ID, that object is shown and dragged and the button stays
		// in place; otherwise the button itself moves.
		if (RunObj [curDragID] != null) {
			RunObj [curDragID].SetActive (true);
			curObj = RunObj [curDragID];
		} else {
			curObj = obj;
		}
		// The drag sprite is swapped in and the original kept in tempSprite for EndDragItems to
		// restore.
		if (DragDummySprite [curDragID] != null) {
			tempSprite = curObj.GetSprite ();
			curObj.SetSprite (DragDummySprite [curDragID],100f,true);
		}
		// Start position saved so the object returns there on every drop, whether it hit or not.
		Pos = curObj.GetPosition();
	}
	public void onDragItems()
	{
		curObj.getMousePosition ();
	}
	public void EndDragItems()
	{
		// Drop distances differ: under 0.9 from a station for toppings, under 1.5 from the grill
		// for meat, under 1.0 from a station for sauce. Only the first station in range is used.
		if (curDragID <= 3) {
			for (int a = 0; a < BurgerHit.Length; a++) {
				dist = curObj.getDistance (BurgerHit [a]);
				if (dist < .9f) {
					tempID = curDragID;
					DecoratePizza (a);
					break;
				}
			}
		} else if (curDragID == 4 || curDragID == 5) {
			dist = curObj.getDistance (cookHit);
			if (dist < 1.5f) {
				setMeatOnGrill (curDragID);
			}
		} else if (curDragID == 6 || curDragID == 7) {
			for (int a = 0; a < BurgerHit.Length; a++) {
				dist = curObj.getDistance (BurgerHit [a]);
				if (dist < 1f) {
					tempID = curDragID;
					DecoratePizza (a);
					break;
				}
			}
		}
			// tempSprite is cleared so a later drag of an item that has no drag sprite does not
			// get this one restored.
			if (tempSprite != null) {
				curObj.SetSprite (tempSprite, 100f, true);
			}
			tempSprite = null;
		if (RunObj [curDragID] != null) {
			RunObj [curDragID].SetActive (false);
		}
		curObj.SetPosition (Pos);
	}
	private void setMeatOnGrill(int n)
	{
		// Grill 0 is filled first, then grill 1; with both busy the meat is dropped back without
		// effect.
		if (grill [0] == false) {
			grill [0] = true;
			settingsMngr.DropSnd ();
			// The name "<meat ID>-<grill>-Cooked" is what beginMeatDrag splits to get curDragID
			// and groupID.
			CookedMeat [0].name = curDragID+"-0-Cooked";
			FreshMeat [0].SetActive (true);
			// Meat IDs 4 and 5 map to sprite indexes 0 and 1.
			FreshMeat [0].SetSprite (freshMeatSpr [Mathf.Abs (curDragID - 4)],100f,true);
			CookedMeat [0].SetSprite (CookedMeatSpr [Mathf.Abs (curDragID - 4)],100f,true);
			startCook (CookedMeat [0],0);
		} else if (grill [1] == false) {
			grill [1] = true;
			settingsMngr.DropSnd ();
			CookedMeat [1].name = curDragID+"-1-Cooked" ;
			FreshMeat [1].SetActive (true);
			FreshMeat [1].SetSprite (freshMeatSpr [Mathf.Abs (curDragID - 4)],100f,true);
			CookedMeat [1].SetSprite (CookedMeatSpr [Mathf.Abs (curDragID - 4)],100f,true);
			startCook (CookedMeat [1],1);
		}
	}
	public void beginMeatDrag(GameObject obj)
	{
		hand.HideHand ();
		curObj = obj;
		curDragID = int.Parse(obj.name.Split('-')[0]);
		// groupID is the grill index, used by EndMeatDrag to free the right grill.
		groupID = int.Parse(obj.name.Split('-')[1]);
		Pos = curObj.GetPosition();
	}
	public void EndMeatDrag()
	{
			if (curDragID == 4 || curDragID == 5) {
				for (int a = 0; a < BurgerHit.Length; a++) {
					dist = curObj.getDistance (BurgerHit [a]);
					if (dist < .9f) {
						if (a == 0) {
							// isBase allows only one meat per station; toppingCount is 0 after a
							// reset, so the meat lands in slot 0.
							if (isBase [a] == false) {
								isBase [a] = true;
								Topping1 [toppingCount [a]].SetSprite (ToppingSpr [curDragID],100f,true);
								pizzaDesign1 [toppingCount [a]] = curDragID;
								toppingCount [a]++;
								// The cooked meat leaves the grill: it is hidden, made
								// undraggable, and the grill is marked free for setMeatOnGrill.
								CookedMeat [groupID].EnableDrag (false);
								CookedMeat [groupID].SetActive (false);
								grill [groupID] = false;
								settingsMngr.DropSnd ();
								// During the guided sequence, this station becomes TutoId and the
								// hand moves on to the first ordered topping.
								if (isGuideMode) {
									print ("11111111111111");
									BurObjHand = Topping1 [0];
									TutoId = 0;
									hand.arrowhandAnim (ToppingsBtn [Order1 [0]], Topping1 [0], 1.5f);

								}
							}
						} else if (a == 1) {
							if (isBase [a] == false) {
								isBase [a] = true;
								Topping2 [toppingCount [a]].SetSprite (ToppingSpr [curDragID],100f,true);
								pizzaDesign2 [toppingCount [a]] = curDragID;
								toppingCount [a]++;
								CookedMeat [groupID].EnableDrag (false);
								CookedMeat [groupID].SetActive (false);
								grill [groupID] = false;
								settingsMngr.DropSnd ();
								if (isGuideMode) {
									print ("222222222222222222222222");
									BurObjHand = Topping2 [0];
									TutoId = 1;
									hand.arrowhandAnim (ToppingsBtn [Order1 [0]], Topping2 [0], 1.5f);
								}
							}
						}
					}
				}
			}
	#region BUN
		curObj.SetPosition (Pos);
	}

	public void EndBunTopDrag()
	{
		if (curDragID == 0 || curDragID == 1) { 
			for (int a = 0; a < BurgerHit.Length; a++) {
				dist = curObj.getDistance (BurgerHit [a]);
				// A bun top only fits its own station: curDragID 0 goes to station 0 and 1 to
				// station 1.
				if (dist < 1f && a == curDragID) {
					if (a == 0) {
						// The bun needs the meat and every topping already in place. With
						// MaxTopping 4, the meat fills slot 0 and toppings fill slots 1 and 2, so
						// the count is 3 and the bun takes slot 3. The count is not raised, so the
						// sauce records into that same slot.
						if (toppingCount [a] == MaxTopping-1) {
							if (isBun [a] == false) {
								isBun [a] = true;
								Topping1 [toppingCount [a]].SetSprite (bunSpr,100f,true);
								curObj.SetActive(false);
								// The bun slot is raised by MaxTopping/10, e.g. 0.5 for five
								// slots, above the stack.
								Topping1 [toppingCount [a]].ObjectOffset (0f,MaxTopping/10f);
								// The sauce is parented to the bun slot so it sits on the bun;
								// resetPizza stage 1 hides it.
								SauceTopping [a].transform.SetParent (Topping1 [toppingCount [a]].transform);
								SauceTopping [a].SetLocalPosition (0f,0f,0f);
								Topping1 [toppingCount [a]].PlayRewardParticle ();
								settingsMngr.DropSnd ();

								if (isGuideMode) {
									hand.arrowhandAnim (ToppingsBtn [6], BurObjHand, 1.5f);
								}
							}
						} 
					} else if (a == 1) {
						if(toppingCount [a] == MaxTopping-1){
						if (isBun [a] == false) {
							isBun [a] = true;
							settingsMngr.DropSnd ();
							Topping2 [toppingCount [a]].SetSprite (bunSpr,100f,true);
							Topping2 [toppingCount [a]].PlayRewardParticle ();
							Topping2 [toppingCount [a]].ObjectOffset (0f,MaxTopping/10f);
							curObj.SetActive(false);

							SauceTopping [a].transform.SetParent (Topping2 [toppingCount [a]].transform);
							SauceTopping [a].SetLocalPosition (0f,0f,0f);
							if (isGuideMode) {
								hand.arrowhandAnim (ToppingsBtn [6], BurObjHand, 1.5f);
							}
						}
					}
					}
				}
			}
		}
	#endregion
		curObj.SetPosition (Pos);
	}


	private void DecoratePizza(int n){
			if (tempID < 4) {
				// Toppings need a meat base and stop one short of MaxTopping, leaving the last
				// slot for the bun and sauce.
				if (isBase [n]&&toppingCount [n] < MaxTopping-1) {
					settingsMngr.DropSnd ();
					if (n == 0) {
				int count = 0;
				// Each topping ID can appear only once per burger; a second drop of the same ID is
				// ignored.
				for (int a = 0; a < pizzaDesign1.Length; a++) {
					if (pizzaDesign1 [a] == tempID) {
						count++;
					}
				}
				if (count < 1) {
					Topping1 [toppingCount [n]].SetSprite (ToppingSpr [tempID], 100f,true);
					pizzaDesign1 [toppingCount [n]] = tempID;
					Topping1 [toppingCount [n]].PlayRewardParticle ();
					toppingCount [n]+= 1;
				} else {
					print ("Already Their");
				}
			} else if (n == 1) {
				int count = 0;
				for (int a = 0; a < pizzaDesign2.Length; a++) {
					if (pizzaDesign2 [a] == tempID) {
						count++;
					}
				}
				if (count < 1) {
						Topping2 [toppingCount [n]].SetSprite (ToppingSpr [tempID], 100f, true);
					pizzaDesign2 [toppingCount [n]] = tempID;
					Topping2 [toppingCount [n]].PlayRewardParticle ();
					toppingCount [n]+= 1;
				} else {
					print ("Already Their");
				}
			}
			}

			// Once the toppings are complete, the guide hand points at the guided station's bun
			// top.
			if (toppingCount [n] == MaxTopping-1) {
				if (isGuideMode) {
					hand.arrowhandAnim (bunTop[TutoId], BurObjHand, 1.5f);
				}
			}
		}
		#region BUN
		if (tempID == 6 || tempID == 7) {
			if (n == 0) {
				// Sauce needs the bun; it is shown on SauceTopping and recorded in the bun's slot,
				// bringing the count to MaxTopping, after which no more sauce is accepted.
				if (isBun [n] && toppingCount [n] < MaxTopping) {
					settingsMngr.DropSnd ();
					SauceTopping [n].SetSprite(ToppingSpr[tempID],100f,true);
					SauceTopping [n].PlayRewardParticle ();
					pizzaDesign1 [toppingCount [n]] = tempID;
					toppingCount [n]+= 1;
				}
			} else if (n == 1) {
				if (isBun [n] && toppingCount [n] < MaxTopping) {
					settingsMngr.DropSnd ();
					SauceTopping [n].SetSprite (ToppingSpr [tempID],100f,true);
					SauceTopping [n].PlayRewardParticle ();
					pizzaDesign2 [toppingCount [n]] = tempID;
					toppingCount [n]+= 1;
				}
			}


			// Placing sauce on the bunned burger is the last tutorial step, so guide mode ends here.
			if (isGuideMode && isBun [n]) {
				hand.arrowhandAnim (BurObjHand, characters[0], 1.5f);
				isGuideMode = false;
			}
		}
		#endregion
	}
	public void beginPizzaDrag(GameObject obj)
	{
		hand.HideHand ();
		// Names follow "<station>-<group>-...": group 0 and 1 select the drop rules in
		// EndPizzaDrag, and group 2 drags the plate recorded for that station.
		curDragID = int.Parse(obj.name.Split('-')[0]);
		groupID = int.Parse(obj.name.Split('-')[1]);
		if (groupID == 2) {
			curObj = Plate [onPlateID [curDragID]];
		} else {
			curObj = obj;
		}
		Pos = curObj.GetPosition();
	}
	public void dragPizza()
	{
		curObj.getMousePosition ();
	}
	public void EndPizzaDrag()
	{
		// Group 0 can only be thrown away; the station is reset when dropped under 1.5 from the
		// dustbin.
		if (groupID == 0) {
			dist = curObj.getDistance (Dustbin);
			if (dist < 1.5f) {
				settingsMngr.PlayAtOnce (1);
				resetPizza (curDragID,groupID);
			}
		} else if (groupID == 1) {
			// Group 1 is offered to the first customer whose getDistance value is under 2, and can
			// also be thrown away.
			for (int a = 0; a < characters.Length; a++) {
				dist = curObj.getDistance (characters [a]);
				if (dist < 2f) {
					checkPizza (a, curDragID);
					break;
				}
			}

			dist = curObj.getDistance (Dustbin);
			if (dist < 1.5f) {
				settingsMngr.PlayAtOnce (1);
				resetPizza (curDragID,groupID);
			}
		} else if (groupID == 2) {
			for (int a = 0; a < characters.Length; a++) {
				dist = curObj.getDistance (characters [a]);
				if (dist < 2f) {
					checkPizza (a, curDragID);
					print ("PLATE" + curDragID);
					break;
				}
			}
		}
		curObj.SetPosition (Pos);
	}
	private void setPizzaOnGrill(int n)
	{
		// The station's plate is marked empty; setPizzaOnPlate later fills it again.
		PlateStatus [curDragID] = false;
		if (grill [0] == false) {
			grill [0] = true;
			onGrillID [0] = curDragID;
			GameObject temp = Instantiate (PizzaSet [n]) as GameObject;
			temp.transform.SetParent (CookParent [0].transform);

			temp.SetLocalPosition (new Vector3 (0f, 0f, 0f));
			temp.SetScale(1f);
			// The clone is named with group 1 so that beginPizzaDrag routes it to the
			// serve-or-discard rules.
			temp.name = curDragID + "-1-PizzaOven";
			startCook (temp,0);
		} else if (grill [1] == false) {
			grill [1] = true;
			onGrillID [1] = curDragID;
			GameObject temp = Instantiate (PizzaSet [n]) as GameObject;
			temp.transform.SetParent (CookParent [1].transform);

			temp.SetLocalPosition (new Vector3 (0f, 0f, 0f));
			temp.SetScale(1f);
			temp.name = curDragID + "-1-PizzaOven";
			startCook (temp,1);
		}
	}
	private void setPizzaOnPlate(GameObject obj,int n)
	{
		// A plate only takes the burger of its own station, and only while it is empty; the source
		// object is cloned under the plate and destroyed.
		if ((PlateStatus [0] == false) && (curDragID == 0)) {
			PlateStatus [0] = true;
			GameObject temp = Instantiate (obj) as GameObject;
			temp.transform.SetParent (Plate [0].transform);
			temp.SetLocalPosition (new Vector3 (0f, 0f, 0f));
			temp.SetScale(1f);
			temp.name = curDragID + "-2-PizzaOven";
			temp.EnableDrag (true);
			Destroy (obj.gameObject);
			onPlateID [0] = curDragID;

		} 
		if ((PlateStatus [1] == false) && (curDragID == 1)) {
			PlateStatus [1] = true;
			GameObject temp = Instantiate (obj) as GameObject;
			temp.transform.SetParent (Plate [1].transform);
			temp.SetLocalPosition (new Vector3 (0f, 0f, 0f));
			temp.SetScale(1f);
			onPlateID [1] = curDragID;
			temp.name = curDragID + "-2-PizzaOven";
			temp.EnableDrag (true);
			Destroy (obj.gameObject);
		}
		// The grill that held this station's item is freed.
		if (onGrillID [0] == curDragID) {
			grill [0] = false;
		} else if (onGrillID [1] == curDragID) {
			grill [1] = false;
		}
	}

	private void startCook(GameObject obj, int n)
	{
		Loader [n].SetActive (true);
		Bar [n].SetScale (0f, 1f, 1f);
		// The bar grows from 0 to full over 5 seconds, and scaleTo is given this object,
		// "stopCooking" and the grill index n.
		Bar [n].scaleTo (1f, 1f, 1f, 5f, gameObject, "stopCooking", n);
		obj.gameObject.SetActive (true);
		obj.gameObject.FadeTo (0f, 1f, 5f);
		settingsMngr.PlayParticleSnd (2);
	}

	private void stopCooking(int n)
	{
		Loader [n].SetActive (false);
		// isCooked is set for the station stored in onGrillID for grill n, not for grill n itself.
		isCooked [onGrillID [n]] = true;
		if (Bar.GetScale ().x == 2f) {
			settingsMngr.StopSounds ();
		}
		// The cooked meat on grill n becomes draggable and the raw meat sprite is hidden.
		CookedMeat [n].EnableDrag (true);
		FreshMeat [n].SetActive (false);
		if (isGuideMode) {
			hand.arrowhandAnim (cookHit, Topping1 [0], 1.5f);
		}
	}
	void characterEntry()
	{
		// Random.Range with integers excludes the upper bound, so n is 0 or 1.
		int n = Random.Range (0,2);
		if (n == 2) {
			n = 1;
		}
		if (charOnScreen [n] == -1) {
			charOnScreen [n] = 1;
			moveCharToScreen(n);
		}
		// With both seats taken, the repeating entry stops; reEnter refills seats from then on.
		if (charOnScreen[0] == 1 && charOnScreen[1] == 1) {
			CancelInvoke ("characterEntry");
		}
	}
	// Move character to itsscreen
	void moveCharToScreen(int n)
	{
		// Character sprites cycle through randCharSprArr: after four customers charCount goes back
		// to 0, so the fifth reuses randCharSprArr[0] and leaves charCount at 1.
		if (charCount < 4) {
characters [n].SetSprite(charSpr [randCharSprArr[charCount]], 100f,true);
			CharEye [n].SetMySprite (randCharSprArr[charCount]);
			charCount++;
		} else {
			charCount = 0;
			characters [n].SetSprite (charSpr [randCharSprArr[charCount]],100f,true);
			CharEye [n].SetMySprite (randCharSprArr[charCount]);
			charCount++;
		}
		// After the 2-second walk in, showPopup(n) is named as the callback.
		characters [n].moveTo(CharStartPos[n], CharEndPos[n], 2f, gameObject, "showPopup", n);
	}
	void characterExit(int n)
	{
		// Stops the patience bar tween, whose end also leads here, so that a served customer is
		// not sent out a second time.
		if (iTween.Count(popBar [n]) > 0) {
			iTween.Stop (popBar [n]);
		}
		charPopup [n].SetActive(false);
		characters [n].moveTo(CharEndPos[n], CharStartPos[n], 2f, gameObject, "reEnter", n);
	}
	void reEnter(int n)
	{
		// The seat is freed first so the end check below can see both seats empty.
		charOnScreen[n] = -1;
		if (charOnScreen[n] == -1) {
			// Below the goal, a new customer takes the seat at once; at or above it, the level
			// ends only when the other seat is empty too, so the last leaving customer triggers
			// it.
			if (target < curTarget) {
				charOnScreen[n] = 1;	
				moveCharToScreen(n);
			} else if (charOnScreen [0] == -1 && charOnScreen [1] == -1) {
				targetMngr.LevelEndCheck ();
				showLevelComplete ();
			}
		}
	}

	public void updateTarget()
	{
		// For example, on level index 4 each call adds 200.
		target += coinPerCustomer[curLevel];
		settingsMngr.RevealSnd ();
			coinTxt.gameObject.PlayRewardParticle ();
	}
	void showPopup(int n)
	{
		// Random.Range excludes the upper bound, so the sauce is 6 or 7 and the meat 4 or 5;
		// levels 0 and 1 always ask for meat 4.
		int topPing1 = Random.Range (6, 8);
		if (topPing1 == 8) {
			topPing1 = 7;
		}
		int topPing2 = Random.Range (4, 6);
		if (topPing2 == 6) {
			topPing2 = 5;
		}
		// Only the first MaxTopping - 2 entries of randomNum are used for toppings; the last two
		// order slots are always the meat and then the sauce.
		int[] randomNum = new int[7];
		if (curLevel == 0) {
			topPing2 = 4;
			randomNum.GenerateRandArray(3);

		} else if (curLevel == 1) {
			topPing2 = 4;
			randomNum.GenerateRandArray(3);
		} else if (curLevel == 2) {
			
			randomNum.GenerateRandArray(4);
		} else if (curLevel == 3) {
			
			randomNum.GenerateRandArray(4);

		} else if (curLevel == 4 || curLevel ==5 ) {
			
			randomNum.GenerateRandArray(4);
		}
		if (MaxTopping == 3) {
			if(n==0) {
				Order1 [0] = randomNum [0];
				Order1 [1] = topPing2;
				Order1 [2] = topPing1;
			}
			else if (n==1) {
				Order2 [0] = randomNum [0];
				Order2 [1] = topPing2;
				Order2 [2] = topPing1;
			}
		} else if (MaxTopping == 4) {
			if(n==0) {
				Order1 [0] = randomNum [0];
				Order1 [1] = randomNum [1];
				Order1 [2] = topPing2;
				Order1 [3] = topPing1;
			}
			else if (n==1) {
				Order2 [0] = randomNum [0];
				Order2 [1] = randomNum [1];
				Order2 [2] = topPing2;
				Order2 [3] = topPing1;
			}
		} else if (MaxTopping == 5) {
			if(n==0) {
				Order1 [0] = randomNum [0];
				Order1 [1] = randomNum [1];
				Order1 [2] = randomNum [2];
				Order1 [3] = topPing2;
				Order1 [4] = topPing1;
			}
			else if (n==1) {
				Order2 [0] = randomNum [0];
				Order2 [1] = randomNum [1];
				Order2 [2] = randomNum [2];
				Order2 [3] = topPing2;
				Order2 [4] = topPing1;
			}
		} else if (MaxTopping == 6) {
			if (n == 0) {
				Order1 [0] = randomNum [0];
				Order1 [1] = randomNum [1];
				Order1 [2] = randomNum [2];
				Order1 [3] = randomNum [3];
				Order1 [4] = topPing2;
				Order1 [5] = topPing1;
			} else if (n == 1) {
				Order2 [0] = randomNum [0];
				Order2 [1] = randomNum [1];
				Order2 [2] = randomNum [2];
				Order2 [3] = randomNum [3];
				Order2 [4] = topPing2;
				Order2 [5] = topPing1;
			}
		}
		if(n==0) {
			for (int a = 0; a < MaxTopping; a++) {
				popup1Topping [a].SetSprite (popToppingSpr [Order1 [a]], 100f,true);
			}
		}
		else if (n==1) {
			for (int a = 0; a < MaxTopping; a++) {
				popup2Topping [a].SetSprite (popToppingSpr [Order2 [a]], 100f,true);
			}
		}
		charPopup [n].SetActive(true);
		curCharPopup[n].SetActive (true);
		// In guide mode the hand goes from the ordered meat's button to the grill.
		if (isGuideMode) {
			hand.arrowhandAnim (ToppingsBtn [Order1 [MaxTopping - 2]], cookHit, 1.5f);
		}
		popBar [n].SetScale(1f);
		// The patience bar shrinks to zero over PopupTime[curLevel] seconds; for level index 4
		// that is 40 seconds, and characterExit(n) is named as the callback.
		popBar [n].scaleTo(0f, 1f, 1f, PopupTime[curLevel], gameObject, "characterExit", n);
	}

	private void checkPizza(int charID,int plateID)
	{
		// Counts every pair of order entry and built slot that are equal, so the order of
		// placement does not matter. With Order [2,4,7] and design [4,2,7] the count is 3,
		// matching MaxTopping 3; a burger without sauce holds -1 in its last slot and reaches only
		// 2.
		int correctPoints = 0;
		if (plateID == 0) {
			if (charID == 0) {
			for (int a = 0; a < MaxTopping; a++) {
				for (int b = 0; b < MaxTopping; b++) {
					if (Order1 [a] == pizzaDesign1 [b]) {
						correctPoints++;
					}
				}
			}
			} else {
				for (int a = 0; a < MaxTopping; a++) {
				for (int b = 0; b < MaxTopping; b++) {
					if (Order2 [a] == pizzaDesign1 [b]) {
						correctPoints++;
					}
				}
			} 
			}
		} else if (plateID == 1) {
			if (charID == 0) {
			for (int a = 0; a < MaxTopping; a++) {
				for (int b = 0; b < MaxTopping; b++) {
					if (Order1 [a] == pizzaDesign2 [b]) {
						correctPoints++;
					}
				}
			}
			} else {
				for (int a = 0; a < MaxTopping; a++) {
				for (int b = 0; b < MaxTopping; b++) {
					if (Order2 [a] == pizzaDesign2 [b]) {
						correctPoints++;
					}
				}
			}
			}
		}
		// A full match rewards the seat, sends the customer out, ends guide mode, clears the
		// station with stage 1 and shows that seat's table coin.
		if (correctPoints >= MaxTopping) {
			characters [charID].PlayRewardParticle ();
			characterExit (charID);
			isGuideMode = false;
			resetPizza (plateID,1);
			tableCoin [charID].SetActive (true);
			settingsMngr.RevealSnd ();

			// Seat 1 is released once after the first customer at seat 0 is served, unless a
			// customer sits there.
			if (charID == 0 && isFirstCharacter == false) {
				isFirstCharacter = true;
				if (charOnScreen [1] != 1)
					charOnScreen [1] = -1;
			}
		} else {
			// On a mismatch the guide hand points from the dragged burger to the dustbin after 0.3
			// seconds.
			Invoke ("showDustbinGuide", 0.3f);
		}
	}

	void showDustbinGuide()
	{
		hand.arrowhandAnim (curObj, Dustbin, 1.5f);
	}

	private void destroyPizza(GameObject obj, int curId)
	{
		// The item is child 2, or child 3 when child 2's name does not have "PizzaOven" as its
		// third '-' field; child 1 is shown again and the station is cleared with stage 2.
		GameObject tempObj = obj.transform.GetChild (2).gameObject;
		if (tempObj.name.Split ('-') [2] != "PizzaOven") {
		tempObj = obj.transform.GetChild (3).gameObject;}

		if (tempObj != null) {
			Destroy (tempObj.gameObject);
		}
		obj.transform.GetChild (1).gameObject.SetActive(true);
		resetPizza (curId,2);
	}

}
