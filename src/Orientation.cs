/*
 * How a grocery is turned. NONE: not turned. LEFT and RIGHT lie on a side, which swaps the shape's
 * width and height.
 */
public enum Orientation
{
	NONE,
	UP,
	DOWN,
	LEFT,
	RIGHT
}
