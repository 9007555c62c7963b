/*
 * Runs one level of a juice-serving game: two customer slots order a fruit juice in a given glass,
 * and the player drags ingredients into a jar, mixes it, pours it into a glass, adds a straw and
 * drags the glass to the customer. Drag handlers for items, jar and glasses share curObj,
 * curDragID, Pos, tempObj and tempIndx, so each begin call must be followed by its own end call
 * before the next drag starts. Ingredient flags gate the steps in order: the lid needs all five
 * ingredients, and pouring needs isMixed. Customers enter on a repeating timer and leave when
 * served or when their popup timer runs out. When every slot is empty and the target is reached,
 * the level-complete panel is shown.
 */
using UnityEngine;
using WelbeVel.HouseAds.Api;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;


public class JuiceLevel : MonoBehaviour {

    public  EyeBlinkControl[] CharEye;
    public  SwitchScene switchSn;
    public  float tempHit;
    SettingsManager settingsMngr;
    public GameObject TopPanel,cookHit,Dustbin,hand,Loader,Bar,jar,mixer,fruitOnJar,IceOnJar,juiceOnJar,mixerBtn,arrow,jarHit,runIce,runStraw,outerParent;
    public GameObject  Sticker,Bun2,Cream2,stickerD,JarPlace;
    /// <summary>
    /// Seconds a customer waits, one entry per level, read by showPopup as PopupTime[curLevel].
    /// </summary>
    private float[] PopupTime = new float[6] { 60f, 60f, 60f, 60f, 60f, 60f};
    public Text coinTxt,TargetTxt,LvlTxt;
    public GameObject[] characters,CharStartPos,CharEndPos,charPopup,curCharPopup,popup1Topping,popup2Topping,ItemsOnJar,AnimObjs,dragItems,Glass,glassStraw,glassJuice,jarAnim,jarAnimJuice,popLoader,popBar,listTick,GlassHit;
    public Sprite[] popToppingSpr,glassPopSpr,fruitonJarSpr,JuiceJarSpr,glassJuiceSpr,charSpr;
    public GameObject tempObj,list;
    public  int tempIndx;
    public bool isGuideMode = true;
    /// <summary>
    /// State of each customer slot: -1 means free and 1 means occupied or walking in.
    /// </summary>
    public int[] charOnScreen = new int[] { -1,-1};
    public float[] AnimTime;
    /// <summary>
    /// curLevel indexes the six-entry PopupTime and coinPerCustomer arrays, so it must be 0 to 5.
    /// </summary>
    private int curDragID,curLevel, curTarget,tempID,MaxTopping,groupID,AnimID,fruitID;
    public int[] Order1,Order2;
    private float dist;
    private GameObject curObj;
    private Vector3 Pos;
    private Sprite tempSprite;
    public bool isFirst;
    public int[] Design1, Design2;
    /// <summary>
    /// Progress of the current jar: each ingredient flag is set once per jar and cleared only by
    /// resetJar.
    /// </summary>
    private bool isAnimating,isFruit,isIce,isMilk,isWater,isSugar,isLid,isMixing,isMixed;

