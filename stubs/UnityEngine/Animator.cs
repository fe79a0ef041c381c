// Stand-in for the Unity engine (not available here): Animator, its controller and clips. Nothing
// is drawn; the animator keeps the state it was told to play.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        // Seconds (set by whoever builds the clip, as the imported animation would).
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        // Null until a controller is assigned, as for an Animator added without one.
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        private string stateName;

        public void Play(string stateName)
        {
            this.stateName = stateName;
        }
    }
}
