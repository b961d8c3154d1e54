using System;
using System.IO;
using System.Runtime.InteropServices;
using UDTWrapper;
using UnityEngine;

namespace Planet.Service.Network
{
	/// <summary>
	/// Stream over a UDT socket that copies through unmanaged buffers. The buffers are allocated
	/// per instance and freed when the stream is finalized: a reader blocked in _RecvData still
	/// fills its buffer after Close.
	/// </summary>
	class UdtStream : Stream
	{
		const int ReadBufferSize = 10000;
		const int WriteBufferSize = 5000;

		private readonly int _udtHandle;
		private bool _closed;

		private readonly IntPtr _readBuffer = Marshal.AllocHGlobal(ReadBufferSize);
		private readonly IntPtr _writeBuffer = Marshal.AllocHGlobal(WriteBufferSize);

		public UdtStream(int udtHandle)
		{
			_udtHandle = udtHandle;
			_closed = false;
		}

		public override void Flush()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Reads at most 10000 bytes per call. A zero or negative native result throws IOException
		/// instead of returning 0, so end of stream shows up as an exception.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			if(_closed)
			{
				throw new IOException("Read on closed socket not available");
			}
			int length = UDTWrapper.UDTWrapper._RecvData(_udtHandle, _readBuffer, Mathf.Min(count, ReadBufferSize));
			if(length <= 0)
			{
				throw new IOException("Read length less than or equal 0");
			}

			Marshal.Copy(_readBuffer, buffer, offset, length);
			return length;
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException();
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Writes in chunks of at most 5000 bytes until all bytes are sent; a failed send throws
		/// IOException.
		/// </summary>
		public override void Write(byte[] buffer, int offset, int count)
		{
			if(_closed)
			{
				throw new IOException("Read on closed socket not available");
			}
			while(count > 0)
			{
				int length = Mathf.Min(count, WriteBufferSize);
				Marshal.Copy(buffer, offset, _writeBuffer, length);
				int sent = UDTWrapper.UDTWrapper._SendData(_udtHandle, _writeBuffer, length);
				if(sent <= 0)
				{
					throw new IOException("Write failed");
				}
				offset += sent;
				count -= sent;
			}
		}

		public override bool CanRead
		{
			get { return !_closed; }
		}

		public override bool CanSeek
		{
			get { throw new NotSupportedException(); }
		}

		public override bool CanWrite
		{
			get { return !_closed; }
		}

		public override long Length
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// An auto-property that stores a value and has no effect on reads or writes.
		/// </summary>
		public override long Position { get; set; }

		public override void Close()
		{
			// Disconnect may close the stream again. base.Close suppresses the finalizer, which
			// frees the buffers, so it is registered again once, on the first Close only.
			if(_closed)
			{
				return;
			}
			base.Close();
			GC.ReRegisterForFinalize(this);
			_closed = true;
		}

		~UdtStream()
		{
			Marshal.FreeHGlobal(_readBuffer);
			Marshal.FreeHGlobal(_writeBuffer);
		}
	}
}
