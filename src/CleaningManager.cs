/*
 * Runs a two-stage level: a drag-and-drop stage where items are dropped on matching targets, then
 * a cleaning stage where tools are offered one at a time in the order given by cleaningOrder and
 * rubbed over dust or dummy pieces until a progress bar fills. Start names the drag items by group
 * and index, hides the cleaning objects and, when isSelfStart is set, calls InitGame, which either
 * enables dragging or goes straight to cleaning. Each matched drop increments dragCount; once that
 * reaches the item count, onCompleteDragItem is raised and cleaning starts if proceedToClean is
 * set. During cleaning, curBtn walks cleaningOrder, rub marks which object id may make progress,
 * and ProgressEndCheck closes one object and asks checkCleaningEnd for the next one or for the
 * level end.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CleaningManager : MonoBehaviour
{
    /// <summary>
    /// CleanObjects, cleanIconBtn, CleanPopup and CleanParticle are indexed by cleaning object id;
    /// DragEndObjs shares indices with DragObjects, and drops must be at least as long as dust1.
    /// </summary>
    public GameObject[] CleanObjects, CleanHit, DragObjects, DragHit, DragEndObjs, Arrows, CleanPopup, cleanIconBtn, drops, dust1, dummy;
    public GameObject loader, bar, handArrow, dragItemPopup, cleanObjPanel, eye, curObj, curarrow;
    /// <summary>
    /// One digit per DragHit target, giving how many consecutive DragObjects belong to that target;
    /// it needs at least DragHit.Length digits.
    /// </summary>
    public string dragItemsSeperator;
    /// <summary>
    /// showerMode counts completions of object 0, and shower rubbing runs only while it is 0;
    /// soundStartIndex is offset by the object id when a sound is picked.
    /// </summary>
    public int showerMode, soundStartIndex;
    public float dist;
    public ParticleSystem StarParticle;
    public ParticleSystem[] CleanParticle;

    //PRIVATE
    Vector3 Pos;
    float[] time;
    float scaleVal;
    bool isActive;

    //PUBLIC
    public float DragHitValue = 1, CleanHitValue = 2, fadeSpeed = 0.005f;
    /// <summary>
    /// Rebuilt in startCleaningProcess; an entry is true only between EnableObj and that object's
    /// completion, and onDrag ignores an object whose entry is false.
    /// </summary>
    public bool[] rub;
    public bool isDragObjAtStart = true, isEyeMode, isPopupAvailable, isSelfStart = true, TestingMode, isIconClean, proceedToClean = true;
    public UnityEvent onCompleteDragItem, onCompleteCleaning;

    // -------------- PRIVATE VARIABLES ----------------

    //CLEAN OBJECTS
    public string cleaningOrder; //ORDER OF OBJECTS to be cleaned, one digit per id
    int curID;
    int curItem;

    /// <summary>
    /// curBtn is the next position in cleaningOrder; curDragID and curEndID are parsed from the
    /// dragged item's name.
    /// </summary>
    int dragCount, curDragID, curBtn, curEndID;
    int[] tempArr, tempArr2;
    int curStep, prevStep;

    SettingsManager settingMngr;

    // Use this for initialization
	void Start ()
    {
        // GameObject.Find returns null when no SettingPanel exists, and GetComponent then throws,
        // so that object must be in the scene by Start.
        settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
       
       for (int i = 0; i < DragObjects.Length; i++)
       {
            // A CanvasGroup is ensured before EnableDrag is called on each item, as is done for
            // the icons later.
            checkCanvasGroup(DragObjects[i]);
            DragObjects[i].EnableDrag(false);
        }

        if(cleanObjPanel != null)
        {
            cleanObjPanel.SetActive(false);
        }
        else
        {
            ErrorThrow("Cleaning Object Panel not set");
        }

        for (int i = 0; i < CleanObjects.Length; i++)
        {
            checkCanvasGroup(CleanObjects[i]);
            CleanObjects[i].EnableDrag(false);
            // Cleaning objects stay hidden until EnableObj reveals them in order.
            CleanObjects[i].SetActive(false);
        }

        for (int i = 0; i < DragEndObjs.Length; i++)
            DragEndObjs[i].SetActive(false);

        for (int i = 0; i < CleanPopup.Length; i++)
            CleanPopup[i].SetActive(false);


        tempArr = new int[DragHit.Length];

        for (int i = 0; i < tempArr.Length; i++)
        {
            // Each character must be a digit, or int.Parse throws.
            tempArr[i] = int.Parse(dragItemsSeperator[i].ToString());
        }

        // With dragItemsSeperator "21" and three items, items 0 and 1 become DragObjects-0-0 and
        // DragObjects-0-1, and item 2 passes the first group's size and becomes DragObjects-1-2.
        for (int i = 0; i < DragObjects.Length; i++)
        {
            // prevStep sums the sizes of earlier groups, so tempArr[curStep] + prevStep acts as a
            // running end index.
            if (curStep - 1 >= 0)
            {
                prevStep = 0;
                for (int j = 0; j < curStep; j++)
                {
                    prevStep += tempArr[j];
                }
            }

            if (i < tempArr[curStep] + prevStep)
            {
                DragObjects[i].name = "DragObjects-" + curStep.ToString() + "-" + i.ToString();
            }
            else
            {
                curStep++;
                DragObjects[i].name = "DragObjects-" + curStep.ToString() + "-" + i.ToString();
            }
        }

        for (int i = 0; i < DragHit.Length; i++)
        {
            // Targets are named by index so that EndDragItems can compare the name with the group
            // parsed from the item.
            DragHit[i].name = i.ToString();
        }


        //InitGame
        if (isSelfStart)
        {
            // InitGame is private, so with isSelfStart off nothing here enables dragging;
            // startCleaningProcess is public and can be called directly.
            InitGame();
        }
        
	}	
	
    void InitGame()
    {
        if (isDragObjAtStart)
        {
            ErrorThrow("DRAG AND DROP STARTED");

            if(isPopupAvailable)
            {
                if(dragItemPopup != null)
                {
                    dragItemPopup.SetActive(true);
                }
                else
                {
                    ErrorThrow("Drag Item Popup Not Set");
                }
            }

            if (DragObjects.Length > 0)
            {
                for (int i = 0; i < DragObjects.Length; i++)
                {
                    DragObjects[i].EnableDrag(true);
                }
            }
            else
            {
                ErrorThrow("Drag Objects Not Set");
            }
           
            if (handArrow != null)
            {
                if(DragObjects[0] != null)
                {
                    // Points the hand hint from the first drag item to the first end object.
                    handArrow.arrowhandAnim(DragObjects[0], DragEndObjs[0],1.5f);
                }
                else
                {
                    ErrorThrow("Drag Objects Not Set");
                }
                
            }
            else
            {
                ErrorThrow("Arrow Hand Item Not Set");
            }
        }
        else
        {
            startCleaningProcess();
        }
    }

    public void beginDragItems(GameObject obj)
    {
        if (DragObjects.Length > 0)
        {
            curObj = obj;
                        
            // Names set in Start have the form DragObjects-group-index; the group picks the target
            // and the index picks the end object to show.
            string[] str = obj.name.Split('-');

            curDragID = int.Parse(str[1]);
            curEndID = int.Parse(str[2]);

            Pos = curObj.GetPosition();
        }
        else
        {
            ErrorThrow("Drag Object Not Set");
        }
        
    }
    public void onDragItems()
    {
        if(DragObjects.Length > 0)
        {
            curObj.getMousePosition();
        }
    }
    public void EndDragItems()
    {
        if(DragHit.Length > 0)
        {
            for (int i = 0; i < DragHit.Length; i++)
            {
                float dist = curObj.getDistance(DragHit[i]);
                print(dist);
                // A drop counts only within 2 units of the target whose index equals the item's
                // group, and the loop stops at the first match.
                if (dist < 2 && curDragID == int.Parse(DragHit[i].name))
                {

                    if (StarParticle != null)
                    {
                        StarParticle.gameObject.SetPosition(curObj);
                        StarParticle.Play();
                    }
                    else
                    {
                        ErrorThrow("Star Particle Not Set");
                    }

                    curObj.SetActive(false);

                    if(DragEndObjs.Length > i)
                    {
                        // The end object shown matches the item's own index, not the target's.
                        DragEndObjs[curEndID].SetActive(true);
                    }
                    else
                    {
                        ErrorThrow("Drag End Item Not Set");
                    }

                    dragCount++;
                    
                    settingMngr.RevealSnd();

                    break;
                }
            }

            checkDragItemEnd();
        }
        else
        {
            ErrorThrow("Drag Hit Object Not Set");
        }

        if(DragObjects.Length > 0)
        {
            // Runs after every drop, matched or not, so even a hidden item goes back to its start
            // position.
            curObj.SetPosition(Pos);
        }
    }

    void checkDragItemEnd()
    {
        if (DragObjects.Length > 0 && dragCount >= DragObjects.Length)
        {
            ErrorThrow("DRAG AND DROP FINISHED");
           
            // GetPersistentEventCount counts only listeners assigned in the Inspector, so
            // listeners added only through AddListener are not invoked here.
            if (onCompleteDragItem.GetPersistentEventCount() > 0)
            {
                onCompleteDragItem.Invoke();
            }

            // With proceedToClean off, cleaning waits for an outside call to startCleaningProcess.
            if (proceedToClean)
            {
                startCleaningProcess();
            }
        }
    }

    //--------------- CLEANING PROCESS -----------------

    public void startCleaningProcess()
    {
        ErrorThrow("CLEANING PROCESS STARTED");

        for (int i = 0; i < cleanIconBtn.Length; i++)
        {
            checkCanvasGroup(cleanIconBtn[i]);
        }

        for (int i = 0; i < CleanObjects.Length; i++)
        {
            // Names become the index so that BeginClean can parse the id back from the clicked
            // object.
            CleanObjects[i].name = i.ToString();
        }

        // cleaningOrder must be non-empty, because tempArr2 and rub are built only here and the
        // lookups below use them.
        if (cleaningOrder.Length > 0)
        {
            tempArr2 = new int[cleaningOrder.Length];

            for (int i = 0; i < cleaningOrder.Length; i++)
            {
                tempArr2[i] = int.Parse(cleaningOrder[i].ToString());
            }

            // rub is indexed by object id, one slot per clean object.
            rub = new bool[CleanObjects.Length];

            // curID starts at the first id in the order, before any BeginClean.
            curID = tempArr2[curBtn];
        }

        if (isIconClean)
        {
            EnableBtn();
            cleanObjPanel.SetActive(true);
        }
        else
        {
            // Without icons the first object appears immediately and curBtn moves past it.
            EnableObj(tempArr2[curBtn]);
            curBtn++;
        }

    }

    //---------------------------  ICONS ------------------------------
    void EnableBtn()
    {
        // Only the icon whose index is the next id in the order stays draggable, so cleanIconBtn
        // needs a slot for every id used.
        int tempid =  tempArr2[curBtn];

        for (int i = 0; i < cleanIconBtn.Length; i++)
        {
            cleanIconBtn[i].EnableDrag(false);
        }

        cleanIconBtn[tempid].EnableDrag(true);
        curBtn++;
    }
    //-------------------------------------------------------------------

    // Enable Cleaning Objects one by one
    public void EnableObj(int n)
    {
        CleanObjects[n].SetActive(true);
        CleanObjects[n].EnableDrag(true);

        CleanObjects[n].popUp(0, 1, 0.7f);

        if (isPopupAvailable)
        {
            if(CleanPopup.Length > 0)
            {
                if(CleanPopup[n] != null)
                {
                    CleanPopup[n].SetActive(true);
                }
                else
                {
                    ErrorThrow("Clean Popup Not Set");
                }
            }
            else
            {
                ErrorThrow("Clean Popup Not Set");
            }
        }

        // Marks object n as rubbable; onDrag checks this before doing anything.
        rub[n] = true;
    }

    public void BeginClean(GameObject obj)
    {

        curID = int.Parse(obj.name);
        curObj = obj;
        Pos = curObj.transform.position;

        if (loader != null)
        {
            loader.SetActive(true);
        }
        else
        {
            ErrorThrow("Progress Loader Not Set");
        }

        // Particles are per id and null entries are skipped, but a non-empty array needs a slot
        // for each id used.
        if (CleanParticle.Length > 0 && CleanParticle[curID] != null)
            CleanParticle[curID].gameObject.SetActive(true);

            setSounds(curID);

    }

    public void onDrag()
    {
        if (rub[curID]) 
        {

            // The object follows the pointer for any id, but only ids 0, 1, 6, 8 and 9 change
            // progress below.
            curObj.getMousePosition();
            // Completing object 0 increments showerMode, so this branch runs for the first shower
            // pass only.
            if (curID == 0 && showerMode == 0) //Drag Shower Head to Clean Dust
            {
                for (int i = 0; i < dust1.Length; i++)
                {
                    // rub is checked again for each piece because ProgressEndCheck can clear it
                    // partway through the loop, which stops the remaining pieces.
                    if (rub[curID] && dust1[i].getAlpha() > 0)
                    {

                        dist = curObj.getDistance(dust1[i]);
                        if (dist < 1.5f)
                        {
                            // 0.005 per event fades a piece from alpha 1 in about 200 in-range
                            // events, and the matching drop piece gains the same amount.
                            dust1[i].setAlpha(dust1[i].getAlpha() - 0.005f);
                            drops[i].setAlpha(drops[i].getAlpha() + 0.005f);
                            scaleVal = dust1.getAlpha() / dust1.Length;
                            scaleVal = 1f - scaleVal;
                            bar.transform.localScale = new Vector3(scaleVal, 1f, 1f);
                        }
                        // Runs for each visible piece, in range or not, until the step ends.
                        ProgressEndCheck();
                    }
                }
            }

            if (curID == 1) //Drag sponge to make colour feather id
            {
                for (int i = 0; i < dust1.Length; i++)
                {
                    if (rub[curID] && dust1[i].getAlpha() > 0)
                    {
                        dist = curObj.getDistance(dust1[i]);
                        if (dist < 0.5f)
                        {
                            // 0.2 per event within 0.5 units, so a piece at alpha 1 clears in five
                            // touches.
                            dust1[i].setAlpha(dust1[i].getAlpha() - 0.2f);
                            scaleVal = dust1.getAlpha() / dust1.Length;
                            scaleVal = 1f - scaleVal;
                            bar.transform.localScale = new Vector3(scaleVal, 1f, 1f);
                        }
                        
                        ProgressEndCheck();
                    }
                }
            }

            if(curID == 6 || curID == 8 || curID == 9) //Drag towel head to wipe face || Drag blower to dry face || Comb face
            {
                
                for(int i = 0; i < dummy.Length; i++)
                {
                    // Here pieces fill toward alpha 1 instead of fading.
                    if(rub[curID] && dummy[i].getAlpha() < 1)
                    {
                        dist = curObj.getDistance(dummy[i]);
                        if (dist < 3.5f)
                        {
                            dummy[i].setAlpha(dummy[i].getAlpha() + 0.005f);
                            // Not inverted: the bar grows with the array-wide getAlpha value as
                            // the pieces fill.
                            scaleVal = dummy.getAlpha() / dummy.Length;
                            bar.transform.localScale = new Vector3(scaleVal, 1f, 1f);
                        }
                        ProgressEndCheck();
                    }
                }
            }


        }
    }

    public void EndClean()
    {
        settingMngr.StopSounds();
        // The tool returns to where BeginClean found it.
        curObj.transform.position = Pos;

        if (CleanParticle.Length > 0 && CleanParticle[curID] != null)
            CleanParticle[curID].gameObject.SetActive(false);

    }

    void ProgressEndCheck()
    {
        if (scaleVal >= 0.98)
        {
            if (curID == 0)
            {
                showerMode++;
            }

            if (CleanParticle.Length > 0 && CleanParticle[curID] != null)
                CleanParticle[curID].gameObject.SetActive(false);
                                             
            scaleVal = 0;
            // Clearing rub stops any further rubbing of this object until EnableObj sets it again.
            rub[curID] = false;
            loader.SetActive(false);
                       
            settingMngr.StopSounds();
            bar.transform.localScale = new Vector3(0.01f, 1f, 1f);
            curObj.transform.position = Pos;
            curObj.SetActive(false);

            checkCleaningEnd();
        }
    }

  

    void checkCleaningEnd()
    {
        // With cleaningOrder "019", finishing object 0 enables 1 and then 9, leaving curBtn at 3;
        // when 9 finishes, 3 >= 3 and the level ends.
        if (curBtn >= cleaningOrder.Length) //FOR STAGES THAT NEEDS ALL CLEANING OBJ TO INTERACT
        {
            ErrorThrow("CLEANING LEVEL FINSIHED");

            // Same Inspector-only listener check as in the drag stage.
            if (onCompleteCleaning.GetPersistentEventCount() > 0)
            {
                onCompleteCleaning.Invoke();
            }
        }
        else
        {
            if (isIconClean)
            {
                EnableBtn();
            }
            else
            {
                print(tempArr2[curBtn]);
                EnableObj(tempArr2[curBtn]);
                curBtn++;
            }
        }
    }

    void setSounds(int n)
    {
        // With soundStartIndex 4, object 2 plays sound 6.
        settingMngr.PlayParticleSnd(soundStartIndex + n);
    }

    void checkCanvasGroup(GameObject obj)
    {
        if(obj.GetComponent<CanvasGroup>() == null)
        {
            // Adds a CanvasGroup only when none is present, so repeated calls add at most one.
            obj.AddComponent<CanvasGroup>();
        }
    }

    void ErrorThrow(string str)
    {
        // Only logs and throws nothing, so callers continue past a reported missing reference.
        Debug.Log(str);
    }
}
