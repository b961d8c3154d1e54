/*
 * Connects over UDT through the native wrapper for the shared NetworkService base. Connect is
 * synchronous: it creates a native socket, resolves the host to its first address and connects. It
 * then wraps the handle in a UdtStream and queues OnConnected on the main thread. A failed create
 * or connect throws instead of calling an error callback.
 */
#region

using Planet.Controller;
using System;
using System.Net;
using UDTWrapper;
using Planet.Enums;
using Planet.Tools;

#endregion

namespace Planet.Service.Network
{
	public class UDTNetworkService : NetworkService
	{
		int _udtHandle;

		public UDTNetworkService(int port, int connectTimeout, int recvTimeout, int sendTimeout, IThreadController threadController, INetworkReader networkReader, INetworkWriter networkWriter) : base(port, connectTimeout, recvTimeout, sendTimeout, threadController, networkReader, networkWriter)
		{

		}

		public override int SocketHandle
		{
			get { return _udtHandle; }
		}

		public override void CloseSocket()
		{
			UDTWrapper.UDTWrapper._CloseSocket(_udtHandle);
			// Reset to -1 so that SocketHandle reports no socket after closing.
			_udtHandle = -1;
		}

		public override void Connect(string host)
		{
			if(string.IsNullOrEmpty(host))
			{
				throw new ArgumentNullException("host");
			}

			Logger.Log(Logger.LogComponents.Network, string.Format("Connecting to: {0}:{1} using {2}", host, Port, this));
			Logger.LogToReport(Logger.LogComponents.Network, string.Format("Connecting to: {0}:{1} using {2}", host, Port, this));

			_udtHandle = UDTWrapper.UDTWrapper._CreateSocket();
			Logger.Log(Logger.LogComponents.Network, "Create UDT socket: " + _udtHandle);

			// A handle of zero or less means creation failed, and a negative connect result means
			// the connect failed.
			if(_udtHandle > 0)
			{
				string ip = Dns.GetHostAddresses(host)[0].ToString();
				int result = UDTWrapper.UDTWrapper._Connect(_udtHandle, ip, Port);
				if(result >= 0)
				{
					IsConnected = true;
					ReadWriteStream = new UdtStream(_udtHandle);
					ThreadController.AddTaskToMainThread(OnConnected, false, Enums.Thread.TaskType.Default);
				}
				else
				{
					throw new Exception("Can't connect over UDT!!!");
				}
			}
			else
			{
				throw new Exception("Can't create UDT socket!!!");
			}
		}

		public override string ToString()
		{
			return ConnectionType.Udt.ToString().ToUpper();
		}
	}
}
