/*
 * Collects one line of text, which can be masked, in a dialog with three buttons that callers
 * configure before showing it. Callers set the title, instructions, text and button labels and
 * results, then show the form. After a button hides the form, they read GetText and DialogResult.
 * Showing the form pauses the main form's watchdog timer and hiding it resumes the timer, and
 * buttons with empty text are hidden at that moment.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace SyriRen.Evrotec
{
	/// <summary>
	/// Summary description for TextEntryDialog.
	/// </summary>
	public class CTextEntryDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox m_TextBoxTextEntry;
		private System.Windows.Forms.Button m_Button1;
		private System.Windows.Forms.Button m_Button2;
		private System.Windows.Forms.Button m_Button3;
		private System.Windows.Forms.Label m_Label_Instructions;
		private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CTextEntryDialog()
		{
			InitializeComponent();

			this.Icon = MyBitmaps.CommandCenterIcon;
			this.AutoScaleMode = AutoScaleMode.None;

			// '\0' means no masking; bUsePasswordCharForText can switch to a dot.
			m_TextBoxTextEntry.PasswordChar = '\0';

			this.Owner = G.MainForm;
			m_TextBoxTextEntry.Show();

			m_TextBoxTextEntry.SelectAll();
			m_TextBoxTextEntry.Focus();
		}

		delegate void Delegate_SetButtonParameters( int ButtonNum, string text, DialogResult result, bool bMakeDefaultButton );

		/// <summary>
		/// Off the UI thread this re-posts itself with BeginInvoke, so the change happens later and
		/// asynchronously. A ButtonNum outside 1 to 3 is ignored.
		/// </summary>
		public void SetButtonParameters( int ButtonNum, string text, DialogResult result, bool bMakeDefaultButton )
		{
			if( this.InvokeRequired )
			{
				Delegate_SetButtonParameters dg = new Delegate_SetButtonParameters( this.SetButtonParameters );
				object[] parms = { ButtonNum, text, result, bMakeDefaultButton };
				this.BeginInvoke( dg, parms );
			}
			else
			{
				Button button = null;
				switch( ButtonNum )
				{
				case 1:
					button = m_Button1;
					break;
				case 2:
					button = m_Button2;
					break;
				case 3:
					button = m_Button3;
					break;
				default:
					return;
				}

				if( button != null )
				{
					button.Text = text;
					button.DialogResult = result;
					// This replaces Button2, the designer's default, so Enter presses this button
					// instead.
					if( bMakeDefaultButton )
						this.AcceptButton = button;
				}
			}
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

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( CTextEntryDialog ) );
			this.m_TextBoxTextEntry = new System.Windows.Forms.TextBox();
			this.m_Button2 = new System.Windows.Forms.Button();
			this.m_Button3 = new System.Windows.Forms.Button();
			this.m_Label_Instructions = new System.Windows.Forms.Label();
			this.m_Button1 = new System.Windows.Forms.Button();
			this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_tableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_TextBoxTextEntry
			// 
			resources.ApplyResources( this.m_TextBoxTextEntry, "m_TextBoxTextEntry" );
			this.m_tableLayoutPanel.SetColumnSpan( this.m_TextBoxTextEntry, 3 );
			this.m_TextBoxTextEntry.Name = "m_TextBoxTextEntry";
			// 
			// m_Button2
			// 
			resources.ApplyResources( this.m_Button2, "m_Button2" );
			this.m_Button2.BackColor = System.Drawing.Color.Transparent;
			this.m_Button2.Name = "m_Button2";
			this.m_Button2.UseVisualStyleBackColor = false;
			this.m_Button2.Click += new System.EventHandler( this.m_Button2_Click );
			// 
			// m_Button3
			// 
			resources.ApplyResources( this.m_Button3, "m_Button3" );
			this.m_Button3.BackColor = System.Drawing.Color.Transparent;
			this.m_Button3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_Button3.Name = "m_Button3";
			this.m_Button3.UseVisualStyleBackColor = false;
			this.m_Button3.Click += new System.EventHandler( this.m_Button3_Click );
			// 
			// m_Label_Instructions
			// 
			resources.ApplyResources( this.m_Label_Instructions, "m_Label_Instructions" );
			this.m_Label_Instructions.BackColor = System.Drawing.Color.Transparent;
			this.m_tableLayoutPanel.SetColumnSpan( this.m_Label_Instructions, 3 );
			this.m_Label_Instructions.MaximumSize = new System.Drawing.Size( 300, 0 );
			this.m_Label_Instructions.MinimumSize = new System.Drawing.Size( 242, 50 );
			this.m_Label_Instructions.Name = "m_Label_Instructions";
			// 
			// m_Button1
			// 
			resources.ApplyResources( this.m_Button1, "m_Button1" );
			this.m_Button1.BackColor = System.Drawing.Color.Transparent;
			this.m_Button1.Name = "m_Button1";
			this.m_Button1.UseVisualStyleBackColor = false;
			this.m_Button1.Click += new System.EventHandler( this.m_Button1_Click );
			// 
			// m_tableLayoutPanel
			// 
			resources.ApplyResources( this.m_tableLayoutPanel, "m_tableLayoutPanel" );
			this.m_tableLayoutPanel.Controls.Add( this.m_Button1, 0, 2 );
			this.m_tableLayoutPanel.Controls.Add( this.m_Label_Instructions, 0, 0 );
			this.m_tableLayoutPanel.Controls.Add( this.m_Button2, 1, 2 );
			this.m_tableLayoutPanel.Controls.Add( this.m_TextBoxTextEntry, 0, 1 );
			this.m_tableLayoutPanel.Controls.Add( this.m_Button3, 2, 2 );
			this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
			// 
			// CTextEntryDialog
			// 
			this.AcceptButton = this.m_Button2;
			resources.ApplyResources( this, "$this" );
			this.CancelButton = this.m_Button3;
			this.Controls.Add( this.m_tableLayoutPanel );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CTextEntryDialog";
			this.ShowInTaskbar = false;
			this.Activated += new System.EventHandler( this.TextEntryDialog_Activated );
			this.VisibleChanged += new System.EventHandler( this.CTextEntryDialog_VisibleChanged );
			this.m_tableLayoutPanel.ResumeLayout( false );
			this.m_tableLayoutPanel.PerformLayout();
			this.ResumeLayout( false );
			this.PerformLayout();

		}

		#endregion

		public void SetTitle( string strNewTitle )
		{
			this.Text = strNewTitle;
		}

		public void SetText( string strNewText )
		{
			// Non-empty text makes the text box visible; empty text leaves its visibility
			// unchanged.
			if( strNewText.Length > 0 )
				ShowTextEntryWindow( true );

			m_TextBoxTextEntry.Text = strNewText;
		}

		public string GetText()
		{
			return m_TextBoxTextEntry.Text;
		}

		public void SetInstructions( string strText )
		{
			m_Label_Instructions.Text = strText;
		}

		public bool bUsePasswordCharForText { set
			{
				if( value )
					m_TextBoxTextEntry.PasswordChar = '●';
				else
					m_TextBoxTextEntry.PasswordChar = '\0';
			}
		}

		/// <summary>
		/// Each activation selects the whole text, so typing replaces it.
		/// </summary>
		private void TextEntryDialog_Activated(object sender, System.EventArgs e)
		{
			this.Focus();
			m_TextBoxTextEntry.Focus();
			m_TextBoxTextEntry.SelectAll();
		}

		public void ShowTextEntryWindow( bool bShow )
		{
			m_TextBoxTextEntry.Visible = bShow;
		}

		public void ShowCancelButton( bool bShow )
		{
			m_Button3.Visible = bShow;
		}

		/// <summary>
		/// Hide rather than Close keeps the form, so GetText still works after a button press.
		/// </summary>
		private void m_Button1_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = m_Button1.DialogResult;
			this.Hide();
		}

		private void m_Button2_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = m_Button2.DialogResult;
			this.Hide();
		}

		private void m_Button3_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = m_Button3.DialogResult;
			this.Hide();
		}

		private void CTextEntryDialog_VisibleChanged( object sender, System.EventArgs e )
		{
			if( Visible )
			{
				G.MainForm.Enable_Timer_Watchdog( false ); 

				// Dropping an invisible owner means nothing is activated when this dialog hides.
				if( Owner != null && Owner.Visible == false)
					Owner = null;

				// Callers hide a button by giving it empty text.
				m_Button1.Visible = (m_Button1.Text != "");
				m_Button2.Visible = (m_Button2.Text != "");
				m_Button3.Visible = (m_Button3.Text != "");

				Activate();

				// The span from Button2's left to Button3's right, and from the label's top to
				// Button2's bottom, plus 10 pixels on each side. For example, buttons from x 100
				// to 250 give a minimum width of 170.
				this.MinimumSize = new System.Drawing.Size( 2 * 10 + m_Button3.Right - m_Button2.Left, 2 * 10 + m_Button2.Bottom - m_Label_Instructions.Top );
			}
			else
			{
				G.MainForm.Enable_Timer_Watchdog( true ); 

				if( Owner != null )
					Owner.Activate();
			}
		}
	}
}
