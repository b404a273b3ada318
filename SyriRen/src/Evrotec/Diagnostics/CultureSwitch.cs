using System;
using System.Globalization;
using System.Threading;

namespace SyriRen.Evrotec.Diagnostics
{
	/// <summary>
	///  An implementation of the Resharper CultureSwitch context to set
	///  the culture information to a specified culture.  Used for testing
	///  where things like Boolean.TrueString matter.
	/// </summary>
	internal class CultureSwitch : IDisposable
	{
		private CultureInfo _oldCulture;
		private CultureInfo _oldUICulture;
		private bool _disposed;

		/// <summary>
		/// Initializes a new instance of the <see cref="CultureSwitch"/> class.
		/// </summary>
		/// <param name="cultureToSwapTo">Culture to swap to.</param>
		public CultureSwitch(CultureInfo cultureToSwapTo)
		{
			SwitchCultures(cultureToSwapTo, cultureToSwapTo);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CultureSwitch"/> class.
		/// </summary>
		/// <param name="cultureToSwapTo">Culture to swap to.</param>
		/// <param name="uiCultureToSwapTo">UI culture to swap to.</param>
		public CultureSwitch(CultureInfo cultureToSwapTo, CultureInfo uiCultureToSwapTo)
		{
			SwitchCultures(cultureToSwapTo, uiCultureToSwapTo);
		}

		private void SwitchCultures(CultureInfo cultureToSwapTo, CultureInfo uiCultureToSwapTo)
		{
			_oldCulture = Thread.CurrentThread.CurrentCulture;
			_oldUICulture = Thread.CurrentThread.CurrentUICulture;

			if (!cultureToSwapTo.IsNeutralCulture)
			{
				Thread.CurrentThread.CurrentCulture = cultureToSwapTo;
			}
			Thread.CurrentThread.CurrentUICulture = uiCultureToSwapTo;
		}

		/// <summary>
		/// Disposes the specified context when exiting scope.  Restores original
		/// cultures.
		/// </summary>
		public void Dispose()
		{
			if (!_disposed)
			{
				Thread.CurrentThread.CurrentCulture = _oldCulture;
				Thread.CurrentThread.CurrentUICulture = _oldUICulture;
			}
			_disposed = true;
		}
	}
}
