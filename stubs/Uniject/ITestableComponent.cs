// Stand-in for Uniject (a customised variant): the component interface the project's view interfaces extend. See README.md.
namespace Uniject
{
    /// <summary>A component that lives on a <see cref="TestableGameObject"/>.</summary>
    public interface ITestableComponent
    {
        TestableGameObject Obj { get; }

        /// <summary>Whether the component's object is shown and receives frame messages.</summary>
        bool Enabled { get; set; }
    }
}
