namespace SyriRen.Evrotec
{
	/// <summary>
	/// How another time span lies against this one (CRecordModeDescriptor.CheckForOverlap): not at all,
	/// inside it, around it, over its start or over its end.
	/// </summary>
	public enum OverlapType
	{
		None,
		SubSet,
		SuperSet,
		FrontEnd,
		TailEnd,
	}
}
