namespace Boomlagoon.JSON
{
	/// <summary>
	/// Represents possible value types for a JSONValue object.
	/// </summary>
	public enum JSONValueType
	{
		/// <summary>
		/// The value is a string.
		/// </summary>
		String,
		/// <summary>
		/// The value is a double precision floating point.
		/// </summary>
		Number,
		/// <summary>
		/// The value is another JSON object.
		/// </summary>
		Object,
		/// <summary>
		/// The value is an array of JSON values.
		/// </summary>
		Array,
		/// <summary>
		/// The value is true or false.
		/// </summary>
		Boolean,
		/// <summary>
		/// The value is null.
		/// </summary>
		Null
	}
}
