/*
 * Builds environment objects resolved from the Ninject kernel. A cloud is generated as data,
 * rendered to a mesh, and copied into a newly resolved cloud object. A star is resolved as is,
 * with no extra setup.
 */
using Ninject;
using Planet.View.Environment;

namespace Planet.Model.Environment
{
    public class EnvironmentGameObjectFactory : IEnvironmentGameObjectFactory
    {
        #region private fields

        private readonly IKernel _kernel;
        private readonly ICloudGenerator _cloudGenerator;

        #endregion private fields

        public EnvironmentGameObjectFactory(IKernel kernel, ICloudGenerator cloudGenerator)
        {
            _kernel = kernel;
            _cloudGenerator = cloudGenerator;
        }

        public ICloudGameObject GetCloud(int cloudSize, float density)
        {
            var cloudData = _cloudGenerator.GenerateCloud(cloudSize, density);
            var mesh = _cloudGenerator.RenderCloud(cloudData);

            // A cloud whose rendered mesh has no vertices returns null instead of an object, so
            // callers must check the result.
            if (mesh.Vertices.Count > 0)
            {
                var cloud = _kernel.Get<ICloudGameObject>();
                mesh.ToMesh(cloud.MeshFilter.mesh, cloud.Renderer);
                // Fills in one zero UV per vertex so that the UV array is as long as the vertex
                // array.
                cloud.MeshFilter.mesh.uv = new UnityEngine.Vector2[cloud.MeshFilter.mesh.vertices.Length];

                return cloud;
            }

            // use this condition to catch empty clouds
            else
            {
                return null;
            }
        }

        public IStarGameObject GetStar()
        {
            var star = _kernel.Get<IStarGameObject>();
            return star;
        }
    }
}
