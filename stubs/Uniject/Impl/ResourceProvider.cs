// Stand-in for Uniject (a customised variant): [Resource] loading and scene paths. See README.md.
using System;
using Ninject;
using Ninject.Activation;
using UnityEngine;

namespace Uniject.Impl
{
    /// <summary>Provides the asset named by the [Resource] attribute on the target being injected.</summary>
    public class ResourceProvider<T> : Provider<T>
    {
        protected override T CreateInstance(IContext context)
        {
            var resource = (Resource) context.Request.Target.GetCustomAttributes(typeof(Resource), true)[0];
            return (T) Scene.Load(resource, typeof(T), context.Kernel);
        }
    }

    /// <summary>Scene paths and Resources loading shared by the providers.</summary>
    internal static class Scene
    {
        /// <summary>
        /// The object at a slash-separated path from a scene root. The scene file is not part of this code,
        /// so a root that no one made comes as a blank placeholder, as a missing resource does.
        /// </summary>
        internal static GameObject Find(string path)
        {
            var slash = path.IndexOf('/');
            var rootName = slash < 0 ? path : path.Substring(0, slash);
            var root = GameObject.Find("/" + rootName);
            if (root == null)
            {
                root = (GameObject) UnityEngine.Object.Instantiate(Resources.Load(rootName, typeof(GameObject)));
                root.name = rootName;
            }
            return slash < 0 ? root : root.transform.Find(path.Substring(slash + 1)).gameObject;
        }

        /// <summary>
        /// A TestableGameObject is a new instance of the prefab; anything else is the asset itself (for a
        /// component type such as NGUI's UIFont, the one on the prefab).
        /// </summary>
        internal static object Load(Resource resource, Type type, IKernel kernel)
        {
            if (type == typeof(TestableGameObject))
            {
                var obj = (GameObject) UnityEngine.Object.Instantiate(Resources.Load(resource.Path, typeof(GameObject)));
                obj.name = resource.Path.Substring(resource.Path.LastIndexOf('/') + 1);
                if (resource.ScenePath != null)
                {
                    obj.transform.parent = Find(resource.ScenePath).transform;
                }
                return new UnityGameObject(obj, kernel);
            }
            return Resources.Load(resource.Path, type);
        }
    }
}
