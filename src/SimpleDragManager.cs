/*
 * Runs drag-and-drop rounds. In most modes a proxy, runObj, follows the pointer and copies the
 * dragged item's sprite, rotation and scale, while the item itself gets setAlpha(0). The End
 * method for that mode then compares runObj's distance to a target against hitValue. Targets can
 * be an indexed end object, a free slot in one of four groups, the model, or the mouth with a food
 * check; BeginDragObj, DragObj and EndDragModelObj move the item itself instead. Successful drops
 * raise a shared count, and EndCheck fires OnComplete once count reaches the combined length of
 * all end-object arrays. Start must run before StartDrag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class SimpleDragManager : MonoBehaviour
{
    public SettingsManager settingMngr;

    public GameObject arrow, hand;
    public GameObject runObj;

    public GameObject dragObjsParent, dragObjsEndparent;

    public GameObject model, mouth, animFood;
    public ParticleSystem rewP;

    public int stepId;

    /// <summary>
    /// A drop counts only when the distance returned by getDistance is strictly below this value.
    /// </summary>
    public float hitValue;

    public string levelMode, stepMode;

    public GameObject[] endObjs;
    public GameObject[] dragObjs;

    public GameObject[] group0EndObjs;
    public GameObject[] group1EndObjs;
    public GameObject[] group2EndObjs;
    public GameObject[] group3EndObjs;

    public bool[] isGroup0ObjPlaced;
    public bool[] isGroup1ObjPlaced;
    public bool[] isGroup2ObjPlaced;
    public bool[] isGroup3ObjPlaced;

    /// <summary>
    /// curId is the item index parsed from the dragged object's name, and curGId is its group.
    /// count tallies successful drops across modes and is reset only when EndCheck reaches the
    /// total.
    /// </summary>
    int curId, curGId, count;
    int dragObjsCount;

    public int charID;
    public int curFoodId;

    /// <summary>
    /// Set while fed food is being tweened away; it blocks further feeding until FeedEndCheck
    /// clears it.
    /// </summary>
    bool isEating;

    float dist;

    Vector3 startPos;

    Sprite curSpr;

    GameObject curObj;

    /// <summary>
    /// The group picked by the current drag, plus a working copy of its placement flags;
    /// EndDragGroup writes both this copy and the matching per-group array.
    /// </summary>
    GameObject[] curGroupEndObjs;

    bool[] isCurGroupObjPlaced;

    public UnityEvent OnComplete;


    void Start()
    {
        // Each flag array gets the same length as its end-object array, so StartDrag and
        // EndDragGroup can index both with the same i.
        isGroup0ObjPlaced = new bool[group0EndObjs.Length];
        isGroup1ObjPlaced = new bool[group1EndObjs.Length];
        isGroup2ObjPlaced = new bool[group2EndObjs.Length];
        isGroup3ObjPlaced = new bool[group3EndObjs.Length];

        // Without a parent, dragObjsCount stays 0, so StartDrag's show loop runs no times and
        // dragObjs keeps its assigned contents.
        if(dragObjsParent != null)
        {
            dragObjsCount = dragObjsParent.transform.childCount;
            dragObjs = new GameObject[dragObjsCount];
            dragObjs.getObjectsFromGroup(dragObjsParent);
        }

        charID = CommonManager.charID;
    }


    void Update()
    {
    }

    void DoHandAnim()
    {
        // Requires at least one entry in both dragObjs and endObjs.
        hand.arrowhandAnim(dragObjs[0], endObjs[0], 1f);
    }

    public void StartDrag()
    {
        gameObject.SetActive(true);
        gameObject.VisibleObj(true);

        DoHandAnim();

        for (int i = 0; i < dragObjsCount; i++)
        {
            dragObjs[i].VisibleObj(true);
            dragObjs[i].SetActive(true);
        }

        for (int i = 0; i < endObjs.Length; i++)
        {
            endObjs[i].SetColor(Color.white);
        }

        // Clearing every group flag lets all slots accept a drop again; count is not touched here.
        for (int i = 0; i < group0EndObjs.Length; i++)
        {
            group0EndObjs[i].SetColor(Color.white);
            isGroup0ObjPlaced[i] = false;
        }

        for (int i = 0; i < group1EndObjs.Length; i++)
        {
            group1EndObjs[i].SetColor(Color.white);
            isGroup1ObjPlaced[i] = false;
        }

        for (int i = 0; i < group2EndObjs.Length; i++)
        {
            group2EndObjs[i].SetColor(Color.white);
            isGroup2ObjPlaced[i] = false;
        }

        for (int i = 0; i < group3EndObjs.Length; i++)
        {
            group3EndObjs[i].SetColor(Color.white);
            isGroup3ObjPlaced[i] = false;
        }
    }

    public void BeginDrag(GameObject obj)
    {
        hand.HideHand();

        curObj = obj;
        // The original item stays where it is but is made transparent; a miss restores alpha 1 and
        // a hit deactivates it.
        curObj.setAlpha(0f);

        curSpr = obj.GetSprite();
        // The name must be a plain integer: "3" targets endObjs[3], and any non-numeric name makes
        // int.Parse throw.
        curId = int.Parse(obj.name);

        startPos = obj.transform.position;

        runObj.SetRotation(obj);
        runObj.SetScale(obj);
        runObj.SetSprite(curSpr, 100f, true);
        runObj.SetActive(true);
    }

    public void BeginDragGroup(GameObject obj)
    {
        hand.HideHand();

        curObj = obj;
        curObj.setAlpha(0f);

        curSpr = obj.GetSprite();
        // Names take the form group-index, so "2-5" gives curGId 2 and curId 5; a name without '-'
        // throws on the [1] index.
        curGId = int.Parse(obj.name.Split('-')[0]);
        curId = int.Parse(obj.name.Split('-')[1]);

        // A group id outside 0–3 keeps curGroupEndObjs and the flag copy from the previous group
        // drag, or leaves them null if there was none.
        if (curGId == 0)
        {
            curGroupEndObjs = group0EndObjs;

            isCurGroupObjPlaced = new bool[group0EndObjs.Length];

            for (int i = 0; i < isCurGroupObjPlaced.Length; i++)
            {
                isCurGroupObjPlaced[i] = isGroup0ObjPlaced[i];
            }
        }
        else if (curGId == 1)
        {
            curGroupEndObjs = group1EndObjs;

            isCurGroupObjPlaced = new bool[group1EndObjs.Length];

            for (int i = 0; i < isCurGroupObjPlaced.Length; i++)
            {
                isCurGroupObjPlaced[i] = isGroup1ObjPlaced[i];
            }
        }
        else if (curGId == 2)
        {
            curGroupEndObjs = group2EndObjs;

            isCurGroupObjPlaced = new bool[group2EndObjs.Length];

            for (int i = 0; i < isCurGroupObjPlaced.Length; i++)
            {
                isCurGroupObjPlaced[i] = isGroup2ObjPlaced[i];
            }
        }
        else if (curGId == 3)
        {
            curGroupEndObjs = group3EndObjs;

            isCurGroupObjPlaced = new bool[group3EndObjs.Length];

            for (int i = 0; i < isCurGroupObjPlaced.Length; i++)
            {
                isCurGroupObjPlaced[i] = isGroup3ObjPlaced[i];
            }
        }

        startPos = obj.transform.position;

        runObj.SetRotation(obj);
        runObj.SetScale(obj);
        runObj.SetSprite(curSpr, 100f, true);
        runObj.SetActive(true);
    }

    public void BeginDragObj(GameObject obj)
    {
        hand.HideHand();

        curObj = obj;

        startPos = obj.transform.position;

        if (dragObjsEndparent != null)
        {
            // The item is reparented while dragged; EndDragModelObj moves it back under
            // dragObjsParent only on a miss.
            curObj.transform.SetParent(dragObjsEndparent.transform);
        }
    }

    public void Drag()
    {
        runObj.getMousePosition();
    }

    public void DragObj()
    {
        curObj.getMousePosition();
    }

    public void EndDrag()
    {
        // curId comes from the preceding BeginDrag, so the target is the end object whose index
        // matches the item's name.
        dist = runObj.getDistance(endObjs[curId]);

        if (dist < hitValue)
        {
            HitActivity();
        }
        else
        {
            curObj.setAlpha(1f);
        }

        runObj.SetActive(false);
    }

    void HitActivity()
    {
        curObj.SetActive(false);
        endObjs[curId].SetActive(true);
        rewP.gameObject.SetPosition(endObjs[curId]);

        EndCheck();
    }

    void EndCheck()
    {
        rewP.Play();
        settingMngr.RevealSnd();

        count++;

        print(endObjs.Length + group0EndObjs.Length + group1EndObjs.Length + group2EndObjs.Length + group3EndObjs.Length);

        // For example, 3 end objects plus 4 in group0 and empty other groups give 7, so the
        // seventh successful drop resets count and ends the level.
        if (count >= endObjs.Length + group0EndObjs.Length + group1EndObjs.Length + group2EndObjs.Length + group3EndObjs.Length)
        {
            count = 0;

            EndLevelActivity();
        }
    }

    public void EndDragGroup()
    {
        bool isPlaced = false;

        for (int i = 0; i < curGroupEndObjs.Length; i++)
        {
            dist = runObj.getDistance(curGroupEndObjs[i]);

            // The first free slot within range wins. An occupied slot is skipped even when it is
            // in range, and break stops the loop after a single placement.
            if (dist < hitValue && !isCurGroupObjPlaced[i])
            {
                isPlaced = true;
                isCurGroupObjPlaced[i] = true;

                if (curGId == 0)
                {
                    isGroup0ObjPlaced[i] = true;
                }
                else if(curGId == 1)
                {
                    isGroup1ObjPlaced[i] = true;
                }
                else if (curGId == 2)
                {
                    isGroup2ObjPlaced[i] = true;
                }
                else if (curGId == 3)
                {
                    isGroup3ObjPlaced[i] = true;
                }
                
                curObj.SetActive(false);

                curGroupEndObjs[i].popUp();
                curGroupEndObjs[i].SetActive(true);

                rewP.gameObject.SetPosition(curGroupEndObjs[i]);

                EndCheck();

                break;
            }
        }

        if (!isPlaced)
        {
            curObj.setAlpha(1f);
        }

        runObj.SetActive(false);
    }

    public void EndDragModel()
    {
        dist = runObj.getDistance(model);

        if (dist < hitValue)
        {
            // Activates the end object chosen by charID rather than curId. count rises but
            // EndCheck is not called, so this path alone never completes the round.
            endObjs[charID].SetActive(true);

            count++;

            curObj.SetActive(false);

            rewP.gameObject.SetPosition(model);
            rewP.Play();
            settingMngr.RevealSnd();
        }
        else
        {
            curObj.setAlpha(1f);
        }

        runObj.SetActive(false);
    }

    public void EndDragFeed()
    {
        dist = runObj.getDistance(mouth);

        // Only food whose parsed name equals curFoodId is accepted, and only while no earlier food
        // is still being eaten.
        if (dist < hitValue && curId == curFoodId && !isEating)
        {
            isEating = true;

            count++;

            curObj.SetActive(false);
            animFood.SetSprite(curSpr, 100f, true);
            animFood.SetPosition(mouth);
            animFood.SetScale(1f, 1f, 1f);
            animFood.SetActive(true);

            // Scales the food to zero with duration argument 5, passing this GameObject and
            // "FeedEndCheck" as the completion target; FeedEndCheck is the method that clears
            // isEating.
            animFood.scaleTo(0f, 0f, 0f, 5f, gameObject, "FeedEndCheck");

            rewP.gameObject.SetPosition(mouth);
            rewP.Play();
            settingMngr.RevealSnd();
        }
        else
        {
            curObj.setAlpha(1f);
        }

        runObj.SetActive(false);
    }

    public void FeedEndCheck()
    {
        isEating = false;
        animFood.SetActive(false);

        // Unlike DoInvoke, this path does not call VisibleObj(false) before raising OnComplete.
        OnComplete.Invoke();
    }

    public void EndDragModelObj()
    {
        dist = curObj.getDistance(model);

        if (dist < hitValue)
        {
            count++;

            // A hit snaps the item onto the model and ends the level right away, skipping
            // EndCheck's total.
            curObj.SetPosition(model);

            curObj.SetActive(true);

            rewP.gameObject.SetPosition(model);
            rewP.Play();
            settingMngr.RevealSnd();

            EndLevelActivity();
        }
        else
        {
            // A miss puts the item back under its original parent and at the position saved in
            // BeginDragObj.
            if (dragObjsParent != null)
            {
                curObj.transform.SetParent(dragObjsParent.transform);
            }
            curObj.SetPosition(startPos);
        }
    }

    void EndLevelActivity()
    {
        DoInvoke();
    }

    void DoInvoke()
    {
        // VisibleObj(false) runs before OnComplete, so listeners are invoked after the manager has
        // been hidden this way.
        gameObject.VisibleObj(false);
        OnComplete.Invoke();
    }
}
