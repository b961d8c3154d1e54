// Stand-in for Uniject (a customised variant): TestableGameObject over the engine's GameObject. See README.md.
using System;
using System.Collections.Generic;
using System.Reflection;
using Ninject;
using Ninject.Parameters;
using UnityEngine;

namespace Uniject.Impl
{
    /// <summary>A game object of the engine; the kernel that made it builds the components its [Specify] fields ask for.</summary>
    public class UnityGameObject : TestableGameObject
    {
        private readonly IKernel _kernel;
        private readonly UnityTransform _transform;

        public UnityGameObject(GameObject obj, IKernel kernel)
        {
            this.obj = obj;
            _kernel = kernel;
            _transform = new UnityTransform(obj);
        }

        public GameObject obj { get; private set; }

        public override ITransform Transform
        {
            get { return _transform; }
        }

        public override string name
        {
            get { return obj.name; }
            set { obj.name = value; }
        }

        public override bool activeSelf
        {
            get { return obj.activeSelf; }
        }

        public override bool destroyed
        {
            get { return obj == null; }
        }

        public override void SetActive(bool active)
        {
            obj.SetActive(active);
        }

        public override void Destroy()
        {
            UnityEngine.Object.Destroy(obj);
        }

        public override T getComponent<T>()
        {
            return obj.GetComponent<T>();
        }

        internal override void Attach(TestableComponent component)
        {
            var host = obj.GetComponent<TestableComponentHost>();
            if (host == null)
            {
                host = obj.AddComponent<TestableComponentHost>();
            }
            host.Components.Add(component);
            const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = component.GetType(); type != typeof(TestableComponent); type = type.BaseType)
            {
                foreach (var field in type.GetFields(members))
                {
                    var specify = (SpecifyAttribute) Attribute.GetCustomAttribute(field, typeof(SpecifyAttribute));
                    if (specify != null)
                    {
                        field.SetValue(component, Specified(specify, field.FieldType));
                    }
                }
                foreach (var property in type.GetProperties(members))
                {
                    var specify = (SpecifyAttribute) Attribute.GetCustomAttribute(property, typeof(SpecifyAttribute));
                    if (specify != null)
                    {
                        property.SetValue(component, Specified(specify, property.PropertyType));
                    }
                }
            }
        }

        private object Specified(SpecifyAttribute specify, Type type)
        {
            var target = specify.Path != null ? Scene.Find(specify.Path) : specify.Child == "" ? obj : Child(specify.Child);
            if (target == null || type == typeof(GameObject))
            {
                return target;
            }
            if (type.IsArray)
            {
                var inChildren = typeof(UnityGameObject).GetMethod("InChildren", BindingFlags.NonPublic | BindingFlags.Static);
                return inChildren.MakeGenericMethod(type.GetElementType()).Invoke(null, new object[] { target });
            }
            if (typeof(TestableComponent).IsAssignableFrom(type))
            {
                var host = target.GetComponent<TestableComponentHost>();
                var existing = host == null ? null : host.Components.Find(type.IsInstanceOfType);
                if (existing != null || !specify.CreateIfMissing)
                {
                    return existing;
                }
                var owner = new UnityGameObject(target, _kernel);
                return _kernel.Get(type, new TypeMatchingConstructorArgument(typeof(TestableGameObject), (context, t) => owner));
            }
            var unityComponent = target.GetComponent(type);
            return unityComponent == null && specify.CreateIfMissing ? target.AddComponent(type) : unityComponent;
        }

        private static T[] InChildren<T>(GameObject target)
        {
            return target.GetComponentsInChildren<T>(true);
        }

        private GameObject Child(string path)
        {
            var child = obj.transform.Find(path);
            return child == null ? null : child.gameObject;
        }
    }

    /// <summary>Added to each object that carries TestableComponents: forwards the engine's messages to them.</summary>
    internal class TestableComponentHost : MonoBehaviour
    {
        internal readonly List<TestableComponent> Components = new List<TestableComponent>();

        private void Update()
        {
            foreach (var component in Components.ToArray())
            {
                component.Update();
            }
        }

        private void OnDestroy()
        {
            foreach (var component in Components.ToArray())
            {
                component.OnDestroy();
            }
        }

        private void OnApplicationFocus(bool focus)
        {
            foreach (var component in Components.ToArray())
            {
                component.OnApplicationFocus(focus);
            }
        }

        private void OnApplicationQuit()
        {
            foreach (var component in Components.ToArray())
            {
                component.OnApplicationQuit();
            }
        }
    }
}