    private float posX;
    public ParticleSystem[] jarAnimPart;
    public Color[] JuiceColors;
    public GameObject[] tableCoin,lockTopping;
    public GameObject LevelPop;
    public int target;
    private int charCount = 0;
    public TargetManager targetMngr;
    private bool isFirstCharacter;
    // related with the Level Complete Section.   So by using the restart button on the Level Complete Section is Reples  the scene  
    public GameObject LevelComplete;
    public Text Score_Txt2, Level_Txt2, Coins_Txt2;
    /// <summary>
    /// Coins added to target per served customer, by level; on level 2, for example, each call to
    /// updateTarget adds 100.
    /// </summary>
    private int[] coinPerCustomer =  new int[]{50, 50, 100,150,200,250}; 
    public int[] randCharSprArr = new int[4];
  public void restartLevelOnComplete()
    {
        // Reloads the active scene by its name through SwitchScene, so every field starts fresh.
        switchSn.LoadLevelWithLoadingScreenAndAd(SceneManager.GetActiveScene().name);
    }
    void showLevelComplete()
    {
        // The score field shows the level goal (curTarget) and the coins field shows the amount
        // earned so far (target).
        LevelComplete.SetActive(true);
        Score_Txt2.text = curTarget.ToString();
        Coins_Txt2.text = target.ToString();
        Level_Txt2.text = (curLevel +1).ToString();
    }
    void Start() {
		// The settings panel must exist in the scene under the name SettingPanel, or the lookup
		// fails.
		settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
		TopPanel.SetActive(false);
        posX = mixer.GetPosition().x;
        // Deleting the saved coin key makes the coin text in PreSetGameFunctions start at 0 every
        // time the scene loads.
        PlayerPrefs.DeleteKey("CoinCount");
        charCount = 0;
        LevelPop.SetActive(true);
        randCharSprArr.GenerateRandArray(4);
    }
    // called to start the game..
    public void PreSetGameFunctions()
    {
        settingsMngr.BtnClickSnd();
        // Reads the chosen level and its goal from CommonManager; the goal is compared with target
        // in reEnter to decide whether more customers come.
        curLevel = CommonManager.curTargetLevel;
        curTarget = CommonManager.LevelTargets[curLevel];
        LvlTxt.text = (curLevel + 1).ToString();
        TargetTxt.text = curTarget.ToString();
        coinTxt.text = PlayerPrefs.GetInt("CoinCount", 0).ToString();
        curCharPopup = new GameObject[2];

        // Each level branch sets two order slots (fruit, glass) and picks child 1 of each customer
        // popup. A level outside 0 to 5 matches no branch and leaves MaxTopping unchanged.
        if (curLevel == 0)
        {
            MaxTopping = 2;
            curCharPopup[0] = charPopup[0].transform.GetChild(1).gameObject;
            curCharPopup[1] = charPopup[1].transform.GetChild(1).gameObject;
        }
        else if (curLevel == 1)
        {
            MaxTopping = 2;
            curCharPopup[0] = charPopup[0].transform.GetChild(1).gameObject;
            curCharPopup[1] = charPopup[1].transform.GetChild(1).gameObject;
        }
        else if (curLevel == 2)
        {
            MaxTopping = 2;
            curCharPopup[0] = charPopup[0].transform.GetChild(1).gameObject;
            curCharPopup[1] = charPopup[1].transform.GetChild(1).gameObject;
        }
        else if (curLevel == 3)
        {
            MaxTopping = 2;
            curCharPopup[0] = charPopup[0].transform.GetChild(1).gameObject;
            curCharPopup[1] = charPopup[1].transform.GetChild(1).gameObject;
        }
        else if (curLevel == 4 || curLevel == 5)
        {
            MaxTopping = 2;
            curCharPopup[0] = charPopup[0].transform.GetChild(1).gameObject;
            curCharPopup[1] = charPopup[1].transform.GetChild(1).gameObject;
        }
            popup1Topping = new GameObject[MaxTopping];
            popup2Topping = new GameObject[MaxTopping];
            Design1 = new int[MaxTopping];
            Design2 = new int[MaxTopping];
            // Popup children 0 and 1 become the fruit icon and the glass icon that showPopup fills
            // in.
            for (int i = 0; i < MaxTopping; i++)
            {
                popup1Topping[i] = curCharPopup[0].transform.GetChild(i).gameObject;
                popup2Topping[i] = curCharPopup[1].transform.GetChild(i).gameObject;
                Design1[i] = -1;
                Design2[i] = -1;
            }
            Order1 = new int[MaxTopping];
            Order2 = new int[MaxTopping];

        InitGame();

    }
    public void InitGame()
    {
        TopPanel.SetActive(true);
        // characterEntry runs first after 1 second and then every 2 seconds until both slots are
        // occupied.
        InvokeRepeating("characterEntry", 1f, 2f);
    }
    //drag 
    public void beginDragItems(GameObject obj)
    {
        hand.HideHand();
        // The drag id is the number before the first '-' in the object's name, so a name beginning
        // "9-" gives 9; a name without a leading number makes int.Parse throw.
        curDragID = int.Parse(obj.name.Split('-')[0]);
        if (curDragID == 9)
        {
            // Ice drags a separate runIce object instead of the tray item.
            curObj = runIce;
        }
        else
        {
            curObj = obj;
        }
        // Parent, sibling index and position are saved so the end handler can put the object back
        // where it was, whether or not the drop did anything.
        tempIndx = curObj.transform.GetSiblingIndex();
        tempObj = curObj.transform.parent.gameObject;
        Pos = curObj.GetPosition();
        curObj.transform.SetParent(outerParent.transform);
    }
    public void onDragItems()
    {
        curObj.getMousePosition();
    }
    public void EndDragItems()
    {
        // Only ids 0 to 10 are ingredients or lid; they take effect when dropped within 2 units of
        // the jar.
        if (curDragID < 11)
        {
            dist = curObj.getDistance(jar);
            if (dist < 2)
            {
                DoRequiredAnimation(curDragID);
            }
        }
        curObj.transform.SetParent(tempObj.transform);
        curObj.transform.SetSiblingIndex(tempIndx);
        curObj.SetPosition(Pos);
    }
    /// <summary>
    /// Ids 0 to 5 are fruits, 6 is water, 7 is sugar, 8 is milk, 9 is ice and 10 is the lid. Each
    /// ingredient is accepted once per jar, and all except ice and lid are refused while another
    /// pour animation is running.
    /// </summary>
    void DoRequiredAnimation(int n)
    {
        if (n < 6 && !isAnimating && !isFruit)
        {
            isFruit = true;
            isAnimating = true;
            fruitOnJar.SetSprite(fruitonJarSpr[n], 100, true);
            AnimObjs[n].SetActive(true);
            fruitOnJar.FadeTo(0, 1f, 2);
            curObj.SetActive(false);
            AnimID = n;
            fruitID = n;
            // The three pour animations toward the glasses are given the chosen fruit's juice
            // sprite ahead of time.
            for (int i = 0; i < 3; i++)
            {
                jarAnimJuice[i].SetSprite(JuiceJarSpr[fruitID], 100, true);
            }
            list.SetActive(true);
            settingsMngr.PlayParticleSnd(3);
            // resetAnim runs after this ingredient's own duration from AnimTime and uses AnimID to
            // know which animation to hide.
            Invoke("resetAnim", AnimTime[n]);
            juiceOnJar.SetSprite(JuiceJarSpr[n], 100, false);
        }
        if (n == 6 || n == 8)
        {
            if (!isAnimating)
            {
                if (n == 6 && !isWater)
                {
                    isWater = true;
                    isAnimating = true;
                    AnimID = n;
                    list.SetActive(true);
                    listTick[0].SetActive(true);
                    curObj.SetActive(false);

                    ItemsOnJar[n].SetActive(true);
                    AnimObjs[n].SetActive(true);
                    ItemsOnJar[n].Play("fill",true);
                    settingsMngr.PlayParticleSnd(1);
                }
                if (n == 8 && !isMilk)
                {
                    isMilk = true;
                    isAnimating = true;
                    AnimID = n;
                    curObj.SetActive(false);
                    ItemsOnJar[n].SetActive(true);
                    ItemsOnJar[n].Play("fill", true);
                    AnimObjs[n].SetActive(true);
                    settingsMngr.PlayParticleSnd(1);
                    list.SetActive(true);
                    listTick[1].SetActive(true);
                }
                // One delayed resetAnim serves both the water and the milk branches.
                Invoke("resetAnim", AnimTime[n]);
            }
        }
        if (n == 7 && !isAnimating && !isSugar)
        {
            isSugar = true;
            isAnimating = true;
            AnimID = n;
            curObj.SetActive(false);
            ItemsOnJar[n].SetActive(true);
            AnimObjs[n].SetActive(true);
            ItemsOnJar[n].FadeTo(0, 1f, 2);
            Invoke("resetAnim", AnimTime[n]);
            settingsMngr.PlayParticleSnd(3);
            list.SetActive(true);
            listTick[2].SetActive(true);
        }
        // Ice sets no isAnimating and no timer, so it can be added during another pour; its guide
        // hint points at the lid directly.
        if (n == 9 && !isAnimating && !isIce)
        {
            isIce = true;
            IceOnJar.SetActive(true);
            if (isGuideMode)
            {
                hand.arrowhandAnim(dragItems[10], jar, 1);
            }
            list.SetActive(true);
            listTick[3].SetActive(true);
            settingsMngr.DropSnd();
        }
        // The lid is accepted only after fruit, milk, sugar, water and ice are all in; it enables
        // the mixer button.
        if (n == 10 && !isLid && isFruit && isMilk && isSugar && isWater && isIce)
        {
            isLid = true;
            list.SetActive(false);
            dragItems[n].SetActive(false);
            ItemsOnJar[n].SetActive(true);
            arrow.SetActive(true);
            mixerBtn.EnableDrag(true);
            settingsMngr.DropSnd();
           
        }
    }
    /// <summary>
    /// Ends a pour: hides its animation, shows the dragged item again and clears isAnimating so the
    /// next ingredient is accepted. In guide mode it points to the next item in the sequence fruit,
    /// water, sugar, milk, ice.
    /// </summary>
    void resetAnim()
    {
        settingsMngr.StopSounds();
        AnimObjs[AnimID].SetActive(false);
        dragItems[AnimID].SetActive(true);
        isAnimating = false;
        if (isGuideMode)
        {
            if (AnimID < 6)
            {
                hand.arrowhandAnim(dragItems[6], jar, 1);
            }
            if (AnimID == 6)
            {
                hand.arrowhandAnim(dragItems[7], jar, 1);
            }
            if (AnimID == 7)
            {
                hand.arrowhandAnim(dragItems[8], jar, 1);
            }
            if (AnimID == 8)
            {
                hand.arrowhandAnim(dragItems[9], jar, 1);
            }
        }
      
    }
    /// <summary>
    /// The mixer button is a toggle: the first press starts mixing, the second press stops the
    /// shaking, puts the mixer back at posX and returns the lid to the tray. The button stays
    /// disabled until stopMixing re-enables it after 5 seconds.
    /// </summary>
    public void onOffControl()
    {
        mixerBtn.EnableDrag(false);
        arrow.SetActive(false);
        if (!isMixing)
        {
            isMixing = true;
            StartMixing();
        }
        else
        {
            isMixing = false;
            mixer.SetPosition(posX, mixer.GetPosition().y, mixer.GetPosition().z);
            settingsMngr.StopSounds();
            dragItems[10].SetActive(true);
            ItemsOnJar[10].SetActive(false);
            if (isGuideMode)
            {
                // In guide mode the hint points from the jar to the glass that customer 0 ordered.
                hand.arrowhandAnim(jar, Glass[Order1[1]], 1);
            }
            
        }
    }

