// Stand-in for Uniject (a customised variant): the base of the project's kernel-built components. See README.md.
namespace Uniject
{
    /// <summary>
    /// A plain class that acts as a component of its object: the base constructor registers it there and
    /// fills its [Specify] fields before the derived constructor body runs; the engine's frame loop then
    /// forwards Update, OnDestroy, OnApplicationFocus and OnApplicationQuit to it.
    /// </summary>
    public abstract class TestableComponent : ITestableComponent
    {
        protected TestableComponent(TestableGameObject obj)
        {
            Obj = obj;
            obj.Attach(this);
        }

        public TestableGameObject Obj { get; private set; }

        /// <summary>The component's own flag: true while its object is active.</summary>
        public bool enabled
        {
            get { return Obj.activeSelf; }
        }

        /// <summary>Shows or hides the object; a hidden object gets no Update.</summary>
        public virtual bool Enabled
        {
            get { return enabled; }
            set { Obj.SetActive(value); }
        }

        public virtual void Update()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnApplicationFocus(bool focus)
        {
        }

        public virtual void OnApplicationQuit()
        {
        }
    }
}
