namespace Planet.Enums {
	/// <summary>
	/// Two light channels.
	/// </summary>
	public enum LightType {
		Sky,
		Block,
		/// <summary>
		/// Another name for Sky, used where sun light is meant.
		/// </summary>
		Sun = Sky
	}
}
