using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the tests need to do the engine's part: build the objects a scene holds, the persistent sound
/// objects every scene looks up, and sprites and clips as placeholders for art.
/// </summary>
public static class TestKit
{
    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>An object with an Image, as most of the scripts' objects are.</summary>
    public static GameObject Img(string name, GameObject parent = null, bool active = true, Vector3 pos = default)
    {
        var go = Obj(name, parent, active);
        go.AddComponent<Image>();
        go.transform.position = pos;
        return go;
    }

    public static GameObject[] Imgs(string prefix, int n, GameObject parent = null, bool active = true)
    {
        var list = new GameObject[n];
        for (int i = 0; i < n; i++) list[i] = Img(prefix + i, parent, active);
        return list;
    }

    public static Sprite Spr(string name, float w = 100, float h = 100)
    {
        var s = Sprite.Create(new Texture2D((int)w, (int)h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    public static Sprite[] Sprs(string prefix, int n)
    {
        var list = new Sprite[n];
        for (int i = 0; i < n; i++) list[i] = Spr(prefix + i);
        return list;
    }

    public static AudioClip Clip(string name, float seconds = 1f) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    public static Text Label(string name, GameObject parent = null) => Obj(name, parent).AddComponent<Text>();

    public static ParticleSystem Particle(string name, GameObject parent = null) => Obj(name, parent).AddComponent<ParticleSystem>();

    /// <summary>The persistent AudioManager (tagged "Player", every source with a clip) and the scene's "SettingPanel".</summary>
    public static AudioManager Sound()
    {
        var am = Obj("AudioManager");
        am.tag = "Player";
        var audio = am.AddComponent<AudioManager>();
        AudioSource Src(string n) { var s = Obj(n, am).AddComponent<AudioSource>(); s.clip = Clip(n); return s; }
        audio.bgmSrc = Src("bgm"); audio.btnClickSrc = Src("btnClick"); audio.settingClickSrc = Src("settingClick");
        audio.revealSrc = Src("reveal"); audio.dropSrc = Src("drop"); audio.fireSrc = Src("fire");
        audio.levelFinishSrc = Src("levelFinish"); audio.particleSrc1 = Src("particle1"); audio.particleSrc2 = Src("particle2");
        audio.specialSrc1 = Src("special1"); audio.specialSrc2 = Src("special2");
        audio.BGMClips = new[] { Clip("bgm0"), Clip("bgm1") };
        audio.clips = new AudioClip[10];
        audio.particleClips = new AudioClip[10];
        for (int i = 0; i < 10; i++) { audio.clips[i] = Clip("clip" + i); audio.particleClips[i] = Clip("particle" + i); }
        Obj("SettingPanel").AddComponent<SettingsManager>();
        return audio;
    }

    /// <summary>Puts the pointer on an object, as a drag over it would.</summary>
    public static void PointAt(GameObject target) => Engine.SetPointer(target.transform.position);
}
