namespace SyriRen.Logging
{
	/// <summary>
	/// Specifies the level of log.
	/// </summary>
	public enum LogLevel
	{
		/// <summary>
		/// OFF.
		/// </summary>
		Off = 0,

		/// <summary>
		/// Error.
		/// </summary>
		Error = 1,

		/// <summary>
		/// Warning.
		/// </summary>
		Warning = 2,

		/// <summary>
		/// Info.
		/// </summary>
		Info = 3,

		/// <summary>
		/// Verbose.
		/// </summary>
		Verbose = 4
	}
}
