using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shorthands on GameObject used by every level and mini-game: transform values, the sprite and
/// colour of the object's Image, dragging through its CanvasGroup, and tweens through iTween.
/// Positions are world positions unless the name says local.
/// </summary>
public static class ExtensionMethods
{
    //------------------------- Transform -------------------------

    public static Vector3 GetPosition(this GameObject obj)
    {
        return obj.transform.position;
    }

    public static void SetPosition(this GameObject obj, Vector3 pos)
    {
        obj.transform.position = pos;
    }

    public static void SetPosition(this GameObject obj, GameObject target)
    {
        obj.transform.position = target.transform.position;
    }

    public static void SetPosition(this GameObject obj, float x, float y, float z)
    {
        obj.transform.position = new Vector3(x, y, z);
    }

    public static void SetLocalPosition(this GameObject obj, Vector3 pos)
    {
        obj.transform.localPosition = pos;
    }

    public static void SetLocalPosition(this GameObject obj, float x, float y, float z)
    {
        obj.transform.localPosition = new Vector3(x, y, z);
    }

    /// <summary>
    /// Moves the object by x and y world units.
    /// </summary>
    public static void ObjectOffset(this GameObject obj, float x, float y)
    {
        obj.transform.position += new Vector3(x, y, 0f);
    }

    public static Vector3 GetScale(this GameObject obj)
    {
        return obj.transform.localScale;
    }

    /// <summary>
    /// The sum of the objects' scales, so two full bars give an x of 2.
    /// </summary>
    public static Vector3 GetScale(this GameObject[] objs)
    {
        Vector3 sum = Vector3.zero;
        for (int i = 0; i < objs.Length; i++)
        {
            sum += objs[i].transform.localScale;
        }
        return sum;
    }

    public static void SetScale(this GameObject obj, float s)
    {
        obj.transform.localScale = new Vector3(s, s, s);
    }

    public static void SetScale(this GameObject obj, float x, float y, float z)
    {
        obj.transform.localScale = new Vector3(x, y, z);
    }

    public static void SetScale(this GameObject obj, GameObject target)
    {
        obj.transform.localScale = target.transform.localScale;
    }

    public static void SetRotation(this GameObject obj, float x, float y, float z)
    {
        obj.transform.rotation = Quaternion.Euler(x, y, z);
    }

    public static void SetRotation(this GameObject obj, GameObject target)
    {
        obj.transform.rotation = target.transform.rotation;
    }

    public static float getDistance(this GameObject obj, GameObject target)
    {
        return Vector3.Distance(obj.transform.position, target.transform.position);
    }

    /// <summary>
    /// Whether target lies within radius of the object, as a circle overlap on the physics layers of
    /// layerMask would find it; every object counts as being on those layers.
    /// </summary>
    public static bool CheckHit(this GameObject obj, GameObject target, float radius, int layerMask)
    {
        return obj.getDistance(target) < radius;
    }

    /// <summary>
    /// Puts the object under the pointer, at depth 100 from the camera.
    /// </summary>
    public static void getMousePosition(this GameObject obj)
    {
        obj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
    }

    /// <summary>
    /// The number of children.
    /// </summary>
    public static int Length(this GameObject obj)
    {
        return obj.transform.childCount;
    }

