/*
 * Creates the sun, clouds, stars, moon and sky camera controllers, with one method per controller,
 * each returned as its interface type.
 */
using Planet.Controller.Environment;
using Planet.Tools;

namespace Planet.Model.Environment {
    public interface IEnvironmentControllersFactory {
        ISunController CreateSunController();
        ICloudsController CreateCloudsController();
        IStarsController CreateStarsController();
        IMoonController CreateMoonController();
        ISkyCameraController CreateSkyCameraController();
    }
}
