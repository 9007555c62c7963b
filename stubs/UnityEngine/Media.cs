// Stand-in for the Unity engine (UnityEngine): sprites, textures, renderers, particles, audio, animators and
// canvas components, holding the state the scripts set and read. Nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Format and mipChain are ignored in this stub, unlike Unity, which creates the texture in
        /// that format and with or without mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
    }

    public class Material : Object { }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>Its bounds are its rect in world units.</summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f));

        /// <summary>
        /// The pivot is ignored, so bounds stay centred at zero whatever pivot is passed, unlike
        /// Unity, where a pivot other than the centre shifts the sprite's bounds.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
            => new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class ParticleSystemRenderer : Renderer { }

    /// <summary>A particle system counts what it emits; it plays until stopped.</summary>
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int emitted;
        private Color _startColor = Color.white;

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        public struct MainModule
        {
            private readonly ParticleSystem _system;
            internal MainModule(ParticleSystem system) { _system = system; }
            public MinMaxGradient startColor { get => new MinMaxGradient(_system._startColor); set => _system._startColor = value.color; }
        }

        public MainModule main => new MainModule(this);

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Emit(int count) => emitted += count;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>An audio source plays its clip (or a one-shot) for the clip's length, or until Stop.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop;
        public float volume = 1f;
        /// <summary>Every clip this source has started, by Play or PlayOneShot, in order.</summary>
        [NonSerialized] public readonly List<AudioClip> played = new List<AudioClip>();
        private float _endTime = -1f;

        public bool isPlaying => _endTime >= 0 && (loop || Time.time < _endTime);

        public void Play()
        {
            if (clip == null) return;
            played.Add(clip);
            _endTime = Time.time + clip.length;
        }

        public void PlayOneShot(AudioClip shot)
        {
            if (shot == null) return;
            played.Add(shot);
            _endTime = Math.Max(_endTime, Time.time + shot.length);
        }

        public void Stop() => _endTime = -1f;
    }

    public struct AnimatorStateInfo
    {
        private readonly string _state;
        internal AnimatorStateInfo(string state) { _state = state; }
        public bool IsName(string name) => _state == name;
    }

    public class Animator : Behaviour
    {
        private string _state = "";
        public void Play(string stateName) => _state = stateName;
        /// <summary>
        /// The layer is ignored and the state changes at once in this stub, unlike Unity, which
        /// switches the state on that layer at the animator's next update.
        /// </summary>
        public void Play(string stateName, int layer) => _state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(_state);
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true;
    }

    public class CanvasRenderer : Component
    {
        private float _alpha = 1f;
        public void SetAlpha(float alpha) => _alpha = alpha;
        public float GetAlpha() => _alpha;
    }
}
