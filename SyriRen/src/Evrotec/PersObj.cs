namespace SyriRen.Evrotec
{
	/// <summary>
	/// The object that a line of the settings file belongs to (first field of "Obj:Inst:Sub:Value").
	/// </summary>
	public enum PersObj
	{
		MainForm,
		Password,
		WindowMgr,
		Camera,
		CameraMgr,
		Email,
		Scheduler,
		Timeline,
		SetupCtrlForm,
		SetupCtrlForm_Aux,
		VideoFileManager,
		SaveImageOptions,
		RecordModeDescriptor,
		AlertsManager,
		AlertSounds,
		SyriRenOnline,
		DefaultDevicesToAllow
	}
}
