/*
 * Connects to a host string and sends ProtoAction values. ConnectionSuccessful and ConnectionError
 * pass the service itself, ConnectionLost has no arguments, and ActionSent and EventReceived carry
 * the action or event. FinishSending is paired with SendingFinished. Disconnect and CloseSocket
 * are separate calls, and SocketHandle exposes an int.
 */
namespace Planet.Service.Network
{
    using System;

    public interface INetworkService
    {
        event Action ConnectionLost;

        event Action<INetworkService> ConnectionSuccessful;

        event Action<INetworkService> ConnectionError;

        event Action<ProtoAction> ActionSent;

        event Action<Model.Network.Protobuf.Event.ProtoEvent> EventReceived;

        event Action SendingFinished;

        void Connect(string host);

        void Disconnect();

        void FinishSending();

        void SendAction(ProtoAction protoAction);

        bool IsConnected { get; }

        int SocketHandle { get; }

        void CloseSocket();
    }
}