    /// <summary>
    /// Over 5 seconds the juice layer fades while the fruit, water, sugar and milk layers fade.
    /// Their alpha is set to 1 first so each fade starts fully visible.
    /// </summary>
    void StartMixing()
    {
        Invoke("stopMixing", 5);
        settingsMngr.PlayParticleSnd(0);
        juiceOnJar.SetActive(true);
        juiceOnJar.FadeTo(0, 1, 5);
        fruitOnJar.GetComponent<CanvasRenderer>().SetAlpha(1);
        ItemsOnJar[6].GetComponent<CanvasRenderer>().SetAlpha(1);
        ItemsOnJar[7].GetComponent<CanvasRenderer>().SetAlpha(1);
        ItemsOnJar[8].GetComponent<CanvasRenderer>().SetAlpha(1);
        ItemsOnJar[6].FadeTo(1, 0, 5);
        ItemsOnJar[7].FadeTo( 1, 0, 5);
        ItemsOnJar[8].FadeTo( 1, 0, 5);

        fruitOnJar.FadeTo(1, 0, 5);
        IceOnJar.SetActive(false);
    }
    /// <summary>
    /// Sets isMixed, which EndDragJar requires before pouring. It restores alpha 1 on the hidden
    /// layers so they appear opaque the next time they are activated.
    /// </summary>
    void stopMixing()
    {
        arrow.SetActive(true);
        mixerBtn.EnableDrag(true); 
        ItemsOnJar[6].SetActive(false);
        ItemsOnJar[7].SetActive(false);
        ItemsOnJar[8].SetActive(false);
        fruitOnJar.SetActive(false);
        IceOnJar.SetActive(false);
        fruitOnJar.GetComponent<CanvasRenderer>().SetAlpha(1);
        ItemsOnJar[6].GetComponent<CanvasRenderer>().SetAlpha(1);
        ItemsOnJar[7].GetComponent<CanvasRenderer>().SetAlpha(1);
        ItemsOnJar[8].GetComponent<CanvasRenderer>().SetAlpha(1);
        isMixed = true;
    }

