/*
 * Loads, saves and restores the setup wizard's state. MyWizard_Load centers the form over the main
 * window and starts the firewall tests. It then calls the page Init methods chosen by the mode
 * flags (Find My Cameras only, Remote Viewing only, or the full wizard), calls RestoreState, and
 * adjusts layout and link areas. SaveState writes the wizard's fields as name:value lines to a
 * temporary file and swaps that file over FRW.ini only when every write succeeded.
 * GetDataFromIniFile reads those lines back by position, and GetDataFromEvrotec fills the same
 * Saved_Data shape from the running application's live objects.
 */
namespace SyriRen.Evrotec.SetupWizard
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Management;
    using System.Net.NetworkInformation;
    using System.Resources;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.Windows.Forms;
    using System.Xml.Schema;
    using SyriRen.Evrotec.FirstRunWizard;
    using SyriRen.Evrotec.Utilities;

    public partial class CSetupWizardForm : Form
    {
        private void MyWizard_Load(object sender, EventArgs e)
        {
            // Marks the wizard as active on the main form and switches the main form to live view
            // before any page is initialized.
            G.MainForm.bFirstRunWizardActive = true;
            // PageChangingEventHandler is hooked here, once per load, and runs on each page change
            // of m_MyWizard.
            m_MyWizard.OnPageChangingEvent += new EventHandler(this.PageChangingEventHandler);
            G.MainForm.DvssMode = DvssModes.LiveView;
            // Starts out as not ending the application on exit; MyWizard_CloseFromCancel can set
            // it to true when the full wizard is cancelled before the disk path info has been
            // saved.
            m_bKillEvrotecOnExit = false;
            OnChosenPathChanged += new EventHandler(this.CSetupWizardForm_OnChosenPathChanged);
            this.Icon = MyBitmaps.CommandCenterIcon;
            m_TextBox_LastError = null;

            Point point = G.MainForm.Location;
            Int32 width = G.MainForm.Width;
            Int32 height = G.MainForm.Height;

            // Centers the wizard over the main form, e.g. main form at (100,100) sized 800x600 and
            // wizard sized 500x400 gives X = 100 + 400 - 250 = 250 and Y = 100 + 300 - 200 = 200.
            this.Location = new Point(
                                        point.X + width / 2 - this.Width / 2,
                                        point.Y + height / 2 - this.Height / 2
                                     );

            //
            // Decide what to do based on run-time arguments
            //

            if (bRunningFindMyCamerasOnly == true)
            {
                //
                // Wizard was started with "Find My Camera(s)" option in Evrotec menu...
                //
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "FRW, starting Find My Cameras wizard..."), false);
                // Each mode starts the firewall tests asynchronously first and then calls its own
                // subset of page Init methods; the two single-task modes begin at
                // m_wpFirstPageToShow rather than at the wizard's opening page.
                this.RunFirewallTests_Async();
                wpFindMyCameras_GetNumCams_Init();
                wpFindMyCameras_PlugInUsb_Init();
                wpFindMyCameras_ComputerSetup_Init();
                wpFindMyCameras_SearchForCameras_Init();
                wpFirewallFailure_Init();
                // Navigation starts only after the pages this mode uses have been initialized.
                m_MyWizard.NextTo(m_wpFirstPageToShow);
            }
            else if (bRunningRemoteViewingSetupOnly == true)
            {
                //
                // Wizard was started with "Setup Remote Viewing" option in Evrotec menu...
                //
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "FRW, starting Setup Remote Viewing wizard..."), false);
                this.RunFirewallTests_Async();
                wpFirewallFailure_Init();
                // Pre-selects the new-account option; the check after RestoreState may switch it
                // to the existing-account option.
                m_RadioButton_RVSetupNewAccount.Checked = true;
                m_MyWizard.NextTo(m_wpFirstPageToShow);
            }
            else
            {
                //
                // Normal wizard start, on 1st run or by user choice...
                //
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "FRW, starting First Run Wizard..."), false);
                this.RunFirewallTests_Async();
                wpSetupEvrotecVideoStorage_Init();
                wp_SetupRV_InitialPageInit();
                wpRVCreateNewAccount_Init();
                wpFindMyCameras_PlugInUsb_Init();
                wpFindMyCameras_GetNumCams_Init();
                wpFindMyCameras_ComputerSetup_Init();
                wpFindMyCameras_SearchForCameras_Init();
                wpNameMyCameras_Init();
                wpFirewallFailure_Init();
                // The full wizard stays on its opening page, so there is nothing to go back to.
                m_MyWizard.btnBack.Enabled = false;
            }

            // Cleared before RestoreState so the disk space values count as not yet valid until
            // something recomputes them.
            m_bDiskSpaceValuesValid = false;

            // RestoreState runs after the mode-specific Init calls and before the defaults below
            // that depend on restored values.
            this.RestoreState();

            //
            // In Setup Remote Viewing wizard, default to the page on which we'll likely
            // land, based on restored data...
            //
            if (m_wpFirstPageToShow == this.m_wpSetupRemoteViewing)
            {
                // A non-empty user name or site name on the live remote viewing settings selects
                // the existing-account option; null and empty both count as unset, so UserName
                // empty with SiteName "Home" still picks existing account.
                if (   ((G.RemoteViewing.UserName != null) 
                     && (G.RemoteViewing.UserName.Length > 0))
                    || ((G.RemoteViewing.SiteName != null)
                     && (G.RemoteViewing.SiteName.Length > 0)))
                {
                    // At least one account identifier is present, so the existing-account page is
                    // the likely target.
                    m_RadioButton_RVUseExistingAccount.Checked = true;
                }
                else
                {
                    // Neither identifier is present, so the user is steered toward creating an
                    // account.
                    m_RadioButton_RVSetupNewAccount.Checked = true;
                }
            }

            //
            // If "Restore Recommended Settings" will run, no need to restore
            // previous settings...
            //
            if (bRunningFullWizard == true)
            {
                // Recommended settings are applied only in the full wizard and only when no path
                // has been chosen; null and empty strings both mean no choice, and the click
                // handler is called directly with null sender and arguments.
                if (   (m_strChosenPath == null)
                    || (m_strChosenPath == "")    )
                {
                    m_Button_RestoreRecommendedSettings_Click(null, null);
                }
            }



            //
            // Fix text box line spacing...
            //
            Int32 DeltaY = 0;
            // Pulls the radio buttons up so the first one sits 2 pixels below the label, e.g.
            // label bottom 40 and radio top 50 gives DeltaY = 8 and a new top of 42; a negative
            // DeltaY moves them down instead.
            DeltaY = m_RadioButton_Connection_SyriRenUSB.Top - m_Label_HowAreYouConnected.Bottom - 2;
            // All three buttons shift by the same DeltaY, so their spacing to each other is kept.
            m_RadioButton_Connection_SyriRenUSB.Top -= DeltaY;
            m_RadioButton_Connection_OtherHomePlug.Top -= DeltaY;
            m_RadioButton_Connection_OtherLAN.Top -= DeltaY;
            
            //
            // LinkLabel Label1...
            //
            Int32 iArrayOffset = 0;
            // Finds where the resource phrase sits inside the label text so that only the phrase
            // becomes clickable, e.g. label "Read our privacy policy." with phrase "privacy
            // policy" gives offset 9 and length 14; String.IndexOf(string) compares using the
            // current culture.
            iArrayOffset = m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1.Text.IndexOf(FirstRunWizardResources.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1_Text_PhraseForLink);
            if (iArrayOffset >= 0)
            {
                // The link spans exactly the phrase's length starting at the found offset.
                m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1.LinkArea = new LinkArea(iArrayOffset, FirstRunWizardResources.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1_Text_PhraseForLink.Length);
            }
            else
            {
                // The label text and its phrase resource do not match, so both strings are logged
                // as an error for diagnosis.
                G.MsgToEventLog(
                                    String.Format(CultureInfo.InvariantCulture,
                                   "Link text not found in LinkLabel{0}    Label Text = \"{1}\"{0}    Link Text = \"{2}\"",
                                   Environment.NewLine,
                                   m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1.Text,
                                   FirstRunWizardResources.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1_Text_PhraseForLink),
                                true
                               );
                // Falls back to making the whole label text the link, so the label still has a
                // clickable area.
                m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1.LinkArea = new LinkArea(0, m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1.Text.Length);
            }

            //
            // LinkLabel Label2...
            //
            iArrayOffset = m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2.Text.IndexOf(FirstRunWizardResources.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2_Text_PhraseForLink);
            // Same phrase lookup and fallback as above, for the second support-options label.
            if (iArrayOffset >= 0)
            {
                m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2.LinkArea = new LinkArea(iArrayOffset, FirstRunWizardResources.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2_Text_PhraseForLink.Length);
            }
            else
            {
                G.MsgToEventLog(
                                    String.Format(CultureInfo.InvariantCulture,
                                   "Link text not found in LinkLabel{0}    Label Text = \"{1}\"{0}    Link Text = \"{2}\"",
                                   Environment.NewLine,
                                   m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2.Text,
                                   FirstRunWizardResources.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2_Text_PhraseForLink),
                                true
                               );
                m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2.LinkArea = new LinkArea(0, m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2.Text.Length);
            }

            //
            // LinkLabel Label3...
            //
            iArrayOffset = m_LinkLabel_FirewallFailure_Instructions.Text.IndexOf(FirstRunWizardResources.m_LinkLabel_FirewallFailure_Instructions_Text_PhraseForLink);
            // Same phrase lookup and fallback, for the firewall failure instructions label.
            if (iArrayOffset >= 0)
            {
                m_LinkLabel_FirewallFailure_Instructions.LinkArea = new LinkArea(iArrayOffset, FirstRunWizardResources.m_LinkLabel_FirewallFailure_Instructions_Text_PhraseForLink.Length);
            }
            else
            {
                G.MsgToEventLog(
                                    String.Format(CultureInfo.InvariantCulture,
                                   "Link text not found in LinkLabel{0}    Label Text = \"{1}\"{0}    Link Text = \"{2}\"",
                                   Environment.NewLine,
                                   m_LinkLabel_FirewallFailure_Instructions.Text,
                                   FirstRunWizardResources.m_LinkLabel_FirewallFailure_Instructions_Text_PhraseForLink),
                                true
                               );
                m_LinkLabel_FirewallFailure_Instructions.LinkArea = new LinkArea(0, m_LinkLabel_FirewallFailure_Instructions.Text.Length);
            }

            //
            // LinkLabel Label4...
            //
            iArrayOffset = m_LinkLabel_AgreeToPrivacyPolicy.Text.IndexOf(FirstRunWizardResources.m_LinkLabel_AgreeToPrivacyPolicy_Text_PhraseForLink);
            // Same phrase lookup and fallback, for the privacy policy agreement label.
            if (iArrayOffset >= 0)
            {
                m_LinkLabel_AgreeToPrivacyPolicy.LinkArea = new LinkArea(iArrayOffset, FirstRunWizardResources.m_LinkLabel_AgreeToPrivacyPolicy_Text_PhraseForLink.Length);
            }
            else
            {
                G.MsgToEventLog(
                                    String.Format(CultureInfo.InvariantCulture,
                                   "Link text not found in LinkLabel{0}    Label Text = \"{1}\"{0}    Link Text = \"{2}\"",
                                   Environment.NewLine,
                                   m_LinkLabel_AgreeToPrivacyPolicy.Text,
                                   FirstRunWizardResources.m_LinkLabel_AgreeToPrivacyPolicy_Text_PhraseForLink),
                                true
                               );
                m_LinkLabel_AgreeToPrivacyPolicy.LinkArea = new LinkArea(0, m_LinkLabel_AgreeToPrivacyPolicy.Text.Length);
            }
        }

        //
        // User has clicked the CANCEL button
        //		

        private void MyWizard_CloseFromCancel(object sender, CancelEventArgs e)
        {
            // Default title for the full wizard; only the Find My Cameras mode replaces it, so the
            // Remote Viewing mode shows this title too.
            String strMessageBoxTitle = SyriRen.Evrotec.Properties.Resources.SyrirenSetupWizard;
            string strMsg;
            DialogResult result;

            // The message and the exit flag depend on the mode, and they are chosen before the
            // user answers.
            if (this.bRunningFindMyCamerasOnly == true)
            {
                strMessageBoxTitle = Evrotec.Properties.Resources.FindMyCamerasWizard;
                this.m_bKillEvrotecOnExit = false;
                strMsg = Evrotec.Properties.Resources.CancelFindCamerasWizard;
            }
            else if (this.bRunningRemoteViewingSetupOnly == true)
            {
                this.m_bKillEvrotecOnExit = false;
                // Clears the flag that marks the existing-account entries as validated.
                this.m_bRVUseExistingAccount_EntriesValidated = false;
                strMsg = Evrotec.Properties.Resources.CancelRemoteViewingWizard;
            }
            else
            {
                // In the full wizard, cancelling before the disk path info is saved sets
                // m_bKillEvrotecOnExit and shows the exit-warning message; after it is saved,
                // cancelling leaves the flag false.
                if (this.m_bDiskPathInfoHasBeenSaved == true)
                {
                    this.m_bKillEvrotecOnExit = false;
                    strMsg = Evrotec.Properties.Resources.CancelSetupWizard;
                }
                else
                {
                    this.m_bKillEvrotecOnExit = true;
                    strMsg = Evrotec.Properties.Resources.CancelSetupWizardExit;
                }
            }

            // The cancel request is always refused, so the form never closes straight from the
            // Cancel button; m_bKillEvrotecOnExit has already been set even if the user then
            // answers No.
            e.Cancel = true;
            result = G.MainForm.ShowModalMessageBox(
                                    strMsg,
                                    strMessageBoxTitle,
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question
                                );
            // Only a Yes answer stops the timers and moves to the finish page; No leaves the
            // wizard where it was.
            if (result == DialogResult.Yes)
            {
                //
                // Ensure all timers are stopped...
                //
                if (this.m_Timer_FindCameras_TimeoutTimer != null)
                {
                    this.m_Timer_FindCameras_TimeoutTimer.Stop();
                }
                if (this.m_Timer_FindCameras_TestSequencer != null)
                {
                    this.m_Timer_FindCameras_TestSequencer.Stop();
                }
                if (this.m_Timer_FindCameras_OneSecTick != null)
                {
                    this.m_Timer_FindCameras_OneSecTick.Stop();
                }
                if (this.m_Timer_DetectNicPlugIn != null)
                {
                    this.m_Timer_DetectNicPlugIn.Stop();
                }
                // Goes to the finish page through the thread-safe navigation wrapper.
                this.NextTo_ThreadSafe(m_wpFinish);
            }
        }

        /// <summary>
        /// Reports whether a ping to one of two public hosts succeeds, trying the second host only
        /// when the first does not reply with Success; at worst this waits about two one-second
        /// timeouts. Any exception, such as a PingException when a name cannot be resolved, is
        /// logged and returns false at once without trying the second host.
        /// </summary>
        private bool IsConnectedToInternet()
        {
            Ping ping = new System.Net.NetworkInformation.Ping();
            PingReply reply = null;
            String strHostName = null;

            try
            {
                //
                // Try google.com...
                //
                strHostName = "www.google.com";
                // Ping.Send blocks the calling thread for up to the timeout.
                reply = ping.Send(strHostName, 1000);    // 1 second timeout
                if (reply.Status != IPStatus.Success)
                {
                    //
                    // google failed, try yahoo.com...
                    //
                    strHostName = "www.yahoo.com";
                    reply = ping.Send(strHostName, 1000);    // 1 second timeout
                }
            }
            catch (Exception e)
            {
                G.MsgToEventLog(
                                    String.Format(CultureInfo.InvariantCulture,
                                                    "Exception in ping attempt to {0}, {1}",
                                                    strHostName,
                                                    e
                                                 ),
                                    true
                               );
                return false;
            }
            finally
            {
                // The Ping is disposed on every path, including the early return from the catch
                // block.
                ping.Dispose();
            }

            //
            // Return ping success state...
            //
            if ((reply != null) && (reply.Status == IPStatus.Success))
            {
                G.MsgToEventLog(
                                    String.Format(CultureInfo.InvariantCulture,
                                                    "First Run Wizard verified Internet connection via {0}",
                                                    strHostName
                                                 ),
                                    false
                               );

            }
            else
            {
                G.MsgToEventLog(
                                    String.Format(CultureInfo.InvariantCulture,
                                                    "First Run Wizard failed to find an Internet connection."
                                                 ),
                                    true
                               );

            }

            // The return value matches the branch logged just above.
            return (reply.Status == IPStatus.Success);
        }

        //
        // Keep track of foreground form so that we can launch Users Guide at the proper point
        //
        private void CSetupWizardForm_Activated(object sender, EventArgs e)
        {
            // Each activation records this form as the one the main form's help should use;
            // G.MainForm is checked for null first.
            if (G.MainForm != null)
            {
                G.MainForm.FormForHelp = this;
            }
        }

        //
        // We're about to exit, so save all of our data...
        //
        public void SaveState()
        {
            // Becomes true only after every line has been written; it gates the file swap in the
            // finally block.
            bool bNoErrorsOccurred = false;

            G.MsgToEventLog(
                                String.Format(CultureInfo.InvariantCulture,
                                "FRW SaveState Started"),
                                false
                           );

            //
            // All subroutines will write into a temp file that we'll swap in at the very end
            // when we have good status.  This ensures that we never have zero lines in our
            // restored file, even though disk writes may occur much earlier in the process...
            //
            String strSettingsFileName = "FRW.ini";
            // The temp file FRW.ini.tmp is placed in the same settings folder as FRW.ini, so the
            // final Replace or Move stays within one folder.
            String strSettingsFileName_TempSwap   = Path.Combine(G.GetSettingsPerApplicationFolder(), strSettingsFileName + ".tmp");

            FileStream settingsFileStream         = null;
            StreamWriter settingsStreamWriter     = null;

            try
            {
                // FileMode.Create truncates any temp file left over from an earlier failed save.
                settingsFileStream = new FileStream(strSettingsFileName_TempSwap, FileMode.Create, System.IO.FileAccess.Write);
                settingsStreamWriter = new StreamWriter( settingsFileStream );

                //
                // Write Version Info...
                //
                CPers.WriteVersion(settingsStreamWriter);

                //
                // Write MyDocuments Path & Quota Saved Data...
                //
                settingsStreamWriter.WriteLine(
                                                String.Format(CultureInfo.InvariantCulture, "{0}:{1}", PersSubObj.FRW_Path, this.m_TextBox_VideoPath.Text)
                                              );
                // The quota is written as a plain byte count with invariant formatting, e.g.
                // 5368709120, so Convert.ToInt64 can read it back.
                settingsStreamWriter.WriteLine(
                                                String.Format(CultureInfo.InvariantCulture, "{0}:{1}", PersSubObj.FRW_Quota, this.m_s64TotalEvrotecAlloc_Bytes)
                                              );

                //
                // Write Remote Viewing Saved Data...
                //
                if (this.m_RadioButton_RVSetupLater.Checked == true)
                {
                    // Exactly one of three values is written; anything that is not Setup Later or
                    // New Account is saved as Existing Account, including the case where neither
                    // of those two buttons is checked.
                    settingsStreamWriter.WriteLine(
                                                    String.Format(CultureInfo.InvariantCulture, "{0}:{1}", PersSubObj.FRW_RV_Page1_Selection, "Setup Later")
                                                  );
                }
                else if (this.m_RadioButton_RVSetupNewAccount.Checked == true)
                {
                    settingsStreamWriter.WriteLine(
                                                    String.Format(CultureInfo.InvariantCulture, "{0}:{1}", PersSubObj.FRW_RV_Page1_Selection, "New Account")
                                                  );
                }
                else
                {
                    settingsStreamWriter.WriteLine(
                                                    String.Format(CultureInfo.InvariantCulture, "{0}:{1}", PersSubObj.FRW_RV_Page1_Selection, "Existing Account")
                                                  );
                }

                // Line position, not the name before the colon, is what matters:
                // GetDataFromIniFile reads lines in this exact order and discards the names, so
                // adding, removing or reordering a line here needs the same change there.
                settingsStreamWriter.WriteLine(
                                                String.Format(CultureInfo.InvariantCulture, "{0}:{1}", PersSubObj.FRW_RV_NewAcct_FirstName, this.m_TextBox_RV_NewAcct_FirstName.Text)
                                              );
                settingsStreamWriter.WriteLine(
                                                String.Format(CultureInfo.InvariantCulture, "{0}:{1}", PersSubObj.FRW_RV_NewAcct_LastName, this.m_TextBox_RV_NewAcct_LastName.Text)
                                              );
                settingsStreamWriter.WriteLine(
                                                String.Format(CultureInfo.InvariantCulture, "{0}:{1}", PersSubObj.FRW_RV_NewAcct_SiteName,   this.m_TextBox_RV_NewAcct_SiteName.Text)
                                              );
                // Booleans are formatted as True or False, which Convert.ToBoolean parses back on
                // restore.
                settingsStreamWriter.WriteLine(
                                                String.Format(CultureInfo.InvariantCulture, "{0}:{1}", PersSubObj.FRW_RV_NewAcct_EnableRV,    this.m_CheckBox_RV_NewAcct_EnableRV.Checked)
                                              );

                settingsStreamWriter.WriteLine(
                                                String.Format(CultureInfo.InvariantCulture, "{0}:{1}", PersSubObj.FRW_RV_NewAcct_NotifyMe,   this.m_CheckBox_RV_NewAcct_CanContact.Checked)
                                              );
                settingsStreamWriter.WriteLine(
                                                String.Format(CultureInfo.InvariantCulture, "{0}:{1}", PersSubObj.FRW_RV_NewAcct_Email,      this.m_TextBox_RV_NewAcct_EmailAddress.Text)
                                              );
                // The confirm-email line reuses the FRW_RV_NewAcct_Email name, but it is still
                // restored into the confirm field because reading goes by position.
                settingsStreamWriter.WriteLine(
                                                String.Format(CultureInfo.InvariantCulture, "{0}:{1}", PersSubObj.FRW_RV_NewAcct_Email,      this.m_TextBox_RV_NewAcct_ConfirmEmailAddress.Text)
                                              );
                // The question and answer lines are written with empty values, which keeps their
                // slots in the positional layout the reader expects.
                settingsStreamWriter.WriteLine(
                                                String.Format(CultureInfo.InvariantCulture, "{0}:{1}", PersSubObj.FRW_RV_NewAcct_Question,   "")
                                              );
                settingsStreamWriter.WriteLine(
                                                String.Format(CultureInfo.InvariantCulture, "{0}:{1}", PersSubObj.FRW_RV_NewAcct_Answer,     "")
                                              );

                // Existing-account data is saved as email, site name and enable flag; no password
                // line is written.
                settingsStreamWriter.WriteLine(
                                                String.Format(CultureInfo.InvariantCulture, "{0}:{1}", PersSubObj.FRW_RV_OldAcct_Email,   this.m_TextBox_RV_ExistingAcct_EmailAddress.Text)
                                              );
                settingsStreamWriter.WriteLine(
                                                String.Format(CultureInfo.InvariantCulture, "{0}:{1}", PersSubObj.FRW_RV_OldAcct_SiteName, this.m_TextBox_RV_ExistingAcct_SiteName.Text)
                                              );
                settingsStreamWriter.WriteLine(
                                                String.Format(CultureInfo.InvariantCulture, "{0}:{1}", PersSubObj.FRW_RV_OldAcct_EnableRV, this.m_CheckBox_RVExistingAccount_EnableRV.Checked)
                                              );

                //
                // Write Computer Setup Data...
                //
                settingsStreamWriter.WriteLine(
                                                String.Format(CultureInfo.InvariantCulture, "{0}:{1}", PersSubObj.FRW_ComputerSetup_NumCamsExpected, this.m_NumericUpDown_HowManyCameras.Value)
                                              );
                // The connection method is stored as the enum member's name, which
                // GetDataFromIniFile parses back case-insensitively with Enum.Parse.
                if (this.m_RadioButton_Connection_SyriRenUSB.Checked == true)
                {
                    settingsStreamWriter.WriteLine(
                                                    String.Format(
                                                                           CultureInfo.InvariantCulture, "{0}:{1}",
                                                                           PersSubObj.FRW_ComputerSetup_ConnectionMethod,
                                                                           CMainForm.NetworkConnectionTypes.SyriRenUSB.ToString()
                                                                       )
                                                  );
                }
                else if (this.m_RadioButton_Connection_OtherHomePlug.Checked == true)
                {
                    settingsStreamWriter.WriteLine(
                                                    String.Format(
                                                                        CultureInfo.InvariantCulture, "{0}:{1}",
                                                                        PersSubObj.FRW_ComputerSetup_ConnectionMethod,
                                                                        CMainForm.NetworkConnectionTypes.OtherHomePlug.ToString()
                                                                      )
                                                  );
                }
                else
                {
                    // Any choice other than the two buttons tested above is saved as NonHomePlug.
                    settingsStreamWriter.WriteLine(
                                                    String.Format(
                                                                        CultureInfo.InvariantCulture, "{0}:{1}",
                                                                        PersSubObj.FRW_ComputerSetup_ConnectionMethod,
                                                                        CMainForm.NetworkConnectionTypes.NonHomePlug.ToString()
                                                                     )
                                                  );
                }

                //
                // All of the writes completed without exception...
                //
                G.MsgToEventLog(
                                    String.Format(CultureInfo.InvariantCulture,
                                    "FRW SaveState Completed"),
                                    false
                               );
                // Reached only if no write threw, so a partly written temp file is never swapped
                // in.
                bNoErrorsOccurred = true;
            }
			catch(Exception exception)
			{
                G.MsgToEventLog(
                                    String.Format(CultureInfo.InvariantCulture,
                                    "FRW.SaveState() error:  {0}", exception),
                                    true
                               );
			}
            finally
            {
                //
                // Flush & Close file to be certain that all data sits on the disk...
                //
                if (settingsStreamWriter != null)
                {
                    // Flush and close run even after an exception, so the temp file is released
                    // whether or not the save succeeded.
                    settingsStreamWriter.Flush();
                }
                if (settingsFileStream != null)
                {
                    settingsFileStream.Flush();
                }

                if (settingsStreamWriter != null)
                {
                    // Closing the StreamWriter also closes the FileStream it wraps; the later
                    // Close on the FileStream has no further effect.
                    settingsStreamWriter.Close();
                    settingsStreamWriter = null;
                }
                if (settingsFileStream != null)
                {
                    settingsFileStream.Close();
                    settingsFileStream = null;
                }


                // FRW.ini is touched only after the temp file has been fully written and closed,
                // so a failed save leaves the previous FRW.ini in place.
                if (bNoErrorsOccurred == true)
                {
                    //
                    // No errors, so trash the original ini file and
                    // use the stuff that we just wrote out!
                    //
                    try
                    {
                        String absoluteSettingsFilePath = Path.Combine (G.GetSettingsPerApplicationFolder(), strSettingsFileName);
                        
                        if (File.Exists(absoluteSettingsFilePath) == true)
                        {
                            // File.Replace needs the destination to exist, hence the File.Move
                            // branch for a first save; no backup file is kept, and the true
                            // argument ignores metadata merge errors.
                            File.Replace(strSettingsFileName_TempSwap, absoluteSettingsFilePath, null, true);
                        }
                        else
                        {
                            // On a first save the temp file simply becomes FRW.ini.
                            File.Move (strSettingsFileName_TempSwap, absoluteSettingsFilePath);
                        }
                    }
                    catch (Exception exception)
                    {
                        // A failed swap is only logged; SaveState returns nothing, so its caller
                        // cannot see the failure.
                        G.MsgToEventLog(
                                            String.Format(CultureInfo.InvariantCulture,
                                            "FRW.SaveState() error replacing settings file:  {0}", exception),
                                            true
                                       );
                    }
                }
            }

        }

        /// <summary>
        /// Returns null when FRW.ini is missing or empty and a fully read Saved_Data on success. If
        /// any read or conversion throws, it returns a partly filled Saved_Data in which only the
        /// fields read before the failure are set.
        /// </summary>
        private Saved_Data GetDataFromIniFile()
        {
            String strParamName;
            String strParamValue;

            Saved_Data data = new Saved_Data();
            if (data == null)
            {
                return null;
            }

            String strSettingsFileName = "FRW.ini";
            FileStream settingsFileStream   = null;
            StreamReader settingsStreamReader = null;

            try
            {
                String settingsFilePath = Path.Combine (G.GetSettingsPerApplicationFolder(), strSettingsFileName);

                // A missing file is normal before the first save, so it is logged as information
                // rather than as an error.
                if (File.Exists (settingsFilePath) == false)
                {
                    G.MsgToEventLog(
                                        String.Format(CultureInfo.InvariantCulture,
                                        "FRW GetDataFromIniFile, FRW.ini file not found"),
                                        false
                                   );         
                    return null;
                }

                settingsFileStream     = new FileStream(settingsFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                settingsStreamReader = new StreamReader( settingsFileStream );

                // A zero-length file also returns null, so the caller gets the same result as for
                // a missing file, but it is logged as an error.
                if (settingsStreamReader.BaseStream.Length <= 0)
                {
                    G.MsgToEventLog(
                                        String.Format(CultureInfo.InvariantCulture,
                                        "FRW GetDataFromIniFile, zero-length file"),
                                        true
                                   );
                    return null;
                }


                //
                // Restore data from file...
                //
                CPers.ReadVersion(settingsStreamReader);

                //
                // Read MyDocuments Location & Quota...
                //
                if (CPers.GetParamsFromNextLine(settingsStreamReader, out strParamName, out strParamValue)) { data.strVideoPath             = strParamValue;   }
                // A value that is not a valid integer makes Convert.ToInt64 throw FormatException,
                // which ends the restore in the catch block below with the fields read so far.
                if (CPers.GetParamsFromNextLine(settingsStreamReader, out strParamName, out strParamValue)) { data.s64Quota_Bytes          = Convert.ToInt64(strParamValue, CultureInfo.InvariantCulture);  }
                    
                //
                // Read Remote Viewing Data...
                //
                if (CPers.GetParamsFromNextLine(settingsStreamReader, out strParamName, out strParamValue)) { data.strRvChoice             = strParamValue;   }
                                                                                     
                // Each call consumes one line and the parameter name is discarded; when it returns
                // false the field keeps its Saved_Data default.
                if (CPers.GetParamsFromNextLine(settingsStreamReader, out strParamName, out strParamValue)) { data.strRV_NewAcct_FirstName    = strParamValue;   }
                if (CPers.GetParamsFromNextLine(settingsStreamReader, out strParamName, out strParamValue)) { data.strRV_NewAcct_LastName     = strParamValue;   }
                if (CPers.GetParamsFromNextLine(settingsStreamReader, out strParamName, out strParamValue)) { data.strRV_NewAcct_SiteName     = strParamValue;   }
                if (CPers.GetParamsFromNextLine(settingsStreamReader, out strParamName, out strParamValue)) { data.bRV_NewAcct_EnableRV       = Convert.ToBoolean(strParamValue, CultureInfo.InvariantCulture);  }
                                                                                     
                if (CPers.GetParamsFromNextLine(settingsStreamReader, out strParamName, out strParamValue)) { data.bRV_NewAcct_CanContact     = Convert.ToBoolean(strParamValue, CultureInfo.InvariantCulture);  }
                if (CPers.GetParamsFromNextLine(settingsStreamReader, out strParamName, out strParamValue)) { data.strRV_NewAcct_EmailAddress        = strParamValue;   }
                // This sixth remote viewing line is the one SaveState writes from the
                // confirm-email box.
                if (CPers.GetParamsFromNextLine(settingsStreamReader, out strParamName, out strParamValue)) { data.strRV_NewAcct_ConfirmEmailAddress = strParamValue;   }
                if (CPers.GetParamsFromNextLine(settingsStreamReader, out strParamName, out strParamValue)) { data.strRV_NewAcct_SecretQuestion     = strParamValue;   }
                if (CPers.GetParamsFromNextLine(settingsStreamReader, out strParamName, out strParamValue)) { data.strRV_NewAcct_SecretAnswer       = strParamValue;   }

                if (CPers.GetParamsFromNextLine(settingsStreamReader, out strParamName, out strParamValue)) { data.strRV_ExistingAcct_EmailAddress        = strParamValue;   }
                if (CPers.GetParamsFromNextLine(settingsStreamReader, out strParamName, out strParamValue)) { data.strRV_ExistingAcct_SiteName            = strParamValue;   }
                // True and False as written by SaveState parse here; any other text throws
                // FormatException and stops the restore.
                if (CPers.GetParamsFromNextLine(settingsStreamReader, out strParamName, out strParamValue)) { data.bRVExistingAccount_EnableRV           = Convert.ToBoolean(strParamValue, CultureInfo.InvariantCulture);  }

                //
                // Read Computer Setup Data...
                //
                if (CPers.GetParamsFromNextLine(settingsStreamReader, out strParamName, out strParamValue)) { data.s32HowManyCameras      = Convert.ToInt32(strParamValue, CultureInfo.InvariantCulture);  }
                // Enum.Parse ignores case here; a name that is not a NetworkConnectionTypes member
                // throws ArgumentException, which is caught below.
                if (CPers.GetParamsFromNextLine(settingsStreamReader, out strParamName, out strParamValue)) { data.NetworkConnectionType   = (CMainForm.NetworkConnectionTypes)Enum.Parse(typeof(CMainForm.NetworkConnectionTypes), strParamValue, true);  }
                // A further line, when present, is parsed case-insensitively as the wizard page to
                // start on.
                if (CPers.GetParamsFromNextLine(settingsStreamReader, out strParamName, out strParamValue)) { data.PageToStartOn           = (WizardPagesEnum)Enum.Parse(typeof(WizardPagesEnum), strParamValue, true);  }
            }
            catch(Exception exception)
            {
                G.MsgToEventLog(
                                    String.Format(CultureInfo.InvariantCulture,
                                    "FRW.GetDataFromIniFile error, restore aborted.  {0}", exception),
                                    true
                               );
                // Unlike the missing-file and empty-file cases, a read error returns the partly
                // filled object rather than null.
                return data;
            }
            finally
            {
                //
                // Close file now that we've got our saved data...
                //
                if (settingsStreamReader != null)
                {
                    // Closing the reader also closes the underlying FileStream, so the second
                    // Close below has no further effect.
                    settingsStreamReader.Close();
                    settingsStreamReader = null;
                }
                if (settingsFileStream != null)
                {
                    settingsFileStream.Close();
                    settingsFileStream = null;
                }
            }

            // Reached only when every read attempt completed without an exception.
            return data;
        }

        /// <summary>
        /// Fills the same Saved_Data from the running application instead of FRW.ini, and any
        /// subsystem that is null leaves its fields at their defaults. Only the video path, quota,
        /// existing-account, camera count and connection fields are set, and unlike the file this
        /// includes the remote viewing password.
        /// </summary>
        private Saved_Data GetDataFromEvrotec()
        {
            Saved_Data data = new Saved_Data();
            if (data == null)
            {
                return null;
            }

            if (G.VideoFileManager != null)
            {
                // The live video root and quota stand in for the path and quota lines of FRW.ini.
                data.strVideoPath = G.VideoFileManager.RootVideoDirectory;
                data.s64Quota_Bytes = G.VideoFileManager.DiskQuotaBytes;
            }

            if (G.RemoteViewing != null)
            {
                // The live remote viewing user name fills the existing-account email field.
                data.strRV_ExistingAcct_EmailAddress = G.RemoteViewing.UserName;
                data.strRV_ExistingAcct_SiteName = G.RemoteViewing.SiteName;
                data.bRVExistingAccount_EnableRV = G.RemoteViewing.Enabled;
                data.strRV_ExistingAcct_Password = G.RemoteViewing.Password;
            }

            if (G.CameraMgr != null)
            {
                // The byte-sized camera count widens implicitly to the Int32 field.
                data.s32HowManyCameras = G.CameraMgr.u8NumCamerasExpected;
            }
            // The connection type is read from G.MainForm without a null check, unlike the other
            // sources above.
            data.NetworkConnectionType = G.MainForm.NetworkConnectionType;

            return data;
        }



    }
}
