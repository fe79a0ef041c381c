// Stand-in for the Unity engine (not available here): Behaviour — a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (this is MonoBehaviour)
                    PlayerLoop.Refresh((MonoBehaviour)this);
            }
        }
    }
}
