/*
 * Hosts WizardPage controls one at a time in a fill panel above a strip of Back, Next, Finish and
 * Cancel buttons. SetActivePage is where the current page changes: it docks a page into the panel
 * on first use, hides the others, sets default button states and then calls the page's
 * OnSetActive, so a page can replace those defaults with SetWizardButtons. The button handlers ask
 * the current page's virtual hooks before moving or closing. OnLoad shows page 0 if nothing was
 * activated, so pages belong in Pages before the form loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyriRen.Controls
{
	/// <summary>
	/// A dialog that shows its <see cref="WizardPage"/>s one at a time with Back, Next, Finish and Cancel buttons.
	/// Pages enable the buttons with <see cref="SetWizardButtons"/>.
	/// </summary>
	public class WizardSheet : Form
	{
		private readonly List<WizardPage> m_pages = new List<WizardPage>();
		private readonly Panel m_pagePanel;
		private readonly Button m_backButton;
		private readonly Button m_nextButton;
		private readonly Button m_finishButton;
		private readonly Button m_cancelButton;
		private int m_pageIndex = -1;

		public WizardSheet()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(500, 360);

			m_pagePanel = new Panel { Dock = DockStyle.Fill };
			Panel buttonPanel = new Panel { Dock = DockStyle.Bottom, Size = new Size(ClientSize.Width, 44) };
			buttonPanel.Controls.Add(new Divider { Dock = DockStyle.Top, Height = 2 });
			m_backButton = NewButton("< &Back", 4);
			m_nextButton = NewButton("&Next >", 3);
			m_finishButton = NewButton("&Finish", 2);
			m_cancelButton = NewButton("Cancel", 1);
			buttonPanel.Controls.AddRange(new Control[] { m_backButton, m_nextButton, m_finishButton, m_cancelButton });
			// The fill panel is added before the bottom panel. Docking is laid out from the last
			// control in the collection, so the button strip takes its 44 pixels first and the
			// page area fills what is left.
			Controls.Add(m_pagePanel);
			Controls.Add(buttonPanel);

			m_backButton.Click += delegate { SetActivePage(m_pageIndex - 1); };
			m_nextButton.Click += delegate
			{
				if (m_pageIndex >= 0 && m_pages[m_pageIndex].OnWizardNext()) { SetActivePage(m_pageIndex + 1); }
			};
			m_finishButton.Click += delegate
			{
				if (m_pageIndex < 0 || m_pages[m_pageIndex].OnWizardFinish())
				{
					DialogResult = DialogResult.OK;
				}
			};
			m_cancelButton.Click += delegate { Close(); };
			CancelButton = m_cancelButton;
		}

		/// <summary>
		/// Places buttons right to left by slot as x = width − slot × 88. At the initial width of
		/// 500, Cancel (slot 1) sits at 412 and Back (slot 4) at 148, each 80 wide with an 8-pixel
		/// gap. The right anchor keeps that layout if the width changes.
		/// </summary>
		private Button NewButton(string text, int slot)
		{
			return new Button
			{
				Text = text,
				Size = new Size(80, 24),
				Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
				Location = new Point(ClientSize.Width - slot * 88, 12),
			};
		}

		public IList<WizardPage> Pages { get { return m_pages; } }

		public WizardPage ActivePage { get { return m_pageIndex >= 0 ? m_pages[m_pageIndex] : null; } }

		/// <summary>Enables the buttons named in <paramref name="buttons"/> and disables the others (0 disables all).</summary>
		public void SetWizardButtons(WizardButtons buttons)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action<WizardButtons>(SetWizardButtons), buttons);
				return;
			}
			// The flags alone are not enough: Back also needs a page before the current one and
			// Next a page after it, so asking for Back on page 0 still leaves it disabled.
			m_backButton.Enabled = (buttons & WizardButtons.Back) != 0 && m_pageIndex > 0;
			m_nextButton.Enabled = (buttons & WizardButtons.Next) != 0 && m_pageIndex < m_pages.Count - 1;
			m_finishButton.Enabled = (buttons & WizardButtons.Finish) != 0;
			// DisabledFinish alone shows a greyed Finish. With neither Finish flag the button is
			// hidden and Enter falls back to Next.
			m_finishButton.Visible = (buttons & (WizardButtons.Finish | WizardButtons.DisabledFinish)) != 0;
			AcceptButton = m_finishButton.Enabled && m_finishButton.Visible ? m_finishButton : m_nextButton;
		}

		protected void SetActivePage(int index)
		{
			if (index < 0 || index >= m_pages.Count) { return; }
			WizardPage page = m_pages[index];
			if (page.Parent != m_pagePanel)
			{
				page.Dock = DockStyle.Fill;
				m_pagePanel.Controls.Add(page);
			}
			m_pageIndex = index;
			foreach (WizardPage other in m_pages) { other.Visible = other == page; }
			// By default the last page gets Back and Finish, page 0 gets only Next, and a middle
			// page gets Back and Next; with three pages, index 1 gives Back|Next. OnSetActive runs
			// afterwards so the page can change these, and its return value is ignored.
			SetWizardButtons(index == m_pages.Count - 1 ? WizardButtons.Back | WizardButtons.Finish : (index > 0 ? WizardButtons.Back : 0) | WizardButtons.Next);
			page.OnSetActive();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (m_pageIndex < 0) { SetActivePage(0); }
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			if (DialogResult != DialogResult.OK && m_pageIndex >= 0 && m_pages[m_pageIndex].OnQueryCancel())
			{
				e.Cancel = true;
			}
			base.OnClosing(e);
		}
	}
}