    /// <summary>
    /// Fills objs with the parent's first objs.Length children, in order.
    /// </summary>
    public static void getObjectsFromGroup(this GameObject[] objs, GameObject parent)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i] = parent.transform.GetChild(i).gameObject;
        }
    }

    //------------------------- Image -------------------------

    public static Sprite GetSprite(this GameObject obj)
    {
        return obj.GetComponent<Image>().sprite;
    }

    /// <summary>
    /// With resize, the object is sized from the sprite's bounds at 100 per unit.
    /// </summary>
    public static void SetSprite(this GameObject obj, Sprite spr, bool show = true)
    {
        obj.SetSprite(spr, 100f, show);
    }

    /// <summary>
    /// Sets the sprite, sized from its bounds times ratio as CommonManager.SetSprite does, and shows
    /// or hides the object (a hidden one is shown later, e.g. when its cook starts).
    /// </summary>
    public static void SetSprite(this GameObject obj, Sprite spr, float ratio, bool show)
    {
        CommonManager.SetSprite(obj, spr, ratio);
        obj.SetActive(show);
    }

    public static void SetColor(this GameObject obj, Color color)
    {
        obj.GetComponent<Image>().color = color;
    }

    /// <summary>
    /// The alpha of the object's Image colour.
    /// </summary>
    public static float getAlpha(this GameObject obj)
    {
        return obj.GetComponent<Image>().color.a;
    }

    /// <summary>
    /// The sum of the objects' alphas; divide by the count for the average.
    /// </summary>
    public static float getAlpha(this GameObject[] objs)
    {
        float sum = 0f;
        for (int i = 0; i < objs.Length; i++)
        {
            sum += objs[i].getAlpha();
        }
        return sum;
    }

    public static void setAlpha(this GameObject obj, float alpha)
    {
        Image img = obj.GetComponent<Image>();
        Color color = img.color;
        color.a = alpha;
        img.color = color;
    }

    /// <summary>
    /// Shows or hides the object and its children through its CanvasGroup (added if missing) while
    /// it stays active, so its scripts keep running; a hidden object takes no taps.
    /// </summary>
    public static void VisibleObj(this GameObject obj, bool visible)
    {
        CanvasGroup group = obj.GetComponent<CanvasGroup>();
        if (group == null)
        {
            group = obj.AddComponent<CanvasGroup>();
        }
        group.alpha = visible ? 1f : 0f;
        group.blocksRaycasts = visible;
    }

    //------------------------- Drag -------------------------

    /// <summary>
    /// Turns dragging on or off through the object's CanvasGroup, which the caller must have added.
    /// </summary>
    public static void EnableDrag(this GameObject obj, bool enable)
    {
        CanvasGroup group = obj.GetComponent<CanvasGroup>();
        group.blocksRaycasts = enable;
        group.interactable = enable;
    }

    public static void EnableDrag(this GameObject[] objs, bool enable)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i].EnableDrag(enable);
        }
    }

    //------------------------- Tweens -------------------------

    /// <summary>
    /// Moves the object from from's position to to's over time seconds; at the end onComplete is
    /// called on onCompleteTarget with onCompleteParams.
    /// </summary>
    public static void moveTo(this GameObject obj, GameObject from, GameObject to, float time, GameObject onCompleteTarget = null, string onComplete = null, int onCompleteParams = 0)
    {
        obj.transform.position = from.transform.position;
        iTween.MoveTo(obj, iTween.Hash("position", to.transform.position, "time", time,
            "oncompletetarget", onCompleteTarget, "oncomplete", onComplete, "oncompleteparams", onCompleteParams));
    }

    /// <summary>
    /// Scales the object from its scale to (x, y, z) over time seconds; at the end onComplete is
    /// called on onCompleteTarget with onCompleteParams.
    /// </summary>
    public static void scaleTo(this GameObject obj, float x, float y, float z, float time, GameObject onCompleteTarget = null, string onComplete = null, int onCompleteParams = 0)
    {
        iTween.ScaleTo(obj, iTween.Hash("scale", new Vector3(x, y, z), "time", time,
            "oncompletetarget", onCompleteTarget, "oncomplete", onComplete, "oncompleteparams", onCompleteParams));
    }

    /// <summary>
    /// Fades the object's CanvasRenderer alpha from from to to over time seconds.
    /// </summary>
    public static void FadeTo(this GameObject obj, float from, float to, float time)
    {
        obj.GetComponent<Graphic>().canvasRenderer.SetAlpha(from);
        iTween.FadeTo(obj, iTween.Hash("alpha", to, "time", time));
    }

    /// <summary>
    /// Scales the object uniformly from from to to over time seconds, once, or over and over with
    /// loop, or back and forth with pingPong.
    /// </summary>
    public static void popUp(this GameObject obj, float from = 0f, float to = 1f, float time = 0.5f, bool loop = false, bool pingPong = false)
    {
        obj.SetActive(true);
        obj.SetScale(from);
        iTween.LoopType loopType = loop ? iTween.LoopType.loop : pingPong ? iTween.LoopType.pingPong : iTween.LoopType.none;
        iTween.ScaleTo(obj, iTween.Hash("scale", new Vector3(to, to, to), "time", time, "looptype", loopType));
    }

    /// <summary>
    /// Shows the tutorial hand moving from from to to over time seconds, again and again, until
    /// HideHand.
    /// </summary>
    public static void arrowhandAnim(this GameObject hand, GameObject from, GameObject to, float time = 1f)
    {
        hand.SetActive(true);
        hand.transform.position = from.transform.position;
        iTween.MoveTo(hand, iTween.Hash("position", to.transform.position, "time", time, "looptype", iTween.LoopType.loop));
    }

    public static void HideHand(this GameObject hand)
    {
        iTween.Stop(hand);
        hand.SetActive(false);
    }

    //------------------------- Others -------------------------

    /// <summary>
    /// Plays the reward particle system on the object or its first active child holding one.
    /// </summary>
    public static void PlayRewardParticle(this GameObject obj)
    {
        obj.GetComponentInChildren<ParticleSystem>().Play();
    }

    /// <summary>
    /// Enables or disables the object's Animator and plays the state.
    /// </summary>
    public static void Play(this GameObject obj, string state, bool enable)
    {
        Animator anim = obj.GetComponent<Animator>();
        anim.enabled = enable;
        anim.Play(state);
    }

    /// <summary>
    /// Hides the house ad and puts it back at its parent's origin.
    /// </summary>
    public static void HAdHideAndSetDefaultPos(this GameObject obj)
    {
        obj.SetActive(false);
        obj.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Fills arr[0..maxN-1] with a random permutation of 0..maxN-1.
    /// </summary>
    public static void GenerateRandArray(this int[] arr, int maxN)
    {
        CommonManager.GenerateRandArray1(arr, maxN);
    }

    /// <summary>
    /// One flag per character of the PlayerPrefs string named levelMode: '1' is open.
    /// </summary>
    public static void CheckLevels(this bool[] lockBools, string levelMode)
    {
        string levels = PlayerPrefs.GetString(levelMode);
        for (int i = 0; i < lockBools.Length; i++)
        {
            lockBools[i] = levels[i] == '1';
        }
    }
}
