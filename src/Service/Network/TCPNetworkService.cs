/*
 * Opens a TCP connection for the shared NetworkService base. Connect starts an asynchronous
 * connect, and a helper thread closes the socket if ConnectTimeout passes first. ConnectCallback
 * then finishes on the main thread: it stores the client and its stream and calls the connected or
 * error callback.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Planet.Controller;
using Planet.Enums;
using Planet.Tools;

namespace Planet.Service.Network
{
	public class TCPNetworkService : NetworkService
	{
		TcpClient _tcpClient;


		#region Implementation of INetworkService

		public TCPNetworkService(int port, int connectTimeout, int recvTimeout, int sendTimeout, IThreadController threadController, INetworkReader networkReader, INetworkWriter networkWriter) : base(port, connectTimeout, recvTimeout, sendTimeout, threadController, networkReader, networkWriter)
		{

		}

		/// <summary>
		/// Returns -1 until a client has been stored, which happens only in ConnectCallback.
		/// </summary>
		public override int SocketHandle { get { return _tcpClient != null && _tcpClient.Client != null ? _tcpClient.Client.Handle.ToInt32() : -1; } }

		#endregion

		public override void CloseSocket()
		{
			if(_tcpClient != null)
			{
				_tcpClient.Close();
			}
		}

		public override void Connect(string host)
		{
			if(string.IsNullOrEmpty(host))
			{
				throw new InvalidOperationException("_host field is null or empty");
			}
			Logger.Log(Logger.LogComponents.Network, string.Format("Connecting to: {0}:{1} using {2}", host, Port, this));
			Logger.LogToReport(Logger.LogComponents.Network, string.Format("Connecting to: {0}:{1} using {2}", host, Port, this));

			// NoDelay turns off Nagle batching, so small action packets go out at once; the two
			// timeouts apply to blocking reads and writes.
			var socket = new TcpClient
			{
				ReceiveTimeout = RecvTimeout,
				SendTimeout = SendTimeout,
				NoDelay = true
			};

			Logger.Log(Logger.LogComponents.Network, "Create TCP socket: " + socket.Client.Handle);

			// Only the first resolved address is used.
			var ip = Dns.GetHostAddresses(host)[0].ToString();

			socket.Client.Blocking = true;

			IAsyncResult result = socket.BeginConnect(ip, Port, ConnectCallback, socket);

			var thread = new System.Threading.Thread(() =>
			{
				// Waits up to ConnectTimeout milliseconds; closing the socket on expiry ends the
				// pending connect, so ConnectCallback still runs and takes an error path.
				bool success = result.AsyncWaitHandle.WaitOne(ConnectTimeout);
				if(!success)
				{
					socket.Close();
				}
			});
			thread.Start();
		}

		public override string ToString()
		{
			return ConnectionType.Tcp.ToString().ToUpper();
		}

		private void ConnectCallback(IAsyncResult ar)
		{
			// Runs on the main thread as a Connection task. Any exception from EndConnect or
			// GetStream leaves IsConnected unset and calls OnConnectionError. A
			// NullReferenceException is logged as a connect timeout.
			ThreadController.AddTaskToMainThread(() =>
			{
				try
				{
					_tcpClient = (TcpClient)ar.AsyncState;
					_tcpClient.EndConnect(ar);
					ReadWriteStream = _tcpClient.GetStream();
					IsConnected = true;
					OnConnected();
				}
				catch(NullReferenceException)
				{
					Logger.LogError(Logger.LogComponents.Network, "Connect Timeout");
					OnConnectionError();
				}
				catch(Exception ex)
				{
					Logger.LogException(ex);
					OnConnectionError();
				}
			}, false, Enums.Thread.TaskType.Connection);
		}
	}
}
