// Stand-in for the Unity engine (not available here): the inspector attributes the game's fields carry.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public readonly float height;

        /// <summary>
        /// Unity also has a parameterless form giving a height of 8; this stub has only this
        /// constructor.
        /// </summary>
        public SpaceAttribute(float height)
        {
            this.height = height;
        }
    }
}
