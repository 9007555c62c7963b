/*
 * Checks the home screen's title animation and two scene-change components. Engine.Run advances
 * game time, and Engine.SetScenes registers the scenes SceneManager may load. The title test
 * samples the position on every frame after the pop-in. The loading tests show that the click
 * sound plays at once while the scene change comes later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The home screen's title, the menu loading a level, and reloading the active scene.
/// </summary>
public class MenuTests
{
    [Fact]
    public void HomeTitlePopsUpThenBobsAroundItsStartHeight()
    {
        Engine.Reset();
        TestKit.Sound();
        var title = TestKit.Img("Title", pos: new Vector3(1, 2, 0));
        TestKit.Obj("Home").AddComponent<HomeManager>().Title = title;

        Engine.Run(0.2f);
        // At 0.2 s the title is still at zero scale; by 1.4 s it has grown to 1.
        Assert.Equal(Vector3.zero, title.transform.localScale);
        Engine.Run(1.2f);
        Assert.Equal(1f, title.transform.localScale.x, 3);
        for (int i = 0; i < 80; i++)
        {
            Engine.Frame();
            // The height follows y = 2 + 0.5 sin(2t) around the start height 2, with x fixed at 1;
            // at t = π/4, y is 2.5.
            Assert.Equal(2f + 0.5f * Mathf.Sin(2f * Time.time), title.transform.position.y, 4);
            Assert.Equal(1f, title.transform.position.x, 4);
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MenuButtonClicksThenLoadsItsLevelAfterTheDelay()
    {
        Engine.Reset();
        Engine.SetScenes("Menu", "Burger", "Churros");
        var audio = TestKit.Sound();
        var menu = TestKit.Obj("Menu").AddComponent<MenuManager>();
        menu.levelNames = new[] { "Burger", "Churros" };
        Engine.Frame();

        menu.LoadLevel(1);
        Assert.Single(audio.btnClickSrc.played);
        // LoadLevel(1) picks levelNames[1], "Churros". The scene is still "Menu" at 0.26 s and has
        // changed by 0.36 s, so the delay ends in between.
        Engine.Run(0.26f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Engine.Run(0.1f);
        Assert.Equal("Churros", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ReloadClicksAndLoadsTheActiveSceneAgain()
    {
        Engine.Reset();
        Engine.SetScenes("Kitchen", "Menu");
        var audio = TestKit.Sound();
        var reload = GameObject.Find("SettingPanel").AddComponent<SwitchSceneCS>();
        var loaded = new List<string>();
        SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
        Engine.Frame();

        reload.LoadCurrentScene();
        Assert.Single(audio.btnClickSrc.played);
        Engine.Frame();
        Assert.Equal(new[] { "Kitchen" }, loaded);
        // The audio object outlives the reload while the reloaded scene's components are
        // destroyed.
        Assert.True(reload == null); // the old scene's objects are gone
        Assert.False(audio == null);
        Assert.Empty(Engine.Exceptions);
    }
}
