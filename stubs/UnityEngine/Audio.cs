// Stand-in for the Unity engine (not available here): AudioSource and AudioClip. Nothing is heard;
// a source plays for its clip's length (for ever when it loops) in game time.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Seconds; a placeholder clip for missing sound data is 0 long.
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        private bool playing;
        private float startTime;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.realtimeSinceStartup - startTime < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
