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
		Verbose = 4,

		/// <summary>
		/// All: a writer configured with All, or a message written with All, is dropped.
		/// </summary>
		All = 5,

		// Names used by callers, equal to the level their messages carry.
		Exception = Error, ERROR = Error, E = Error, vERROR = Error, V_Error = Error, Severe = Error, trace = Error, vEVROTEC = Error,
		SIGNIFICANT = Warning, Minimal = Warning,
		Information = Info, INFORMATION = Info, Informational = Info, V_Info = Info, Event = Info, Message = Info, Notice = Info,
		vSESS_HIST = Info, Normal = Info, Loud = Info,
		Debug = Verbose, Detail = Verbose
	}
}
