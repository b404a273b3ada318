using System;
using System.Windows.Forms;

namespace SyriRen.Controls
{
	/// <summary>
	/// Shows the wait cursor for the lifetime of the object (use with "using"), then restores the previous one.
	/// </summary>
	public sealed class WaitCursor : IDisposable
	{
		private readonly Cursor m_previousCursor;
		private bool m_disposed;

		public WaitCursor()
		{
			m_previousCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
		}

		public void Dispose()
		{
			if (!m_disposed)
			{
				m_disposed = true;
				Cursor.Current = m_previousCursor;
			}
		}
	}
}
