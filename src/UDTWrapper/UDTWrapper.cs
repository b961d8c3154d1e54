/*
 * Declares P/Invoke entry points into the native library named by _dllName, which
 * UDTNetworkService and UdtStream call, by integer handle, to create sockets, connect, send and
 * receive.
 */
using System;
using System.Runtime.InteropServices;

namespace UDTWrapper
{
	public class UDTWrapper
	{
		const string _dllName = "udtex";

		[DllImport(_dllName)]
		public static extern int _CreateSocket();

		[DllImport(_dllName)]
		public static extern int _CloseSocket(int Handle);

		[DllImport(_dllName)]
		public static extern int _Connect(int Handle, string Host, int Port);

		[DllImport(_dllName)]
		public static extern IntPtr _GetLastErrorDescr();

		[DllImport(_dllName)]
		public static extern int _SendText(int Handle, string Text);

		[DllImport(_dllName)]
		public static extern int _SendData(int Handle, IntPtr Buf, int Len);

		/// <summary>
		/// UdtStream caps MaxLen at its unmanaged buffer's size and treats a return of zero or less
		/// as failure.
		/// </summary>
		[DllImport(_dllName)]
		public static extern int _RecvData(int Handle, IntPtr Buf, int MaxLen);
	}
}
