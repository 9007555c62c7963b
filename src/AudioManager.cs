/*
 * Holds the game's audio sources and clip lists and survives scene loads, keeping a single copy
 * alive through the Player tag check. Callers pick clips by array index: background music goes
 * through one source, one-shot effects through the click and two special sources, and looping
 * effects through two particle sources whose clip is replaced on each call. Music and effects each
 * have a mute flag that the two control methods can toggle or simply reapply.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioSource bgmSrc, btnClickSrc, settingClickSrc, revealSrc, dropSrc,fireSrc,levelFinishSrc;
    public AudioSource particleSrc1, particleSrc2, specialSrc1, specialSrc2;
    public AudioClip[] BGMClips, clips, particleClips;

    public int curBGMId;
    bool isBGMPlaying, isSoundPlaying;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        // If another Player-tagged object already exists when this one wakes, this new object is
        // destroyed and the earlier persistent copy is kept.
        var obj = GameObject.FindGameObjectsWithTag("Player");
        if (obj.Length > 1)
        {
            for (int i = 0; i < obj.Length; i++)
            {
                if (i!=0)
                {
                    Destroy(gameObject);
                }
            }
            
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        isBGMPlaying = isSoundPlaying = true;
    }

    /// <summary>
    /// Asking for the id already stored does nothing, so the playing track is not restarted;
    /// because curBGMId starts at its inspector value, a first request for that same id assigns no
    /// clip.
    /// </summary>
    public void ChangeBGM(int n)
    {
        if (curBGMId!=n)
        {
            bgmSrc.clip = BGMClips[n];
            bgmSrc.Play();
            curBGMId = n;
        }
    }

    public void PlayBtnClickSnd(int n)
    {
        // PlayOneShot lets quick repeated clicks overlap instead of cutting each other off.
        btnClickSrc.PlayOneShot(clips[n]);
    }
    public void PlayAtOnce(int n)
    {
        specialSrc1.PlayOneShot(clips[n]);
    }
    public void PlayAtOnce1(int n)
    {
        specialSrc2.PlayOneShot(clips[n]);
    }


    public void PlayParticle1Snd(int n)
    {
        // Assigning the clip and calling Play restarts this source, so a new particle sound
        // replaces the one in progress.
        particleSrc1.clip = particleClips[n];
        particleSrc1.Play();
    }

    public void PlayParticle2Snd(int n)
    {
        particleSrc2.clip = particleClips[n];
        particleSrc2.Play();
    }

    public void StopSounds()
    {
        btnClickSrc.Stop();
        particleSrc1.Stop();
        particleSrc2.Stop();
        specialSrc1.Stop();
        specialSrc2.Stop();
    }
    
    /// <summary>
    /// A zero argument reapplies the saved state without changing it; any other value flips it
    /// first. Example: while music is on, BGMControl(1) mutes bgmSrc and returns false.
    /// </summary>
    public bool BGMControl(int n)
    {
        if (n!=0)
        {
            isBGMPlaying = !isBGMPlaying; 
        }

        if (isBGMPlaying)
        {
            bgmSrc.mute = false;
        }
        else
        {
            bgmSrc.mute = true;
        }
        return isBGMPlaying;
    }


    /// <summary>
    /// Works like BGMControl but covers every effect source at once; bgmSrc is left alone.
    /// </summary>
    public bool SoundControl(int n)
    {
        if (n != 0)
        {
            isSoundPlaying = !isSoundPlaying;
        }

        if (isSoundPlaying)
        {
            btnClickSrc.mute = settingClickSrc.mute = dropSrc.mute = revealSrc.mute = fireSrc.mute = levelFinishSrc.mute = false;
            particleSrc1.mute = particleSrc2.mute = specialSrc1.mute = specialSrc2.mute =  false;
        }
        else
        {
            btnClickSrc.mute = settingClickSrc.mute = dropSrc.mute = revealSrc.mute = fireSrc.mute = levelFinishSrc.mute = true;
            particleSrc1.mute = particleSrc2.mute = specialSrc1.mute = specialSrc2.mute = true;
        }
        return isSoundPlaying;
    }

}
