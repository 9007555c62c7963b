using System.Linq;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

/// <summary>
/// The level-select popup of a shop level, its locks and buttons kept in a per-mode saved string.
/// </summary>
public class LevelSelectTests
{
    /// <summary>The popup a level scene holds: six locks, six level buttons, and InitLevel wired to the level's start.</summary>
    internal static TargetManager Select(string mode, UnityAction initLevel)
    {
        var pop = TestKit.Obj("LevelPop");
        var tm = pop.AddComponent<TargetManager>();
        tm.levelMode = mode;
        tm.lockP = TestKit.Obj("Locks", pop);
        tm.btnP = TestKit.Obj("Buttons", pop);
        TestKit.Imgs("Lock", 6, tm.lockP);
        TestKit.Imgs("Level", 6, tm.btnP);
        tm.InitLevel = new UnityEvent();
        UnityEventTools.AddPersistentListener(tm.InitLevel, initLevel);
        return tm;
    }

    /// <summary>The open levels as the player sees them ('1' = button shown, lock hidden).</summary>
    internal static string Shown(TargetManager tm)
    {
        for (int i = 0; i < 6; i++) Assert.NotEqual(tm.btns[i].activeSelf, tm.locks[i].activeSelf);
        return string.Concat(tm.btns.Select(b => b.activeSelf ? '1' : '0'));
    }

    [Fact]
    public void FirstRunOpensLevelOneOfSixAndFinishingALevelOpensTheNext()
    {
        Engine.Reset();
        int started = 0;
        var tm = Select("Pizza", () => started++);
        Engine.Frame();
        Assert.Equal("100000", PlayerPrefs.GetString("Pizza"));
        Assert.Equal("100000", Shown(tm));

        tm.startLevel(0);
        Assert.Equal(0, CommonManager.curTargetLevel);
        Assert.Equal(1, started);
        Assert.Equal(0f, tm.GetComponent<CanvasGroup>().alpha);

        tm.LevelEndCheck();
        Assert.Equal("110000", PlayerPrefs.GetString("Pizza"));
        Engine.Run(0.28f);
        Assert.Equal("100000", Shown(tm));
        Engine.Run(0.04f);
        Assert.Equal("110000", Shown(tm));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnOldFiveLevelSaveKeepsItsMarksGainsASixthSlotAndStopsAtAllOpen()
    {
        Engine.Reset();
        PlayerPrefs.SetInt("Burger1", 1);
        PlayerPrefs.SetString("Burger", "11111");
        var tm = Select("Burger", () => { });
        Engine.Frame();
        Assert.Equal("111110", Shown(tm));

        tm.LevelEndCheck();
        Engine.Run(0.4f);
        Assert.Equal("111111", Shown(tm));
        tm.LevelEndCheck();
        Engine.Run(0.4f);
        Assert.Equal("111111", PlayerPrefs.GetString("Burger"));
        Assert.Empty(Engine.Exceptions);
    }
}
