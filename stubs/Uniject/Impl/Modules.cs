// Stand-in for Uniject (a customised variant): the kernel settings and modules ApplicationInjector starts with. See README.md.
using Ninject;
using Ninject.Activation;
using Ninject.Modules;
using UnityEngine;

namespace Uniject.Impl
{
    /// <summary>Kernel settings: no extension assemblies are searched for (there are none).</summary>
    public class UnityNinjectSettings : NinjectSettings
    {
        public UnityNinjectSettings()
        {
            LoadExtensions = false;
        }
    }

    /// <summary>
    /// Game objects and assets: a [Resource] parameter gets the loaded asset, a [Specify] TestableGameObject
    /// parameter the scene object at its path, and a bare TestableGameObject a new object per component built
    /// (see <see cref="Scoping.GameObjectBoundaryScoper"/>).
    /// </summary>
    public class UnityModule : NinjectModule
    {
        public override void Load()
        {
            Bind<TestableGameObject>().ToMethod(NewObject).InScope(Scoping.GameObjectBoundaryScoper);
            Bind<TestableGameObject>().ToMethod(SceneObject).WhenTargetHas<SpecifyAttribute>();
            Bind<TestableGameObject>().ToProvider<ResourceProvider<TestableGameObject>>().WhenTargetHas<Resource>();
            Bind<AudioClip>().ToProvider<ResourceProvider<AudioClip>>().WhenTargetHas<Resource>();
            Bind<Material>().ToProvider<ResourceProvider<Material>>().WhenTargetHas<Resource>();
            Bind<Font>().ToProvider<ResourceProvider<Font>>().WhenTargetHas<Resource>();
        }

        private static TestableGameObject NewObject(IContext context)
        {
            var target = context.Request.Target;
            var obj = new GameObject(target == null ? "GameObject" : target.Member.DeclaringType.Name);
            return new UnityGameObject(obj, context.Kernel);
        }

        private static TestableGameObject SceneObject(IContext context)
        {
            var specify = (SpecifyAttribute) context.Request.Target.GetCustomAttributes(typeof(SpecifyAttribute), true)[0];
            return new UnityGameObject(Scene.Find(specify.Path ?? specify.Child), context.Kernel);
        }
    }

    /// <summary>Late-bound factories: an IFactory&lt;T&gt; resolves T from the kernel on each Create.</summary>
    public class LateBoundModule : NinjectModule
    {
        public override void Load()
        {
            Bind(typeof(IFactory<>)).To(typeof(KernelFactory<>));
        }
    }
}
