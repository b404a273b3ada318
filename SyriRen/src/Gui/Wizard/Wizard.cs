using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Gui.Wizard
{
	/// <summary>
	/// Hosts a list of <see cref="WizardPage"/>s with Back / Next (Finish) / Cancel buttons along the bottom.
	/// Next and Back raise the current page's CloseFromNext/CloseFromBack with the neighbouring page preset in
	/// <see cref="PageEventArgs.Page"/>; the handler may redirect. Next on a finish page closes the parent form.
	/// </summary>
	public class Wizard : UserControl
	{
		private readonly List<WizardPage> m_pages = new List<WizardPage>();
		private readonly Panel m_buttonPanel;
		private WizardPage m_page;
		private WizardPage m_prevPage;
		public Button btnBack;
		public Button btnNext;
		public Button btnCancel;

		public Wizard()
		{
			Dock = DockStyle.Fill;
			btnBack = new Button { Text = "< &Back", Size = new Size(75, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right };
			btnNext = new Button { Text = "&Next >", Size = new Size(75, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right };
			btnCancel = new Button { Text = "Cancel", Size = new Size(75, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right, DialogResult = DialogResult.None };
			m_buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 40 };
			m_buttonPanel.Controls.AddRange(new Control[] { btnBack, btnNext, btnCancel });
			m_buttonPanel.Layout += delegate { LayoutButtons(); };
			m_buttonPanel.Paint += delegate(object s, PaintEventArgs e) { ControlPaint.DrawBorder3D(e.Graphics, 0, 0, m_buttonPanel.Width, 2, Border3DStyle.Etched, Border3DSide.Top); };
			btnBack.Click += delegate { Back(); };
			btnNext.Click += delegate { Next(); };
			btnCancel.Click += delegate { Cancel(); };
			Controls.Add(m_buttonPanel);
		}

		private void LayoutButtons()
		{
			int y = (m_buttonPanel.Height - btnNext.Height) / 2 + 1;
			btnCancel.Location = new Point(m_buttonPanel.Width - btnCancel.Width - 10, y);
			btnNext.Location = new Point(btnCancel.Left - btnNext.Width - 10, y);
			btnBack.Location = new Point(btnNext.Left - btnBack.Width, y);
		}

		public PageCollection Pages { get { return new PageCollection(m_pages); } }

		/// <summary>The page shown now.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public WizardPage Page { get { return m_page; } }

		/// <summary>The page shown before the current one.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public WizardPage PrevPage { get { return m_prevPage; } }

		[DefaultValue(true)]
		public bool CancelEnabled { get { return btnCancel.Enabled; } set { btnCancel.Enabled = value; } }

		public event CancelEventHandler CloseFromCancel;

		/// <summary>Raised before another page is shown.</summary>
		public event EventHandler OnPageChangingEvent;

		protected override void OnLoad(EventArgs e)
		{
			if (m_page == null && m_pages.Count > 0)
			{
				ShowPage(m_pages[0], true);
			}
			base.OnLoad(e);
		}

		/// <summary>Shows the given page as if reached with Next (without raising the current page's CloseFromNext).</summary>
		public void NextTo(WizardPage page)
		{
			ShowPage(page, true);
		}

		public void Next()
		{
			if (m_page == null) { return; }
			int index = m_pages.IndexOf(m_page);
			PageEventArgs e = new PageEventArgs(index >= 0 && index + 1 < m_pages.Count ? m_pages[index + 1] : null);
			m_page.OnCloseFromNext(e);
			if (m_page.IsFinishPage)
			{
				Form form = ParentForm;
				if (form != null) { form.Close(); }
				return;
			}
			if (e.Page != null && e.Page != m_page)
			{
				ShowPage(e.Page, true);
			}
		}

		public void Back()
		{
			if (m_page == null) { return; }
			int index = m_pages.IndexOf(m_page);
			PageEventArgs e = new PageEventArgs(index > 0 ? m_pages[index - 1] : null);
			m_page.OnCloseFromBack(e);
			if (e.Page != null && e.Page != m_page)
			{
				ShowPage(e.Page, false);
			}
		}

		public void Cancel()
		{
			CancelEventArgs e = new CancelEventArgs();
			if (CloseFromCancel != null) { CloseFromCancel(this, e); }
			if (!e.Cancel)
			{
				Form form = ParentForm;
				if (form != null) { form.Close(); }
			}
		}

		private void ShowPage(WizardPage page, bool fromNext)
		{
			if (page == null) { return; }
			if (OnPageChangingEvent != null) { OnPageChangingEvent(this, EventArgs.Empty); }
			if (page.Parent != this) { Controls.Add(page); }
			m_prevPage = m_page;
			m_page = page;
			foreach (WizardPage other in m_pages)
			{
				if (other != page) { other.Visible = false; }
			}
			page.Visible = true;
			page.BringToFront();
			btnNext.Text = page.IsFinishPage ? "&Finish" : "&Next >";
			btnBack.Enabled = m_pages.IndexOf(page) > 0;
			if (fromNext) { page.OnShowFromNext(); } else { page.OnShowFromBack(); }
		}

		/// <summary>The ordered list of pages (AddRange from the designer).</summary>
		public class PageCollection
		{
			private readonly List<WizardPage> m_list;

			internal PageCollection(List<WizardPage> list) { m_list = list; }

			public void AddRange(WizardPage[] pages) { m_list.AddRange(pages); }

			public int Count { get { return m_list.Count; } }

			public WizardPage this[int index] { get { return m_list[index]; } }
		}
	}
}
