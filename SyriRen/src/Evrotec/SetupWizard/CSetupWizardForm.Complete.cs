/*
 * Finishes the camera-search sequence, builds the wizard's closing summary, saves what the user
 * entered, and runs the firewall-failure and camera-naming page transitions. To restore the
 * private password, the code subscribes a one-shot PasswordChanged handler and then calls
 * SetUserPassword. That handler starts the one-second timer and a rescan, and the timer handler
 * marks the step passed once bTimerTestComplete is set. The finish page writes sections into a
 * rich text box, choosing them from page-progress flags, radio buttons, test states and camera
 * counts. Remote-viewing account creation is a chain of single-use callbacks. Each callback clears
 * its own delegate field before acting.
 */
namespace SyriRen.Evrotec.SetupWizard
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Management;
    using System.Net.NetworkInformation;
    using System.Timers;
    using System.Windows.Forms;
    using System.Linq;
    using System.Xml.Serialization;
    using ICSharpCode.SharpZipLib.Zip;
    using SyriRen.Interop;
    using SyriRen.Evrotec;
    using SyriRen.Evrotec.FirstRunWizard;
    using SyriRen.Evrotec.Interop;
    using SyriRen.Evrotec.RemoteServices;

    unsafe public partial class CSetupWizardForm : Form
    {
        #region internally defined functions
        private void Test_Scan_3_BackToOriginalPassword()
        {
            // The two *_Default configurations only mark the step not applicable. Every other
            // value, including any not listed, takes the restore path below.
            switch (G.MainForm.Network_Password_Config)
            {
                case CMainForm.Network_Password_Configs.SyriRenUSB_Default:
                    FindCameras_SearchForCameras_UpdateTestState(m_s32CurrentTest_CameraDiscovery,
                        StepState.State_NotApplicable);
                    break;
                case CMainForm.Network_Password_Configs.NonHomePlug_Default:
                    FindCameras_SearchForCameras_UpdateTestState(m_s32CurrentTest_CameraDiscovery,
                        StepState.State_NotApplicable);
                    break;
                case CMainForm.Network_Password_Configs.NonHomePlug_Private:
                case CMainForm.Network_Password_Configs.SyriRenUSB_Private:
                default:
                    // Empties the found-camera list, so the final search with the private password
                    // starts from nothing.
                    m_CamerasFound.Clear();

                    // update test desc text
                    string strTestDesc = FirstRunWizardResources.FRW_FindCameras_PrivatePassword;
                    FindCameras_SearchForCameras_UpdateDetailsText_ThreadSafe(strTestDesc);

                    // Reads the current user password so the same value can be passed back to
                    // SetUserPassword with the end-of-default-search mode.
                    string strPasswordSavedForRestore = G.Password.GetUserPassword();

                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                        "FRW, changing password back to private password"), false);

                    // Named locals label the positional boolean arguments of the SetUserPassword
                    // call below.
                    bool bSetAsUserPassword = false;
                    bool bSimulateDispatchTimerEvent = true;

                    FirmwareDevicesNeedingNewSoftwarePassword.AllowAllDefaultPasswordDevices(true);
                    SetPasswordModes SPM = SetPasswordModes.EndDefaultPasswordDeviceSearch;

                    // Subscribed before SetUserPassword is called, so a completion raised during
                    // that call is still caught. The handler unsubscribes itself.
                    G.Password.PasswordChanged += new CPassword.PasswordChangedEventHandler(
                        FindCameras_SearchForCameras_SetToPrivatePasswordCompleteEvent);

                    G.Password.SetUserPassword(strPasswordSavedForRestore, 
                        bSetAsUserPassword, 
                        SPM,
                        bSimulateDispatchTimerEvent);

                    break;
            }
        }



        private void FindCameras_SearchForCameras_SetToPrivatePasswordCompleteEvent(object sender, CPassword.PasswordChangedEventArgs e)
        {
            // Removing a new delegate instance works because delegates compare equal by target and
            // method. Without this line, the handler would run again on every later password
            // change.
            G.Password.PasswordChanged -= new CPassword.PasswordChangedEventHandler(
                FindCameras_SearchForCameras_SetToPrivatePasswordCompleteEvent);

            // update test desc text
            string strTestDesc = FirstRunWizardResources.FRW_FindCameras_Reacquiring;
            FindCameras_SearchForCameras_UpdateDetailsText_ThreadSafe(strTestDesc);
            
			// Clears the default-camera search flag and allows leaving the page before the final
			// search begins.
			G.Password.bSearchingForDefaultCams = false;

			m_bPasswordCorrectForPageExit = true;
			EnableCancelButton_ThreadSafe(true);			
			SetDiscoveryTimeForNewStep();

			// The tick handler is attached and the timer started before the rescan is requested.
			// Progress therefore updates from the first second of the rescan.
			m_Timer_FindCameras_OneSecTick.Elapsed += new System.Timers.ElapsedEventHandler(
				m_Timer_Elapsed_FinalSearchUsingPrivatePassword);
            	m_Timer_FindCameras_OneSecTick.Start();
			
			// m_numRescans is cast to sbyte, so values above 127 wrap to negative numbers.
			WiUPnPInterface.WiRescan((sbyte)m_numRescans, 1000, 4000);
        }


        /// <summary>
        /// Runs on every timer tick. It returns at once unless the current step is still the
        /// restore step, so a subscription left over from another step has no effect.
        /// </summary>
        private void m_Timer_Elapsed_FinalSearchUsingPrivatePassword(object sender, ElapsedEventArgs e)
        {
            if (m_s32CurrentTest_CameraDiscovery != (int)SearchForCamerasTests.Test_Step_3_BackToOriginalPassword)
            {
                return;
            }

			// Progress is the seconds elapsed in the step. For example, a duration of 30 with 12
			// remaining gives 18. Out-of-range values are skipped, because ProgressBar.Value
			// rejects values outside its range.
			int iProg = m_s32DiscoveryStepDuration_Sec - m_s32DiscoveryStepTimeRemaining_Sec;
			if ((iProg >= 0) && (iProg <= m_ProgressBar_SearchingForCameras.Maximum))
			{
                m_ProgressBar_SearchingForCameras.Value = iProg;
			}

            // bTimerTestComplete is set outside this method. The timer is stopped and the handler
            // detached before the step is marked passed, so a later tick cannot act on the step
            // again.
            if (bTimerTestComplete)
            {
                m_Timer_FindCameras_OneSecTick.Stop();
                m_Timer_FindCameras_OneSecTick.Elapsed -= new System.Timers.ElapsedEventHandler(
					m_Timer_Elapsed_FinalSearchUsingPrivatePassword);				

                FindCameras_SearchForCameras_UpdateTestState(m_s32CurrentTest_CameraDiscovery,
                    StepState.State_Passed);
            }

        }

        /// <summary>
        /// Acts only when the sequence has reached the all-complete state. It marks that state
        /// passed and turns off default-password device acceptance before preparing the page exit.
        /// </summary>
        private void Test_SearchForCameras_AllTestsComplete()
        {
            if (m_s32CurrentTest_CameraDiscovery != (int)SearchForCamerasTests.Test_AllTestsComplete)
            {
                return;
            }

            // We are done with the entire test

            FindCameras_SearchForCameras_UpdateTestState(m_s32CurrentTest_CameraDiscovery,
                StepState.State_Passed);

			bAllowAllDevicesWithDefaultPassword = false;
            FindCameras_SearchForCameras_PrepareForPageExit();
        }


		// Made once: the finish page's box keeps drawing with the fonts it was given.
		private Font m_Font_FinishNormal = new Font("Tahoma", 11, FontStyle.Regular, GraphicsUnit.Pixel);
		private Font m_Font_FinishBold = new Font("Tahoma", 11, FontStyle.Bold, GraphicsUnit.Pixel);

		/// <summary>
		/// Rebuilds the finish summary each time the page is entered from Next. It clears the box,
		/// sets the title by mode, then appends sections. When the wizard was started at the
		/// remote-viewing page, only that section is written and the method returns early.
		/// </summary>
		private void m_wpComplete_ShowFromNext(object sender, System.EventArgs e)
		{
			G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
				"FRW entering Finish page"), false);

			// Back is enabled only if GetBackPage finds a page. Cancel is turned off on the finish
			// page.
			EnableBackButton_ThreadSafe(!(GetBackPage() == null));
			m_MyWizard.CancelEnabled = false;

			bool bAllComputerTestsPassed = false;

			bool bSomethingNeedsToBeFixed = false;

			Font FontNormal = m_Font_FinishNormal;
			Font FontBold = m_Font_FinishBold;

			RichTextBox rtbTmp = m_RichTextBox_FinishPageInfo;

			// After Clear, setting SelectionFont on the selection makes the next appended text
			// bold. Each section below likewise sets font, bullet and indent before appending,
			// because the formatting applies to the text appended next.
			rtbTmp.Clear();
			rtbTmp.SelectAll();
			rtbTmp.SelectionFont = FontBold;

			// A find-cameras-only run gets its own title and a results heading. A full run's title
			// depends on whether the user got past the remote-viewing pages.
			if (bRunningFindMyCamerasOnly)
			{
				m_infoContainer_Finish.PageTitle = FirstRunWizardResources.FRW_FinishPage_FindMyCamerasTitle;
				rtbTmp.AppendText(FirstRunWizardResources.FRW_FinishPage_YourResults + Environment.NewLine);
			}
			else
			{
				if (m_bUserAdvancedBeyondRVSetupPages)
				{
					m_infoContainer_Finish.PageTitle = FirstRunWizardResources.FRW_FinishPage_SetupComplete;
				}
				else
				{
					m_infoContainer_Finish.PageTitle = FirstRunWizardResources.FRW_FinishPage_SetupInComplete;
				}
				rtbTmp.AppendText(FirstRunWizardResources.FRW_FinishPage_YourCurrentSelections + Environment.NewLine);
			}

            // This section heading is bold and unbulleted; its items are normal, bulleted and
            // indented by 5.
            if (m_wpFirstPageToShow == m_wpSetupRemoteViewing)
            {
                rtbTmp.SelectionFont = FontBold;
                rtbTmp.SelectionBullet = false;
                rtbTmp.SelectionIndent = 0;

                rtbTmp.AppendText(Environment.NewLine + FirstRunWizardResources.FRW_FinishPage_RemoteViewing + Environment.NewLine);
                rtbTmp.SelectionFont = FontNormal;
                rtbTmp.SelectionBullet = true;
                rtbTmp.SelectionIndent = 5;

                // The radio buttons are tested in order: later, existing, new. If none is checked,
                // no item is written.
                if (!m_bUserAdvancedBeyondRVSetupPages)
                {
                    rtbTmp.AppendText(FirstRunWizardResources.FRW_FinishPage_Incomplete);

                }
                else if (m_RadioButton_RVSetupLater.Checked)
                {
                    rtbTmp.AppendText(FirstRunWizardResources.FRW_FinishPage_SetUpLater);
                }
                else if (m_RadioButton_RVUseExistingAccount.Checked)
                {
                    rtbTmp.AppendText(FirstRunWizardResources.FRW_FinishPage_UseExistingAccount);
                }
                else if (m_RadioButton_RVSetupNewAccount.Checked)
                {
                    // A new account shows the entered email address, then an unbulleted blank
                    // line, then the remote-viewing note.
                    rtbTmp.AppendText(string.Format(CultureInfo.CurrentCulture,
                        FirstRunWizardResources.FRW_FinishPage_CreateAccount,
                        m_TextBox_RV_NewAcct_EmailAddress.Text));
                    rtbTmp.AppendText(Environment.NewLine);

                    // add blank line
                    rtbTmp.SelectionBullet = false;
                    rtbTmp.AppendText(Environment.NewLine);

                    rtbTmp.AppendText(FirstRunWizardResources.FRW_FinishPage_RemoteViewingNote);

                }
                return; // this means that they chose to start the setup wizard from an alert icon
            }


			// The recorded-video and remote-viewing sections are written only for a full setup
			// run, not for find-cameras-only.
			if (!bRunningFindMyCamerasOnly)
			{
				// Save Video
				rtbTmp.SelectionFont = FontBold;
				rtbTmp.AppendText(Environment.NewLine + FirstRunWizardResources.FRW_FinishPage_RecordedVideo + Environment.NewLine);

				string strSubItemTmp;
				rtbTmp.SelectionFont = FontNormal;
				rtbTmp.SelectionBullet = true;
				rtbTmp.SelectionIndent = 5;

				// The video location and disk allocation appear only after the user has passed the
				// disk-usage page. The allocation is formatted with StrFormatByteSize instead of
				// being shown as raw bytes.
				if (!m_bUserAdvancedBeyondDiskUsagePage)
				{
					rtbTmp.AppendText(FirstRunWizardResources.FRW_FinishPage_Incomplete+Environment.NewLine);
				}
				else
				{
					rtbTmp.AppendText(string.Format(CultureInfo.CurrentCulture,
						FirstRunWizardResources.FRW_FinishPage_VideoLocation, m_strChosenPath));
					rtbTmp.AppendText(Environment.NewLine);
					strSubItemTmp =  string.Format(CultureInfo.CurrentCulture,
						FirstRunWizardResources.FRW_FinishPage_DiskAllocation,
						Shlwapi.StrFormatByteSize(m_s64TotalEvrotecAlloc_Bytes));


					rtbTmp.AppendText(strSubItemTmp);
					rtbTmp.AppendText(Environment.NewLine);
				}

                rtbTmp.SelectionFont = FontBold;
                rtbTmp.SelectionBullet = false;
                rtbTmp.SelectionIndent = 0;

				rtbTmp.AppendText(Environment.NewLine + FirstRunWizardResources.FRW_FinishPage_RemoteViewing + Environment.NewLine);
				rtbTmp.SelectionFont = FontNormal;
				rtbTmp.SelectionBullet = true;
				rtbTmp.SelectionIndent = 5;

				if (!m_bUserAdvancedBeyondRVSetupPages)
				{
					rtbTmp.AppendText(FirstRunWizardResources.FRW_FinishPage_Incomplete + Environment.NewLine);
					
				}
				else if (m_RadioButton_RVSetupLater.Checked)
				{
					rtbTmp.AppendText(FirstRunWizardResources.FRW_FinishPage_SetUpLater + Environment.NewLine);
				}
				else if (m_RadioButton_RVUseExistingAccount.Checked)
				{
					rtbTmp.AppendText(FirstRunWizardResources.FRW_FinishPage_UseExistingAccount + Environment.NewLine);
				}
				else if (m_RadioButton_RVSetupNewAccount.Checked)
				{
					rtbTmp.AppendText(string.Format(CultureInfo.CurrentCulture,
						FirstRunWizardResources.FRW_FinishPage_CreateAccount + Environment.NewLine,
						m_TextBox_RV_NewAcct_EmailAddress.Text));
				}
			}

			// Computer Setup
		
			rtbTmp.SelectionFont = FontBold;
			rtbTmp.SelectionBullet = false;
			rtbTmp.SelectionIndent = 0;

			rtbTmp.AppendText(Environment.NewLine + FirstRunWizardResources.FRW_FinishPage_SystemConfiguration + Environment.NewLine);
			// Starts as passed, and the loop clears it at the first test whose state is neither
			// Passed nor NotApplicable.
			bAllComputerTestsPassed = true;
			// The last test is excluded: with 5 tests, only indices 0 to 3 are checked. With 0 or
			// 1 tests the loop does not run and the result stays passed.
			for (int itest=0; itest<m_s32ComputerSetup_NumTests-1; itest++)  // don't test language
			{
				if ((m_TestInfo_ComputerSetup[itest].state != StepState.State_Passed)
					&& (m_TestInfo_ComputerSetup[itest].state != StepState.State_NotApplicable))
				{
					bAllComputerTestsPassed=false;
					break;
				}
			}

			rtbTmp.SelectionFont = FontNormal;
			rtbTmp.SelectionBullet = true;
			rtbTmp.SelectionIndent = 5;
			if (bAllComputerTestsPassed)
			{
				rtbTmp.AppendText(FirstRunWizardResources.FRW_FinishPage_CompleteAllTestsPassed);
			}
			else
			{
				bSomethingNeedsToBeFixed = true;
				rtbTmp.AppendText(FirstRunWizardResources.FRW_FinishPage_IncompleteTryAgainLater);
			}


			// SyriRen Cameras
			rtbTmp.SelectionFont = FontBold;
			rtbTmp.SelectionBullet = false;
			rtbTmp.SelectionIndent = 0;

			rtbTmp.AppendText(Environment.NewLine + FirstRunWizardResources.FRW_FinishPage_SyriRenCameras + Environment.NewLine);

			rtbTmp.SelectionFont = FontNormal;
			rtbTmp.SelectionBullet = true;
			rtbTmp.SelectionIndent = 5;


			// Detected meeting or exceeding expected counts as success. One detected camera uses
			// the singular text. Any other count, including 0 detected with 0 expected, uses the
			// all-found text.
			if (G.CameraMgr.u8NumCameras_Detected >= G.CameraMgr.u8NumCamerasExpected)
			{
				if (G.CameraMgr.u8NumCameras_Detected == 1)
				{
					rtbTmp.AppendText(string.Format(CultureInfo.CurrentCulture, 
						FirstRunWizardResources.FRW_FinishPage_FoundCamera, 
						G.CameraMgr.u8NumCameras_Detected) + Environment.NewLine);
				}
				else
				{
					rtbTmp.AppendText(string.Format(CultureInfo.CurrentCulture, 
						FirstRunWizardResources.FRW_FinishPage_FoundAllCameras, 
						G.CameraMgr.u8NumCameras_Detected) + Environment.NewLine);
				}

			}
			else
			{
				// A shortfall marks the summary as needing a fix. With 1 expected, the not-found
				// text is used. Otherwise both counts are shown: 2 of 3 formats as
				// FoundPartCamera(2, 3).
				bSomethingNeedsToBeFixed = true;
				if (G.CameraMgr.u8NumCamerasExpected == 1)
				{
					rtbTmp.AppendText(FirstRunWizardResources.FRW_FinishPage_UnableFindCamera 
						+ Environment.NewLine);

				}
				else 
				{
					rtbTmp.AppendText(string.Format(CultureInfo.CurrentCulture, 
						FirstRunWizardResources.FRW_FinishPage_FoundPartCamera, 
						G.CameraMgr.u8NumCameras_Detected, 
						G.CameraMgr.u8NumCamerasExpected) + Environment.NewLine);
				}
			}

			rtbTmp.SelectionFont = FontNormal;
			rtbTmp.SelectionBullet = false;
			rtbTmp.SelectionIndent = 0;

			// The closing note appears only when a test or the camera count fell short. The rerun
			// text is used for find-cameras-only runs or after the disk-usage page; otherwise the
			// will-run-again text is used.
			if (bSomethingNeedsToBeFixed)
			{
				if (bRunningFindMyCamerasOnly || m_bUserAdvancedBeyondDiskUsagePage)
				{
					rtbTmp.AppendText(Environment.NewLine);
					rtbTmp.AppendText(FirstRunWizardResources.FRW_FinishPage_RerunWizard);
				}
				else
				{
					rtbTmp.AppendText(Environment.NewLine);
					rtbTmp.AppendText(FirstRunWizardResources.FRW_FinishPage_WizardWillRunAgain);
				}
			}

		}

		/// <summary>
		/// Only logs that the finish page is being left.
		/// </summary>
		private void m_wpComplete_CloseFromNext(object sender, 
			Gui.Wizard.PageEventArgs e)
		{
			G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
				"FRW leaving Finish page, saving state"), false);
		}

        /// <summary>
        /// Applies the chosen remote-viewing option. Set-up-later does nothing. An existing account
        /// copies the validated fields into G.RemoteViewing and may start it. A new account starts
        /// an asynchronous chain: authorization ticket, then account creation, with results
        /// delivered through stored callbacks.
        /// </summary>
        private void SaveRemoteViewingInfo()
        {
            if (m_RadioButton_RVSetupLater.Checked)
            {
                return;
            }

            if (m_RadioButton_RVUseExistingAccount.Checked)
            {
                // Removing handlers that were never added is a no-op in C#, so these removals are
                // harmless whatever state the page left.
                if (m_RemoteAdaptorWS != null)
                {
                    // clean up using a "safety" in case we got here without sending or canceling
                    m_RemoteAdaptorWS.CreateAccountEvent -=
                        new RemoteAdapterWS.CreateAccountEventHandler(m_RemoteAdaptorWS_CreateAccountEvent);
                    m_RemoteAdaptorWS.ExceptionEvent -=
                        new RemoteAdapterWS.ExceptionEventHandler(m_RemoteAdaptorWS_ExceptionEvent);
                }
                // Nothing is saved unless the existing-account entries were validated.
                if (m_bRVUseExistingAccount_EntriesValidated == false)
                {
                    return;
                }
				G.RemoteViewing.SiteName = m_TextBox_RV_ExistingAcct_SiteName.Text;
                G.RemoteViewing.UserName = m_TextBox_RV_ExistingAcct_EmailAddress.Text;
                G.RemoteViewing.Password = m_TextBox_RV_ExistingAcct_Password.Text;
                G.RemoteViewing.Enabled = m_CheckBox_RVExistingAccount_EnableRV.Checked;

                if (m_CheckBox_RVExistingAccount_EnableRV.Checked)
                {
                    // Starting is tied to the same checkbox that sets Enabled, so a disabled
                    // account is stored but not started.
                    G.RemoteViewing.StartRemoteViewing(0);
                }
            }
            else if (m_RadioButton_RVSetupNewAccount.Checked)
            {
                // Account creation is skipped unless the new-account entries were validated.
                if (m_bRVCreateNewAccount_Validated == false)
                {
                    return;
                }

                InstantiateRemoteAdapterWebService();
                    
                if (m_RemoteAdaptorWS != null)
                {
                    ChangeCursor_ThreadSafe(Cursors.WaitCursor);
                    // The ticket result comes back through this stored delegate, not as a return
                    // value, so GetAuthorizationTicket only starts the request.
                    CreateAccountEventCallback_AuthTicket = 
                        new Delegate_BoolFunction(RV_CreateNewAccountFinishPage_GetAuthTicketResult);
                    m_RemoteAdaptorWS.GetAuthorizationTicket();
                }
                else
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                        "FRW, null m_RemoteAdaptorWS in attempting to create RV account"), true);
                }
            }
        }

        /// <summary>
        /// Second link of the new-account chain. Clearing the callback first makes it single-use.
        /// When no ticket was obtained, no account is requested.
        /// </summary>
        private void RV_CreateNewAccountFinishPage_GetAuthTicketResult(bool bGotTicket)
        {
            CreateAccountEventCallback_AuthTicket = null;

            if (bGotTicket)
            {
                if (m_RemoteAdaptorWS != null)
                {
                    // Agreement is passed as true and the promotion code as a fixed string. The
                    // contact preference comes from its checkbox.
                    bool bAgree = true;
                    string PromotionCode = "Unknown";

                    CreateAccountEventCallback_AcctCreation =
                        new Delegate_BoolFunction(RV_CreateNewAccountFinishPage_CreateAccountResult);

                    m_RemoteAdaptorWS.CreateUserAccount(m_TextBox_RV_NewAcct_FirstName.Text,
                        m_TextBox_RV_NewAcct_LastName.Text, m_TextBox_RV_NewAcct_EmailAddress.Text,
                        m_TextBox_RV_NewAcct_EnterPassword.Text, m_TextBox_RV_NewAcct_SecretQuestion.Text,
                        m_TextBox_RV_NewAcct_SecretAnswer.Text, bAgree, m_CheckBox_RV_NewAcct_CanContact.Checked
                        , PromotionCode);

                    G.SetupControls.ChangeCursor_ThreadSafe(Cursors.WaitCursor);
                }
            }

        }

        /// <summary>
        /// Last link of the chain. It clears its callback and detaches the web-service handlers
        /// whether or not creation succeeded.
        /// </summary>
        private void RV_CreateNewAccountFinishPage_CreateAccountResult(bool bSuccess)
        {
            CreateAccountEventCallback_AcctCreation = null;

            // clean up
            if (m_RemoteAdaptorWS != null)
            {
                m_RemoteAdaptorWS.CreateAccountEvent -=
                    new RemoteAdapterWS.CreateAccountEventHandler(m_RemoteAdaptorWS_CreateAccountEvent);
                m_RemoteAdaptorWS.ExceptionEvent -=
                    new RemoteAdapterWS.ExceptionEventHandler(m_RemoteAdaptorWS_ExceptionEvent);
            }

            // On success, the new account's email, password and site name become the
            // remote-viewing credentials. Viewing starts only if its checkbox is ticked.
            if (bSuccess)
            {
                G.RemoteViewing.UserName = m_TextBox_RV_NewAcct_EmailAddress.Text;
                G.RemoteViewing.Password = m_TextBox_RV_NewAcct_EnterPassword.Text;
                G.RemoteViewing.SiteName = m_TextBox_RV_NewAcct_SiteName.Text;

                G.RemoteViewing.Enabled = m_CheckBox_RV_NewAcct_EnableRV.Checked;
                if (m_CheckBox_RV_NewAcct_EnableRV.Checked)
                {
                    G.RemoteViewing.StartRemoteViewing(0);
                }
            }
			else
			{
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
					"Remote viewing account creation failed for {0}", m_TextBox_RV_NewAcct_EmailAddress.Text), true);

				// On failure, remote viewing is disabled and a login still in PROCESSING is ended.
				G.RemoteViewing.Enabled = false;
				if (G.RemoteViewing.LoginStatus == SyriRen.Evrotec.XMPP.LoginStatus.PROCESSING)
				{
					G.RemoteViewing.EndRemoteViewing();
				}


			}

            // The cursor is restored on both the success and failure paths.
            G.SetupControls.ChangeCursor_ThreadSafe(Cursors.Default);
        }

        /// <summary>
        /// Copies the name text boxes onto cameras numbered 1 up to C.s8MaxSyriRenCams. Numbers
        /// with no camera are skipped. Only numbers 1 to 6 have a text box, so any higher number is
        /// left unnamed.
        /// </summary>
        private void SaveCameraNames()
        {
            CCamera cam;
            for (sbyte i = 1; i <= C.s8MaxSyriRenCams; i++)
            {
                cam = G.CameraMgr.CameraNumber2Camera(i);
                if (cam == null)
                {
                    continue;
                }

                switch (i)
                {
                    case 1:
                        cam.strAssignedName = m_TextBox_CameraName_1.Text;
                        break;

                    case 2:
                        cam.strAssignedName = m_TextBox_CameraName_2.Text;
                        break;

                    case 3:
                        cam.strAssignedName = m_TextBox_CameraName_3.Text;
                        break;

                    case 4:
                        cam.strAssignedName = m_TextBox_CameraName_4.Text;
                        break;

                    case 5:
                        cam.strAssignedName = m_TextBox_CameraName_5.Text;
                        break;

                    case 6:
                        cam.strAssignedName = m_TextBox_CameraName_6.Text;
                        break;

                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// The first checked radio button decides the connection type. If G.MainForm is null or no
        /// button is checked, the stored type is left unchanged.
        /// </summary>
        private void SaveConnectionType()
        {
            if (G.MainForm == null)
            {
                return;
            }

            if (m_RadioButton_Connection_SyriRenUSB.Checked)
            {
                G.MainForm.NetworkConnectionType = CMainForm.NetworkConnectionTypes.SyriRenUSB;
                return;
            }

            if (m_RadioButton_Connection_OtherHomePlug.Checked)
            {
                G.MainForm.NetworkConnectionType = CMainForm.NetworkConnectionTypes.OtherHomePlug;
                return;
            }

            if (m_RadioButton_Connection_OtherLAN.Checked)
            {
                G.MainForm.NetworkConnectionType = CMainForm.NetworkConnectionTypes.NonHomePlug;
                return;
            }
        }

        /// <summary>
        /// Leaving the finish page backwards turns Cancel back on. The wizard's default target is
        /// replaced only when GetBackPage returns a page.
        /// </summary>
        private void m_wpFinish_CloseFromBack(object sender, 
			Gui.Wizard.PageEventArgs e)
		{
			G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
				"FRW leaving Finish page"), false);

			m_MyWizard.CancelEnabled = true;

			Gui.Wizard.WizardPage wpTmp = GetBackPage();

			if (wpTmp != null)
			{
				e.Page = wpTmp;
			}
		}

		private void m_wpFinish_ShowFromBack(object sender, System.EventArgs e)
		{
			G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
				"FRW entering Finish page"), false);
		}

        private void wpFirewallFailure_Init()
        {

        }

		/// <summary>
		/// Try-again clears both firewall tests' completion and pass flags before starting the
		/// tests asynchronously, so the flags describe the new run. The page then moves to the
		/// computed next page either way.
		/// </summary>
		private void m_wpFindMyCameras_FirewallFailure_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
		{
			ChangeCursor_ThreadSafe(Cursors.Default);

			if (m_RadioButton_FirewallFailure_TryAgain.Checked)
			{
				m_bNonWindowsFirewallTestComplete = false;
				m_bNonWindowsFirewallTestPassed = false;
				m_bWindowsFirewallTestComplete = false;
				m_bWindowsFirewallTestPassed = false;
				RunFirewallTests_Async();
			}

            Gui.Wizard.WizardPage wpTmp = GetNextPage();

            if (wpTmp != null)
            {
                e.Page = wpTmp;
            }

		}


		/// <summary>
		/// Resets the cursor and redirects to GetBackPage's page when one exists.
		/// </summary>
		private void m_wpFindMyCameras_FirewallFailure_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
		{
			ChangeCursor_ThreadSafe(Cursors.Default);

            Gui.Wizard.WizardPage wpTmp = GetBackPage();

            if (wpTmp != null)
            {
                e.Page = wpTmp;
            }
		}

        /// <summary>
        /// Entering from Back rebuilds the page the same way as entering from Next.
        /// </summary>
        private void m_wpFindMyCameras_FirewallFailure_ShowFromBack(object sender, System.EventArgs e)
        {
            m_wpFindMyCameras_FirewallFailure_ShowFromNext(sender, e);
        }

        /// <summary>
        /// Fills the firewall-failure page from the last test results. If no test object exists,
        /// only the Back button state is updated and both texts are left unchanged.
        /// </summary>
        private void m_wpFindMyCameras_FirewallFailure_ShowFromNext(object sender, System.EventArgs e)
        {
            EnableBackButton_ThreadSafe(!(GetBackPage() == null));

            if( m_fwt == null)
                return;

            // Build text for blocked traffic information
            CFirewallTest.TestResults testResults = m_fwt.FwTestResults;
            // Cleared first so an earlier visit's list does not remain when there are no firewall
            // failures.
            m_Label_FirewallFailure_BlockedTraffic.Text = string.Empty;

            if( testResults.FirewallTestFailureCount > 0)
            {
                m_Label_FirewallFailure_BlockedTraffic.Text = FirstRunWizardResources.FRW_Firewall_TypesBlocked;
                if( testResults.m_bFirewallBlockingDhcpPort67)
                {
                    m_Label_FirewallFailure_BlockedTraffic.Text +=
                        FirstRunWizardResources.FRW_Firewall_DHCPPort67;
                }
                if( testResults.m_bFirewallBlockingDhcpPort68)
                {
                    m_Label_FirewallFailure_BlockedTraffic.Text +=
                        FirstRunWizardResources.FRW_Firewall_DHCPPort68;
                }
                if( testResults.m_bFirewallBlockingXmpp)
                {
                    m_Label_FirewallFailure_BlockedTraffic.Text +=
                        FirstRunWizardResources.FRW_Firewall_XMPP;
                }
                if( testResults.m_bFirewallBlockingTcp)
                {
                    m_Label_FirewallFailure_BlockedTraffic.Text +=
                        FirstRunWizardResources.FRW_Firewall_TCP;
                }
                if( testResults.m_bFirewallBlockingUdpBroadcast)
                {
                    m_Label_FirewallFailure_BlockedTraffic.Text +=
                        FirstRunWizardResources.FRW_Firewall_UDPBroadcast;
                }
                if( testResults.m_bFirewallBlockingUdpPointToPoint)
                {
                    m_Label_FirewallFailure_BlockedTraffic.Text +=
                        FirstRunWizardResources.FRW_Firewall_UDPPointToPoint;
                }
                if( testResults.m_bFirewellBlockingUPnP)
                {
                    m_Label_FirewallFailure_BlockedTraffic.Text +=
                        FirstRunWizardResources.FRW_Firewall_UPnP;
                }

                // Each blocked traffic type is appended after the heading. TrimEnd then strips
                // every trailing comma and space left after the last item.
                m_Label_FirewallFailure_BlockedTraffic.Text = 
                    m_Label_FirewallFailure_BlockedTraffic.Text.TrimEnd(new char[] {',', ' '});
            }

            // Build text for list of firewalls and content filters
            m_LinkLabel_FirewallFailure_BadGuys.Links.Clear();

            // Both failure counts positive gives the combined heading, and firewall failures alone
            // give the firewall heading. Every other case, including both counts zero, gives the
            // content-filter heading.
            if( (testResults.FirewallTestFailureCount > 0) && (testResults.FilterFailureTestCount > 0))
            {
                m_LinkLabel_FirewallFailure_BadGuys.Text =
                    FirstRunWizardResources.FRW_Firewall_FirewallsAndContentFilters +
                        System.Environment.NewLine;
                
            }
            else if( (testResults.FirewallTestFailureCount > 0))
            {
                m_LinkLabel_FirewallFailure_BadGuys.Text =
                    FirstRunWizardResources.FRW_Firewall_Firewalls + System.Environment.NewLine;
            }
            else
            {
                m_LinkLabel_FirewallFailure_BadGuys.Text =
                    FirstRunWizardResources.FRW_Firewall_ContentFilters + System.Environment.NewLine;
            }


            // Now get the actual blocker names from the test results
            List<string> ExistingBlockerNames = new List<string>();
            int NumEntries = 0;
           
   
            // Distinct blocker names are appended, up to 10. Duplicates and names after the tenth
            // are skipped. Each name becomes a link carrying its BlockerInfo.
            foreach (CFirewallTest.BlockerInfo bi in m_fwt.FwTestResults.m_BlockerInfo)
            {
                if (ExistingBlockerNames.Contains(bi.BlockerProgramName) == false) // don't do duplicates
                {
                    // don't display too many
					
                    if( NumEntries < 10)
                    {
                        if (NumEntries > 0)
                            m_LinkLabel_FirewallFailure_BadGuys.Text += ", ";

                        ExistingBlockerNames.Add(bi.BlockerProgramName);

                        string strBlockerProgramName = bi.BlockerProgramName;
                        // The link starts at the text length before the name is appended. With 20
                        // characters of text, a 6-character name links (20, 6). The next name
                        // starts at 28, after the ", " separator.
                        int iStartIndexForLink = m_LinkLabel_FirewallFailure_BadGuys.Text.Length;
                        m_LinkLabel_FirewallFailure_BadGuys.Text += strBlockerProgramName;

                        m_LinkLabel_FirewallFailure_BadGuys.Links.Add(iStartIndexForLink,
                            strBlockerProgramName.Length, bi);
                        NumEntries++;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the help topic stored in the clicked link's BlockerInfo. If the link data is not a
        /// BlockerInfo, HID_Undefined is passed.
        /// </summary>
        private void m_LinkLabel_FirewallFailure_BadGuys_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CMainForm.HelpIds TopicId = CMainForm.HelpIds.HID_Undefined;
            if( e.Link.LinkData is CFirewallTest.BlockerInfo)
            {
                TopicId = (e.Link.LinkData as CFirewallTest.BlockerInfo).BlockerHelpId;
            }
            G.MainForm.ShowHelp_TopicId(TopicId);
        }

        private void m_LinkLabel_FirewallFailure_Instructions_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CMainForm.HelpIds TopicId = CMainForm.HelpIds.HID_Firewall_Basics;
            G.MainForm.ShowHelp_TopicId(TopicId);
        }

        private void wpNameMyCameras_Init()
        {
            m_NoCameraThumbnail = null;

        }

		/// <summary>
		/// Leaving toward the next page detaches the discovery-status handler, drops the
		/// placeholder thumbnail and sets the exit flag for the thumbnail thread. It then redirects
		/// to GetNextPage's page when one exists.
		/// </summary>
		private void m_wpNameMyCameras_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
		{
			G.CameraMgr.OnAnyCameraDiscoveryStatusChanged -=
				new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);

            m_NoCameraThumbnail = null;
			m_bExitThumbnailThread = true;

			G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
				"FRW leaving Name My Cameras page"), false);
			ChangeCursor_ThreadSafe(Cursors.Default);
			
			Gui.Wizard.WizardPage wpTmp = GetNextPage();

			if (wpTmp != null)
			{
				e.Page = wpTmp;
			}

		}

		/// <summary>
		/// Same cleanup as leaving forward. Cancel is re-enabled only when a back page is found and
		/// the wizard is redirected to it.
		/// </summary>
		private void m_wpNameMyCameras_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
		{
			G.CameraMgr.OnAnyCameraDiscoveryStatusChanged -=
				new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);

            m_NoCameraThumbnail = null;
			m_bExitThumbnailThread = true;

			G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
				"FRW leaving Name My Cameras page"), false);
			ChangeCursor_ThreadSafe(Cursors.Default);
			
			Gui.Wizard.WizardPage wpTmp = GetBackPage();

			if (wpTmp != null)
			{
				e.Page = wpTmp;
				EnableCancelButton_ThreadSafe(true);
			}
		}

		/// <summary>
		/// Entering from Back reuses the Next handler, so both entry directions set up the page
		/// identically.
		/// </summary>
		private void m_wpNameMyCameras_ShowFromBack(object sender, System.EventArgs e)
		{
			m_wpNameMyCameras_ShowFromNext(sender, e);
		}


        #endregion
	}
}