    void Update()
    {
        if (isMixing)
        {
            // The mixer shakes sideways around posX with an amplitude of 0.03 units at 60 radians
            // per second, about 9.5 shakes per second.
            mixer.SetPosition(posX + 0.03f * Mathf.Sin(60 * Time.time), mixer.GetPosition().y, mixer.GetPosition().z);
        }
    }
    
    //drag Glass
    public void beginDragGlass(GameObject obj)
    {
        hand.HideHand();
        curObj = obj;
        curDragID = int.Parse(obj.name.Split('-')[0]);
        tempIndx = curObj.transform.GetSiblingIndex();
        tempObj = curObj.transform.parent.gameObject;
        Pos = curObj.GetPosition();
        curObj.transform.SetParent(outerParent.transform);
    }
    public void onDragGlass()
    {
        curObj.getMousePosition();
    }
    public void EndDragGlass()
    {
        // Only the first customer within 3 units is considered, and only a glass that is both
        // filled and strawed is checked; the loop stops there either way.
        for (int i = 0; i < characters.Length; i++)
        {
            dist = curObj.getDistance(characters[i]);
            if (dist < 3)
            {
                if (isFilled[curDragID] && isStraw[curDragID] )
                {
                    checkFood(i);
                }
                break;

            }
        }

        // A glass dropped within 2 units of the bin is emptied and loses its straw.
        dist = curObj.getDistance(Dustbin);
        if (dist < 2)
        {
            settingsMngr.PlayAtOnce(1);
            resetGlass(curDragID);
        }

        curObj.transform.SetParent(tempObj.transform);
        curObj.transform.SetSiblingIndex(tempIndx);
        curObj.SetPosition(Pos);
    }
    /// <summary>
    /// Per-glass state, indexed by glass id 0 to 2: filled, strawed, and which fruit juice it
    /// holds.
    /// </summary>
    private bool[] isFilled = new bool[3] { false, false, false };
    private bool[] isStraw = new bool[3] { false, false, false };
    private int[] glassFruit = new int[3];
    /// <summary>
    /// An order slot is set to 99 once it matches. The fruit matches the fruit poured into the glass
    /// and the glass matches curDragID. Both slots must be 99 before the customer leaves. A wrong
    /// glass only triggers the dustbin hint, so a slot that matched stays 99 for the next attempt.
    /// </summary>
    void checkFood(int n)
    {
        if (n == 0)
        {
            int c = 0;
            if (Order1[0] == glassFruit[curDragID])
            {
                Order1[0] = 99;
            }
            if (Order1[1] == curDragID)
            {
                Order1[1] = 99;
            }
            for (int i = 0; i < Order1.Length; i++)
            {
                if (Order1[i] == 99)
                {
                    c++;
                }
            }
            if (c >= 2)
            {
                settingsMngr.RevealSnd();
                characterExit(n);
                characters[n].PlayRewardParticle();
                resetGlass(curDragID);
                tableCoin[n].SetActive(true);
                // Guide mode ends after the first successful serve to customer 0. Slot 1 is freed
                // then unless a customer is in it.
                isGuideMode = false;
                if (n == 0 && !isFirstCharacter)
                {
                    isFirstCharacter = true;
                    if (charOnScreen[1] != 1)
                        charOnScreen[1] = -1;
                }

            }
            else {
                Invoke("showDustbinGuide",0.3f);
             
             
            }

        }
        else if (n == 1)
        {
            int c = 0;
            if (Order2[0] == glassFruit[curDragID])
            {
                Order2[0] = 99;
            }
            if (Order2[1] == curDragID)
            {
                Order2[1] = 99;
            }
            for (int i = 0; i < Order2.Length; i++)
            {
                if (Order2[i] == 99)
                {
                    c++;
                }
            }
            if (c >= 2)
            {
                characterExit(n);
                settingsMngr.RevealSnd();
                characters[n].PlayRewardParticle();
                resetGlass(curDragID);
                tableCoin[n].SetActive(true);
                if (n == 0 && !isFirstCharacter)
                {
                    isFirstCharacter = true;
                    charOnScreen[1] = -1;
                }
            }
            else
            {
                Invoke("showDustbinGuide", 0.3f);
               
            }
        }
    }

