/*
 * Adds an EventReceived event carrying a ProtoEvent to the processor base.
 */
namespace Planet.Service.Network
{
    using System;

    using Model.Network.Protobuf.Event;

    public interface INetworkReader : INetworkProcessor
    {
        event Action<ProtoEvent> EventReceived;
    }
}
