/*
 * Returns the INetworkService bound in the Ninject kernel under the name of the given connection
 * type, such as "Tcp" for ConnectionType.Tcp.
 */
using Ninject;
using Planet.Enums;

namespace Planet.Service.Network
{
public class NetworkServiceFactory : INetworkServiceFactory
    {
        private readonly IKernel _kernel;

        public NetworkServiceFactory(IKernel kernel)
        {
            _kernel = kernel;
        }

        public INetworkService CreateNetworkService(ConnectionType connectionType)
        {
            return _kernel.Get<INetworkService>(connectionType.ToString());
        }
    }
}