    void showDustbinGuide()
    {
        hand.arrowhandAnim(curObj, Dustbin, 1.5f);
     
    }

    /// <summary>
    /// Clears a glass so it can be filled again; the glass object itself stays on the table.
    /// </summary>
    void resetGlass(int n)
    {
        glassJuice[n].SetActive(false);
        glassStraw[n].SetActive(false);
        isFilled[n] = false;
        isStraw[n] = false;
       
    }

    void characterEntry()
    {
        // The integer overload of Random.Range excludes its upper bound, so this picks slot 0 or
        // 1.
        int randomValue = UnityEngine.Random.Range(0, 2);
        if (randomValue == 2)
        {
            randomValue = 1;
        }
        if (charOnScreen[randomValue] == -1)
        {
            charOnScreen[randomValue] = 1;
            moveCharToScreen(randomValue);
        }
        // Once both slots are occupied the repeating entry stops; later arrivals come from
        // reEnter.
        if (charOnScreen[0] == 1 && charOnScreen[1] == 1)
        {
            CancelInvoke("characterEntry");
        }


    }

    /// <summary>
    /// Cycles the customer look through randCharSprArr with charCount from 0 to 3. The fifth
    /// customer wraps back to entry 0, and the sixth uses entry 1.
    /// </summary>
    void moveCharToScreen(int n)
    {
            if (charCount < 4)
            {
                characters[n].SetSprite(charSpr[randCharSprArr[charCount]], 100, true);
                CharEye[n].SetMySprite(randCharSprArr[charCount]);
                ++charCount;
            }
            else
            {
                charCount = 0;
                characters[n].SetSprite(charSpr[randCharSprArr[charCount]], 100, true);
                CharEye[n].SetMySprite(randCharSprArr[charCount]);
                ++charCount;
        }
        // The customer walks from the start point to the end point in 2 seconds, with showPopup
        // passed as the callback and n as its argument.
        characters[n].moveTo(CharStartPos[n], CharEndPos[n], 2, gameObject,"showPopup",n);
    }
    
