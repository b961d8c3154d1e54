// Stand-in for Uniject (a customised variant): the [Specify] and [Resource] injection attributes. See README.md.
using System;

namespace Uniject.Impl
{
    /// <summary>
    /// On a TestableComponent field or property: filled, before the constructor body runs, from the child
    /// of the owning object at <see cref="Child"/> ("" or none: the object itself), or from the scene object
    /// at <see cref="Path"/>. It may be a GameObject, a Unity component, an array of components (the
    /// object's and its children's) or a TestableComponent. On a TestableGameObject constructor parameter:
    /// the scene object at Path (or Child).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter)]
    public class SpecifyAttribute : Attribute
    {
        public SpecifyAttribute()
            : this("")
        {
        }

        public SpecifyAttribute(string child)
        {
            Child = child;
        }

        public string Child { get; private set; }

        /// <summary>A slash-separated scene path from a root object.</summary>
        public string Path { get; set; }

        /// <summary>Adds the component, or builds the TestableComponent, when the object has none yet.</summary>
        public bool CreateIfMissing { get; set; }
    }

    /// <summary>
    /// On a constructor parameter: the asset at <see cref="Path"/> under Resources. A TestableGameObject
    /// is a new instance of the prefab, named after the path's last part and put under the scene object
    /// at <see cref="ScenePath"/>. (No Attribute suffix: the project writes WhenTargetHas&lt;Resource&gt;.)
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class Resource : Attribute
    {
        public Resource(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public string ScenePath { get; set; }
    }
}
