/*
 * Drives AudioManager and SettingsManager through the fake engine and judges each call by the
 * target source's recorded clips, its isPlaying flag and its mute flag. Each test resets the
 * engine and builds the sound objects with TestKit.Sound. The persistence test then loads a scene
 * whose own AudioManager copy has to remove itself, so that scene's new panel reaches the first
 * manager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// AudioManager's own calls, the one persistent copy, and SettingsManager's calls reaching its sources.
/// </summary>
public class SoundTests
{
    /// <summary>
    /// Every effect source except bgmSrc, so the mute checks can tell effect muting apart from
    /// music muting.
    /// </summary>
    static AudioSource[] Effects(AudioManager a) => new[] { a.btnClickSrc, a.settingClickSrc, a.revealSrc, a.dropSrc, a.fireSrc,
        a.levelFinishSrc, a.particleSrc1, a.particleSrc2, a.specialSrc1, a.specialSrc2 };

    [Fact]
    public void AudioManagerPlaysStopsAndMutesItsSources()
    {
        Engine.Reset();
        var a = TestKit.Sound();
        Engine.Frame();

        a.ChangeBGM(1);
        a.PlayBtnClickSnd(2);
        a.PlayAtOnce(3);
        a.PlayAtOnce1(4);
        a.PlayParticle1Snd(5);
        a.PlayParticle2Snd(6);
        // Started by hand so the StopSounds check can show that, like the music, it is left
        // playing.
        a.revealSrc.Play();
        Assert.Equal(new[] { a.BGMClips[1] }, a.bgmSrc.played);
        Assert.Equal(new[] { a.clips[2] }, a.btnClickSrc.played);
        Assert.Equal(new[] { a.clips[3] }, a.specialSrc1.played);
        Assert.Equal(new[] { a.clips[4] }, a.specialSrc2.played);
        Assert.Equal(new[] { a.particleClips[5] }, a.particleSrc1.played);
        Assert.Equal(new[] { a.particleClips[6] }, a.particleSrc2.played);

        a.StopSounds();
        Assert.All(new[] { a.btnClickSrc, a.particleSrc1, a.particleSrc2, a.specialSrc1, a.specialSrc2 }, s => Assert.False(s.isPlaying));
        Assert.True(a.bgmSrc.isPlaying);
        Assert.True(a.revealSrc.isPlaying);

        // A nonzero argument toggles: the first call mutes and returns false, and the second
        // unmutes and returns true.
        Assert.False(a.BGMControl(1));
        Assert.True(a.bgmSrc.mute);
        Assert.True(a.BGMControl(1));
        Assert.False(a.bgmSrc.mute);
        Assert.False(a.SoundControl(1));
        Assert.All(Effects(a), s => Assert.True(s.mute));
        Assert.False(a.bgmSrc.mute);
        Assert.True(a.SoundControl(1));
        Assert.All(Effects(a), s => Assert.False(s.mute));
    }

    [Fact]
    public void SameTrackIsNotRestartedAndZeroOnlyReappliesTheMuteState()
    {
        Engine.Reset();
        var a = TestKit.Sound();
        Engine.Frame();

        // The first 0 plays nothing, a repeated 1 is recorded once and a later 0 does play, so
        // asking for the current track does not restart it.
        a.ChangeBGM(0);
        Assert.Empty(a.bgmSrc.played);
        a.ChangeBGM(1);
        a.ChangeBGM(1);
        a.ChangeBGM(0);
        Assert.Equal(new[] { a.BGMClips[1], a.BGMClips[0] }, a.bgmSrc.played);

        // After the mute is forced off by hand, BGMControl(0) puts back the stored muted state
        // instead of toggling.
        a.BGMControl(1);
        a.bgmSrc.mute = false;
        Assert.False(a.BGMControl(0));
        Assert.True(a.bgmSrc.mute);
        Assert.True(a.SoundControl(0));
        Assert.All(Effects(a), s => Assert.False(s.mute));
    }

    [Fact]
    public void SecondAudioManagerRemovesItselfAndTheNextScenesPanelUsesTheFirst()
    {
        Engine.Reset();
        Engine.SetScenes("Home", "Menu");
        var first = TestKit.Sound();
        AudioManager second = null;
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            // The new scene holds its own audio object and sound panel.
            var copy = TestKit.Obj("AudioManager");
            copy.tag = "Player";
            second = copy.AddComponent<AudioManager>();
            TestKit.Obj("SettingPanel").AddComponent<SettingsManager>();
        };

        SceneManager.LoadScene("Menu");
        Engine.Frame();
        // The copy is gone after one frame, and the new panel's click still sounds on the first
        // manager's source.
        Assert.True(second == null);
        Assert.Same(first.gameObject, Assert.Single(GameObject.FindGameObjectsWithTag("Player")));
        GameObject.Find("SettingPanel").GetComponent<SettingsManager>().BtnClickSnd();
        Assert.Single(first.btnClickSrc.played);
    }

    [Fact]
    public void SettingsManagerCallsReachTheirSources()
    {
        Engine.Reset();
        var a = TestKit.Sound();
        var s = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();

        s.BtnClickSnd();
        s.RevealSnd();
        s.DropSnd();
        s.LevelFinishSnd();
        s.PlayParticleSnd(2);
        s.PlayAtOnce(3);
        foreach (var src in new[] { a.btnClickSrc, a.revealSrc, a.dropSrc, a.levelFinishSrc })
            Assert.Equal(new[] { src.clip }, src.played);
        // Particle and special calls made through the panel reach only the first source of each
        // pair.
        Assert.Equal(new[] { a.particleClips[2] }, a.particleSrc1.played);
        Assert.Equal(new[] { a.clips[3] }, a.specialSrc1.played);
        Assert.Empty(a.particleSrc2.played);
        Assert.Empty(a.specialSrc2.played);

        // The test expects dropSrc to keep playing through StopSounds.
        s.StopSounds();
        Assert.False(a.particleSrc1.isPlaying);
        Assert.False(a.specialSrc1.isPlaying);
        Assert.False(a.btnClickSrc.isPlaying);
        Assert.True(a.dropSrc.isPlaying);
    }
}
