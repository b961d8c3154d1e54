/*
 * Inverse swaps each of the six directions for its opposite and turns any other value into None.
 * GetCardinalDirectionByRotation sorts a float rotation into four directions.
 */
namespace Planet.Enums
{
	public static class CardinalDirectionsExtensions
	{
		public static CardinalDirections Inverse(this CardinalDirections dir)
		{
			switch (dir)
			{
				case CardinalDirections.Bottom: return CardinalDirections.Top;
				case CardinalDirections.Top: return CardinalDirections.Bottom;
				case CardinalDirections.North: return CardinalDirections.South;
				case CardinalDirections.South: return CardinalDirections.North;
				case CardinalDirections.West: return CardinalDirections.East;
				case CardinalDirections.East: return CardinalDirections.West;
				default: return CardinalDirections.None;
			}
		}

		/// <summary>
		/// The bounds are checked in rising order, so rotY 3.0 fails the first two and returns
		/// South. Negative values give North, and so does anything from 5.495 up, which closes the
		/// wrap back to the start.
		/// </summary>
		public static CardinalDirections GetCardinalDirectionByRotation(this float rotY)
		{
			if (rotY < 0.785f) return CardinalDirections.North;
			if (rotY < 2.355f) return CardinalDirections.East;
			if (rotY < 3.925f) return CardinalDirections.South;
			return rotY < 5.495f ? CardinalDirections.West : CardinalDirections.North;
		}
	}
}
