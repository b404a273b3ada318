/*
 * Dialog for entering one alert recipient, either as a typed email address or as a phone number
 * and provider domain joined into number@domain. Both modes write the same m_emailAddress field:
 * text-change handlers and the radio buttons' CheckedChanged handlers rebuild it from the inputs
 * of the active mode, and entering a box checks its mode's radio. A caller sets EmailAddress
 * before showing the form, Load parses it to pick the mode and fill the boxes, and the OK handler
 * validates the result and keeps the dialog open on failure by resetting DialogResult.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using SyriRen.Interop;
using SyriRen.Controls;

namespace SyriRen.Evrotec
{
    /// <summary>
    /// Summary description for SetupEmailAddress.
    /// </summary>
    public class SetupEmailAddressForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// The address the dialog returns; handlers overwrite it from the inputs of the mode being
        /// edited, and Load reads it as the starting value assigned through EmailAddress.
        /// </summary>
        private string m_emailAddress;

        /// <summary>Holds information about a mobile phone service provider</summary>
        public class MobilePhoneProvider
        {
            protected string m_name;
            protected string m_domain;
            
            /// <summary>Construct the object and initialize all data members</summary>
            public MobilePhoneProvider(string name, string domain)
            {
                m_name = name;
                m_domain = domain;
            }
            /// <summary>The name of the mobile phone service provider.</summary>
            public string Name
            {
                get { return m_name; }
            }

            /// <summary>The domain name in Internet (website) format for the mobile phone service provider.</summary>
            public string Domain
            {
                get { return m_domain; }
            }

            /// <summary>Formats the name and domain together to shown in the list of providers.</summary>
            public string DisplayName
            {
                get 
                {
                    // Example: name "Carrier" with domain "sms.example.com" gives "Carrier -
                    // @sms.example.com"; a null or empty domain gives just the name.
                    // InvariantCulture keeps the format the same under any user locale.
                    if (m_domain != null && m_domain.Length > 0)
                    {
                        return String.Format(CultureInfo.InvariantCulture,"{0} - @{1}",m_name,m_domain);
                    }
                    else
                    {
                        return m_name;
                    }
                }
            }

            /// <summary>Used for display in ToolTips. ToString() is called for whatever object is assigned to the list control's display.</summary>
            public override string ToString()
            {
                // List controls and tooltips show ToString(), so returning DisplayName makes
                // entries show name and domain together.
                return DisplayName;
            }
        }

        private System.Windows.Forms.TextBox m_TextBox_Email;

        private System.Windows.Forms.Label m_Label_MobilePhoneEmail;
        private System.Windows.Forms.Label m_Label_PhoneNumber;
        private System.Windows.Forms.Label m_Label_Domain;
        private System.Windows.Forms.RadioButton m_Radio_Email;
        private System.Windows.Forms.RadioButton m_Radio_Mobile;
        private System.Windows.Forms.Button m_Button_OK;
        private System.Windows.Forms.Button m_Button_Cancel;
        private SyriRen.Controls.Divider m_Divider_Bottom;
        private System.Windows.Forms.ToolTip m_ToolTip;
        private LinkLabel m_LinkLabel_Help;
        private TextBox m_TextBox_PhoneNumber;

        /// <summary>Required designer variable.</summary>
        private  System.ComponentModel.Container components = null;
        private TableLayoutPanel m_tableLayoutPanel;
        private Label m_label_AtSymbol;
        private TextBox m_TextBox_Domain;

        /// <summary>Default constructor.</summary>
        public SetupEmailAddressForm()
        {
            //
            // Required for Windows Form Designer support
            //

            InitializeComponent();

            this.BackgroundImage = MyBitmaps.Bkgd_TabPage_Plain;

            // Reads G.MainForm, so this constructor needs that form to exist or it throws a
            // NullReferenceException.
            this.Icon = G.MainForm.Icon;
        }

        /// <summary>Constructor that places the form with its bottom right corner at the given point.</summary>
        public SetupEmailAddressForm(Point bottomRight)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.Icon = MyBitmaps.CommandCenterIcon;

            // Subtracting the form's size puts its bottom right corner on the point; e.g.
            // bottomRight (800, 600) with a 400 by 200 form gives Location (400, 400). Width and
            // Height come from InitializeComponent, which is why that runs first.
            Location = new Point(bottomRight.X - Width, bottomRight.Y - Height);
        }

        /// <summary>Get/set the email address.</summary>
        public string EmailAddress
        {
            get {return m_emailAddress;}
            // Load reads this value to choose between add and edit mode, so it must be assigned
            // before the form is shown; after OK it holds the address the active mode built.
            set
            { 
                m_emailAddress = value;
            }
        }

        /// <summary>Takes the email address from the general email text box</summary>
        protected void UpdateGeneralEmailAddress()
        {
            m_emailAddress = m_TextBox_Email.Text.Trim();
        }

        /// <summary>Will build an email address based on mobile phone provider and the entered phone number</summary>
        protected void UpdateMobilePhoneAddress()
        {
            //Clear the email
            m_emailAddress = string.Empty; 
         
            string phonenumber;
            // Only the domain is trimmed; the number is used as typed, and the key filter limits
            // typed characters to digits, periods and backspace.
            string domain = m_TextBox_Domain.Text.Trim();

            if (m_TextBox_PhoneNumber.TextLength > 0)
                phonenumber = m_TextBox_PhoneNumber.Text;
            else
                phonenumber = string.Empty;

            // The address is built when either part is present, so a lone number gives "5551234@",
            // which OK then rejects because the domain box is empty.
            if (phonenumber.Length > 0 || domain.Length > 0)
            {
                m_emailAddress = string.Format(CultureInfo.CurrentCulture, "{0}@{1}", phonenumber, domain);
                m_Label_MobilePhoneEmail.Text = SyriRen.Evrotec.Properties.Resources.SetupEmailAddressForm_EmailAddress + m_emailAddress;
            }
            else
            {
                m_emailAddress = string.Empty;
                m_Label_MobilePhoneEmail.Text = string.Empty;
            }
        }

        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose( bool disposing )
        {
            // components owns the ToolTip, so disposing it releases the ToolTip as well.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Designer generated code
        /// <summary>Required method for Designer support, do not modify the contents of this method with the code editor.</summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupEmailAddressForm));
			this.m_Label_MobilePhoneEmail = new System.Windows.Forms.Label();
			this.m_TextBox_Email = new System.Windows.Forms.TextBox();
			this.m_Radio_Email = new System.Windows.Forms.RadioButton();
			this.m_Radio_Mobile = new System.Windows.Forms.RadioButton();
			this.m_Button_OK = new System.Windows.Forms.Button();
			this.m_Button_Cancel = new System.Windows.Forms.Button();
			this.m_TextBox_PhoneNumber = new System.Windows.Forms.TextBox();
			this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_label_AtSymbol = new System.Windows.Forms.Label();
			this.m_TextBox_Domain = new System.Windows.Forms.TextBox();
			this.m_Label_PhoneNumber = new System.Windows.Forms.Label();
			this.m_Label_Domain = new System.Windows.Forms.Label();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_LinkLabel_Help = new System.Windows.Forms.LinkLabel();
			this.m_Divider_Bottom = new SyriRen.Controls.Divider();
			this.m_tableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_Label_MobilePhoneEmail
			// 
			resources.ApplyResources(this.m_Label_MobilePhoneEmail, "m_Label_MobilePhoneEmail");
			this.m_Label_MobilePhoneEmail.BackColor = System.Drawing.Color.Transparent;
			this.m_Label_MobilePhoneEmail.Name = "m_Label_MobilePhoneEmail";
			// 
			// m_TextBox_Email
			// 
			resources.ApplyResources(this.m_TextBox_Email, "m_TextBox_Email");
			this.m_TextBox_Email.Name = "m_TextBox_Email";
			this.m_ToolTip.SetToolTip(this.m_TextBox_Email, resources.GetString("m_TextBox_Email.ToolTip"));
			this.m_TextBox_Email.Enter += new System.EventHandler(this.m_TextBox_Email_Enter);
			this.m_TextBox_Email.TextChanged += new System.EventHandler(this.m_TextBox_Email_TextChanged);
			// 
			// m_Radio_Email
			// 
			this.m_Radio_Email.BackColor = System.Drawing.Color.Transparent;
			this.m_Radio_Email.Checked = true;
			resources.ApplyResources(this.m_Radio_Email, "m_Radio_Email");
			this.m_Radio_Email.Name = "m_Radio_Email";
			this.m_Radio_Email.TabStop = true;
			this.m_Radio_Email.UseVisualStyleBackColor = false;
			this.m_Radio_Email.Enter += new System.EventHandler(this.m_Radio_Email_Enter);
			this.m_Radio_Email.CheckedChanged += new System.EventHandler(this.m_Radio_Email_CheckedChanged);
			// 
			// m_Radio_Mobile
			// 
			this.m_Radio_Mobile.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.m_Radio_Mobile, "m_Radio_Mobile");
			this.m_Radio_Mobile.Name = "m_Radio_Mobile";
			this.m_Radio_Mobile.UseVisualStyleBackColor = false;
			this.m_Radio_Mobile.Enter += new System.EventHandler(this.m_Radio_Mobile_Enter);
			this.m_Radio_Mobile.CheckedChanged += new System.EventHandler(this.m_Radio_Mobile_CheckedChanged);
			// 
			// m_Button_OK
			// 
			resources.ApplyResources(this.m_Button_OK, "m_Button_OK");
			this.m_Button_OK.BackColor = System.Drawing.Color.Transparent;
			this.m_Button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_Button_OK.Name = "m_Button_OK";
			this.m_Button_OK.UseVisualStyleBackColor = false;
			this.m_Button_OK.Click += new System.EventHandler(this.m_Button_OK_Click);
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
			// m_TextBox_PhoneNumber
			// 
			resources.ApplyResources(this.m_TextBox_PhoneNumber, "m_TextBox_PhoneNumber");
			this.m_TextBox_PhoneNumber.Name = "m_TextBox_PhoneNumber";
			this.m_TextBox_PhoneNumber.Enter += new System.EventHandler(this.m_TextBox_Phone_FocusEnter);
			this.m_TextBox_PhoneNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_TextBox_Phone_KeyPress);
			this.m_TextBox_PhoneNumber.TextChanged += new System.EventHandler(this.m_TextBox_Phone_TextChanged);
			// 
			// m_tableLayoutPanel
			// 
			resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
			this.m_tableLayoutPanel.Controls.Add(this.m_Button_OK, 0, 0);
			this.m_tableLayoutPanel.Controls.Add(this.m_Button_Cancel, 1, 0);
			this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
			// 
			// m_label_AtSymbol
			// 
			resources.ApplyResources(this.m_label_AtSymbol, "m_label_AtSymbol");
			this.m_label_AtSymbol.BackColor = System.Drawing.Color.Transparent;
			this.m_label_AtSymbol.Name = "m_label_AtSymbol";
			// 
			// m_TextBox_Domain
			// 
			resources.ApplyResources(this.m_TextBox_Domain, "m_TextBox_Domain");
			this.m_TextBox_Domain.Name = "m_TextBox_Domain";
			this.m_TextBox_Domain.Enter += new System.EventHandler(this.m_TextBox_Phone_FocusEnter);
			this.m_TextBox_Domain.TextChanged += new System.EventHandler(this.m_TextBox_Phone_TextChanged);
			// 
			// m_Label_PhoneNumber
			// 
			resources.ApplyResources(this.m_Label_PhoneNumber, "m_Label_PhoneNumber");
			this.m_Label_PhoneNumber.Name = "m_Label_PhoneNumber";
			// 
			// m_Label_Domain
			// 
			resources.ApplyResources(this.m_Label_Domain, "m_Label_Domain");
			this.m_Label_Domain.Name = "m_Label_Domain";
			// 
			// m_LinkLabel_Help
			// 
			resources.ApplyResources(this.m_LinkLabel_Help, "m_LinkLabel_Help");
			this.m_LinkLabel_Help.Name = "m_LinkLabel_Help";
			this.m_LinkLabel_Help.TabStop = true;
			this.m_LinkLabel_Help.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_LinkLabel_Help_LinkClicked);
			// 
			// m_Divider_Bottom
			// 
			resources.ApplyResources(this.m_Divider_Bottom, "m_Divider_Bottom");
			this.m_Divider_Bottom.Name = "m_Divider_Bottom";
			// 
			// SetupEmailAddressForm
			// 
			this.AcceptButton = this.m_Button_OK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.m_Button_Cancel;
			this.Controls.Add(this.m_LinkLabel_Help);
			this.Controls.Add(this.m_Label_Domain);
			this.Controls.Add(this.m_Label_PhoneNumber);
			this.Controls.Add(this.m_TextBox_Domain);
			this.Controls.Add(this.m_tableLayoutPanel);
			this.Controls.Add(this.m_TextBox_PhoneNumber);
			this.Controls.Add(this.m_Radio_Email);
			this.Controls.Add(this.m_TextBox_Email);
			this.Controls.Add(this.m_Divider_Bottom);
			this.Controls.Add(this.m_Radio_Mobile);
			this.Controls.Add(this.m_Label_MobilePhoneEmail);
			this.Controls.Add(this.m_label_AtSymbol);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SetupEmailAddressForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.SetupEmailAddressForm_Load);
			this.m_tableLayoutPanel.ResumeLayout(false);
			this.m_tableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
		#endregion


        /// <summary>
        /// Load takes the OK button's DialogResult off, so the form closes only when a check below
        /// passes and sets DialogResult to OK; every failed check sets None and returns, which keeps
        /// the dialog open with the entry intact.
        /// </summary>
        private void m_Button_OK_Click(object sender, System.EventArgs e)
        {
            
            if(m_Radio_Mobile.Checked)
            {
                string tempdomain = m_TextBox_Domain.Text.Trim();
                // tempdomain is already trimmed, so a whitespace-only domain counts as empty; this
                // check runs first so the user sees a message about the provider domain.
                if(tempdomain == null || tempdomain.Length < 1)
                {
                    MessageBox.Show(
                        this,
                        SyriRen.Evrotec.Properties.Resources.SetupEmailAddressForm_PleaseEnterProvidersDomainName,
                        SyriRen.Evrotec.Properties.Resources.SetupEmailAddressForm_InvalidCellPhoneAddress,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                        );

                    m_TextBox_Domain.Focus();
                    DialogResult = DialogResult.None;
                    return;
                }

                string recipientname;
                string phonenumber;
                string domain;
                string phonecarrier;
                string fullphonenumber;
                bool validphonenumber;
                bool validemailaddress;

                // Both checks run on m_emailAddress as UpdateMobilePhoneAddress built it from the
                // two boxes, not on the boxes directly.
                validphonenumber = G.Mail.ParseMobilePhoneNumber(m_emailAddress, out recipientname, out phonenumber, out domain, out phonecarrier, out fullphonenumber, out validphonenumber);
                validemailaddress = CMail.ValidateEmailAddress(m_emailAddress);

                // A parse failure points at the number, so focus goes to the phone box; a failed
                // general address check after it points at the domain box.
                if(!validphonenumber)
                {
                    string message = SyriRen.Evrotec.Properties.Resources.SetupEmailAddressForm_PleaseEnterAValidEmailAddress;
                    MessageBox.Show(
                        this,
                        message,
                        SyriRen.Evrotec.Properties.Resources.SetupEmailAddressForm_InvalidEmailAddress,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                        );

                    DialogResult = DialogResult.None;
                    m_TextBox_PhoneNumber.Focus();
                    return;
                }

                if(!validemailaddress)
                {
                    string message = SyriRen.Evrotec.Properties.Resources.SetupEmailAddressForm_ProviderDomainNameNotValid;
                    MessageBox.Show(
                        this,
                        message,
                        SyriRen.Evrotec.Properties.Resources.SetupEmailAddressForm_InvalidEmailAddress,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                        );

                    DialogResult = DialogResult.None;
                    m_TextBox_Domain.Focus();
                    return;
                }

                DialogResult = DialogResult.OK;
            }
            else 
            {
                // In email mode m_emailAddress is already trimmed by UpdateGeneralEmailAddress, so
                // whitespace-only input is caught here as empty before the format check.
                if(m_emailAddress == null || m_emailAddress.Length < 1)
                {
                    string message = SyriRen.Evrotec.Properties.Resources.SetupEmailAddressForm_PleaseEnterAValidEmailAddress;
                    MessageBox.Show(
                        this,
                        message,
                        SyriRen.Evrotec.Properties.Resources.SetupEmailAddressForm_InvalidEmailAddress,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                        );

                    DialogResult = DialogResult.None;
                    return;
                }

                bool validemailaddress = CMail.ValidateEmailAddress(m_emailAddress);

                if(!validemailaddress)
                {
                    string message = SyriRen.Evrotec.Properties.Resources.SetupEmailAddressForm_InvalidEmailAddress;
                    MessageBox.Show(
                        this,
                        message,
                        SyriRen.Evrotec.Properties.Resources.SetupEmailAddressForm_InvalidEmailAddress,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                        );

                    DialogResult = DialogResult.None;
                    return;
                }

                DialogResult = DialogResult.OK;
            }
        }

        private void m_TextBox_Email_TextChanged(object sender, System.EventArgs e)
        {
            // Keeps m_emailAddress in step with every edit, so OK always checks the current text.
            UpdateGeneralEmailAddress();
        }

        private void m_TextBox_Email_Enter(object sender, System.EventArgs e)
        {
            // Entering the email box switches to email mode; PerformClick checks the radio and
            // runs its CheckedChanged handler, which rebuilds the address from this box.
            if (!m_Radio_Email.Checked)
                m_Radio_Email.PerformClick();
            m_TextBox_Email.SelectAll();
        }

        private void m_TextBox_Phone_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {			
            // Wired only to the phone box; the domain box shares the TextChanged handler but not
            // this filter, so it accepts any character.
            TextBox source = sender as TextBox;
            if(source != null)
            {
                // Don't handle backspace--we need those
                if (e.KeyChar == 8)
                    return;

                // Let periods through
                if (e.KeyChar == '.')
                {
                    return;
                }

                if(char.IsDigit(e.KeyChar))
                {
                    int maxLength = source.MaxLength;

                    // Moves focus on when this digit fills the box: MaxLength 10 with 9 characters
                    // and nothing selected gives 9 >= 9 + 0, and 10 characters with one selected
                    // gives 10 >= 9 + 1. Handled stays false, so the digit itself is not
                    // suppressed. With more than one character selected the move never happens.
                    if ((source.SelectionLength <= 1) && (source.TextLength >= ((maxLength - 1) + source.SelectionLength)))
                    {
                        // Arguments are forward, tab stops only, nested and wrap, so focus goes to
                        // the next tab stop in the parent, wrapping at the end.
                        source.Parent.SelectNextControl(source, true, true, true, true);
                    }
                    else
                    {
                        // allow the text to be added
                    }
                }
                else
                {
                    // handle the negative
                    if (source.TextLength == 0 && e.KeyChar == '-')
                    {
                        // A '-' in an empty box is swallowed silently; any other non-digit,
                        // including '-' after text, beeps below and is swallowed.
                        e.Handled = true;
                        return;
                    }

                    User32.MessageBeep(User32.MessageBeepType.OK);
                    e.Handled = true;
                }
            }
        }

        private void m_TextBox_Phone_FocusEnter(object sender, System.EventArgs e)
        {
            // Entering the phone box switches to mobile mode before selecting its text, so typing
            // replaces the old number.
            if(sender is TextBox source)
            {
                if (!m_Radio_Mobile.Checked)
                    m_Radio_Mobile.PerformClick();
                source.SelectAll();
            }
        }

        private void m_ComboBox_MobileProviders_Enter(object sender, System.EventArgs e)
        {
            if (!m_Radio_Mobile.Checked)
                m_Radio_Mobile.PerformClick();
        }

        private void m_TextBox_Phone_TextChanged(object sender, System.EventArgs e)
        {
            // Shared by the phone and domain boxes, so a change in either rebuilds the combined
            // address and its preview.
            UpdateMobilePhoneAddress();
        }

        private void m_ComboBox_MobileProviders_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            UpdateMobilePhoneAddress();
        }

        private void SetupEmailAddressForm_Load(object sender, System.EventArgs e)
        {
            m_label_AtSymbol.Text = string.Format(CultureInfo.InvariantCulture, "@");

            // Mono closes a modal form as soon as a button sets its DialogResult, before the click
            // handler runs, so OK leaves closing to its handler.
            m_Button_OK.DialogResult = DialogResult.None;

            // Email
            if(m_emailAddress == null || m_emailAddress.Length < 1)
            {
                // No starting address means add mode, opened in email mode with an empty box. The
                // designer starts the email radio checked, so this click raises no CheckedChanged.
                this.Text = SyriRen.Evrotec.Properties.Resources.SetupEmailAddressForm_AddEmailRecipient;

                m_TextBox_Email.Text = string.Empty;
                m_TextBox_Email.Focus();
                m_Radio_Email.PerformClick();
            }
            else
            {
                this.Text = SyriRen.Evrotec.Properties.Resources.SetupEmailAddressForm_EditEmailRecipient;
                string recipientname;
                string phonenumber;
                string domain;
                string phonecarrier;
                string fullphonenumber;
                bool validphonenumber;

                // The parse decides the mode: an address it accepts as a phone address is split
                // into the number and domain boxes, and anything else is shown whole in the email
                // box.
                validphonenumber = G.Mail.ParseMobilePhoneNumber(m_emailAddress, out recipientname, out fullphonenumber, out phonecarrier, out phonenumber, out domain, out validphonenumber);

                if(validphonenumber)
                {
                    // Each assignment raises TextChanged, so after the number alone m_emailAddress
                    // briefly holds "number@" and is complete only once the domain is set;
                    // clicking the mobile radio then rebuilds it from both boxes.
                    m_TextBox_PhoneNumber.Text = phonenumber;
                    m_TextBox_Domain.Text = domain;
                    m_TextBox_PhoneNumber.Focus();
                    m_TextBox_PhoneNumber.SelectAll();
                    m_Radio_Mobile.PerformClick();
                }
                else
                {
                    // Assigning the text raises TextChanged, which stores a trimmed copy back into
                    // m_emailAddress.
                    m_TextBox_Email.Text = m_emailAddress;
                    m_TextBox_Email.Focus();
                    m_TextBox_Email.SelectAll();
                    m_Radio_Email.PerformClick();
                }
            }
            m_ToolTip.SetToolTip(m_TextBox_Domain, Properties.Resources.SetupEmailAddressForm_Tooltip_EnterDomainName);
            m_ToolTip.SetToolTip(m_TextBox_PhoneNumber, SyriRen.Evrotec.Properties.Resources.SetupEmailAddressForm_Tooltip_EnterThe7DigitCellPhoneNumber);

            // help link
            string text = SyriRen.Evrotec.Properties.Resources.SetupEmailAddressForm_LinkLabelText_HelpMeSetUpCellPhoneRecipients;
            string linkPhrase = SyriRen.Evrotec.Properties.Resources.SetupEmailAddressForm_LinkLabel_LinkPhrase_HelpMe;
            m_LinkLabel_Help.Text = text;
            // Only the phrase inside the sentence becomes clickable; e.g. a phrase found at index
            // 12 with length 7 gives LinkArea(12, 7). If the text lacks the phrase, IndexOf
            // returns -1 and the whole text becomes the link.
            int phrasePosition = text.IndexOf(linkPhrase);
            if (phrasePosition >= 0)
                m_LinkLabel_Help.LinkArea = new LinkArea(phrasePosition, linkPhrase.Length);
            else 
                m_LinkLabel_Help.LinkArea = new LinkArea(0, text.Length);
        }

        /// <summary>
        /// Runs both when a radio is checked and when it is unchecked; only the newly checked side
        /// acts, so each mode switch overwrites m_emailAddress from that mode's boxes.
        /// </summary>
        private void m_Radio_Email_CheckedChanged(object sender, System.EventArgs e)
        {
            if(m_Radio_Email.Checked)
            {
                UpdateGeneralEmailAddress();
                // The focus test avoids re-selecting text when the switch came from the email
                // box's own Enter handler.
                if (!m_TextBox_Email.Focused)
                {
                    m_TextBox_Email.Focus();
                    m_TextBox_Email.SelectAll();
                }
            }
        }

        private void m_Radio_Mobile_CheckedChanged(object sender, System.EventArgs e)
        {
            if(m_Radio_Mobile.Checked)
            {
                UpdateMobilePhoneAddress();

                // Either mobile box counts as already in place, so a click into the domain box is
                // not pulled back to the phone box.
                if (!m_TextBox_PhoneNumber.Focused && !m_TextBox_Domain.Focused)
                {
                    m_TextBox_PhoneNumber.Focus();
                    m_TextBox_PhoneNumber.SelectAll();
                }

            }
        }

        /// <summary>
        /// Tabbing onto a radio passes focus straight on to its text box, with the old text
        /// selected for replacement.
        /// </summary>
        private void m_Radio_Email_Enter(object sender, System.EventArgs e)
        {
            m_TextBox_Email.Focus();
            m_TextBox_Email.SelectAll();
        }

        private void m_Radio_Mobile_Enter(object sender, System.EventArgs e)
        {
            m_TextBox_PhoneNumber.Focus();
            m_TextBox_PhoneNumber.SelectAll();
        }

        private void m_LinkLabel_Help_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the mobile messaging help page in the web browser through UrlManager.
            UrlManager.LaunchUrlInWebBrowser(UrlManager.UrlName.KnowledgeBase_MobileMessagingAddresses);
        }
    }
}
