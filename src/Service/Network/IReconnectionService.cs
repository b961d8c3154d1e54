/*
 * Raises PerformReconnect or PerformQuit, both without arguments.
 */
namespace Planet.Service.Network
{
    using System;

    public interface IReconnectionService
    {
        event Action PerformReconnect;

        event Action PerformQuit;
    }
}
