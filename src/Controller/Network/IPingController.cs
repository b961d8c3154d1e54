/*
 * Ping contract: Start and Stop, an INetworkService supplied through InitializeNetworkService, and
 * a ConnectionLost event.
 */
using System;
using Planet.Service.Network;

namespace Planet.Controller.Network {
    public interface IPingController {
        event Action ConnectionLost;

        void Start();
        void Stop();

        void InitializeNetworkService(INetworkService networkService);
    }
}
