// Stand-in for the Unity engine's UnityEngine.Video player: it holds its texture and playing state.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public Texture texture { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
    }
}
