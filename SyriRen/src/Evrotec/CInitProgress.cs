namespace SyriRen.Evrotec
{
	/// <summary>
	/// The splash screen's start-up progress scale: the number of init steps the progress bar counts to. The e-mail
	/// step passes it as the total; the other steps pass the same total (18) as a number.
	/// </summary>
	public enum CInitProgress
	{
		Reg_Init_Email = 18
	}
}
