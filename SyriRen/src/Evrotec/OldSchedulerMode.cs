namespace SyriRen.Evrotec
{
	/// <summary>
	/// Recording mode of a pre-2.0.17 per-camera time span (CRecordModeDescriptor), saved as a byte.
	/// </summary>
	public enum OldSchedulerMode : byte
	{
		Off = 0,
		Continuous = 1,
	}
}
