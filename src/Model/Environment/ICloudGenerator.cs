/*
 * Generates a cloud as jagged byte arrays from a size and a density, and turns that cloud into
 * IMeshData.
 */
using Planet.Model.Map;

namespace Planet.Model.Environment {
    public interface ICloudGenerator {
        byte[][] GenerateCloud(int size, float density);
        IMeshData RenderCloud(byte[][] cloud);
    }
}
