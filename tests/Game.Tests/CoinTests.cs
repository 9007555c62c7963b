/*
 * Checks that a served coin flies to the counter and that the counter's label reports gains and
 * losses. Each test first calls Engine.Reset, then seeds the saved "CoinCount" in PlayerPrefs. It
 * then builds its objects and calls Engine.Frame so that Start runs. Simulated time then moves
 * forward with Engine.Run, and the test checks the saved balance, the labels and the fired event.
 * The saved balance changes as soon as a coin is added or removed, while the visible label changes
 * only once its float ends.
 */
using UnityEditor.Events;
using UnityEngine;
using Xunit;

/// <summary>
/// A served coin flying to the counter, and the counter's label for gains and losses.
/// </summary>
public class CoinTests
{
    /// <summary>
    /// Builds a CoinUpdate with a counter label, a float label, two positions for the float and a
    /// reward particle. The caller must set "CoinCount" before Engine.Frame, because Start fills
    /// the counter label from the saved balance (see the "40" check below).
    /// </summary>
    static CoinUpdate Counter()
    {
        var counter = TestKit.Obj("CoinCounter").AddComponent<CoinUpdate>();
        counter.coinTxt = TestKit.Label("CoinText");
        counter.animTxt = TestKit.Label("AnimText");
        // The float label starts hidden; UpdateCoin shows it and the end of the float hides it
        // again.
        counter.animTxt.gameObject.SetActive(false);
        counter.pos = TestKit.Img("LabelEnd", pos: new Vector3(4, 4, 0));
        counter.pos1 = TestKit.Img("LabelStart", pos: new Vector3(0, 2, 0));
        counter.rewP = TestKit.Particle("Reward");
        return counter;
    }

    [Fact]
    public void CoinFliesToTheCounterThenSavesTheTotalAndFiresUpdateTarget()
    {
        Engine.Reset();
        PlayerPrefs.SetInt("CoinCount", 120);
        CommonManager.curTargetLevel = 2;
        var coinObj = TestKit.Img("Coin", pos: new Vector3(1, 1, 0));
        var drag = coinObj.AddComponent<CanvasGroup>();
        var coin = coinObj.AddComponent<CoinDragControl>();
        coin.endPos = TestKit.Img("Counter", pos: new Vector3(9, 5, 0));
        coin.coinTxt = TestKit.Label("CoinText");
        int fired = 0;
        UnityEventTools.AddPersistentListener(coin.updateTarget, () => fired++);
        Engine.Frame();

        // After 0.3 s the coin is somewhere between its start x of 1 and the counter's x of 9. Its
        // CanvasGroup stops raycasts during the flight. By 0.7 s the flight is over: the seeded
        // 120 has become 220, so the coin added 100, and updateTarget has fired once.
        coin.AnimCoin();
        Engine.Run(0.3f);
        Assert.InRange(coinObj.transform.position.x, 1.5f, 8.5f);
        Assert.Equal(0, fired);
        Assert.False(drag.blocksRaycasts);
        Engine.Run(0.4f);
        Assert.Equal(220, PlayerPrefs.GetInt("CoinCount"));
        Assert.Equal("220", coin.coinTxt.text);
        Assert.Equal(1, fired);
        Assert.False(coinObj.activeSelf);
        // Once it lands, the coin is hidden, put back at its start position and takes raycasts
        // again, so it can be served again.
        Assert.Equal(new Vector3(1, 1, 0), coinObj.transform.position);
        Assert.True(drag.blocksRaycasts);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GainIsSavedAtOnceAndTheLabelFollowsAfterTheFloat()
    {
        Engine.Reset();
        var audio = TestKit.Sound();
        PlayerPrefs.SetInt("CoinCount", 40);
        var counter = Counter();
        Engine.Frame();
        Assert.Equal("40", counter.coinTxt.text);

        // The gain is saved at once (40 + 25 = 65), but the counter label keeps showing 40 until
        // some point between 0.9 s and 1.1 s.
        counter.UpdateCoin(25, true);
        Assert.Equal("+25", counter.animTxt.text);
        Assert.True(counter.animTxt.gameObject.activeSelf);
        Assert.Equal(65, PlayerPrefs.GetInt("CoinCount"));
        Engine.Run(0.9f);
        Assert.Equal("40", counter.coinTxt.text);
        Engine.Run(0.2f);
        Assert.Equal("65", counter.coinTxt.text);
        Assert.False(counter.animTxt.gameObject.activeSelf);
        Assert.True(counter.rewP.isPlaying);
        Assert.Single(audio.revealSrc.played);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LossIsSavedWithoutAFloor()
    {
        Engine.Reset();
        TestKit.Sound();
        PlayerPrefs.SetInt("CoinCount", 20);
        var counter = Counter();
        Engine.Frame();

        // Removing 30 from a balance of 20 saves -10; nothing clamps the balance at zero.
        counter.RemoveCoin(30);
        Assert.Equal("-30", counter.animTxt.text);
        Assert.Equal(-10, PlayerPrefs.GetInt("CoinCount"));
        Engine.Run(1.1f);
        Assert.Equal("-10", counter.coinTxt.text);
        Assert.False(counter.animTxt.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }
}
