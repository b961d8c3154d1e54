/*
 * Supplies cloud objects by size and density, and star objects.
 */
using Planet.View.Environment;

namespace Planet.Model.Environment {
    public interface IEnvironmentGameObjectFactory {
        ICloudGameObject GetCloud(int cloudSize, float density);
        IStarGameObject GetStar();
    }
}
