/*
 * Drives one draggable cleaning tool in three play styles that share a progress bar, a loader and
 * a completion path: rubbing dust pieces away while dragging (onDrag), wiping shampoo pastes with
 * a finger object (onDragFinger), and dropping the tool onto dust to reveal it (EndDragZoom). A
 * drag has to begin with BeginDrag or BeginDragShamp, which record the dragged object and its
 * start position, before the drag and end handlers use them. Progress is kept in scaleVal and
 * tested by ProgressEndCheck, which closes the step, puts the tool back and fires OnComplete
 * through DoInvoke. Dropping the shampoo bottle on its target in EndDragShamp instead starts a
 * timed coroutine over the pastes, which fires OnComplete when it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CleanToolControl : MonoBehaviour
{

    public GameObject arrow, hand;
    public GameObject loader;
    public GameObject bar;
    public GameObject curObjHit; //Object that used to clean the particle
    public GameObject runObj;
    /// <summary>
    /// When set, BeginDrag measures dust distance from this object instead of from the dragged one,
    /// so the contact point can differ from the grabbed object.
    /// </summary>
    public GameObject cleanObjHit;
    /// <summary>
    /// shamppastParent is the drop target checked in EndDragShamp; animShamp is shown and moved
    /// across shampPastes by AnimShamp.
    /// </summary>
    public GameObject shamppastParent, animShamp;
    public int soundIndex;
    /// <summary>
    /// Selects the mode: 0 enables rubbing in onDrag and 5 enables drop reveal in EndDragZoom, each
    /// only when the dragged object's name parses to 0.
    /// </summary>
    public int cleanId;
    public ParticleSystem rewP;
    public ParticleSystem cleanParticle;
    /// <summary>
    /// AnimShamp reads shampPastes[0] through [5], so that array needs at least six entries.
    /// </summary>
    public GameObject[] dust, shampPastes;
    public UnityEvent OnComplete;

    //PRIVATE 
    int curID, curStep, count, charID, showerMode;
    /// <summary>
    /// scaleVal carries progress from 0 toward 1 across drag events and is set back to 0 when a
    /// step completes.
    /// </summary>
    float dist, scaleVal;
    Vector3 Pos;
    GameObject curObj;
    SettingsManager settingMngr;

    // Use this for initialization
    void Start () {

        // A scene object named SettingPanel holding a SettingsManager must exist by Start; every
        // sound call below goes through it.
        settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
	}
	
	// Update is called once per frame
	void Update () {

        
	}

    public void BeginDrag()
    {
        hand.HideHand();
        // The object's name must be an integer string, since int.Parse throws otherwise; the
        // parsed id gates the rubbing and zoom modes.
        curID = int.Parse(gameObject.name);
        curObj = gameObject;
        // The position saved here is restored by EndDrag, EndDragShamp and ProgressEndCheck.
        Pos = curObj.transform.position;
        loader.SetActive(true);
        setSounds();

        if (cleanParticle != null)
            cleanParticle.gameObject.SetActive(true);

        if (curID == 0)
        {
            curObj.SetRotation(0, 0, 0);
        }

        if (cleanObjHit != null)
        {
            curObjHit = cleanObjHit;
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
        curObj = obj;
        Pos = curObj.transform.position;
    }

    public void onDrag()
    {
        curObj.getMousePosition();
        if(cleanId == 0 && curID == 0)
        {
            for (int i = 0; i < dust.Length; i++)
            {
                // curStep leaves 0 in ProgressEndCheck, which stops the rest of this loop and
                // every later drag from rubbing once the bar has completed.
                if (curStep == 0 && dust[i].getAlpha() > 0)
                {
                    dist = curObjHit.getDistance(dust[i]);
                    if (dist < 1.5f)
                    {
                        if (cleanParticle != null)
                            cleanParticle.Emit(3);
                        // Each in-range drag event lowers alpha by 0.01, so a piece starting at
                        // alpha 1 fades out after about 100 events.
                        dust[i].setAlpha(dust[i].getAlpha() - 0.01f);
                        // The bar takes the array-wide getAlpha result divided by the piece count,
                        // inverted so that it grows as the pieces fade.
                        scaleVal = dust.getAlpha() / dust.Length;
                        scaleVal = 1f - scaleVal;
                        bar.transform.localScale = new Vector3(scaleVal, 1f, 1f);
                    }
                    ProgressEndCheck();
                }
            }
        }
    }

    public void onDragFinger()
    {
        runObj.getMousePosition();
        for (int i = 0; i < shampPastes.Length; i++)
        {
            if (curStep == 0 && shampPastes[i].getAlpha() > 0)
            {
                // Distance is taken from runObj rather than curObj, so the finger object has to be
                // the one following the pointer.
                dist = runObj.getDistance(shampPastes[i]);
                if (dist < 1f)
                {
                    shampPastes[i].setAlpha(shampPastes[i].getAlpha() - 0.01f);
                    scaleVal = shampPastes.getAlpha() / shampPastes.Length;
                    scaleVal = 1f - scaleVal;
                    bar.transform.localScale = new Vector3(scaleVal, 1f, 1f);
                }
                ProgressEndCheck();
            }
        }
    }

    public void onDragShamp()
    {
        curObj.getMousePosition();
    }

    public void EndDrag()
    {
        if (cleanParticle != null)
            cleanParticle.gameObject.SetActive(false);

        settingMngr.StopSounds();
        // The tool always snaps back to where the drag began.
        curObj.transform.position = Pos;
    }

    public void EndDragShamp()
    {
        dist = curObj.getDistance(shamppastParent);
        print(dist);
        // Within 7 units of shamppastParent counts as a drop on target: the bottle is disabled and
        // deactivated and the paste animation starts; otherwise it is put back.
        if(dist < 7)
        {
            curObj.EnableDrag(false);
            curObj.SetActive(false);
            StartCoroutine(AnimShamp());
            
        }
        else
        {
            curObj.SetPosition(Pos);
        }
        settingMngr.StopSounds();
        // Runs in both branches, so the start position is restored even after a successful drop.
        curObj.transform.position = Pos;

        settingMngr.DropSnd();
    }

    public void EndDragZoom()
    {
        if (cleanId == 5 && curID == 0)
        {
            for (int i = 0; i < dust.Length; i++)
            {
                dist = curObj.getDistance(dust[i]);
                print(dist);
                // activeSelf keeps a piece that is already revealed from counting twice.
                if (dist < 1.5f && dust[i].activeSelf)
                {
                    dust[i].SetActive(false);
                    rewP.gameObject.SetPosition(dust[i]);
                    rewP.Play();
                    settingMngr.RevealSnd();

                    // Each revealed piece adds 1/dust.Length; with 4 pieces the bar goes 0.25,
                    // 0.5, 0.75, 1.0, and the fourth reveal passes the 0.98 threshold.
                    scaleVal = scaleVal + (1f / dust.Length);
                    bar.transform.localScale = new Vector3(scaleVal, 1f, 1f);
                    loader.SetActive(true);
                }
                ProgressEndCheck();
            }
        }

    }

    /// <summary>
    /// Scales paste 0, then for each of pastes 1 to 5 moves animShamp there and scales that paste,
    /// waiting 0.7 s after every step, eleven waits or 7.7 s in all, before hiding animShamp and
    /// firing OnComplete.
    /// </summary>
    IEnumerator AnimShamp()
    {
        animShamp.SetActive(true);
        animShamp.SetPosition(shampPastes[0]);
        shampPastes[0].scaleTo(1f, 1f, 1f, 0.7f);
        yield return new WaitForSeconds(0.7f);

        animShamp.moveTo(animShamp, shampPastes[1], 0.7f);
        yield return new WaitForSeconds(0.7f);

        shampPastes[1].scaleTo(1f, 1f, 1f, 0.7f);
        yield return new WaitForSeconds(0.7f);

        animShamp.moveTo(animShamp, shampPastes[2], 0.7f);
        yield return new WaitForSeconds(0.7f);

        shampPastes[2].scaleTo(1f, 1f, 1f, 0.7f);
        yield return new WaitForSeconds(0.7f);

        animShamp.moveTo(animShamp, shampPastes[3], 0.7f);
        yield return new WaitForSeconds(0.7f);

        shampPastes[3].scaleTo(1f, 1f, 1f, 0.7f);
        yield return new WaitForSeconds(0.7f);

        animShamp.moveTo(animShamp, shampPastes[4], 0.7f);
        yield return new WaitForSeconds(0.7f);

        shampPastes[4].scaleTo(1f, 1f, 1f, 0.7f);
        yield return new WaitForSeconds(0.7f);

        animShamp.moveTo(animShamp, shampPastes[5], 0.7f);
        yield return new WaitForSeconds(0.7f);

        shampPastes[5].scaleTo(1f, 1f, 1f, 0.7f);
        yield return new WaitForSeconds(0.7f);

        animShamp.SetActive(false);
        

        // Unlike DoInvoke, this path does not call VisibleObj on this tool.
        OnComplete.Invoke();
    }

    void setSounds()
    {
        settingMngr.PlayParticleSnd(soundIndex);
    }

    void ProgressEndCheck()
    {
        // As in CleaningManager, 98% counts as done.
        if (scaleVal >= 0.98f)
        {
            if (curID == 0)
            {
                showerMode++;
            }
            // Moving curStep off 0 blocks further rubbing in onDrag and onDragFinger.
            curStep++;
            scaleVal = 0;
            loader.SetActive(false);

            if (cleanParticle != null)
                cleanParticle.gameObject.SetActive(false);

            settingMngr.StopSounds();
            curObj.transform.position = Pos;
            // The bar is reset to a sliver of width 0.01 rather than to 0.
            bar.transform.localScale = new Vector3(0.01f, 1f, 1f);
            curObj.VisibleObj(false);

            LevelEnd();
        }
    }

    void LevelEnd()
    {
        DoInvoke();
    }

    /// <summary>
    /// Calls VisibleObj(false) on this tool before firing OnComplete; LevelEnd only forwards here.
    /// </summary>
    void DoInvoke()
    {
        transform.gameObject.VisibleObj(false);

        OnComplete.Invoke();
    }
}
