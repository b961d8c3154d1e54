// Stand-in for Uniject (a customised variant): the GameObject-boundary scope. See README.md.
using Ninject.Activation;

namespace Uniject
{
    /// <summary>Ninject scopes tied to game objects.</summary>
    public static class Scoping
    {
        /// <summary>
        /// The scope of the nearest TestableComponent being built above this request: everything resolved
        /// in this scope while one component is built is shared by it (one object, one entity), and the
        /// next component gets its own. Outside any component the request is transient.
        /// </summary>
        public static object GameObjectBoundaryScoper(IContext context)
        {
            for (var parent = context.Request.ParentContext; parent != null; parent = parent.Request.ParentContext)
            {
                if (parent.Plan != null && typeof(TestableComponent).IsAssignableFrom(parent.Plan.Type))
                {
                    return parent;
                }
            }
            return null;
        }
    }
}
