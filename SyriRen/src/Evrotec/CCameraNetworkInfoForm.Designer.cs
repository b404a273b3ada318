using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SyriRen.Logging;
using SyriRen.Evrotec.Interop;
using System.Threading;
using System.Security.Cryptography;
namespace SyriRen.Evrotec
{
	public partial class CCameraNetworkInfoForm : Form
	{
        private System.Windows.Forms.GroupBox m_GroupBox_USB_Info;
        private System.Windows.Forms.GroupBox m_GroupBox_CameraInfo;
        private System.Windows.Forms.TextBox m_TextBox_USB_MAC_Address;
        private System.Windows.Forms.TextBox m_TextBox_USB_IP_Address;
        private System.Windows.Forms.TextBox m_TextBox_USB_SubnetMask;
        private System.Windows.Forms.Label m_Label_LocalAdapter_MAC_Address;
        private System.Windows.Forms.Label m_Label_LocalAdapter_IP_Address;
        private System.Windows.Forms.Label m_Label_LocalAdapter_SubnetMask;
        private Controls.DoubleBufferedListView m_ListView_CameraInfo;
        private System.Windows.Forms.ColumnHeader m_Cam_MAC_Address;
        private System.Windows.Forms.ColumnHeader m_Cam_IP_Address;
        private System.Windows.Forms.ColumnHeader m_CamNum;
        private System.Windows.Forms.ColumnHeader m_PL_MAC_Address;
        private System.Windows.Forms.Timer m_Timer;
        private System.Windows.Forms.PictureBox m_PictureBox_Icon;
        private System.Windows.Forms.ColumnHeader m_NetworkPerformance;
        private string m_strUsbIpAddress;
        private string m_strUsbMacAddress;
        private string m_strUsbSubnetMask;
        private bool m_bWaitingForIntellonInit;
        // Using this variable to keep track which camera's UPnP events we've subscribed so that
        //  we can unsubscribe to that camera's event when the user selected a new camera.
        private CCamera m_CameraForWhichStatsEventSubscribed;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ColumnHeader m_CamName;
        private System.Windows.Forms.ColumnHeader m_CamType;
        private System.Windows.Forms.ColumnHeader m_CamFirmwareVersion;
        private System.Windows.Forms.GroupBox m_GroupBox_CameraStatistics;
        private System.Windows.Forms.PictureBox m_Divider_Statistics;
        private System.Windows.Forms.RadioButton m_RadioButton_Stats_LiveGraph;
        private System.Windows.Forms.RadioButton m_RadioButton_Stats_BaseGraph;
        private System.Windows.Forms.Label m_Label_StatsDisplay_Connection;
        private CCamera m_SelectedCamera;
        private System.Windows.Forms.Label m_Label_PasswordStatus;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_RadioButtons;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_AdapterInfo;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_TopTwoSections;
        private double[] m_DefaultColumnWidthPercentages;
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyriRen.Evrotec.CCameraNetworkInfoForm));
            this.m_GroupBox_USB_Info = new System.Windows.Forms.GroupBox();
            this.m_tableLayoutPanel_AdapterInfo = new System.Windows.Forms.TableLayoutPanel();
            this.m_TextBox_USB_SubnetMask = new System.Windows.Forms.TextBox();
            this.m_Label_PasswordStatus = new System.Windows.Forms.Label();
            this.m_TextBox_USB_IP_Address = new System.Windows.Forms.TextBox();
            this.m_Label_LocalAdapter_MAC_Address = new System.Windows.Forms.Label();
            this.m_TextBox_USB_MAC_Address = new System.Windows.Forms.TextBox();
            this.m_Label_LocalAdapter_SubnetMask = new System.Windows.Forms.Label();
            this.m_Label_LocalAdapter_IP_Address = new System.Windows.Forms.Label();
            this.m_GroupBox_CameraInfo = new System.Windows.Forms.GroupBox();
            this.m_ListView_CameraInfo = new SyriRen.Evrotec.Controls.DoubleBufferedListView();
            this.m_CamNum = new System.Windows.Forms.ColumnHeader();
            this.m_CamName = new System.Windows.Forms.ColumnHeader();
            this.m_CamType = new System.Windows.Forms.ColumnHeader();
            this.m_CamFirmwareVersion = new System.Windows.Forms.ColumnHeader();
            this.m_Cam_IP_Address = new System.Windows.Forms.ColumnHeader();
            this.m_Cam_MAC_Address = new System.Windows.Forms.ColumnHeader();
            this.m_PL_MAC_Address = new System.Windows.Forms.ColumnHeader();
            this.m_NetworkPerformance = new System.Windows.Forms.ColumnHeader();
            this.m_Timer = new System.Windows.Forms.Timer(this.components);
            this.m_GroupBox_CameraStatistics = new System.Windows.Forms.GroupBox();
            this.m_tableLayoutPanel_RadioButtons = new System.Windows.Forms.TableLayoutPanel();
            this.m_RadioButton_Stats_BaseGraph = new System.Windows.Forms.RadioButton();
            this.m_RadioButton_Stats_LiveGraph = new System.Windows.Forms.RadioButton();
            this.m_Divider_Statistics = new System.Windows.Forms.PictureBox();
            this.m_PictureBox_Icon = new System.Windows.Forms.PictureBox();
            this.m_Label_StatsDisplay_Connection = new System.Windows.Forms.Label();
            this.m_tableLayoutPanel_TopTwoSections = new System.Windows.Forms.TableLayoutPanel();
            this.m_GroupBox_USB_Info.SuspendLayout();
            this.m_tableLayoutPanel_AdapterInfo.SuspendLayout();
            this.m_GroupBox_CameraInfo.SuspendLayout();
            this.m_GroupBox_CameraStatistics.SuspendLayout();
            this.m_tableLayoutPanel_RadioButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_Divider_Statistics)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Icon)).BeginInit();
            this.m_tableLayoutPanel_TopTwoSections.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_GroupBox_USB_Info
            // 
            resources.ApplyResources(this.m_GroupBox_USB_Info, "m_GroupBox_USB_Info");
            this.m_GroupBox_USB_Info.BackColor = System.Drawing.Color.Transparent;
            this.m_GroupBox_USB_Info.Controls.Add(this.m_tableLayoutPanel_AdapterInfo);
            this.m_GroupBox_USB_Info.MinimumSize = new System.Drawing.Size(245, 200);
            this.m_GroupBox_USB_Info.Name = "m_GroupBox_USB_Info";
            this.m_GroupBox_USB_Info.TabStop = false;
            // 
            // m_tableLayoutPanel_AdapterInfo
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_AdapterInfo, "m_tableLayoutPanel_AdapterInfo");
            this.m_tableLayoutPanel_AdapterInfo.Controls.Add(this.m_TextBox_USB_SubnetMask, 1, 2);
            this.m_tableLayoutPanel_AdapterInfo.Controls.Add(this.m_Label_PasswordStatus, 0, 3);
            this.m_tableLayoutPanel_AdapterInfo.Controls.Add(this.m_TextBox_USB_IP_Address, 1, 1);
            this.m_tableLayoutPanel_AdapterInfo.Controls.Add(this.m_Label_LocalAdapter_MAC_Address, 0, 0);
            this.m_tableLayoutPanel_AdapterInfo.Controls.Add(this.m_TextBox_USB_MAC_Address, 1, 0);
            this.m_tableLayoutPanel_AdapterInfo.Controls.Add(this.m_Label_LocalAdapter_SubnetMask, 0, 2);
            this.m_tableLayoutPanel_AdapterInfo.Controls.Add(this.m_Label_LocalAdapter_IP_Address, 0, 1);
            this.m_tableLayoutPanel_AdapterInfo.Name = "m_tableLayoutPanel_AdapterInfo";
            // 
            // m_TextBox_USB_SubnetMask
            // 
            resources.ApplyResources(this.m_TextBox_USB_SubnetMask, "m_TextBox_USB_SubnetMask");
            this.m_TextBox_USB_SubnetMask.Name = "m_TextBox_USB_SubnetMask";
            this.m_TextBox_USB_SubnetMask.ReadOnly = true;
            // 
            // m_Label_PasswordStatus
            // 
            resources.ApplyResources(this.m_Label_PasswordStatus, "m_Label_PasswordStatus");
            this.m_Label_PasswordStatus.BackColor = System.Drawing.Color.Transparent;
            this.m_tableLayoutPanel_AdapterInfo.SetColumnSpan(this.m_Label_PasswordStatus, 2);
            this.m_Label_PasswordStatus.Name = "m_Label_PasswordStatus";
            // 
            // m_TextBox_USB_IP_Address
            // 
            resources.ApplyResources(this.m_TextBox_USB_IP_Address, "m_TextBox_USB_IP_Address");
            this.m_TextBox_USB_IP_Address.Name = "m_TextBox_USB_IP_Address";
            this.m_TextBox_USB_IP_Address.ReadOnly = true;
            // 
            // m_Label_LocalAdapter_MAC_Address
            // 
            resources.ApplyResources(this.m_Label_LocalAdapter_MAC_Address, "m_Label_LocalAdapter_MAC_Address");
            this.m_Label_LocalAdapter_MAC_Address.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_LocalAdapter_MAC_Address.Name = "m_Label_LocalAdapter_MAC_Address";
            // 
            // m_TextBox_USB_MAC_Address
            // 
            resources.ApplyResources(this.m_TextBox_USB_MAC_Address, "m_TextBox_USB_MAC_Address");
            this.m_TextBox_USB_MAC_Address.Name = "m_TextBox_USB_MAC_Address";
            this.m_TextBox_USB_MAC_Address.ReadOnly = true;
            // 
            // m_Label_LocalAdapter_SubnetMask
            // 
            resources.ApplyResources(this.m_Label_LocalAdapter_SubnetMask, "m_Label_LocalAdapter_SubnetMask");
            this.m_Label_LocalAdapter_SubnetMask.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_LocalAdapter_SubnetMask.Name = "m_Label_LocalAdapter_SubnetMask";
            // 
            // m_Label_LocalAdapter_IP_Address
            // 
            resources.ApplyResources(this.m_Label_LocalAdapter_IP_Address, "m_Label_LocalAdapter_IP_Address");
            this.m_Label_LocalAdapter_IP_Address.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_LocalAdapter_IP_Address.Name = "m_Label_LocalAdapter_IP_Address";
            // 
            // m_GroupBox_CameraInfo
            // 
            resources.ApplyResources(this.m_GroupBox_CameraInfo, "m_GroupBox_CameraInfo");
            this.m_GroupBox_CameraInfo.BackColor = System.Drawing.Color.Transparent;
            this.m_GroupBox_CameraInfo.Controls.Add(this.m_ListView_CameraInfo);
            this.m_GroupBox_CameraInfo.Name = "m_GroupBox_CameraInfo";
            this.m_GroupBox_CameraInfo.TabStop = false;
            // 
            // m_ListView_CameraInfo
            // 
            resources.ApplyResources(this.m_ListView_CameraInfo, "m_ListView_CameraInfo");
            this.m_ListView_CameraInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_CamNum,
            this.m_CamName,
            this.m_CamType,
            this.m_CamFirmwareVersion,
            this.m_Cam_IP_Address,
            this.m_Cam_MAC_Address,
            this.m_PL_MAC_Address,
            this.m_NetworkPerformance});
            this.m_ListView_CameraInfo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_ListView_CameraInfo.HoverSelection = true;
            this.m_ListView_CameraInfo.Name = "m_ListView_CameraInfo";
            this.m_ListView_CameraInfo.ShowItemToolTips = true;
            this.m_ListView_CameraInfo.UseCompatibleStateImageBehavior = false;
            this.m_ListView_CameraInfo.View = System.Windows.Forms.View.Details;
            this.m_ListView_CameraInfo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_ListView_CameraInfo_MouseDown);
            // 
            // m_CamNum
            // 
            resources.ApplyResources(this.m_CamNum, "m_CamNum");
            // 
            // m_CamName
            // 
            resources.ApplyResources(this.m_CamName, "m_CamName");
            // 
            // m_CamType
            // 
            resources.ApplyResources(this.m_CamType, "m_CamType");
            // 
            // m_CamFirmwareVersion
            // 
            resources.ApplyResources(this.m_CamFirmwareVersion, "m_CamFirmwareVersion");
            // 
            // m_Cam_IP_Address
            // 
            resources.ApplyResources(this.m_Cam_IP_Address, "m_Cam_IP_Address");
            // 
            // m_Cam_MAC_Address
            // 
            resources.ApplyResources(this.m_Cam_MAC_Address, "m_Cam_MAC_Address");
            // 
            // m_PL_MAC_Address
            // 
            resources.ApplyResources(this.m_PL_MAC_Address, "m_PL_MAC_Address");
            // 
            // m_NetworkPerformance
            // 
            resources.ApplyResources(this.m_NetworkPerformance, "m_NetworkPerformance");
            // 
            // m_Timer
            // 
            this.m_Timer.Interval = 1000;
            this.m_Timer.Tick += new System.EventHandler(this.m_Timer_Tick);
            // 
            // m_GroupBox_CameraStatistics
            // 
            this.m_GroupBox_CameraStatistics.BackColor = System.Drawing.Color.Transparent;
            this.m_GroupBox_CameraStatistics.Controls.Add(this.m_tableLayoutPanel_RadioButtons);
            this.m_GroupBox_CameraStatistics.Controls.Add(this.m_PictureBox_Icon);
            this.m_GroupBox_CameraStatistics.Controls.Add(this.m_Label_StatsDisplay_Connection);
            resources.ApplyResources(this.m_GroupBox_CameraStatistics, "m_GroupBox_CameraStatistics");
            this.m_GroupBox_CameraStatistics.MinimumSize = new System.Drawing.Size(427, 209);
            this.m_GroupBox_CameraStatistics.Name = "m_GroupBox_CameraStatistics";
            this.m_GroupBox_CameraStatistics.TabStop = false;
            // 
            // m_tableLayoutPanel_RadioButtons
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_RadioButtons, "m_tableLayoutPanel_RadioButtons");
            this.m_tableLayoutPanel_RadioButtons.Controls.Add(this.m_RadioButton_Stats_BaseGraph, 0, 0);
            this.m_tableLayoutPanel_RadioButtons.Controls.Add(this.m_RadioButton_Stats_LiveGraph, 1, 0);
            this.m_tableLayoutPanel_RadioButtons.Controls.Add(this.m_Divider_Statistics, 0, 1);
            this.m_tableLayoutPanel_RadioButtons.Name = "m_tableLayoutPanel_RadioButtons";
            // 
            // m_RadioButton_Stats_BaseGraph
            // 
            resources.ApplyResources(this.m_RadioButton_Stats_BaseGraph, "m_RadioButton_Stats_BaseGraph");
            this.m_RadioButton_Stats_BaseGraph.BackColor = System.Drawing.Color.Transparent;
            this.m_RadioButton_Stats_BaseGraph.Name = "m_RadioButton_Stats_BaseGraph";
            this.m_RadioButton_Stats_BaseGraph.UseVisualStyleBackColor = false;
            this.m_RadioButton_Stats_BaseGraph.CheckedChanged += new System.EventHandler(this.m_RadioButton_Stats_BaseGraph_CheckedChanged);
            // 
            // m_RadioButton_Stats_LiveGraph
            // 
            resources.ApplyResources(this.m_RadioButton_Stats_LiveGraph, "m_RadioButton_Stats_LiveGraph");
            this.m_RadioButton_Stats_LiveGraph.BackColor = System.Drawing.Color.Transparent;
            this.m_RadioButton_Stats_LiveGraph.Name = "m_RadioButton_Stats_LiveGraph";
            this.m_RadioButton_Stats_LiveGraph.UseVisualStyleBackColor = false;
            this.m_RadioButton_Stats_LiveGraph.CheckedChanged += new System.EventHandler(this.m_RadioButton_Stats_LiveGraph_CheckedChanged);
            // 
            // m_Divider_Statistics
            // 
            resources.ApplyResources(this.m_Divider_Statistics, "m_Divider_Statistics");
            this.m_Divider_Statistics.BackColor = System.Drawing.Color.Black;
            this.m_tableLayoutPanel_RadioButtons.SetColumnSpan(this.m_Divider_Statistics, 2);
            this.m_Divider_Statistics.Name = "m_Divider_Statistics";
            this.m_Divider_Statistics.TabStop = false;
            // 
            // m_PictureBox_Icon
            // 
            resources.ApplyResources(this.m_PictureBox_Icon, "m_PictureBox_Icon");
            this.m_PictureBox_Icon.Name = "m_PictureBox_Icon";
            this.m_PictureBox_Icon.TabStop = false;
            // 
            // m_Label_StatsDisplay_Connection
            // 
            resources.ApplyResources(this.m_Label_StatsDisplay_Connection, "m_Label_StatsDisplay_Connection");
            this.m_Label_StatsDisplay_Connection.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_StatsDisplay_Connection.Name = "m_Label_StatsDisplay_Connection";
            // 
            // m_tableLayoutPanel_TopTwoSections
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_TopTwoSections, "m_tableLayoutPanel_TopTwoSections");
            this.m_tableLayoutPanel_TopTwoSections.Controls.Add(this.m_GroupBox_USB_Info, 0, 0);
            this.m_tableLayoutPanel_TopTwoSections.Controls.Add(this.m_GroupBox_CameraStatistics, 1, 0);
            this.m_tableLayoutPanel_TopTwoSections.Name = "m_tableLayoutPanel_TopTwoSections";
            // 
            // CCameraNetworkInfoForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_tableLayoutPanel_TopTwoSections);
            this.Controls.Add(this.m_GroupBox_CameraInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CCameraNetworkInfoForm";
            this.ShowInTaskbar = false;
            this.Activated += new System.EventHandler(this.CCameraNetworkInfoForm_Activated);
            this.VisibleChanged += new System.EventHandler(this.CCameraNetworkInfoForm_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CCameraNetworkInfoForm_FormClosing);
            this.Load += new System.EventHandler(this.CCameraNetworkInfoForm_Load);
            this.m_GroupBox_USB_Info.ResumeLayout(false);
            this.m_GroupBox_USB_Info.PerformLayout();
            this.m_tableLayoutPanel_AdapterInfo.ResumeLayout(false);
            this.m_tableLayoutPanel_AdapterInfo.PerformLayout();
            this.m_GroupBox_CameraInfo.ResumeLayout(false);
            this.m_GroupBox_CameraStatistics.ResumeLayout(false);
            this.m_GroupBox_CameraStatistics.PerformLayout();
            this.m_tableLayoutPanel_RadioButtons.ResumeLayout(false);
            this.m_tableLayoutPanel_RadioButtons.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_Divider_Statistics)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Icon)).EndInit();
            this.m_tableLayoutPanel_TopTwoSections.ResumeLayout(false);
            this.m_tableLayoutPanel_TopTwoSections.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
