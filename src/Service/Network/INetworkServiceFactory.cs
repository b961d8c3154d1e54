/*
 * Creates an INetworkService for a given ConnectionType.
 */
namespace Planet.Service.Network
{
    using Enums;

    public interface INetworkServiceFactory
    {
        INetworkService CreateNetworkService(ConnectionType connectionType);
    }
}
