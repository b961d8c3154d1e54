/*
 * Base for a transport: subclasses open the connection, set ReadWriteStream and IsConnected, and
 * call OnConnected or OnConnectionError; they also supply CloseSocket and SocketHandle.
 * OnConnected gives the stream to the reader and writer, starts their threads and forwards their
 * events, with IOFailed from either one reported as ConnectionLost. Disconnect tears all of this
 * down and raises ConnectionLost itself. FinishSending polls the writer until it is idle or a
 * deadline passes, then raises SendingFinished.
 */
using System;
using System.IO;
using System.Timers;
using Planet.Controller;
using Planet.Enums;
using Planet.Enums.Thread;
using Planet.Model.Network;
using Planet.Model.Network.Protobuf.Event;
using Planet.Tools;

namespace Planet.Service.Network
{
    public abstract class NetworkService : INetworkService
    {
        #region Settings

        /// <summary>
        /// Poll period in milliseconds while FinishSending waits for the writer.
        /// </summary>
        private const int CheckDisconnectInterval = 250;
        /// <summary>
        /// Seconds FinishSending waits at most before reporting sending finished anyway.
        /// </summary>
        private const int MaxTimeDelayBeforeDisconnect = 3;

        #endregion

        protected readonly int Port;
        protected readonly int ConnectTimeout;
        protected readonly int RecvTimeout;
        protected readonly int SendTimeout;
        protected readonly IThreadController ThreadController;
        private readonly INetworkReader _networkReader;
        private readonly INetworkWriter _networkWriter;
        /// <summary>
        /// AutoReset keeps its default of true, so once started it ticks every 250 ms until
        /// DisconnectWaiting stops it.
        /// </summary>
        private readonly Timer _timer = new Timer { Interval = CheckDisconnectInterval };
        protected Stream ReadWriteStream;
        private DateTime _beginTime;

        protected NetworkService(int port, int connectTimeout, int recvTimeout, int sendTimeout, IThreadController threadController, INetworkReader networkReader,
            INetworkWriter networkWriter)
        {
            Port = port;
            ConnectTimeout = connectTimeout;
            RecvTimeout = recvTimeout;
            SendTimeout = sendTimeout;
            ThreadController = threadController;
            _networkReader = networkReader;
            _networkWriter = networkWriter;

            _timer.Elapsed += DisconnectWaiting;
        }

        #region INetworkService Members

        public abstract void Connect(string host);

        public abstract int SocketHandle { get; }
        public event Action<INetworkService> ConnectionSuccessful;
        public event Action ConnectionLost;
        public event Action<INetworkService> ConnectionError;
        public event Action SendingFinished;
        public event Action<ProtoAction> ActionSent;
        public event Action<ProtoEvent> EventReceived;

        public void Disconnect()
        {
            // IOFailed handlers are removed before the stream closes, since closing it makes the
            // reader and writer fail and would raise ConnectionLost a second time.
            _networkReader.IOFailed -= OnConnectionLost;
            _networkWriter.IOFailed -= OnConnectionLost;
            if (ReadWriteStream != null)
            {
                ReadWriteStream.Close();
            }
            GC.Collect();
            IsConnected = false;
            StopIO();
            CloseSocket();
            // Drops queued PipelineSenders tasks that belong to the closed session.
            ThreadController.Clear(TaskType.PipelineSenders);
            // ConnectionLost is raised here once, even for an intended disconnect.
            OnConnectionLost();
        }

        public void FinishSending()
        {
            // Does nothing when disconnected, so SendingFinished is then not raised.
            if (!IsConnected)
            {
                return;
            }

            _beginTime = DateTime.Now;
            _timer.Start();
        }

        private void DisconnectWaiting(object sender, ElapsedEventArgs e)
        {
            // Example: with the writer still busy, ticks at 250 ms, 500 ms and so on keep waiting
            // until the time since FinishSending exceeds 3 s, around the thirteenth tick; an idle
            // writer ends the wait at the first tick.
            if (!_networkWriter.Sending || e.SignalTime - _beginTime > TimeSpan.FromSeconds(MaxTimeDelayBeforeDisconnect))
            {
                _timer.Stop();
                OnSendingFinished();
            }
        }

        private void OnSendingFinished()
        {
            if (SendingFinished != null)
            {
                SendingFinished();
            }
        }

        private void StopIO()
        {
            _networkReader.Stop();
            _networkWriter.Stop();
            _networkReader.IOFailed -= OnConnectionLost;
            _networkWriter.IOFailed -= OnConnectionLost;
            _networkReader.EventReceived -= OnEventReceived;
            _networkWriter.ActionSent -= OnActionSent;
        }

        public void SendAction(ProtoAction protoAction)
        {
            // Actions sent while disconnected are dropped without notice.
            if (!IsConnected)
            {
                return;
            }

            if (protoAction.Logging)
            {
                Logger.LogToReport(Logger.LogComponents.Network, String.Format("Socket:{0} [Send action:{1}]", SocketHandle, protoAction));
            }

            _networkWriter.Send(protoAction);
        }

        public bool IsConnected { get; protected set; }

        public abstract void CloseSocket();

        #endregion

        private void StartIO()
        {
            // Each stream is set before Start, which throws when none is set.
            _networkReader.SetStream(ReadWriteStream);
            _networkReader.Start();

            _networkWriter.SetStream(ReadWriteStream);
            _networkWriter.Start();

            _networkReader.EventReceived += OnEventReceived;
            _networkWriter.ActionSent += OnActionSent;

            _networkReader.IOFailed += OnConnectionLost;
            _networkWriter.IOFailed += OnConnectionLost;
        }

        /// <summary>
        /// Called by subclasses once the stream is ready; IO starts before ConnectionSuccessful is
        /// raised, so listeners can send at once.
        /// </summary>
        protected void OnConnected()
        {
            StartIO();
            if (ConnectionSuccessful != null)
            {
                ConnectionSuccessful(this);
            }
        }

        protected void OnConnectionLost()
        {
            if (ConnectionLost != null)
            {
                ConnectionLost();
            }
        }

        protected void OnConnectionError()
        {
            if (ConnectionError != null)
            {
                ConnectionError(this);
            }
        }

        private void OnActionSent(ProtoAction protoAction)
        {
            if (ActionSent != null)
            {
                ActionSent(protoAction);
            }
        }

        private void OnEventReceived(ProtoEvent protoEvent)
        {
            if (protoEvent.Logging)
            {
                Logger.LogToReport(Logger.LogComponents.Network, String.Format("Socket:{0} [Proto event: {1} received]", SocketHandle, protoEvent));
            }

            if (EventReceived != null)
            {
                EventReceived(protoEvent);
            }
        }
    }
}
