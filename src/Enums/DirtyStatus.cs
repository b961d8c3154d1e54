namespace Planet.Enums {
    /// <summary>
    /// None is 0, the default value.
    /// </summary>
    public enum DirtyStatus {
	    None = 0,
	    /// <summary>
	    /// Another name for None: nothing waits to be rebuilt.
	    /// </summary>
	    Clear = None,
	    PriorityDirty,
	    Dirty,
	    LightDirty
    }
}
