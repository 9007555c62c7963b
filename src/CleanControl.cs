/*
 * Runs a cleaning minigame as a series of steps, where the digits of cleaningOrder give the tool
 * used for each step. Each step enables one tool; dragging it reduces the alpha of nearby dust or
 * paste objects, or hides them on release, and the progress bar grows as they fade. Once the bar
 * reaches 0.98, ProgressEndCheck resets the bar, puts the tool away and enables the next tool.
 * After the final step this object is hidden and OnComplete fires. In the shampoo path, dropping
 * the tube near the paste parent plays AnimShamp, which places six paste blobs that are then
 * scrubbed with onDragFinger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CleanControl : MonoBehaviour
{
    public GameObject arrow, hand, loader, bar, curObjHit, runObj, shamppastParent, animShamp;
    /// <summary>
    /// Each character is one tool id, so ids must be single digits 0 to 9.
    /// </summary>
    public string cleaningOrder;
    public int soundStartIndex;
    public int cleanId;
    public ParticleSystem rewP;
    public GameObject[] cleanObjs, dust, cleanObjHit, shampPastes;
    public ParticleSystem[] cleanParticles;
    public bool[] rub;
    public UnityEvent OnComplete;
    int curID, curStep, count, charID, showerMode, shampID;
    float dist, scaleVal;
    Vector3 Pos;
    GameObject curObj;

    int[] cleanOrderAry;
    SettingsManager settingMngr;



    // Start is called before the first frame update
    void Start()
    {
        settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        if (cleaningOrder.Length > 0)
        {
            cleanOrderAry = new int[cleaningOrder.Length];
            for (int i = 0; i < cleaningOrder.Length; i++)
            {
                // Each character is parsed separately: "021" becomes {0, 2, 1}.
                cleanOrderAry[i] = int.Parse(cleaningOrder[i].ToString());
            }
            // rub has one slot per tool and is indexed by tool id.
            rub = new bool[cleanObjs.Length];
            curID = cleanOrderAry[curStep];
        }
        EnableObj(cleanOrderAry[curStep]);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void startCleaningProcess()
    {
        EnableObj(cleanOrderAry[curStep]);
    }

    /// <summary>
    /// The tool's id comes from its object name, so each tool object must be named with its index
    /// in cleanObjs. The start position is saved so EndDrag can return the tool there.
    /// </summary>
    public void BeginDrag(GameObject obj)
    {
        hand.HideHand();
        curID = int.Parse(obj.name);
        curObj = obj;
        Pos = curObj.transform.position;
        loader.SetActive(true);
        setSounds(curID);

        if (cleanParticles.Length > 0)
        {
            if (cleanParticles[curID]!=null)
            {
                cleanParticles[curID].gameObject.SetActive(true);
            }
        }
        if (curID ==0)
        {
            curObj.SetRotation(0, 0, 0);
        }
        

        // When cleanObjHit has an entry for this tool, that object is the point measured against
        // the dust instead of the tool itself. Like cleanParticles, it must be at least as long as
        // the largest tool id whenever it is not empty.
        if (cleanObjHit.Length>0)
        {
            if (cleanObjHit[curID] != null)
            {
                curObjHit = cleanObjHit[curID];
            }
            else
            {
                curObjHit = curObj;
            }
        }
        else
        {
            curObjHit = curObj;
        }
    }
    public void BeginDragShamp(GameObject obj)
    {
        hand.HideHand();
        curID = int.Parse(obj.name);
        shampID = curID;
        curObj = obj;
        Pos = curObj.transform.position;
    }

    public void onDrag()
    {
        if (rub[curID])
        {
            curObj.getMousePosition();
            // Rubbing by proximity only applies to level type 0 with tool 0.
            if (cleanId == 0&& curID == 0)
            {
                for (int i=0;i<dust.Length; i++)
                {
                    if (rub[curID] && dust[i].getAlpha() >0)
                    {
                        dist = curObjHit.getDistance(dust[i]);
                        if (dist < 1.5f)
                        {
                            if (cleanParticles.Length > 0 && cleanParticles[curID] != null)
                            {
                                cleanParticles[curID].Emit(3);
                            }
                            // Each frame in range removes 0.01 alpha, so a fully opaque patch
                            // needs about 100 frames under the tool.
                            dust[i].setAlpha(dust[i].getAlpha() - 0.01f);
                            // The bar shows one minus the array's alpha value divided by the patch
                            // count: with four patches and a value of 2, the bar is at 1 - 2/4 =
                            // 0.5.
                            scaleVal = dust.getAlpha() / dust.Length;
                            scaleVal = 1 - scaleVal;
                            bar.transform.localScale = new Vector3(scaleVal, 1, 1);
                        }
                        // Checked for every visible patch, touched or not, until the step ends.
                        ProgressEndCheck();
                    }
                }
            }
        }
    }

    public void onDragFinger()
    {
        runObj.getMousePosition();

        // The pastes are scrubbed only during the tube's own step.
        for (int i = 0; i < shampPastes.Length; i++)
        {
            if (rub[shampID] && shampPastes[i].getAlpha() > 0)
            {
                // Distance is measured from runObj, which follows the pointer, and uses a tighter
                // 1-unit radius than the 1.5 used for dust.
                dist = runObj.getDistance(shampPastes[i]);
                if (dist < 1)
                {
                    shampPastes[i].setAlpha(shampPastes[i].getAlpha() - 0.01f);
                    scaleVal = shampPastes.getAlpha() / shampPastes.Length;
                    scaleVal = 1 - scaleVal;
                    bar.transform.localScale = new Vector3(scaleVal, 1, 1);

                }
                ProgressEndCheck();

            }
        }
    }
    public void onDragShamp()
    {
        if (rub[curID])
        {
            curObj.getMousePosition();
        }
    }

    public void EndDrag()
    {
        StopParticle();
        settingMngr.StopSounds();
        curObj.transform.position = Pos;
    }


    public void EndDragShamp()
    {
       // A drop within 7 units of the paste parent counts as applying the shampoo; the tube is
       // hidden so it cannot be dragged again while the paste animation runs.
       dist= curObj.getDistance(shamppastParent);
        print(dist);
        if (dist < 7)
        {
            curObj.EnableDrag(false);
            curObj.SetActive(false);
           StartCoroutine( AnimShamp());
        }
        else
        {
            curObj.SetPosition(Pos);
        }
        settingMngr.StopSounds();
        curObj.transform.position = Pos;
        settingMngr.DropSnd();
    }

    /// <summary>
    /// For level type 5, progress happens on release rather than during the drag: every
    /// still-active patch within 1.5 units is removed at once.
    /// </summary>
    public void EndDragZoom()
    {
        if (cleanId == 5&& curID == 0)
        {
            for (int i = 0; i < dust.Length; i++)
            {
                {
                    dist = curObj.getDistance(dust[i]);
                    print(dist);
                    // The activeSelf check stops a patch that was already removed from being
                    // counted again on a later drop.
                    if (dist < 1.5f && dust[i].activeSelf)
                    {
                        dust[i].SetActive(false);
                        rewP.gameObject.SetPosition(dust[i]);
                        rewP.Play();
                        settingMngr.RevealSnd();

                        // Each patch adds an equal share, for example 0.2 with five patches. The
                        // 0.98 threshold in ProgressEndCheck still passes if the five additions
                        // sum to slightly under 1.
                        scaleVal += 1f / dust.Length;
                        bar.transform.localScale = new Vector3(scaleVal, 1, 1);
                        loader.SetActive(true);
                    }
                    ProgressEndCheck();
                }
            }
        }
    }

    /// <summary>
    /// Requires shampPastes indices 0 to 5. Each blob grows for 0.7 s and the applicator then moves
    /// to the next one, giving eleven waits or about 7.7 s in total. Only after that are the pastes
    /// made draggable.
    /// </summary>
    IEnumerator AnimShamp()
    {
        animShamp.SetActive(true);
        animShamp.SetPosition(shampPastes[0]);
        shampPastes[0].scaleTo(1, 1, 1, 0.7f);
        yield return new WaitForSeconds(0.7f);
        animShamp.moveTo(animShamp, shampPastes[1], 0.7f);
        yield return new WaitForSeconds(0.7f);
        shampPastes[1].scaleTo(1, 1, 1, 0.7f);
        yield return new WaitForSeconds(0.7f);
        animShamp.moveTo(animShamp, shampPastes[2], 0.7f);
        yield return new WaitForSeconds(0.7f);
        shampPastes[2].scaleTo(1, 1, 1, 0.7f);
        yield return new WaitForSeconds(0.7f);
        animShamp.moveTo(animShamp, shampPastes[3], 0.7f);
        yield return new WaitForSeconds(0.7f);
        shampPastes[3].scaleTo(1, 1, 1, 0.7f);
        yield return new WaitForSeconds(0.7f);
        animShamp.moveTo(animShamp, shampPastes[4], 0.7f);
        yield return new WaitForSeconds(0.7f);
        shampPastes[4].scaleTo(1, 1, 1, 0.7f);
        yield return new WaitForSeconds(0.7f);
        animShamp.moveTo(animShamp, shampPastes[5], 0.7f);
        yield return new WaitForSeconds(0.7f);
        shampPastes[5].scaleTo(1, 1, 1, 0.7f);
        yield return new WaitForSeconds(0.7f);
        animShamp.SetActive(false);
        shampPastes.EnableDrag(true);
    }

    void StopParticle()
    {
        if (cleanParticles.Length > 0)
        {
            if (cleanParticles[curID] != null)
            {
                cleanParticles[curID].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Tool sounds are offset by soundStartIndex: with an offset of 3, tool 2 plays particle sound
    /// 5.
    /// </summary>
    void setSounds(int n)
    {
        settingMngr.PlayParticleSnd(soundStartIndex + n);
    }

    void ProgressEndCheck()
    {
        // Finishing a step clears rub for the tool so that further drag events make no progress,
        // returns and hides the tool, and sets the bar back to a sliver before moving on.
        if (scaleVal >= 0.98f)
        {
            if (curID == 0)
            {
                showerMode++;
            }
            curStep++;
            scaleVal = 0;
            rub[curID] = false;
            loader.SetActive(false);
            StopParticle();
            settingMngr.StopSounds();
            curObj.transform.position = Pos;
            bar.transform.localScale = new Vector3(0.01f, 1, 1);
            curObj.SetActive(false);
            checkCleaningEnd();
        }
    }

    void checkCleaningEnd()
    {
        // Resetting curStep to 0 lets the same sequence run again if the object is reused.
        if (curStep >= cleaningOrder.Length)
        {
            curStep = 0;
            LevelEndCheck();
        }
        else
        {
            EnableObj(cleanOrderAry[curStep]);
        }
    }

    public void EnableObj(int n)
    {
        cleanObjs[n].SetActive(true);
        cleanObjs[n].EnableDrag(true);
        // Marks this tool as the active step, which is what the drag handlers check before doing
        // any work.
        rub[n] = true;
    }


    void LevelEndCheck()
    {
        DoInvoke();
    }

    void DoInvoke()
    {
        // The object is hidden before OnComplete fires, so listeners can show the next screen
        // without this one overlapping.
        gameObject.VisibleObj(false);
        OnComplete.Invoke();
    }
}
