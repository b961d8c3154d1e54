namespace Planet.Enums {
	/// <summary>
	/// Two light channels.
	/// </summary>
	public enum LightType {
		Sky,
		Block
	}
}
