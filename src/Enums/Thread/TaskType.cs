using System;

namespace Planet.Enums.Thread {
	/// <summary>
	/// Bits over a ushort; tasks can belong to several groups.
	/// </summary>
	[Flags]
	public enum TaskType : ushort {
		Default			= 1 << 0,
		ChunkData		= 1 << 1,
		Connection	    = 1 << 2,
		BuildChunklet	= 1 << 3,
		RebuildMap		= 1 << 4,
		Dispose         = 1 << 5,
		Critical        = 1 << 6,
		/// <summary>
		/// Tasks that write to the network pipeline; dropped when the connection closes.
		/// </summary>
		PipelineSenders = 1 << 7,

		/// <summary>
		/// All leaves out Critical, so it does not cover every flag.
		/// </summary>
		All				= Default | ChunkData | Connection | BuildChunklet | RebuildMap | Dispose,
        
		/// <summary>
		/// Groups kept on disconnect: Critical | Dispose | Connection, which is 64 + 32 + 4 = 100.
		/// </summary>
		NotRemovableOnDisconnect = Critical | Dispose | Connection
	}
}
