namespace Planet.Enums.Thread {
	/// <summary>
	/// MainThread is -1 and RunAlways 0; the rest count on from 1.
	/// </summary>
	public enum Priority {
		MainThread = -1,
		RunAlways = 0,
		Highest,
		High,
		Normal,
		BelowNormal,
		/// <summary>
		/// Its own worker, which neither throttles the others nor is throttled.
		/// </summary>
		Critical
	}
}
