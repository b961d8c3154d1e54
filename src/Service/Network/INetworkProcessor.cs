/*
 * Shared base of the network reader and writer: Start, Stop, a Stream set through SetStream, and
 * IOFailed.
 */
namespace Planet.Service.Network
{
    using System;
    using System.IO;

    public interface INetworkProcessor
    {
        event Action IOFailed;

        void Start();

        void Stop();

        void SetStream(Stream stream);
    }
}
