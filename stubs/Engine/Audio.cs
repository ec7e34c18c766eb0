// Stand-in for UnityEngine.AudioClip and AudioSource: a clip is a named sound with no samples
// (a clip whose file is missing is a blank one); a source keeps its clip and whether it plays,
// its volume and loop. No sound is made.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
    }
}