    /// <summary>
    /// Stops the popup timer bar with iTween when it is still running, so a served customer does
    /// not trigger a second exit. It then walks the customer back out with reEnter passed as the
    /// callback.
    /// </summary>
    void characterExit(int n)
    {
        if (iTween.Count(popBar[n]) > 0)
        {
            iTween.Stop(popBar[n]);
        }
        charPopup[n].SetActive(false);
        characters[n].moveTo(CharEndPos[n], CharStartPos[n], 2, gameObject, "reEnter", n);
    }

    /// <summary>
    /// Frees the slot, then sends a new customer into it while target is below curTarget.
    /// Otherwise, when both slots are free, it runs the level-end check and shows the completion
    /// panel.
    /// </summary>
    void reEnter(int n)
    {
        charOnScreen[n] = -1;
        if (charOnScreen[n] == -1)
        {
            if (target < curTarget)
            {
                charOnScreen[n] = 1;
                moveCharToScreen(n);
            }
          
        else
        {
            if (charOnScreen[0] == -1 && charOnScreen[1] == -1)
            {
                          targetMngr.LevelEndCheck();
                          showLevelComplete();
            }
            
        }

        }
      
    }
    
  
       public void updateTarget(){
         // Raises target by the current level's coin reward, which is what reEnter compares
         // against curTarget.
         target +=  coinPerCustomer[curLevel];
         settingsMngr.RevealSnd();
            coinTxt.gameObject.PlayRewardParticle();
        }
    void showPopup(int n)
    {
        // Picks a random fruit from 0 to 5 and a glass from 0 to 2, because the upper bounds are
        // exclusive.
        int fruit = UnityEngine.Random.Range(0, 6);
        if (fruit == 6)
        {
            fruit = 5;
        }
        int glass = UnityEngine.Random.Range(0, 3);
        if (glass == 3)
        {
            glass = 2;
        }
        
        // An order stores the fruit in slot 0 and the glass in slot 1; checkFood overwrites
        // matched slots with 99.
        if (MaxTopping == 2)
        {
            if (n == 0)
            {
                Order1[0] = fruit; 
                Order1[1] = glass;
            }
            else if (n == 1)
            {
                Order2[0] = fruit;
                Order2[1] = glass;
            }
        }
        if (n == 0)
        {
            for (int i = 0; i < MaxTopping; i++)
            {
                if (i == 0)
                {
                    popup1Topping[i].SetSprite(popToppingSpr[Order1[i]], 100, true);
                }
                else
                {
                    popup1Topping[i].SetSprite(glassPopSpr[Order1[i]], 100, true);
                }
            }
        }
        else if (n == 1)
        {
            for (int i = 0; i < MaxTopping; i++)
            {
                if (i == 0)
                {
                    popup2Topping[i].SetSprite(popToppingSpr[Order2[i]], 100, true);
                }
                else
                {
                    popup2Topping[i].SetSprite(glassPopSpr[Order2[i]], 100, true);
                }
            }
        }
        charPopup[n].SetActive(true);
        curCharPopup[n].SetActive(true);
       
        if (isGuideMode)
        {
            // The guide hint always uses customer 0's fruit, even when the popup belongs to slot
            // 1.
            hand.arrowhandAnim(dragItems[Order1[0]], jar, 2);
        }
        popBar[n].SetScale(1);
        // The bar shrinks from full to 0 over this level's wait time, with characterExit passed as
        // the callback, so an unserved customer leaves after 60 seconds.
        popBar[n].scaleTo(0f, 1, 1, PopupTime[curLevel], gameObject, "characterExit", n);
    }


