using System;

namespace SyriRen.Controls
{
	/// <summary>
	/// WizardButtons Enum
	/// </summary>
	[Flags]
	public enum WizardButtons
	{
		Back = 1,
		Next = 2,
		Finish = 4,
		DisabledFinish = 8,
	};
}
