// Stand-in for the Unity engine (UnityEngine): the editor attributes scripts carry; they do nothing here. See README.md.
using System;

namespace UnityEngine
{
    /// <summary>Names the script in the editor's component menu.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
            componentMenu = menuName;
        }

        public string componentMenu { get; }
    }

    /// <summary>Lets the script run in the editor outside play mode.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
