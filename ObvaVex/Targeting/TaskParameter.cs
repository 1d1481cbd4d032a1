/*
 * Keyword strings for task parameters, each spelling its own field name exactly. As const values
 * they are copied into calling code at compile time, so a changed value needs dependent code
 * rebuilt.
 */
namespace ObvaVex.Targeting
{
	/// <summary>
	/// Task parameter's keywords
	/// </summary>
	public static class TaskParameter
	{
		public const string AUTOSTART = "AUTOSTART";
		public const string BACKGROUND = "BACKGROUND";
		public const string CALLBACK = "CALLBACK";
		public const string DELAY = "DELAY";
		public const string EVENT = "EVENT";
		public const string FREEWHEELING = "FREEWHEELING";
		public const string INTERVAL = "INTERVAL";
		public const string PRIORITY = "PRIORITY";
		public const string SENSITIVITY = "SENSITIVITY";
		public const string SINGLE = "SINGLE";
		public const string SYSTEM = "SYSTEM";
		public const string WATCHDOG = "WATCHDOG";
	}
}
