// Stand-in for the Unity engine (UnityEngine): the editor attributes AddComponentMenu and ExecuteInEditMode. See README.md.
using System;

namespace UnityEngine
{
    /// <summary>Names a component's place in the editor's menu; no effect here.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
            this.menuName = menuName;
        }

        public string menuName { get; }
    }

    /// <summary>Lets a behaviour run in the editor; no effect here.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
