/*
 * Runs a drag-and-drop dress-up level on a UI canvas. Start caches scene objects and, when
 * defaultStart is set, calls StartDressup, which builds the list of prop slots and loads saved
 * reward unlocks. Choosing a body part calls ShowPanel3Props, which fills the slots with sprites,
 * covers locked rewards with reward buttons and marks non-draggable props. BeginDrag, OnDrag and
 * EndDrag move a prop: dropping it within hitValue of the current model part applies the matching
 * sprite, and once every part has been dressed the done button appears. Reward buttons are
 * unlocked through UnlockReward, PlayVideoAds and VideoAdComplete.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DressupManager : MonoBehaviour
{
    public GameObject model, panel2, panel2S, panel3, panel3S, p2BtnUp, p2BtnDown, p3BtnUp, p3BtnUpS, p3BtnDown, p3BtnDownS, panel2G1, panel2G2, Panel3PropsParent, rewardBtnsParent, videoAdObj, hAd, moreBtn, doneBtn, nextBtn;
    public RectTransform panel2Content, panel3Content;
    /// <summary>
    /// panel3PropsCount is the number of prop sprites per part in paged mode and serves as the
    /// stride into panel3PropsSpr. tempIndx is added to the slot index when slots are read in
    /// SetPanel3PropsSprites and RewardCheck.
    /// </summary>
    public int panel3PropsCount, tempIndx;
    /// <summary>
    /// hitValue is the largest world-space distance between a dropped prop and the current model
    /// part that still counts as a hit.
    /// </summary>
    public float propsGap, hitValue;
    /// <summary>
    /// levelMode "Dress" selects fixed per-part sprite setting. levelMode also prefixes the
    /// PlayerPrefs reward keys, so with "Dress" reward index 2 is stored under "Dress2".
    /// </summary>
    public string levelMode;
    /// <summary>
    /// isScrollAvailable picks between the scroll panels (panel2S, panel3S, panel3Content) and the
    /// paged panels (panel2, panel3, Panel3PropsParent). isSpriteSetMode stores dressed sprites in
    /// CommonManager.dress, and isSpriteGetMode reads them back.
    /// </summary>
    public bool isRewardAvailable, isScrollAvailable, defaultStart, isSpriteSetMode, isSpriteGetMode, isPartsHideMode;
    public GameObject[] modelParts, popups;
    public GameObject[] rewardBtns;
    public Image[] modelPartImgs;
    /// <summary>
    /// One string per part, each character a single-digit item count for one page. For "43", page 0
    /// shows 4 props and page 1 shows the next 3, so page counts range from 0 to 9.
    /// </summary>
    public string[] p3Groups;
    public ParticleSystem[] particles;
    public float[] propsGaps;
    /// <summary>
    /// rewardChecks runs parallel to rewardIds: entry i is 1 once reward rewardIds[i] is unlocked.
    /// RewardSetup rebuilds it from PlayerPrefs, replacing any inspector values.
    /// </summary>
    public int[] rewardIds, rewardChecks;
    public int[] nonDragableIds;
    /// <summary>
    /// Both arrays are indexed by the global prop ID. modelPropsSpr holds the sprite put on the
    /// model, and panel3PropsSpr holds the slot thumbnail.
    /// </summary>
    public Sprite[] modelPropsSpr, panel3PropsSpr;
    public UnityEvent OnComplete;

    /// <summary>
    /// P3PropsCount and p3ContentPropsCount are the child counts of the two slot containers.
    /// curP3GID is the current page, curPartID the selected part, curItemCount the number of slots
    /// filled for that page, and rewardBtnCount the number of reward buttons handed out.
    /// </summary>
    int noOfPartCompleted, P3PropsCount, p3ContentPropsCount, curP3GID, curPartID, curItemCount, rewardBtnCount;
    /// <summary>
    /// Where the dragged prop started; EndDrag puts it back there.
    /// </summary>
    Vector3 startPos;
    /// <summary>
    /// scrollable is cleared for 0.2 s after a jump button, so Scroll2 and Scroll3 ignore scrollbar
    /// changes during that window.
    /// </summary>
    bool isVideoAdAvailable, scrollable;
    GameObject curObj, curRewardBtn;
    /// <summary>
    /// One completion flag per entry of modelParts.
    /// </summary>
    bool[] isPartsCompleted;
    Image[] panel3PropsImg;
    VideoAdsManager videoAdsMngr;
    ObjManager objMngr, curObjMngr;
    SettingsManager settingsMngr;

    void Start()
    {
        // The house ad is found by name and may be absent, so it is only hidden when found.
        hAd = GameObject.Find("housead300x250");
        if (hAd != null) {
            hAd.HAdHideAndSetDefaultPos();
        }

        // Every sound call in this class goes through this SettingsManager.
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();

        isPartsCompleted = new bool[modelParts.Length];

        // LevelInitiate sizes the slot arrays from these counts, so StartDressup must run after
        // Start.
        P3PropsCount = Panel3PropsParent.transform.childCount;
        p3ContentPropsCount = panel3Content.transform.childCount;

        // All four panels start hidden; LevelInitiate then shows either panel2 or panel2S.
        panel2.SetActive(false);
        panel2S.SetActive(false);
        panel3.SetActive(false);
        panel3S.SetActive(false);

        if (defaultStart)
        {
            StartDressup();
        }
    }

    public void StartDressup()
    {
        LevelInitiate();

        if (isRewardAvailable)
        {
            InitiateVideoAds();
            RewardSetup();
        }
    }

    public void InitiateVideoAds()
    {
        // Turning the object off and then on reruns OnEnable on its enabled components.
        if (videoAdObj != null)
        {
            videoAdsMngr = videoAdObj.GetComponent<VideoAdsManager>();
            videoAdObj.SetActive(false);
            videoAdObj.SetActive(true);
        }
    }

    /// <summary>
    /// Sets the flag that UnlockReward checks; nothing in this class clears it.
    /// </summary>
    public void VideoAdAvailable()
    {
        isVideoAdAvailable = true;
        print("Video Available");
    }

    void RewardSetup()
    {
        if (isRewardAvailable)
        {
            // Each key missing from PlayerPrefs defaults to 0, which means the reward is still
            // locked.
            rewardChecks = new int[rewardIds.Length];
            for (int i = 0; i < rewardChecks.Length; i++)
            {
                rewardChecks[i] = PlayerPrefs.GetInt(levelMode + i, 0);
            }
        }
    }

    public void UnlockReward(GameObject obj)
    {
        // The button is remembered here so that VideoAdComplete, which takes no argument, knows
        // which reward to unlock.
        curRewardBtn = obj;
        if (isVideoAdAvailable)
        {
            popups[0].SetActive(true); //video ad ask popup
        }
        else {
            popups[1].SetActive(true); //video ad not available popup
        }
        
    }

    public void PlayVideoAds()
    {
        popups[0].SetActive(false);
        // With no VideoAdsManager the reward is granted at once; otherwise the unlock waits for
        // VideoAdComplete to be called.
        if (videoAdsMngr != null)
        {
            videoAdsMngr.ShowRewardedAd();
        }
        else
        {
            VideoAdComplete();
        }
    }

    public void VideoAdComplete()
    {
        RewardUnlock(curRewardBtn);
    }

    /// <summary>
    /// Matches the button's myID against rewardIds to mark and persist the first matching reward.
    /// It then plays a particle effect over the covered prop, hides the button and returns it to
    /// rewardBtnsParent, re-enables dragging on the prop, and clears the links on both sides.
    /// Setting myID to -1 keeps the spent button from matching any reward.
    /// </summary>
    void RewardUnlock(GameObject rewdBtn)
    {
        objMngr = rewdBtn.GetComponent<ObjManager>();
        for (int i = 0; i < rewardIds.Length; i++)
        {
            if (objMngr.myID == rewardIds[i])
            {
                rewardChecks[i] = 1;
                PlayerPrefs.SetInt(levelMode + i, 1);
                break;
            }
        }

        particles[1].transform.position = objMngr.myParts[0].transform.position;
        // Toggling the object off and on before Play restarts the effect from the start, even if
        // it is still playing.
        particles[1].gameObject.SetActive(false);
        particles[1].gameObject.SetActive(true);
        particles[1].Play();

        objMngr.btn.name = "Reward-1";
        objMngr.btn.SetActive(false);
        objMngr.btn.transform.SetParent(rewardBtnsParent.transform);

        objMngr.myParts[0].EnableDrag(true);
        objMngr.myParts[0].GetComponent<ObjManager>().myParts[0] = null;
        objMngr.myParts[0] = null;
        objMngr.myID = -1;

        settingsMngr.RevealSnd();
    }

    public void ShowPanel3Props(int partID)
    {
        // partID 0 or above opens that part at page 0, -1 moves to the next page, and -2 moves to
        // the previous page; any other negative value keeps the current page.
        if (partID >= 0) { curP3GID = 0; curPartID = partID; }
        else if (partID == -1)
        {
            curP3GID += 1;
        }
        else if (partID == -2)
        {
            curP3GID -= 1;
        }

        // Every slot is reset to draggable and hidden, and reward buttons up to the slot count are
        // unparented and unlinked. SetPanel3PropsSprites then re-shows the filled slots.
        for (int i = 0; i < panel3PropsImg.Length; i++)
        {
            objMngr = panel3PropsImg[i].gameObject.GetComponent<ObjManager>();
            if (i < rewardBtns.Length)
            {
                rewardBtns[i].SetActive(false);
                rewardBtns[i].transform.SetParent(rewardBtnsParent.transform);
                rewardBtns[i].GetComponent<ObjManager>().myParts[0] = null;
            }
            objMngr.isDragable = true;
            objMngr.btn.EnableDrag(true);
            objMngr.btn.SetActive(false);
        }

        // The order matters: SetPanel3PropsSprites assigns the myIDs that RewardCheck and
        // DragCheck match against.
        SetPanel3PropsSprites(partID);
        RewardCheck();
        DragCheck();

        if (isScrollAvailable)
        {
            panel3S.SetActive(true);
            panel3S.GetComponent<Animator>().Play("Pane3Anim");
        }
        else {
            // With p3Groups[curPartID] = "432", page 0 shows only the down arrow, page 2 only the
            // up arrow, and page 1 both. A single-page part shows neither arrow.
            if (curP3GID == 0)
            {
                p3BtnDown.SetActive(p3Groups[curPartID].Length > 1);
                p3BtnUp.SetActive(false);
            }
            else if (curP3GID == p3Groups[curPartID].Length - 1)
            {
                p3BtnDown.SetActive(false);
                p3BtnUp.SetActive(true);
            }
            else
            {
                p3BtnDown.SetActive(true);
                p3BtnUp.SetActive(true);
            }

            panel3.SetActive(true);
            panel3.GetComponent<Animator>().Play("Pane3Anim");
        }

        settingsMngr.BtnClickSnd();
    }

    /// <summary>
    /// Finds the first global prop index for the page and how many slots to fill. In scroll mode
    /// every slot is used; with 12 slots, part 2 starts at 24. In paged mode with panel3PropsCount
    /// 10 and p3Groups[1] = "433", page 2 fills 3 slots starting at 10 + 4 + 3 = 17.
    /// </summary>
    void SetPanel3PropsSprites(int partID)
    {
        int propIndex = 0;
        if (isScrollAvailable)
        {
            curItemCount = panel3PropsImg.Length;
            propIndex = curPartID * p3ContentPropsCount;
        }
        else
        {
            curItemCount = int.Parse(p3Groups[curPartID][curP3GID].ToString());
            int temp = 0;
            for (int i = 0; i < curP3GID; i++)
            {
                temp += int.Parse(p3Groups[curPartID][i].ToString());
            }
            propIndex = (curPartID * panel3PropsCount) + temp;
        }

        GameObject[] propsImgsObjs = new GameObject[curItemCount];
        for (int i = 0; i < propsImgsObjs.Length; i++)
        {
            propsImgsObjs[i] = panel3PropsImg[i].gameObject;
        }

        float tempPosY = -propsGaps[curPartID];
        for (int i = 0; i < curItemCount; i++)
        {
            // A null thumbnail leaves the slot hidden, and its myID and name keep their previous
            // values.
            if (panel3PropsSpr[propIndex + i] != null)
            {
                objMngr = panel3PropsImg[tempIndx + i].gameObject.GetComponent<ObjManager>();
                // Dress mode passes a size argument that depends on the part: one value for part
                // 0, another for part 1, and a third for all other parts.
                if (levelMode == "Dress")
                {
                    if (curPartID == 0)
                    {
                        CommonManager.SetSprite(objMngr.btn, panel3PropsSpr[propIndex + i], 55f);
                    }
                    else if (curPartID == 1)
                    {
                        CommonManager.SetSprite(objMngr.btn, panel3PropsSpr[propIndex + i], 60f);
                    }
                    else
                    {
                        CommonManager.SetSprite(objMngr.btn, panel3PropsSpr[propIndex + i], 120f);
                    }
                }
                else
                {
                    CommonManager.SetSpriteG(objMngr.btn, panel3PropsSpr[propIndex + i], panel3, Panel3PropsParent, propsImgsObjs);
                }
                // The slot's myID and its button name both hold the global prop index; EndDrag
                // parses the name back to index modelPropsSpr.
                objMngr.myID = propIndex + i;
                objMngr.btn.name = (propIndex + i).ToString();

                var rectX = objMngr.GetComponent<RectTransform>();
                tempPosY = tempPosY + rectX.sizeDelta.y + propsGaps[curPartID];
                objMngr.btn.SetActive(true);
            }
        }

        if (levelMode != "Dress")
        {
            CommonManager.checkHeight();
        }
    }

    /// <summary>
    /// For each shown slot whose prop is a still-locked reward, this takes the next reward button
    /// and parents it into the same container as the slot. It places the button over the prop,
    /// links the two both ways and disables dragging on the prop. There must be at least as many
    /// reward buttons as locked rewards on one page.
    /// </summary>
    void RewardCheck()
    {
        if (isRewardAvailable)
        {
            rewardBtnCount = 0;
            for (int i = 0; i < curItemCount; i++)
            {
                objMngr = panel3PropsImg[tempIndx + i].gameObject.GetComponent<ObjManager>();
                for (int j = 0; j < rewardIds.Length; j++)
                {
                    if (objMngr.myID == rewardIds[j])
                    {
                        if (rewardChecks[j] == 0)
                        {
                            GameObject rewardBtn = rewardBtns[rewardBtnCount];
                            if (isScrollAvailable)
                            {
                                rewardBtn.transform.SetParent(panel3Content.transform);
                            }
                            else
                            {
                                rewardBtn.transform.SetParent(Panel3PropsParent.transform);
                            }

                            rewardBtn.name = "Reward" + objMngr.myID;
                            rewardBtn.GetComponent<ObjManager>().myID = objMngr.myID;
                            rewardBtn.GetComponent<ObjManager>().myParts[0] = objMngr.btn;
                            rewardBtn.SetActive(true);
                            // The last sibling is drawn on top in Unity UI, so the button covers
                            // the prop.
                            rewardBtn.transform.SetAsLastSibling();
                            rewardBtn.transform.position = objMngr.btn.transform.position;

                            objMngr.btn.EnableDrag(false);

                            objMngr.myParts[0] = rewardBtns[rewardBtnCount];

                            rewardBtnCount++;
                        }

                        // Stops at the first matching reward ID, whether it is locked or already
                        // unlocked.
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// For each non-draggable ID, only the first matching slot among the filled ones is marked.
    /// </summary>
    void DragCheck()
    {
        for (int i = 0; i < nonDragableIds.Length; i++)
        {
            for (int j = 0; j < curItemCount; j++)
            {
                objMngr = panel3PropsImg[j].gameObject.GetComponent<ObjManager>();
                if (objMngr.myID == nonDragableIds[i])
                {
                    objMngr.isDragable = false;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Values other than 0 and 1 leave both groups as they are but still play the click.
    /// </summary>
    public void ShowPanel2Group(int n)
    {
        if (n == 0)
        {
            panel2G1.SetActive(true);
            panel2G2.SetActive(false);
        }
        else if (n == 1)
        {
            panel2G1.SetActive(false);
            panel2G2.SetActive(true);
        }

        settingsMngr.BtnClickSnd();
    }

    public void ShowPanel2Content(int n)
    {
        scrollable = false;
        if (n == 0)
        {
            // Jumps the list to its top (y 0) or to y 500 and sets the arrows to match.
            // EnableScroll turns arrow tracking back on after 0.2 s.
            panel2Content.anchoredPosition = new Vector2(panel2Content.anchoredPosition.x, 0);
            p2BtnUp.SetActive(false);
            p2BtnDown.SetActive(true);
        }
        else
        {
            panel2Content.anchoredPosition = new Vector2(panel2Content.anchoredPosition.x, 500);
            p2BtnDown.SetActive(false);
            p2BtnUp.SetActive(true);
        }

        Invoke("EnableScroll", 0.2f);
        settingsMngr.BtnClickSnd();
    }

    void EnableScroll()
    {
        scrollable = true;
    }

    public void ShowPanel3Content(int n)
    {
        scrollable = false;
        if (n == 0)
        {
            panel3Content.anchoredPosition = new Vector2(panel3Content.anchoredPosition.x, 0);
            p3BtnUpS.SetActive(false);
            p3BtnDownS.SetActive(true);
        }
        else
        {
            // Same jump as ShowPanel2Content, with 470 as the lower stop.
            panel3Content.anchoredPosition = new Vector2(panel3Content.anchoredPosition.x, 470);
            p3BtnDownS.SetActive(false);
            p3BtnUpS.SetActive(true);
        }

        Invoke("EnableScroll", 0.2f);
        settingsMngr.BtnClickSnd();
    }

    /// <summary>
    /// Scrollbar value 0.8 gives 0 (top), so only the down arrow shows. Value 0.1 gives 2 (bottom),
    /// so only the up arrow shows.
    /// </summary>
    public void Scroll2(Scrollbar scrl)
    {
        if (scrollable)
        {
            if (ValueCheck(scrl.value) == 0)
            {
                p2BtnDown.SetActive(true);
                p2BtnUp.SetActive(false);
            }
            else if (ValueCheck(scrl.value) == 2)
            {
                p2BtnDown.SetActive(false);
                p2BtnUp.SetActive(true);
            }
            else
            {
                p2BtnDown.SetActive(true);
                p2BtnUp.SetActive(true);
            }
        }
    }

    public void Scroll3(Scrollbar scrl)
    {
        if (scrollable)
        {
            if (ValueCheck(scrl.value) == 0)
            {
                p3BtnDownS.SetActive(true);
                p3BtnUpS.SetActive(false);
            }
            else if (ValueCheck(scrl.value) == 2)
            {
                p3BtnDownS.SetActive(false);
                p3BtnUpS.SetActive(true);
            }
            else
            {
                p3BtnDownS.SetActive(true);
                p3BtnUpS.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Values above 0.7 return 0, values below 0.3 return 2, and 0.3 to 0.7 inclusive return 1.
    /// </summary>
    int ValueCheck(float ft)
    {
        if (ft < 0.3f)
        {
            return 2;
        }
        else if (ft > 0.7f)
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }

    public void BeginDrag(GameObject obj)
    {
        // curObj and its ObjManager are recorded even for non-draggable props, so OnDrag and
        // EndDrag test the same flag. Draggable props are reparented to the model while dragged.
        curObj = obj;
        curObjMngr = obj.GetComponent<ObjManager>();
        if (curObjMngr.isDragable)
        {
            startPos = obj.transform.position;
            curObj.transform.SetParent(model.transform);
        }
    }

    public void OnDrag()
    {
        // Depends on BeginDrag having set curObjMngr first.
        if (curObjMngr.isDragable)
        {
            curObj.getMousePosition();
        }
    }

    public void EndDrag()
    {
        if (curObjMngr.isDragable) {
            if (isScrollAvailable)
            {
                curObj.transform.SetParent(panel3Content.transform);
            }
            else
            {
                curObj.transform.SetParent(Panel3PropsParent.transform);
            }
            settingsMngr.StopSounds();
            // The prop's name holds its global index, as set in SetPanel3PropsSprites.
            int propID = int.Parse(curObj.name);
            float dist = Vector3.Distance(modelParts[curPartID].transform.position, curObj.transform.position);

            // A hit puts modelPropsSpr[propID] on the current part, shows that part, plays the
            // effect and counts the part toward completion.
            if (dist < hitValue)
            {
                modelParts[curPartID].popUp(0f, 1f, 0.7f, false, false);
                modelParts[curPartID].GetComponent<Image>().sprite = modelPropsSpr[propID];
                modelParts[curPartID].SetActive(true);
                particles[0].transform.position = modelParts[curPartID].transform.position;
                particles[0].gameObject.SetActive(false);
                particles[0].gameObject.SetActive(true);
                particles[0].Play();

                if (isSpriteSetMode)
                {
                    CommonManager.dress[curPartID] = modelParts[curPartID].GetComponent<Image>().sprite;
                }

                settingsMngr.RevealSnd();
                LevelDoneCheck();
            }

            // The dragged prop always snaps back to its start, hit or miss; only the model part
            // changes.
            curObj.transform.position = startPos;
        }
    }

    /// <summary>
    /// Non-draggable props only log their ID when clicked.
    /// </summary>
    public void OnClick(GameObject obj)
    {
        curObj = obj;
        curObjMngr = obj.GetComponent<ObjManager>();
        if (!curObjMngr.isDragable)
        {
            print("On click " + curObjMngr.myID);
        }
    }

    void LevelDoneCheck()
    {
        // The count is rebuilt from the flags, so dressing the same part twice does not count
        // twice. With 4 parts, the fourth distinct part calls LevelDone. Every later hit calls
        // LevelDone again, because the flags stay set.
        noOfPartCompleted = 0;
        isPartsCompleted[curPartID] = true;
        for(int i = 0; i < isPartsCompleted.Length; i++)
        {
            if (isPartsCompleted[i])
            {
                noOfPartCompleted++;
            }
        }

        if(noOfPartCompleted >= isPartsCompleted.Length)
        {
            LevelDone();
        }
    }

    void LevelInitiate()
    {
        // Builds the slot list from the active container's children and shows the matching panel2
        // variant. It also moves rewardBtnsParent under the matching panel3, so that returned
        // reward buttons stay inside that panel.
        if (isScrollAvailable)
        {
            panel3PropsImg = new Image[p3ContentPropsCount];
            for (int i = 0; i < panel3PropsImg.Length; i++)
            {
                panel3PropsImg[i] = panel3Content.transform.GetChild(i).GetComponent<Image>();
            }

            scrollable = true;

            panel2S.SetActive(true);
            panel2.SetActive(false);

            rewardBtnsParent.transform.SetParent(panel3S.transform);
        }
        else
        {
            panel3PropsImg = new Image[P3PropsCount];
            for (int i = 0; i < panel3PropsImg.Length; i++)
            {
                panel3PropsImg[i] = Panel3PropsParent.transform.GetChild(i).GetComponent<Image>();
            }

            panel2S.SetActive(false);
            panel2.SetActive(true);

            rewardBtnsParent.transform.SetParent(panel3.transform);
        }

        // Replaces any inspector contents of rewardBtns with the children of rewardBtnsParent.
        rewardBtns = new GameObject[rewardBtnsParent.transform.childCount];
        for (int i = 0; i < rewardBtns.Length; i++)
        {
            rewardBtns[i] = rewardBtnsParent.transform.GetChild(i).gameObject;
        }

        // Missing thumbnails fall back to the model sprite; panel3PropsSpr must be at least as
        // long as modelPropsSpr.
        for (int i = 0; i < modelPropsSpr.Length; i++)
        {
            if (panel3PropsSpr[i] == null)
            {
                panel3PropsSpr[i] = modelPropsSpr[i];
            }
        }

        CommonManager.parentStartY = Panel3PropsParent.transform.localPosition.y;
        // The first four slots are shared through CommonManager, so there must be at least four
        // slots.
        CommonManager.Btns = new GameObject[4];
        for (int i = 0; i < CommonManager.Btns.Length; i++)
        {
            CommonManager.Btns[i] = panel3PropsImg[i].gameObject;
        }
        CommonManager.panel3 = panel3;
        CommonManager.resize = Panel3PropsParent;

        if (isSpriteGetMode)
        {
            GetModelSprites();
        }
    }

    void GetModelSprites()
    {
        // Copies each stored non-null sprite onto the model part with the same index.
        for (int i = 0; i < modelPartImgs.Length; i++)
        {
            if (CommonManager.dress[i] != null)
            {
                modelPartImgs[i].sprite = CommonManager.dress[i];
            }
        }
    }

    void LevelDone()
    {
        print("Level Done");
        doneBtn.SetActive(true);
    }

    /// <summary>
    /// Hides the done button, plays the reverse panel animations and raises OnComplete.
    /// </summary>
    public void LevelFinished()
    {
        settingsMngr.BtnClickSnd();
        doneBtn.SetActive(false);
        panel2.GetComponent<Animator>().Play("Pane2AnimR");
        panel3.GetComponent<Animator>().Play("Pane3AnimR");
        OnComplete.Invoke();
    }

    public void LevelFinished1()
    {
        // Shows the next and more buttons and the house ad, and plays the finish sound.
        nextBtn.SetActive(true);
        settingsMngr.LevelFinishSnd();
        hAd.SetActive(true);
        moreBtn.SetActive(true);
    }
}
