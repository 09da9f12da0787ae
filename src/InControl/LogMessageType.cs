/*
 * Severity levels that a log entry can carry: Info, Warning or Error.
 */
namespace InControl
{
	public enum LogMessageType
	{
		Info,
		Warning,
		Error
	}
}
