/*
 * Adds sending to the processor base: Send a ProtoAction, observe ActionSent and read Sending.
 */
namespace Planet.Service.Network
{
    using System;

    public interface INetworkWriter : INetworkProcessor
    {
        event Action<ProtoAction> ActionSent;

        void Send(ProtoAction action);

        bool Sending { get; }
    }
}
