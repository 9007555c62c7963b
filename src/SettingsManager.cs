using UnityEngine;

/// <summary>
/// The sound calls of the "SettingPanel" object that every scene looks up. Each goes through the one
/// persistent AudioManager, found by its unique "Player" tag.
/// </summary>
public class SettingsManager : MonoBehaviour
{
    private AudioManager audioMngr;

    private AudioManager Audio
    {
        get
        {
            if (audioMngr == null)
            {
                audioMngr = GameObject.FindGameObjectWithTag("Player").GetComponent<AudioManager>();
            }
            return audioMngr;
        }
    }

    public void BtnClickSnd()
    {
        Audio.btnClickSrc.Play();
    }

    public void RevealSnd()
    {
        Audio.revealSrc.Play();
    }

    public void DropSnd()
    {
        Audio.dropSrc.Play();
    }

    public void LevelFinishSnd()
    {
        Audio.levelFinishSrc.Play();
    }

    public void PlayParticleSnd(int n)
    {
        Audio.PlayParticle1Snd(n);
    }

    public void PlayAtOnce(int n)
    {
        Audio.PlayAtOnce(n);
    }

    public void StopSounds()
    {
        Audio.StopSounds();
    }
}
