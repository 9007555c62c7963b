/*
 * Blinks a UI Image by stepping through one of five sprite sets, and can move and scale it onto
 * one of several anchor objects. When isScriptControl is set, enabling starts a coroutine that
 * waits 2–3 s, shows frames 0, 1, 2, 1, 0, then hides the image again; disabling hides the image
 * and stops the coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EyeBlinkControl : MonoBehaviour
{
    public bool isScriptControl;
    public int myId;
    public GameObject[] myPos;
    public Sprite[] sprs0, sprs1, sprs2, sprs3, sprs4;

    Image myImg;
    Sprite[] curSprs;

    void Start()
    {
        myImg = GetComponent<Image>();
        SetMySprite(0);
        SetPosition(0);
        myImg.enabled = false;
    }

    /// <summary>
    /// IDs outside 0–4 keep the previous sprite set but still move the object.
    /// </summary>
    public void SetMySprite(int n)
    {
        myId = n;
        SetPosition(n);
        if (myId == 0)
        {
            curSprs = sprs0;
        }
        else if (myId == 1)
        {
            curSprs = sprs1;
        }
        else if (myId == 2)
        {
            curSprs = sprs2;
        }
        else if (myId == 3)
        {
            curSprs = sprs3;
        }
        else if (myId == 4)
        {
            curSprs = sprs4;
        }
    }

    /// <summary>
    /// With no anchors nothing moves, and myId is left as it was.
    /// </summary>
    public void SetPosition(int n)
    {
        if (myPos.Length > 0)
        {
            myId = n;
            gameObject.SetPosition(myPos[myId]);
            gameObject.SetScale(myPos[myId].GetScale().x);
        }
    }

    /// <summary>
    /// One blink lasts 0.55 s and needs at least three sprites in the current set.
    /// </summary>
    IEnumerator StartEyeBlink(float delay)
    {
        yield return new WaitForSeconds(delay);
        myImg.enabled = true;
        myImg.gameObject.SetSprite(curSprs[0], 100f, true);
        yield return new WaitForSeconds(0.1f);
        myImg.gameObject.SetSprite(curSprs[1], 100f, true);
        yield return new WaitForSeconds(0.1f);
        myImg.gameObject.SetSprite(curSprs[2], 100f, true);
        yield return new WaitForSeconds(0.2f);
        myImg.gameObject.SetSprite(curSprs[1], 100f, true);
        yield return new WaitForSeconds(0.1f);
        myImg.gameObject.SetSprite(curSprs[0], 100f, true);
        yield return new WaitForSeconds(0.05f);
        myImg.enabled = false;
        // The coroutine restarts itself; it keeps blinking until the object or this script is
        // disabled, which stops its coroutines.
        StartCoroutine(StartEyeBlink(Random.Range(2f, 3f)));
    }

    void OnEnable()
    {
        // OnEnable runs before Start on first enable, but the delay of at least 2 s lets Start set
        // myImg and curSprs before they are used.
        if (isScriptControl)
        {
            CancelInvoke("StartEyeBlink");
            StartCoroutine(StartEyeBlink(Random.Range(2f, 3f)));
        }
    }

    void OnDisable()
    {
        if (isScriptControl)
        {
            myImg.enabled = false;
            CancelInvoke("StartEyeBlink");
            StopAllCoroutines();
        }
    }
}
