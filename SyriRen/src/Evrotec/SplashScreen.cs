using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyriRen.Evrotec
{
	/// <summary>
	/// The start-up window: the product name, a progress text and a progress bar. It runs its own message loop
	/// on its own thread (see SplashScreenProxy), so every call from another thread is marshalled to it.
	/// </summary>
	public class SplashScreen : Form
	{
		private readonly Label m_Label_Title;
		private readonly Label m_Label_Progress;
		private readonly ProgressBar m_ProgressBar;

		public SplashScreen()
		{
			m_Label_Title = new Label();
			m_Label_Title.Dock = DockStyle.Top;
			m_Label_Title.Height = 60;
			m_Label_Title.TextAlign = ContentAlignment.MiddleCenter;
			m_Label_Title.Font = new Font(FontFamily.GenericSansSerif, 16f, FontStyle.Bold);
			m_Label_Title.Text = Application.ProductName;

			m_Label_Progress = new Label();
			m_Label_Progress.Dock = DockStyle.Fill;
			m_Label_Progress.TextAlign = ContentAlignment.MiddleCenter;

			m_ProgressBar = new ProgressBar();
			m_ProgressBar.Dock = DockStyle.Bottom;
			m_ProgressBar.Height = 16;

			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;
			ClientSize = new Size(400, 130);
			Controls.Add(m_Label_Progress);
			Controls.Add(m_ProgressBar);
			Controls.Add(m_Label_Title);

			// the proxy may call in before the message loop starts: the handle must exist on this thread now
			CreateHandle();
		}

		public void ChangeProgressText_ThreadSafe_Async(string text)
		{
			BeginInvoke(new MethodInvoker(delegate { m_Label_Progress.Text = text; }));
		}

		public void UpdateProgress_ThreadSafe_Async(int progress, int totalProgress)
		{
			BeginInvoke(new MethodInvoker(delegate
			{
				m_ProgressBar.Maximum = Math.Max(totalProgress, 1);
				m_ProgressBar.Value = Math.Max(m_ProgressBar.Minimum, Math.Min(progress, m_ProgressBar.Maximum));
			}));
		}

		public void Activate_ThreadSafe_Async()
		{
			BeginInvoke(new MethodInvoker(Activate));
		}

		public void SetTopMost_ThreadSafe_Sync(bool isTopMost)
		{
			Invoke(new MethodInvoker(delegate { TopMost = isTopMost; }));
		}

		public void Close_ThreadSafe_Async()
		{
			BeginInvoke(new MethodInvoker(Close));
		}
	}
}
