/*
 * Shows a modal prompt for giving one camera a new number. A caller can set the spinner's upper
 * bound with SetSpinMax, fill the instructions and reset the spinner with SetCameraToChange, and
 * then show the form. After an OK result the caller reads the choice with GetNewCameraNumber. The
 * OK and Cancel buttons carry their dialog results directly, so the form needs no click handlers.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SyriRen.Evrotec
{
	/// <summary>
	/// Summary description for CChangeCameraNumberForm.
	/// </summary>
	public class CChangeCameraNumberForm : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Label m_Label_Instructions;

        private System.Windows.Forms.Button m_Button_OK;
        private System.Windows.Forms.Button m_Button_Cancel;
        private System.Windows.Forms.NumericUpDown m_NumericUpDown_NewCamNum;
        private System.Windows.Forms.Label m_Label_NewNumber;

        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_NewCamNum;
        private TableLayoutPanel m_tableLayoutPanel_Buttons;
        private TableLayoutPanel m_tableLayoutPanel_Main;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		public CChangeCameraNumberForm()
		{
            CMainForm mform = G.MainForm;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Icon = MyBitmaps.CommandCenterIcon;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(CChangeCameraNumberForm));
            this.m_Label_Instructions = new System.Windows.Forms.Label();
            this.m_Button_OK = new System.Windows.Forms.Button();
            this.m_Button_Cancel = new System.Windows.Forms.Button();
            this.m_NumericUpDown_NewCamNum = new System.Windows.Forms.NumericUpDown();
            this.m_Label_NewNumber = new System.Windows.Forms.Label();
            this.m_tableLayoutPanel_NewCamNum = new System.Windows.Forms.TableLayoutPanel();
            this.m_tableLayoutPanel_Buttons = new System.Windows.Forms.TableLayoutPanel();
            this.m_tableLayoutPanel_Main = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDown_NewCamNum)).BeginInit();
            this.m_tableLayoutPanel_NewCamNum.SuspendLayout();
            this.m_tableLayoutPanel_Buttons.SuspendLayout();
            this.m_tableLayoutPanel_Main.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Label_Instructions
            // 
            resources.ApplyResources(this.m_Label_Instructions, "m_Label_Instructions");
            this.m_Label_Instructions.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_Instructions.Name = "m_Label_Instructions";
            // 
            // m_Button_OK
            // 
            resources.ApplyResources(this.m_Button_OK, "m_Button_OK");
            this.m_Button_OK.BackColor = System.Drawing.Color.Transparent;
            this.m_Button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_Button_OK.Name = "m_Button_OK";
            this.m_Button_OK.UseVisualStyleBackColor = false;
            // 
            // m_Button_Cancel
            // 
            resources.ApplyResources(this.m_Button_Cancel, "m_Button_Cancel");
            this.m_Button_Cancel.BackColor = System.Drawing.Color.Transparent;
            this.m_Button_Cancel.CausesValidation = false;
            this.m_Button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Button_Cancel.Name = "m_Button_Cancel";
            this.m_Button_Cancel.UseVisualStyleBackColor = false;
            // 
            // m_NumericUpDown_NewCamNum
            // 
            resources.ApplyResources(this.m_NumericUpDown_NewCamNum, "m_NumericUpDown_NewCamNum");
            this.m_NumericUpDown_NewCamNum.Maximum = new decimal(new int[] {
                6,
                0,
                0,
                0});
            this.m_NumericUpDown_NewCamNum.Minimum = new decimal(new int[] {
                1,
                0,
                0,
                0});
            this.m_NumericUpDown_NewCamNum.Name = "m_NumericUpDown_NewCamNum";
            this.m_NumericUpDown_NewCamNum.Value = new decimal(new int[] {
                1,
                0,
                0,
                0});
            // 
            // m_Label_NewNumber
            // 
            resources.ApplyResources(this.m_Label_NewNumber, "m_Label_NewNumber");
            this.m_Label_NewNumber.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_NewNumber.Name = "m_Label_NewNumber";
            // 
            // m_tableLayoutPanel_NewCamNum
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_NewCamNum, "m_tableLayoutPanel_NewCamNum");
            this.m_tableLayoutPanel_NewCamNum.Controls.Add(this.m_NumericUpDown_NewCamNum, 1, 0);
            this.m_tableLayoutPanel_NewCamNum.Controls.Add(this.m_Label_NewNumber, 0, 0);
            this.m_tableLayoutPanel_NewCamNum.Name = "m_tableLayoutPanel_NewCamNum";
            // 
            // m_tableLayoutPanel_Buttons
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_Buttons, "m_tableLayoutPanel_Buttons");
            this.m_tableLayoutPanel_Buttons.Controls.Add(this.m_Button_OK, 0, 0);
            this.m_tableLayoutPanel_Buttons.Controls.Add(this.m_Button_Cancel, 1, 0);
            this.m_tableLayoutPanel_Buttons.Name = "m_tableLayoutPanel_Buttons";
            // 
            // m_tableLayoutPanel_Main
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_Main, "m_tableLayoutPanel_Main");
            this.m_tableLayoutPanel_Main.Controls.Add(this.m_Label_Instructions, 0, 0);
            this.m_tableLayoutPanel_Main.Controls.Add(this.m_tableLayoutPanel_Buttons, 0, 2);
            this.m_tableLayoutPanel_Main.Controls.Add(this.m_tableLayoutPanel_NewCamNum, 0, 1);
            this.m_tableLayoutPanel_Main.Name = "m_tableLayoutPanel_Main";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_tableLayoutPanel_Main);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CChangeCameraNumberForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDown_NewCamNum)).EndInit();
            this.m_tableLayoutPanel_NewCamNum.ResumeLayout(false);
            this.m_tableLayoutPanel_NewCamNum.PerformLayout();
            this.m_tableLayoutPanel_Buttons.ResumeLayout(false);
            this.m_tableLayoutPanel_Buttons.PerformLayout();
            this.m_tableLayoutPanel_Main.ResumeLayout(false);
            this.m_tableLayoutPanel_Main.PerformLayout();
            this.ResumeLayout(false);
        }
		#endregion

        /// <summary>
        /// Any bound outside 1 to s8MaxSyriRenCams is ignored, and the current maximum stays. For
        /// example, 4 gives a range of 1 to 4, while 0 changes nothing.
        /// </summary>
        public void SetSpinMax(Byte u8Max)
        {
            if ((u8Max >= 1) && (u8Max <= C.s8MaxSyriRenCams))
                m_NumericUpDown_NewCamNum.Maximum = u8Max;
        }

        public SByte GetNewCameraNumber()
        {
            // With the spinner's whole-number range of 1 to at most s8MaxSyriRenCams, the value
            // fits in an SByte.
            return (SByte)m_NumericUpDown_NewCamNum.Value;
        }

        public void SetCameraToChange(CCamera CamToChange)
        {
            // A null camera returns early, so the instruction text and spinner value stay as they
            // were.
            if (CamToChange == null)
                return;

            string strOld = SyriRen.Evrotec.Properties.Resources.ChangeCameraNumberForm_TheOrderInWhichYourCameraImagesAreDisplayedIsDeterminedByTheCameraNumberAssignedToEachCameraYouCanChangeTheCameraNumberHere;
            strOld += Environment.NewLine;
            strOld += Environment.NewLine;

            // The format resource gets the camera's current number as argument 0 and its assigned
            // name as argument 1. It follows the general explanation and a blank line.
            strOld += String.Format(CultureInfo.CurrentCulture,
                SyriRen.Evrotec.Properties.Resources.ChangeCameraNumberForm_PleaseEnterTheNewNumberYouWantToAssignToCamera01_Format,
                CamToChange.s8CameraNumber,
                CamToChange.strAssignedName);
            
            m_Label_Instructions.Text = strOld;

            // The spinner always restarts at its minimum of 1, whatever the camera's current
            // number is.
            m_NumericUpDown_NewCamNum.Value = 1;
        }
	}
}
