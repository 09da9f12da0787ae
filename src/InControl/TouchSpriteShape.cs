/*
 * Shapes a touch sprite can take: an oval or a rectangle.
 */
namespace InControl
{
	public enum TouchSpriteShape
	{
		Oval,
		Rectangle
	}
}
