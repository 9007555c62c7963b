/*
 * Runs the fake engine's frames over four display scripts. They are eye sprites cycling through
 * blinks at random waits, a flower effect object kept as the only one across a scene load, a
 * particle renderer moved to a sorting layer, and a scale pulsing on unscaled time. The helpers
 * build scripted objects inactive, fill their public fields and only then activate them, so
 * startup sees the full setup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.HouseAds.Api;
using Xunit;

/// <summary>
/// The small visuals. A customer's eyes blinking, the persistent flower effect, the particle
/// sorting layer and the house ad's pulsing scale.
/// </summary>
public class VisualsTests
{
    /// <summary>Eyes under script control with two sprite sets and a place (and size) for each.</summary>
    static EyeBlinkControl Eyes()
    {
        var go = TestKit.Img("Eyes", active: false);
        var eyes = go.AddComponent<EyeBlinkControl>();
        eyes.isScriptControl = true;
        eyes.sprs0 = TestKit.Sprs("Open-", 3);
        eyes.sprs1 = TestKit.Sprs("Sleepy-", 3);
        eyes.myPos = new[] { TestKit.Obj("Place0"), TestKit.Obj("Place1") };
        // Place1 differs from the origin in both position and scale, so SetMySprite(1) below can
        // show that both are copied onto the eyes.
        eyes.myPos[1].transform.position = new Vector3(3, 4, 0);
        eyes.myPos[1].transform.localScale = Vector3.one * 2;
        go.SetActive(true);
        return eyes;
    }

    /// <summary>Runs frames until the image is shown (a blink starts within 3 s).</summary>
    static void Wait(Image img)
    {
        // Stepping 10 ms for at most 300 frames covers the 3 s before a blink starts, without
        // looping forever if no blink comes.
        for (int i = 0; i < 300 && !img.enabled; i++) Engine.Frame(0.01f);
    }

    /// <summary>Waits for the next blink and records each sprite it shows until it hides.</summary>
    static List<string> Blink(Image img)
    {
        var seen = new List<string>();
        Wait(img);
        while (img.enabled)
        {
            // A sprite name is added only when it changes, so a sprite held over several frames
            // counts once and the list is the blink's sequence.
            if (seen.Count == 0 || seen[seen.Count - 1] != img.sprite.name) seen.Add(img.sprite.name);
            Engine.Frame(0.01f);
        }
        return seen;
    }

    [Fact]
    public void EyeBlink_ShowsOpenHalfClosedHalfOpenThenHidesAndBlinksAgainUntilDisabled()
    {
        Engine.Reset();
        // A fixed seed makes the random waits between blinks repeat on every run, and the 1.9 s
        // checks depend on that.
        Random.InitState(3);
        var eyes = Eyes();
        var img = eyes.GetComponent<Image>();
        Engine.Run(1.9f);
        Assert.False(img.enabled);

        // A blink shows indices 0, 1, 2, 1, 0 of the current sprite set and then hides the image.
        Assert.Equal(new[] { "Open-0", "Open-1", "Open-2", "Open-1", "Open-0" }, Blink(img));
        Engine.Run(1.9f);
        Assert.False(img.enabled);
        Assert.Equal(5, Blink(img).Count);

        eyes.SetMySprite(1);
        Assert.Equal(new Vector3(3, 4, 0), eyes.transform.position);
        Assert.Equal(Vector3.one * 2, eyes.transform.localScale);
        Assert.Equal(new[] { "Sleepy-0", "Sleepy-1", "Sleepy-2", "Sleepy-1", "Sleepy-0" }, Blink(img));

        Wait(img);
        Assert.True(img.enabled);
        // Deactivating the object mid-blink hides the image at once, and the next 4 s of frames
        // bring no new blink while it is inactive.
        eyes.gameObject.SetActive(false);
        Assert.False(img.enabled);
        Engine.Run(4f);
        Assert.False(img.enabled);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>The flower object each scene holds (tagged "Respawn") with its two effects as children.</summary>
    static FlowerParticle Flowers()
    {
        var go = TestKit.Obj("Flowers", active: false);
        go.tag = "Respawn";
        var flowers = go.AddComponent<FlowerParticle>();
        flowers.FlowerP = new[] { TestKit.Particle("Petals", go), TestKit.Particle("Sparkles", go) };
        go.SetActive(true);
        return flowers;
    }

    [Fact]
    public void FlowerParticle_OnePersistentFlowerObjectPlaysItsParticles()
    {
        Engine.Reset();
        Engine.SetScenes("Home", "Level");
        // Each load builds another Respawn-tagged flower object, which the test expects to remove
        // itself while the first one survives.
        SceneManager.sceneLoaded += (s, m) => Flowers();
        var flowers = Flowers();
        Assert.All(flowers.FlowerP, p => Assert.False(p.gameObject.activeSelf));

        SceneManager.LoadScene("Level");
        Engine.Frame();
        Engine.Frame();
        Assert.True(flowers != null);
        Assert.Single(GameObject.FindGameObjectsWithTag("Respawn"));

        flowers.PlayFlowerParticle();
        Assert.All(flowers.FlowerP, p => Assert.True(p.gameObject.activeSelf && p.isPlaying));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SortingLayerOrder_PutsTheParticleRendererOnTheParticleLayer()
    {
        Engine.Reset();
        var p = TestKit.Particle("Smoke");
        var renderer = p.GetComponent<ParticleSystemRenderer>();
        p.gameObject.AddComponent<SortingLayerOrder>();
        Engine.Frame();
        Assert.Equal("Particle", renderer.sortingLayerName);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ScaleWobble_PulsesAroundTheStartScaleEvenWhilePaused()
    {
        Engine.Reset();
        var wobble = TestKit.Obj("AdIcon").AddComponent<ScaleWobble>();
        wobble.startScale = Vector3.one;
        wobble.pulseScale = 0.1f;
        wobble.speed = 2;
        // With the time scale at zero the pulse still changes, so the wobble has to follow
        // unscaled time.
        Time.timeScale = 0;
        float min = 2, max = 0;
        for (int i = 0; i < 200; i++)
        {
            Engine.Frame();
            float x = wobble.transform.localScale.x;
            // x must equal 1 + 0.1·cos(2t) for unscaled time t. For example, t = π/2 gives cos π =
            // −1 and x = 0.9, the lowest point.
            Assert.Equal(1 + 0.1f * System.MathF.Cos(Time.unscaledTime * 2), x, 4);
            Assert.Equal(x, wobble.transform.localScale.z);
            min = Mathf.Min(min, x);
            max = Mathf.Max(max, x);
        }
        Assert.Equal(0.9f, min, 2);
        Assert.Equal(1.1f, max, 2);
    }
}
