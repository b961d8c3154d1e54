namespace Planet.Enums {
    /// <summary>
    /// None is 0, the default value.
    /// </summary>
    public enum DirtyStatus {
	    None = 0,
	    PriorityDirty,
	    Dirty,
	    LightDirty
    }
}
