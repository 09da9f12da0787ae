/*
 * Units for touch control sizes: a percentage or an absolute pixel count.
 */
namespace InControl
{
	public enum TouchUnitType
	{
		Percent,
		Pixels
	}
}
