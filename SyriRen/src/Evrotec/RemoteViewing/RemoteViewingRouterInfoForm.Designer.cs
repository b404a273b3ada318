namespace SyriRen.Evrotec.RemoteViewing
{
	partial class RemoteViewingRouterInfoForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoteViewingRouterInfoForm));
			this.m_ListView_RouterInfo = new System.Windows.Forms.ListView();
			this.m_ColumnHeader_Category = new System.Windows.Forms.ColumnHeader();
			this.m_ColumnHeader_Value = new System.Windows.Forms.ColumnHeader();
			this.FormOKButton = new System.Windows.Forms.Button();
			this.m_Label_ErrorInfo = new System.Windows.Forms.Label();
			this.m_TableLayoutPanel_UPnPRouterInfo = new System.Windows.Forms.TableLayoutPanel();
			this.m_TableLayoutPanel_UPnPRouterInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_ListView_RouterInfo
			// 
			resources.ApplyResources(this.m_ListView_RouterInfo, "m_ListView_RouterInfo");
			this.m_ListView_RouterInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.m_ColumnHeader_Category,
			this.m_ColumnHeader_Value});
			this.m_ListView_RouterInfo.FullRowSelect = true;
			this.m_ListView_RouterInfo.GridLines = true;
			this.m_ListView_RouterInfo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.m_ListView_RouterInfo.Name = "m_ListView_RouterInfo";
			this.m_ListView_RouterInfo.ShowItemToolTips = true;
			this.m_ListView_RouterInfo.UseCompatibleStateImageBehavior = false;
			this.m_ListView_RouterInfo.View = System.Windows.Forms.View.Details;
			// 
			// m_ColumnHeader_Category
			// 
			resources.ApplyResources(this.m_ColumnHeader_Category, "m_ColumnHeader_Category");
			// 
			// m_ColumnHeader_Value
			// 
			resources.ApplyResources(this.m_ColumnHeader_Value, "m_ColumnHeader_Value");
			// 
			// FormOKButton
			// 
			resources.ApplyResources(this.FormOKButton, "FormOKButton");
			this.FormOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.FormOKButton.Name = "FormOKButton";
			this.FormOKButton.UseVisualStyleBackColor = true;
			this.FormOKButton.Click += new System.EventHandler(this.FormOKButton_Click);
			// 
			// m_Label_ErrorInfo
			// 
			resources.ApplyResources(this.m_Label_ErrorInfo, "m_Label_ErrorInfo");
			this.m_Label_ErrorInfo.ForeColor = System.Drawing.Color.Red;
			this.m_Label_ErrorInfo.Name = "m_Label_ErrorInfo";
			// 
			// m_TableLayoutPanel_UPnPRouterInfo
			// 
			resources.ApplyResources(this.m_TableLayoutPanel_UPnPRouterInfo, "m_TableLayoutPanel_UPnPRouterInfo");
			this.m_TableLayoutPanel_UPnPRouterInfo.Controls.Add(this.FormOKButton, 1, 0);
			this.m_TableLayoutPanel_UPnPRouterInfo.Controls.Add(this.m_Label_ErrorInfo, 0, 0);
			this.m_TableLayoutPanel_UPnPRouterInfo.Name = "m_TableLayoutPanel_UPnPRouterInfo";
			// 
			// RemoteViewingRouterInfoForm
			// 
			this.AcceptButton = this.FormOKButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.FormOKButton;
			this.Controls.Add(this.m_ListView_RouterInfo);
			this.Controls.Add(this.m_TableLayoutPanel_UPnPRouterInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RemoteViewingRouterInfoForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.RemoteViewingRouterInfoForm_Load);
			this.m_TableLayoutPanel_UPnPRouterInfo.ResumeLayout(false);
			this.m_TableLayoutPanel_UPnPRouterInfo.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.ListView m_ListView_RouterInfo;
		private System.Windows.Forms.Button FormOKButton;
		private System.Windows.Forms.ColumnHeader m_ColumnHeader_Category;
		private System.Windows.Forms.ColumnHeader m_ColumnHeader_Value;
		private System.Windows.Forms.Label m_Label_ErrorInfo;
		private System.Windows.Forms.TableLayoutPanel m_TableLayoutPanel_UPnPRouterInfo;
	}
}
