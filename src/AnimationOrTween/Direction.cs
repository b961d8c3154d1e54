/*
 * Play direction whose integer values are signs: -1 for reverse, 1 for forward, and 0 for toggle.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
