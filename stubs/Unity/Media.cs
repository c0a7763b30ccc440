// Stand-in for Unity 4's assets and media components (state only, nothing is played or drawn):
// AudioClip, AudioSource, Animation, Texture, Texture2D, Material, Shader, BoxCollider.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public bool playOnAwake = true;
        public float volume = 1f, pitch = 1f, panLevel = 1f, minDistance = 1f, maxDistance = 500f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    /// <summary>Legacy animation: nothing is played.</summary>
    public class Animation : Behaviour
    {
        public bool Play(string animation)
        {
            return true;
        }
    }

    /// <summary>Only the width is read (by the tests).</summary>
    public class Texture : Object
    {
        public int width { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;

        public Material(Shader shader)
        {
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }
}