    //drag bottle
    public	void beginDragJar(GameObject obj)
    {
        hand.HideHand();
        curObj = obj;
        curDragID = int.Parse(obj.name.Split('-')[0]);
        // Id 11 is the straw, which drags a separate runStraw object; other ids drag the object
        // passed in.
        if (curDragID == 11)
        {
            curObj = runStraw;
        }
        else
        {
            curObj = obj;
        }
        // The parent and sibling index are taken from the jar for both jar and straw drags, while
        // the position comes from the dragged object.
        tempIndx = jar.transform.GetSiblingIndex();
        tempObj = jar.transform.parent.gameObject;
        Pos = curObj.GetPosition();
        curObj.transform.SetParent(outerParent.transform);
    }
    public void onDragJar()
    {
        curObj.getMousePosition();
    }
    public void EndDragJar()
    {
        // Id 0 is the jar itself. Once mixed, it pours into the first glass whose hit area
        // overlaps the jar's hit area.
        if (curDragID == 0)
        {
            if (isMixed)
            {
                for (int i = 0; i < Glass.Length; i++)
                {
                    if (jarHit.CheckHit(GlassHit[i],0.5f,1))
                    {
                        glassJuice[i].SetActive(true);
                        print("i values--->"+i);
                        // Glass juice sprites are laid out six per glass, so glass 2 with fruit 3
                        // uses index 2 * 6 + 3 = 15.
                        glassJuice[i].SetSprite(glassJuiceSpr[i * 6 + fruitID], 100, true);
                        glassJuice[i].Play("fill", true);
                        curObj.SetActive(false);
                        isFilled[i] = true;
                        glassFruit[i] = fruitID;
                        jarAnim[i].SetActive(true);
                        ParticleSystem.MainModule m = jarAnimPart[i].main;
                        // The pour particles take the fruit's colour from JuiceColors, indexed the
                        // same way as the fruits.
                        m.startColor = new ParticleSystem.MinMaxGradient(JuiceColors[fruitID]);
                        settingsMngr.PlayParticleSnd(1);
                        if(isGuideMode)
                        {
                            hand.arrowhandAnim( dragItems[11],Glass[i], 1);
                        }
                       
                        // The jar is restored and cleared 2 seconds after a pour, so each mix
                        // fills exactly one glass.
                        Invoke("resetJar", 2);
                        break;
                    }
                else{
                      print("elseeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeee");
                    if(isGuideMode)
                    {
                        hand.arrowhandAnim(JarPlace, Glass[Order1[1]], 1);
                    }
                
                }
            }
        }
        else
        {
                // Dropping the jar near the bin throws the mix away, stops a mix in progress and
                // resets every ingredient flag.
                dist = jar.getDistance(Dustbin);
            // Cancelling stopMixing keeps a pending timer from setting isMixed on the emptied jar.
            if (dist < 1.5f)
            {
                settingsMngr.PlayAtOnce(1);
                CancelInvoke("stopMixing");
                resetJar();
            }
        }
    }
        // A straw dropped within 2 units goes into the first filled glass that has no straw yet.
        if (curDragID == 11)
        {
            for (int i = 0; i < Glass.Length; i++)
            {
                dist = curObj.getDistance(Glass[i]);
                if (dist < 2 && isFilled[i] && !isStraw[i])
                {
                    glassStraw[i].SetActive(true);
                    isStraw[i] = true;
                    settingsMngr.DropSnd();
                   
                    if (isGuideMode)
                    {
                        hand.arrowhandAnim(Glass[Order1[1]], characters[0], 1);
                    }

                    break;

                }
            }
        }

        // Returns the dragged object to its saved parent, index and position, so a drop on nothing
        // leaves the scene unchanged.
        curObj.transform.SetParent(tempObj.transform);
        curObj.transform.SetSiblingIndex(tempIndx);
        curObj.SetPosition(Pos);


    }


