// Unity エンジンのスタンドイン（このプロジェクトのために書いたもの。Unity ではない）: 描画・音・パーティクル
using System.Collections.Generic;

namespace UnityEngine
{
    // playOnAwake ならオブジェクトがアクティブになったときに再生が始まる
    public class ParticleSystem : Component
    {
        public bool playOnAwake;
        public float duration = 1;
        public bool loop;

        bool playing;
        float time;

        public bool isPlaying => playing && gameObject.activeInHierarchy;

        /// <summary>
        /// Pause and Stop ignore withChildren and clear only this system's flag, whereas Unity with
        /// withChildren true also pauses or stops child particle systems.
        /// </summary>
        public void Pause(bool withChildren) => playing = false;

        public void Stop(bool withChildren) => playing = false;

        internal override void Activated()
        {
            playing = playOnAwake;
            time = 0;
        }

        internal void Tick()
        {
            time += Time.deltaTime;
            if (!loop && time >= duration)
            {
                playing = false;
            }
        }
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class Material : Object
    {
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;

        public Vector2 GetTextureOffset(string name) => offsets.GetValueOrDefault(name);
    }

    public class AudioClip : Object
    {
    }

    // 音は鳴らさず、鳴らすように言われたものを覚えておく
    public class AudioSource : Component
    {
        public AudioClip clip;
        public AudioClip lastOneShot;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color;
    }
}
