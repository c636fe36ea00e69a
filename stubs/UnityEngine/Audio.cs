// Stand-in for the Unity engine's audio: clips and sources only hold their values; nothing is heard.
namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear,
        Custom
    }

    public class AudioClip : Object
    {
        // A blank placeholder clip lasts no time unless the host gives it a length.
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        private float endTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float spatialBlend { get; set; }
        public AudioRolloffMode rolloffMode { get; set; }
        public bool isPlaying => clip != null && (loop || Time.time < endTime) && endTime >= 0;

        public void Play()
        {
            endTime = clip != null ? Time.time + clip.length : -1;
        }

        public void Stop()
        {
            endTime = -1;
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
        }
    }
}
