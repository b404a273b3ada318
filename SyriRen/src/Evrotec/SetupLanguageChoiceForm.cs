/*
 * Lets the user choose the interface language. On load it copies the available UI cultures, sorts
 * them by native name, binds them to the drop-down and selects the pending culture. OK stores the
 * choice as the pending culture and closes the dialog. If storing it is cancelled or fails, the
 * dialog stays open, and a failure is also logged and shown to the user. The current formatting
 * culture is only displayed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using SyriRen.Controls;
using SyriRen.Logging;
using SyriRen.Evrotec.Properties;

namespace SyriRen.Evrotec
{
	public class SetupLanguageChoiceForm : Form
	{
		private BindingList<CultureInfo> m_availableUICultures;

		private IContainer components;
		private Label ChangeLanguageDescriptionLabel;
		private TableLayoutPanel FormOkCancelTableLayout;
		private Button FormCancelButton;
		private Button FormOkButton;
		private Divider FormDivider;
		private ComboBox UILanguageComboBox;
		private Label FormatLanguageDescriptionLabel;
		private Label RequiresAdminLabel;
		private Label FormatCultureLabel;

		public SetupLanguageChoiceForm()
		{
			InitializeComponent();

			Icon = MyBitmaps.CommandCenterIcon;
		}

		private void SetupLanguageChoiceForm_Load(object sender, EventArgs e)
		{
			using (new WaitCursor())
			{
				// Sort the cultures by their native display names
				var availableUICultures = new List<CultureInfo>(SyriRenCultureManager.AvailableUICultures);
				// An invariant, case-insensitive comparison gives the same order whatever the
				// current culture is.
				availableUICultures.Sort(
					(lhs, rhs) => string.Compare(lhs.NativeName, rhs.NativeName, StringComparison.InvariantCultureIgnoreCase));

				m_availableUICultures = new BindingList<CultureInfo>(availableUICultures);

				UILanguageComboBox.DataSource = m_availableUICultures;
				// The list shows each NativeName, while SelectedItem still returns the whole
				// CultureInfo.
				UILanguageComboBox.ValueMember = "Name";
				UILanguageComboBox.DisplayMember = "NativeName";
				// The pending UI Culture is the one that we should be starting app with. As long as the user doesn't cancel, nothing
				// will be restarted, so this is either the culture we're running with or the culture saved for restart.
				UILanguageComboBox.SelectedItem = SyriRenCultureManager.PendingUICulture;
			}

			FormatCultureLabel.Text = CultureInfo.CurrentCulture.NativeName;
		}

		private void FormOkButton_Click(object sender, EventArgs e)
		{
			var selectedUICulture = (CultureInfo)UILanguageComboBox.SelectedItem;
			try
			{
				using (new WaitCursor())
					SyriRenCultureManager.PendingUICulture = selectedUICulture;
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (OperationCanceledException)
			{
				// The setter was cancelled, so the drop-down goes back to the culture that is
				// still pending.
				UILanguageComboBox.SelectedItem = SyriRenCultureManager.PendingUICulture;
				// The OK button's DialogResult set the form's result to OK before this handler
				// ran, so resetting it to None keeps the dialog open.
				this.DialogResult = DialogResult.None;
			}
			catch (Exception ex)
			{
				// Invariant formatting keeps the log text the same whatever the user's culture is.
				G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Failed to change the active language to {0}: {1}", selectedUICulture.Name, ex));
				MessageBox.Show(Resources.SetupLanguageChoiceForm_ErrorMessage, Resources.CommandCenterCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.DialogResult = DialogResult.None;
			}
		}

		private void FormCancelButton_Click(object sender, EventArgs e)
		{
			// The designer gives this button DialogResult Cancel, so the dialog returns Cancel and
			// no culture is stored.
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout and texts come from the form's resources, so each translation can supply its own.
		/// Enter and Escape map to OK and Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(SetupLanguageChoiceForm));
			this.ChangeLanguageDescriptionLabel = new Label();
			this.FormOkCancelTableLayout = new TableLayoutPanel();
			this.FormCancelButton = new Button();
			this.FormOkButton = new Button();
			this.FormDivider = new Divider();
			this.UILanguageComboBox = new ComboBox();
			this.FormatLanguageDescriptionLabel = new Label();
			this.RequiresAdminLabel = new Label();
			this.FormatCultureLabel = new Label();
			this.FormOkCancelTableLayout.SuspendLayout();
			this.SuspendLayout();
			// 
			// ChangeLanguageDescriptionLabel
			// 
			resources.ApplyResources(this.ChangeLanguageDescriptionLabel, "ChangeLanguageDescriptionLabel");
			this.ChangeLanguageDescriptionLabel.Name = "ChangeLanguageDescriptionLabel";
			// 
			// FormOkCancelTableLayout
			// 
			resources.ApplyResources(this.FormOkCancelTableLayout, "FormOkCancelTableLayout");
			this.FormOkCancelTableLayout.Controls.Add(this.FormCancelButton, 1, 0);
			this.FormOkCancelTableLayout.Controls.Add(this.FormOkButton, 0, 0);
			this.FormOkCancelTableLayout.Name = "FormOkCancelTableLayout";
			// 
			// FormCancelButton
			// 
			resources.ApplyResources(this.FormCancelButton, "FormCancelButton");
			this.FormCancelButton.DialogResult = DialogResult.Cancel;
			this.FormCancelButton.Name = "FormCancelButton";
			this.FormCancelButton.UseVisualStyleBackColor = true;
			this.FormCancelButton.Click += new EventHandler(this.FormCancelButton_Click);
			// 
			// FormOkButton
			// 
			resources.ApplyResources(this.FormOkButton, "FormOkButton");
			this.FormOkButton.DialogResult = DialogResult.OK;
			this.FormOkButton.Name = "FormOkButton";
			this.FormOkButton.UseVisualStyleBackColor = true;
			this.FormOkButton.Click += new EventHandler(this.FormOkButton_Click);
			// 
			// FormDivider
			// 
			resources.ApplyResources(this.FormDivider, "FormDivider");
			this.FormDivider.Name = "FormDivider";
			// 
			// UILanguageComboBox
			// 
			this.UILanguageComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.UILanguageComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.UILanguageComboBox, "UILanguageComboBox");
			this.UILanguageComboBox.Name = "UILanguageComboBox";
			// 
			// FormatLanguageDescriptionLabel
			// 
			resources.ApplyResources(this.FormatLanguageDescriptionLabel, "FormatLanguageDescriptionLabel");
			this.FormatLanguageDescriptionLabel.Name = "FormatLanguageDescriptionLabel";
			// 
			// RequiresAdminLabel
			// 
			resources.ApplyResources(this.RequiresAdminLabel, "RequiresAdminLabel");
			this.RequiresAdminLabel.Name = "RequiresAdminLabel";
			// 
			// FormatCultureLabel
			// 
			resources.ApplyResources(this.FormatCultureLabel, "FormatCultureLabel");
			this.FormatCultureLabel.Name = "FormatCultureLabel";
			// 
			// SetupLanguageChoiceForm
			// 
			this.AcceptButton = this.FormOkButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.FormCancelButton;
			this.Controls.Add(this.FormOkCancelTableLayout);
			this.Controls.Add(this.FormatCultureLabel);
			this.Controls.Add(this.FormatLanguageDescriptionLabel);
			this.Controls.Add(this.RequiresAdminLabel);
			this.Controls.Add(this.UILanguageComboBox);
			this.Controls.Add(this.ChangeLanguageDescriptionLabel);
			this.Controls.Add(this.FormDivider);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SetupLanguageChoiceForm";
			this.ShowInTaskbar = false;
			this.Load += new EventHandler(this.SetupLanguageChoiceForm_Load);
			this.FormOkCancelTableLayout.ResumeLayout(false);
			this.FormOkCancelTableLayout.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