    /// <summary>
    /// Runs after a pour or when the jar goes into the bin. It clears every ingredient flag,
    /// including isMixed, and hides the checklist ticks and jar layers, so the next juice needs a
    /// full new mix. It does not touch glass state.
    /// </summary>
    void resetJar()
    {
        settingsMngr.StopSounds();
        for (int i = 0; i < 3; i++)
        {
            jarAnim[i].SetActive(false);
        }
        juiceOnJar.SetActive(false);
        jar.SetActive(true);
        isFruit = isIce = isMilk = isWater = isSugar = isLid = isMixing = isMixed = false;
        for (int i = 0; i < listTick.Length; i++)
        {
            listTick[i].SetActive(false);
        }
        list.SetActive(false);
        dragItems[10].SetActive(true);
        ItemsOnJar[10].SetActive(false);
        ItemsOnJar[6].SetActive(false);
        ItemsOnJar[7].SetActive(false);
        ItemsOnJar[8].SetActive(false);
        fruitOnJar.SetActive(false);
        IceOnJar.SetActive(false);
        fruitOnJar.GetComponent<CanvasRenderer>().SetAlpha(1);
        ItemsOnJar[6].GetComponent<CanvasRenderer>().SetAlpha(1);
        ItemsOnJar[7].GetComponent<CanvasRenderer>().SetAlpha(1);
        ItemsOnJar[8].GetComponent<CanvasRenderer>().SetAlpha(1);
    }



}
