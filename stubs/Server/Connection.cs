// Stand-in for the game server: one client's link over TCP or UDT, and its framing (4-byte big-endian length, then the pMessage). See README.md.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using ProtoBuf;
using protocol;

namespace Planet.Server
{
    /// <summary>
    /// A connected client: reads its actions and writes events to it, one whole frame per write.
    /// The pMessage field numbered like a message's type carries its payload.
    /// </summary>
    internal sealed class Connection
    {
        private static readonly Dictionary<int, FieldInfo> Payloads = typeof(pMessage).GetFields()
            .Where(f => f.GetCustomAttribute<ProtoMemberAttribute>() != null && f.FieldType != typeof(pMessage.Type))
            .ToDictionary(f => f.GetCustomAttribute<ProtoMemberAttribute>().Tag);

        private readonly Func<byte[], int, int, int> _receive;
        private readonly Action<byte[], int> _send;
        private readonly Action _close;
        private readonly object _sendLock = new object();
        private bool _closed;

        public Connection(string name, Func<byte[], int, int, int> receive, Action<byte[], int> send, Action close)
        {
            Name = name;
            _receive = receive;
            _send = send;
            _close = close;
        }

        public string Name { get; private set; }

        /// <summary>The account logged in on this link, or null.</summary>
        public User User { get; set; }

        /// <summary>True once the server hangs on this link: what the client sends goes unanswered.</summary>
        public bool Hung { get; set; }

        public static Connection OverTcp(Socket socket)
        {
            socket.NoDelay = true;
            socket.SendTimeout = 5000;
            return new Connection("tcp " + socket.RemoteEndPoint, (b, o, n) => socket.Receive(b, o, n, SocketFlags.None),
                (b, n) => socket.Send(b, 0, n, SocketFlags.None), socket.Close);
        }

        public static Connection OverUdt(int handle)
        {
            return new Connection("udt #" + handle, (b, o, n) => Udt.Receive(handle, b, o, n),
                (b, n) => Udt.Send(handle, b, n), () => Udt._CloseSocket(handle));
        }

        /// <summary>The next message from the client; null when the link ended.</summary>
        public pMessage Read()
        {
            var head = new byte[4];
            if (!Fill(head))
                return null;
            var body = new byte[BinaryPrimitives.ReadInt32BigEndian(head)];
            return Fill(body) ? Serializer.Deserialize<pMessage>(new MemoryStream(body)) : null;
        }

        private bool Fill(byte[] buffer)
        {
            for (int got = 0, n; got < buffer.Length; got += n)
            {
                if ((n = _receive(buffer, got, buffer.Length - got)) <= 0)
                    return false;
            }
            return true;
        }

        /// <summary>The payload of a message: the field of its type's number, or null when it has none.</summary>
        public static object Payload(pMessage message)
        {
            return Payloads.TryGetValue((int)message.type, out var field) ? field.GetValue(message) : null;
        }

        /// <summary>Sends an event with its payload; a link that fails to take it is closed.</summary>
        public void Send(pMessage.Type type, IExtensible payload = null)
        {
            var message = new pMessage { type = type };
            if (payload != null)
                Payloads[(int)type].SetValue(message, payload);
            var frame = new MemoryStream();
            Serializer.SerializeWithLengthPrefix(frame, message, PrefixStyle.Fixed32BigEndian);
            lock (_sendLock)
            {
                try
                {
                    if (!_closed)
                        _send(frame.GetBuffer(), (int)frame.Length);
                }
                catch (Exception)
                {
                    Close();
                }
            }
        }

        public void Close()
        {
            lock (_sendLock)
            {
                if (_closed)
                    return;
                _closed = true;
            }
            try
            {
                _close();
            }
            catch (Exception)
            {
                // Already gone.
            }
        }
    }

    /// <summary>The udtex native library: the UDT shim under stubs/udtex.</summary>
    internal static class Udt
    {
        [DllImport("udtex")] public static extern int _Listen(string host, int port);
        [DllImport("udtex")] public static extern int _Accept(int handle);
        [DllImport("udtex")] public static extern int _CloseSocket(int handle);
        [DllImport("udtex")] private static extern int _RecvData(int handle, ref byte buffer, int maxLength);
        [DllImport("udtex")] private static extern int _SendData(int handle, ref byte buffer, int length);
        [DllImport("udtex")] private static extern IntPtr _GetLastErrorDescr();

        public static string LastError
        {
            get { return Marshal.PtrToStringAnsi(_GetLastErrorDescr()); }
        }

        public static int Receive(int handle, byte[] buffer, int offset, int count)
        {
            return _RecvData(handle, ref buffer[offset], count);
        }

        public static void Send(int handle, byte[] buffer, int count)
        {
            if (_SendData(handle, ref buffer[0], count) < 0)
                throw new IOException(LastError);
        }
    }
}
