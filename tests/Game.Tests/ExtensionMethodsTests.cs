/*
 * Checks the tween and helper extensions by advancing the engine clock and reading positions,
 * scales and running counts. Receiver records the named callback a finished tween invokes on a
 * target object, showing whether it ran, with which parameter, and whether Stop suppressed it.
 * Other tests switch CanvasGroup flags, read a saved string of level flags and run the looping
 * hand animation that HideHand ends.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of ExtensionMethods and the iTween stand-in that the jobs rest on: a finished tween calls
/// back by name with its parameter, Count and Stop, EnableDrag, CheckLevels and the tutorial hand.
/// </summary>
public class ExtensionMethodsTests
{
    /// <summary>Records the callbacks a tween hands on.</summary>
    public class Receiver : MonoBehaviour
    {
        /// <summary>
        /// -1 means Done has not run; the tests pass 7 and 3, so any call changes it.
        /// </summary>
        public int got = -1;
        public bool ended;

        /// <summary>
        /// Private, so they are reachable only by name, the way a tween calls back.
        /// </summary>
        void Done(int n) { got = n; }
        void Ended() { ended = true; }
    }

    public ExtensionMethodsTests()
    {
        Engine.Reset(); // xunit builds this class anew for each test
    }

    static GameObject At(string name, float x)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, 0f, 0f);
        return go;
    }

    [Fact]
    public void FinishedTweenCallsItsTargetWithTheParameterOrWithout()
    {
        var level = new GameObject("level").AddComponent<Receiver>();
        var character = new GameObject("character");

        // From x 0 to 10 over 1 s: at 0.5 s x is about 5 and Done has not run; after 1.1 s x is
        // exactly 10 and Done got 7.
        character.moveTo(At("start", 0f), At("end", 10f), 1f, level.gameObject, "Done", 7);
        Engine.Run(0.5f);
        Assert.Equal(5f, character.GetPosition().x, 1);
        Assert.Equal(-1, level.got);
        Engine.Run(0.6f);
        Assert.Equal(new Vector3(10f, 0f, 0f), character.GetPosition());
        Assert.Equal(7, level.got);

        // With no parameter the callback runs a method that takes none.
        character.scaleTo(0f, 0f, 0f, 1f, level.gameObject, "Ended");
        Engine.Run(1.1f);
        Assert.True(level.ended);
        Assert.Equal(Vector3.zero, character.GetScale());
    }

    [Fact]
    public void CountSeesRunningTweensAndStopEndsThemWithoutCallback()
    {
        var level = new GameObject("level").AddComponent<Receiver>();
        var bar = new GameObject("bar");
        bar.SetScale(0f, 1f, 1f);

        bar.scaleTo(1f, 1f, 1f, 1f, level.gameObject, "Done", 3);
        // A second tween on the same object replaces the first, so the count stays 1.
        bar.scaleTo(1f, 1f, 1f, 1f, level.gameObject, "Done", 3); // replaces the first
        Engine.Frame();
        Assert.Equal(1, iTween.Count(bar));

        // Stopped tweens never finish: after 2 s the scale is still below 0.1 and Done never ran.
        iTween.Stop(bar);
        Engine.Run(2f);
        Assert.Equal(0, iTween.Count(bar));
        Assert.Equal(-1, level.got);
        Assert.True(bar.GetScale().x < 0.1f);

        // Without a target the tween just ends and leaves the count at 0.
        bar.scaleTo(1f, 1f, 1f, 0.1f);
        Engine.Run(0.2f);
        Assert.Equal(0, iTween.Count(bar));
        Assert.Equal(Vector3.one, bar.GetScale());
    }

    [Fact]
    public void EnableDragSwitchesTheCanvasGroupOfOneObjectOrEach()
    {
        GameObject[] items = { new GameObject("a"), new GameObject("b") };
        CanvasGroup a = items[0].AddComponent<CanvasGroup>(), b = items[1].AddComponent<CanvasGroup>();

        items[0].EnableDrag(false);
        Assert.False(a.blocksRaycasts || a.interactable);
        Assert.True(b.blocksRaycasts && b.interactable);

        items.EnableDrag(false);
        Assert.False(b.blocksRaycasts || b.interactable);
        items.EnableDrag(true);
        Assert.True(a.blocksRaycasts && a.interactable && b.blocksRaycasts && b.interactable);
    }

    [Fact]
    public void CheckLevelsOpensTheLevelsMarkedOneInTheSavedString()
    {
        PlayerPrefs.SetString("BurgerMode", "110100");
        var open = new bool[6];

        // Each character marks one level: "110100" opens levels 0, 1 and 3.
        open.CheckLevels("BurgerMode");

        Assert.Equal(new[] { true, true, false, true, false, false }, open);
    }

    [Fact]
    public void HandMovesFromOneObjectToTheOtherAgainAndAgainUntilHidden()
    {
        var hand = new GameObject("hand");
        hand.SetActive(false);
        GameObject item = At("item", 0f), target = At("target", 4f);

        // A 1 s loop from x 0 to 4: x is 2 at 0.5 s, and at 1.25 s it has restarted from the item,
        // near x 1.
        hand.arrowhandAnim(item, target, 1f);
        Assert.True(hand.activeSelf);
        Assert.Equal(item.GetPosition(), hand.GetPosition());
        Engine.Run(0.5f);
        Assert.Equal(2f, hand.GetPosition().x, 1);
        Engine.Run(0.75f); // past the end, so it starts over from the item
        Assert.InRange(hand.GetPosition().x, 0.8f, 1.2f);

        // From x 4 back to 0 the midpoint is again x 2, and only one tween runs.
        hand.arrowhandAnim(target, item, 1f); // pointing elsewhere replaces the loop
        Engine.Run(0.5f);
        Assert.Equal(1, iTween.Count(hand));
        Assert.Equal(2f, hand.GetPosition().x, 1);

        // HideHand deactivates at once; the tween is gone a frame later, so a reactivated hand
        // stays still.
        hand.HideHand();
        Assert.False(hand.activeSelf);
        Engine.Frame();
        Assert.Equal(0, iTween.Count(hand));
        hand.SetActive(true);
        Vector3 stopped = hand.GetPosition();
        Engine.Run(0.5f);
        Assert.Equal(stopped, hand.GetPosition());
    }
}
