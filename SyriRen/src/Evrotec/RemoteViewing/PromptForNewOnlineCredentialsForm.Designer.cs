namespace SyriRen.Evrotec.RemoteViewing
{
	partial class PromptForNewOnlineCredentialsForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PromptForNewOnlineCredentialsForm));
			this.DialogIconPictureBox = new System.Windows.Forms.PictureBox();
			this.UsernameLabel = new System.Windows.Forms.Label();
			this.UsernameTextBox = new System.Windows.Forms.TextBox();
			this.PasswordLabel = new System.Windows.Forms.Label();
			this.PasswordTextBox = new System.Windows.Forms.TextBox();
			this.ErrorLabel = new System.Windows.Forms.Label();
			this.ReconnectButton = new System.Windows.Forms.Button();
			this.FormCancelButton = new System.Windows.Forms.Button();
			this.ErrorIconPictureBox = new System.Windows.Forms.PictureBox();
			this.TableLayoutPanel_Bottom = new System.Windows.Forms.TableLayoutPanel();
			this.TableLayoutPanel_Upper = new System.Windows.Forms.TableLayoutPanel();
			this.DescriptionLabel = new System.Windows.Forms.Label();
			this.BottomDivider = new SyriRen.Controls.Divider();
			((System.ComponentModel.ISupportInitialize)(this.DialogIconPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ErrorIconPictureBox)).BeginInit();
			this.TableLayoutPanel_Bottom.SuspendLayout();
			this.TableLayoutPanel_Upper.SuspendLayout();
			this.SuspendLayout();
			// 
			// DialogIconPictureBox
			// 
			resources.ApplyResources(this.DialogIconPictureBox, "DialogIconPictureBox");
			this.DialogIconPictureBox.Name = "DialogIconPictureBox";
			this.DialogIconPictureBox.TabStop = false;
			this.DialogIconPictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.DialogIconPictureBox_Paint);
			// 
			// UsernameLabel
			// 
			resources.ApplyResources(this.UsernameLabel, "UsernameLabel");
			this.UsernameLabel.Name = "UsernameLabel";
			// 
			// UsernameTextBox
			// 
			resources.ApplyResources(this.UsernameTextBox, "UsernameTextBox");
			this.UsernameTextBox.Name = "UsernameTextBox";
			// 
			// PasswordLabel
			// 
			resources.ApplyResources(this.PasswordLabel, "PasswordLabel");
			this.PasswordLabel.Name = "PasswordLabel";
			// 
			// PasswordTextBox
			// 
			resources.ApplyResources(this.PasswordTextBox, "PasswordTextBox");
			this.PasswordTextBox.Name = "PasswordTextBox";
			this.PasswordTextBox.UseSystemPasswordChar = true;
			// 
			// ErrorLabel
			// 
			resources.ApplyResources(this.ErrorLabel, "ErrorLabel");
			this.ErrorLabel.ForeColor = System.Drawing.Color.Red;
			this.ErrorLabel.Name = "ErrorLabel";
			// 
			// ReconnectButton
			// 
			resources.ApplyResources(this.ReconnectButton, "ReconnectButton");
			this.ReconnectButton.Name = "ReconnectButton";
			this.ReconnectButton.UseVisualStyleBackColor = true;
			this.ReconnectButton.Click += new System.EventHandler(this.ReconnectButton_Click);
			// 
			// FormCancelButton
			// 
			resources.ApplyResources(this.FormCancelButton, "FormCancelButton");
			this.FormCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.FormCancelButton.Name = "FormCancelButton";
			this.FormCancelButton.UseVisualStyleBackColor = true;
			this.FormCancelButton.Click += new System.EventHandler(this.FormCancelButton_Click);
			// 
			// ErrorIconPictureBox
			// 
			resources.ApplyResources(this.ErrorIconPictureBox, "ErrorIconPictureBox");
			this.ErrorIconPictureBox.Name = "ErrorIconPictureBox";
			this.ErrorIconPictureBox.TabStop = false;
			this.ErrorIconPictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.ErrorIconPictureBox_Paint);
			// 
			// TableLayoutPanel_Bottom
			// 
			resources.ApplyResources(this.TableLayoutPanel_Bottom, "TableLayoutPanel_Bottom");
			this.TableLayoutPanel_Bottom.Controls.Add(this.ReconnectButton, 0, 0);
			this.TableLayoutPanel_Bottom.Controls.Add(this.FormCancelButton, 1, 0);
			this.TableLayoutPanel_Bottom.Name = "TableLayoutPanel_Bottom";
			// 
			// TableLayoutPanel_Upper
			// 
			resources.ApplyResources(this.TableLayoutPanel_Upper, "TableLayoutPanel_Upper");
			this.TableLayoutPanel_Upper.Controls.Add(this.DescriptionLabel, 0, 0);
			this.TableLayoutPanel_Upper.Controls.Add(this.UsernameLabel, 0, 1);
			this.TableLayoutPanel_Upper.Controls.Add(this.PasswordLabel, 0, 2);
			this.TableLayoutPanel_Upper.Controls.Add(this.ErrorLabel, 1, 3);
			this.TableLayoutPanel_Upper.Controls.Add(this.UsernameTextBox, 1, 1);
			this.TableLayoutPanel_Upper.Controls.Add(this.PasswordTextBox, 1, 2);
			this.TableLayoutPanel_Upper.Controls.Add(this.ErrorIconPictureBox, 0, 3);
			this.TableLayoutPanel_Upper.Name = "TableLayoutPanel_Upper";
			// 
			// DescriptionLabel
			// 
			resources.ApplyResources(this.DescriptionLabel, "DescriptionLabel");
			this.TableLayoutPanel_Upper.SetColumnSpan(this.DescriptionLabel, 2);
			this.DescriptionLabel.MaximumSize = new System.Drawing.Size(360, 0);
			this.DescriptionLabel.Name = "DescriptionLabel";
			// 
			// BottomDivider
			// 
			resources.ApplyResources(this.BottomDivider, "BottomDivider");
			this.BottomDivider.Name = "BottomDivider";
			// 
			// PromptForNewOnlineCredentialsForm
			// 
			this.AcceptButton = this.ReconnectButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.FormCancelButton;
			this.Controls.Add(this.TableLayoutPanel_Upper);
			this.Controls.Add(this.TableLayoutPanel_Bottom);
			this.Controls.Add(this.BottomDivider);
			this.Controls.Add(this.DialogIconPictureBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PromptForNewOnlineCredentialsForm";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PromptForNewOnlineCredentialsForm_FormClosed);
			this.Load += new System.EventHandler(this.PromptForNewOnlineCredentialsForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.DialogIconPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ErrorIconPictureBox)).EndInit();
			this.TableLayoutPanel_Bottom.ResumeLayout(false);
			this.TableLayoutPanel_Bottom.PerformLayout();
			this.TableLayoutPanel_Upper.ResumeLayout(false);
			this.TableLayoutPanel_Upper.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.PictureBox DialogIconPictureBox;
		private System.Windows.Forms.Label UsernameLabel;
		private System.Windows.Forms.TextBox UsernameTextBox;
		private System.Windows.Forms.Label PasswordLabel;
		private System.Windows.Forms.TextBox PasswordTextBox;
		private System.Windows.Forms.Label ErrorLabel;
		private System.Windows.Forms.Button ReconnectButton;
		private System.Windows.Forms.Button FormCancelButton;
		private SyriRen.Controls.Divider BottomDivider;
		private System.Windows.Forms.PictureBox ErrorIconPictureBox;
		private System.Windows.Forms.TableLayoutPanel TableLayoutPanel_Bottom;
		private System.Windows.Forms.TableLayoutPanel TableLayoutPanel_Upper;
		private System.Windows.Forms.Label DescriptionLabel;
	}
}
