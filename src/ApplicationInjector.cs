/*
 * Lazily builds one shared Ninject kernel from four modules and returns it from get(). The first
 * call also creates a LevelLoadListener object.
 */
using Uniject.Impl;
using Ninject;
using Ninject.Activation;
using UnityEngine;
using Uniject;
using Planet.Perfomance;

namespace Planet
{
    public class ApplicationInjector
    {
        private static IKernel kernel;

        public static object levelScope = new object();

        public static IKernel get()
        {
            // The kernel and listener object are created together only on the first call. Later
            // calls return the stored kernel without creating another listener.
            if(kernel == null)
            {
                kernel = new StandardKernel(
                    new UnityNinjectSettings(),
                    new UnityModule(),
                    new LateBoundModule(),
                    new PlanetModule()
                );
                var levelLoadListenerObject = new GameObject();
                // DontDestroyOnLoad keeps the listener object alive when Unity loads a new scene.
                GameObject.DontDestroyOnLoad(levelLoadListenerObject);
                levelLoadListenerObject.name = "LevelLoadListener";
                levelLoadListenerObject.AddComponent<LevelLoadListener>();
            }

            return kernel;
        }

        private static object scoper(IContext context)
        {
            return levelScope;
        }
    }
}
