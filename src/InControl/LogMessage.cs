/*
 * Log entry that pairs the message text with its severity level.
 */
namespace InControl
{
	public struct LogMessage
	{
		public string text;
		public LogMessageType type;
	}
}
