using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SyriRen.Interop;
using SyriRen.Logging;
using SyriRen.Evrotec.FirstRunWizard;
using SyriRen.Evrotec.Interop;

namespace SyriRen.Evrotec.SetupWizard
{
    public partial class CSetupWizardForm : Form
    {
        /// <summary>
        /// The Computer Setup tests, in the order the test sequencer runs them (cases 0..7).
        /// </summary>
        enum Tests
        {
            Test_NetworkAdapterFound,
            Test_NetworkAdapterEnabled,
            Test_NetworkAdapterConfigured,
            Test_IntellonApiInit,
            Test_WindowsFirewallTests,
            Test_NonWindowsFirewallTests,
            Test_Conflicting169Adapters,
            Test_AllTestsComplete
        }

        //TEST 2 

        void Test_NetworkAdapterFound_Start()
        {
            if (m_RadioButton_Connection_SyriRenUSB.Checked == false)
            {
                FindCameras_ComputerSetup_UpdateTestState(m_s32CurrentTest_ComputerSetup, StepState.State_NotApplicable);
                return;
            }
            FindCameras_ComputerSetup_UpdateDetailsText_ThreadSafe(SyriRen.Evrotec.FirstRunWizard.FirstRunWizardResources.FRW_FindCameras_SearchingUSB);

            if (CCamMaint.CheckUsbCableConnected())
            {
                FindCameras_ComputerSetup_UpdateTestState((int)Tests.Test_NetworkAdapterFound, StepState.State_Passed);
                return;  //PASS
            }
            //else - cable not connected 

            if (m_Timer_DetectNicPlugIn == null)
            {
                m_Timer_DetectNicPlugIn = new System.Timers.Timer(500.0);
                m_Timer_DetectNicPlugIn.AutoReset = true;
                m_Timer_DetectNicPlugIn.Elapsed += m_Timer_DetectNicPlugIn_Elapsed;
            }
            m_Timer_DetectNicPlugIn.Start();

            m_UsbFailureReason = UsbFailureReasons.CableNotConnected;
            UsbProblemDetected();

            return;

        }

        private void m_Timer_DetectNicPlugIn_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Bugzilla 5437:  Set the thread culture properly in all new threads that we create
            SyriRenCultureManager.SetThreadCulture();

            //Our objective is to detect when the USB network adapter is plugged in
            if (CCamMaint.CheckUsbCableConnected() && (m_Timer_DetectNicPlugIn != null))
            {
                m_Timer_DetectNicPlugIn.Elapsed -= m_Timer_DetectNicPlugIn_Elapsed;
                m_Timer_DetectNicPlugIn.Stop();
                m_Timer_DetectNicPlugIn = null;
                FindCameras_ComputerSetup_UpdateTestState((int)Tests.Test_NetworkAdapterFound, StepState.State_Passed);
            }
        }

        void UsbProblemDetected()
        {
            Thread thrd = new Thread(new ThreadStart(UsbProblemDetected_NewThread));
            thrd.Name = string.Format(CultureInfo.InvariantCulture, "UsbProblemDetected_NewThread");
            thrd.IsBackground = true;

            lock (G.Lock_ThreadCreation)
            {
                thrd.Start();
            }
        }

        void UsbProblemDetected_NewThread()
        {
            // Bugzilla 5437:  Set the thread culture properly in all new threads that we create
            SyriRenCultureManager.SetThreadCulture();

            //While this private function is being processed by any thread, BUT
            //Subsequent threads should not execute this function
            if (Monitor.TryEnter(m_Lock_UsbProblemDetected) == true)
            {
                try
                {
                    //---------------------------------

                    if (m_UsbFailureReason == UsbFailureReasons.ApiNotInitialized)
                    {
                        //Do nothing - just fall through to main body of this function
                    }
                    else
                    {
                        //For HomePlug POWER BRIDGE devices, even after CheckUsbCableConnected() returns true, 
                        //there are additional initialization steps that must be performed even before the 
                        //HomePlug network adapter will be available for use by this function.  
                        bool bHomePlugNicFound = (CIntellonUtils.GetHomePlugNic() != null);
                        if (bHomePlugNicFound == false)
                        {
                            long s64EndTimeNs = (System.DateTime.Now.Ticks + C.s64_100NS_Per_Second * 10);
                            while (System.DateTime.Now.Ticks < s64EndTimeNs)
                            {
                                System.Threading.Thread.Sleep(500);

                                bHomePlugNicFound = (CIntellonUtils.GetHomePlugNic() != null);
                                if (bHomePlugNicFound == true)
                                {
                                    FindCameras_ComputerSetup_UpdateTestState((int)Tests.Test_NetworkAdapterFound, StepState.State_Passed);
                                    break;
                                }
                            }
                            if (bHomePlugNicFound == false)
                            {
                                FindCameras_ComputerSetup_CleanUpForPageExit();

                                if (m_RadioButton_Connection_OtherHomePlug.Checked)
                                {
                                    NextTo_ThreadSafe(m_wpFindMyCameras_PowerBridgeFailure);
                                }
                                else
                                {
                                    NextTo_ThreadSafe(m_wpFindMyCameras_USBFailure);
                                }
                                return;
                            }
                            else
                            {
                                //fall through to utilize the bHomePlugNicFound determination OK 
                            }
                        }
                    }


                    //While shouldn't be necessary for this to take 10 seconds, there has been at least one time
                    //when during testing, the USB network adapter isn't yet enumerated just after it is plugged 
                    //in via USB - so we wait up to 10 seconds to see the adapter enumerate. 

                    //$$$Should we really twiddle our fingers here for a full 10 seconds???  Could this function
                    //be invoked earlier than that anyway?  Yes.

                    long s64EndTimeNs1 = (System.DateTime.Now.Ticks + C.s64_100NS_Per_Second * 15);
                    if (CIntellonUtils.bIntellonApiReady == false)
                    {
                        while (System.DateTime.Now.Ticks < s64EndTimeNs1)
                        {
                            System.Threading.Thread.Sleep(500);

                            if (CIntellonUtils.bIntellonApiReady == true)
                            {
                                //Great, this surviving thread should be the only one in this function
                                //Check to see if multiple HomePlug adapters were detected
                                if (CIntellonUtils.TotalIntellonDeviceNum > 1)
                                {
                                    FindCameras_ComputerSetup_CleanUpForPageExit();

                                    //Restore label text to properly formatted label using proper formatting args, as we may 
                                    //have changed the text on the label above.
                                    //Also note a device may have changed its state and command from this application while
                                    //various label texts were being modified in this state machine - such as after the CleanUpForPageExit()
                                    //function is called.
                                    this.Invoke(new MethodInvoker(delegate
                                    {
                                    if ((CIntellonUtils.UsbIntellonDeviceNum > 0) && (CIntellonUtils.EthIntellonDeviceNum > 0))
                                    {
                                        m_Label_MultipleHomePlugDevices_Instructions_Top_2.Text = string.Format(CultureInfo.CurrentCulture,
                                            FirstRunWizardResources.FRW_FindCameras_MultipleHomePlugDevices_1,
                                            CIntellonUtils.UsbIntellonDeviceNum,
                                            CIntellonUtils.EthIntellonDeviceNum);
                                    }
                                    else if (CIntellonUtils.UsbIntellonDeviceNum == 0)
                                    {
                                        m_Label_MultipleHomePlugDevices_Instructions_Top_2.Text = string.Format(CultureInfo.CurrentCulture,
                                            FirstRunWizardResources.FRW_FindCameras_MultipleHomePlugDevices_2,
                                            CIntellonUtils.EthIntellonDeviceNum);
                                    }
                                    else //(CIntellonUtils.EthIntellonDeviceNum == 0)
                                    {
                                        //or some more wacky condition which really shouldn't be possible
                                    }
                                    }));

                                    m_UsbFailureReason = UsbFailureReasons.MultipleHomePlugDevices;

                                    string strWarning;
                                    SyriRen.Evrotec.Interop.CCamMaint.GetMultiAdaptersWarningMsg(out strWarning);
                                    G.EvrotecEventLog.Write(LogLevel.Normal, strWarning);

                                    NextTo_ThreadSafe(m_wpFindMyCameras_MultipleHomePlugDevices);
                                }
                                else
                                {
                                    //one device found, USB cable connected, and NIC enabled
                                    FindCameras_ComputerSetup_UpdateTestState((int)Tests.Test_IntellonApiInit, StepState.State_Passed);
                                }

                                return;
                            }
                        }
                    }
                    //------------
                }
                catch (Exception exc)
                {
                    string errMsg = string.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0}.{1}:\r\n{2}",
                        MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, exc);
                    G.EvrotecEventLog.Write(LogLevel.Normal, errMsg);
                }
                finally
                {
                    Monitor.Exit(m_Lock_UsbProblemDetected);
                }
            }
            else
            {
                return;
            }

            FindCameras_ComputerSetup_CleanUpForPageExit();

            if (m_RadioButton_Connection_OtherHomePlug.Checked)
            {
                NextTo_ThreadSafe(m_wpFindMyCameras_PowerBridgeFailure);
            }
            else
            {
                NextTo_ThreadSafe(m_wpFindMyCameras_USBFailure);
            }
            return;
        }


        //TEST 3 
        void Test_NetworkAdaterEnabled_Start()
        {
            if (m_RadioButton_Connection_SyriRenUSB.Checked == false)
            {
                FindCameras_ComputerSetup_UpdateTestState(m_s32CurrentTest_ComputerSetup, StepState.State_NotApplicable);
                return;
            }
            FindCameras_ComputerSetup_UpdateDetailsText_ThreadSafe(SyriRen.Evrotec.FirstRunWizard.FirstRunWizardResources.FRW_FindCamerasCheckingUSBEnabled);

            //Check adapter is enabled - otherwise we have to enabled it before networking 
            //can be properly configured (if it is disabled)

            //Get the current USB network adapter's enabled status out of the device registry
            string strPath;
            bool bAdapterEnabled;
            bool bAdapterConfigured;
            int s32Num169Ip;
            int adapterStats;

            SyriRen.Evrotec.Interop.CCamMaint.GetWiUsbInfo(
                out strPath,
                out bAdapterEnabled,
                out bAdapterConfigured,
                out s32Num169Ip,
                out adapterStats);
            SyriRen.Evrotec.Interop.CCamMaint.ReleaseDeviceInfo();


            if (bAdapterEnabled == true)
            {
                FindCameras_ComputerSetup_UpdateTestState((int)Tests.Test_NetworkAdapterEnabled, StepState.State_Passed);
                return; //OK, pass to next test
            }
            //else - adapter is disabled - so try to enable it programmatically before configuring the network connection

            //Send a diagnostic message to the event log
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                "FRW:  SyriRen USB found disabled, attempting to enable..."), true);

            CIntellonUtils.OnHomePlugNicEvent += new CIntellonUtils.HomePlugNicEventHandler(IntellonUtils_HomePlugNicEventHandler);

            //This function may have arisen from the user plugging in the adapter initially, but SW could
            //have crashed, rebooted, etc. so we can't even rely on the current registry enabled status for SyriRen USB
            Test_NetworkAdapterEnabled_EnableNIC();

            return;
        }

        void IntellonUtils_HomePlugNicEventHandler(object sender, CIntellonUtils.HomePlugNicEventArgs args)
        {
            CIntellonUtils.OnHomePlugNicEvent -= new CIntellonUtils.HomePlugNicEventHandler(IntellonUtils_HomePlugNicEventHandler);
            wpFindMyCameras_ComputerSetup_RestartTests();
        }





        //TEST 4 
        void Test_NetworkAdapterConfigured_Start()
        {
            if (m_RadioButton_Connection_SyriRenUSB.Checked == false)
            {
                FindCameras_ComputerSetup_UpdateTestState(m_s32CurrentTest_ComputerSetup, StepState.State_NotApplicable);
                return;
            }
            FindCameras_ComputerSetup_UpdateDetailsText_ThreadSafe(SyriRen.Evrotec.FirstRunWizard.FirstRunWizardResources.FRW_FindCameras_ConfigureUSB);

            //Make sure this user or process has elevated privilige to perform network configuration
            if (UAC.IsElevated() == false)
            {
                //If not elevated, then just try to check to see if the appropriate ip config is set,
                //and if not, we'll just prompt the user with instructions on how to fix the config params for this LAN card
                //manually 
                Thread thrd = new Thread(new ThreadStart(G.BkgdErrorChecker.CheckForAdminTasksRequired_NewThread));
                thrd.IsBackground = true;
                thrd.Name = string.Format(CultureInfo.InvariantCulture, "CheckForAdminTasksRequired_NewThread");

                G.BkgdErrorChecker.OnCheckForAdminTasksRequiredComplete += BkgdErrorChecker_OnCheckForAdminTasksRequiredComplete;
                lock (G.Lock_ThreadCreation)
                {
                    thrd.Start();
                }

                return;
            }
            //else - current user and process are already elevated 

            bool bDoChecksBeforeAssigningIp = true;
            CIntellonUtils.OnIntellonAdapterSetupComplete += new CIntellonUtils.IntellonAdapterSetupCompleteEventHandler(OnIntellonAdapterSetupComplete);
            CIntellonUtils.VerifyIntellonAdapterSetup((int)Tests.Test_NetworkAdapterConfigured, bDoChecksBeforeAssigningIp);

            return;
        }

        void BkgdErrorChecker_OnCheckForAdminTasksRequiredComplete(object sender, EventArgs e)
        {
            // Bugzilla 5437:  Set the thread culture properly in all new threads that we create
            SyriRenCultureManager.SetThreadCulture();

            G.BkgdErrorChecker.OnCheckForAdminTasksRequiredComplete -= BkgdErrorChecker_OnCheckForAdminTasksRequiredComplete;

            //Since Next was pressed after the firewall failure claimed that testing should be repeated

            //$$$ This is a hack (or at least a little bit incorrect design) - the configuration tests into two different states 
            //and sometimes one of them results in the other failing, although this is rare.  This makes it necessary for us
            //to reset these controlling variables to ensure that after network configuration changes are made, that the
            //firewall tests are rerun.
            m_bNonWindowsFirewallTestComplete = false;
            m_bNonWindowsFirewallTestPassed = false;
            m_bWindowsFirewallTestComplete = false;
            m_bWindowsFirewallTestPassed = false;
            RunFirewallTests_Async();

            bool bDoChecksBeforeAssigningIp = true;
            CIntellonUtils.OnIntellonAdapterSetupComplete += new CIntellonUtils.IntellonAdapterSetupCompleteEventHandler(OnIntellonAdapterSetupComplete);
            CIntellonUtils.VerifyIntellonAdapterSetup((int)Tests.Test_NetworkAdapterConfigured, bDoChecksBeforeAssigningIp);


            return;
        }


        void OnIntellonAdapterSetupComplete(object sender, CIntellonUtils.IntellonAdapterSetupCompleteEventArgs e)
        {
            CIntellonUtils.OnIntellonAdapterSetupComplete -= new CIntellonUtils.IntellonAdapterSetupCompleteEventHandler(OnIntellonAdapterSetupComplete);

            bool bTestPassed = false;
            switch (e.Result)
            {

                case CIntellonUtils.IntellonAdapterSetupCompleteEventArgs.Results.AdapterConfigOk:
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, IntellonAdapterSetup already OK"), false);
                    bTestPassed = true;
                    break;

                case CIntellonUtils.IntellonAdapterSetupCompleteEventArgs.Results.NewAdapterConfig_AdapterConfigSuccess:
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, IntellonAdapterSetup, new config OK"), false);
                    bTestPassed = true;
                    break;

                case CIntellonUtils.IntellonAdapterSetupCompleteEventArgs.Results.InvalidArgument:
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, invalid argument in IntellongAdapterSetup"), true);
                    break;

                case CIntellonUtils.IntellonAdapterSetupCompleteEventArgs.Results.DhcpPreIpFailure:
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, IntellonAdapterSetup, DhcpPreIpFailure"), true);
                    break;

                case CIntellonUtils.IntellonAdapterSetupCompleteEventArgs.Results.NewAdapterConfig_UnableToFindAvailableIpAddress:
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, IntellonAdapterSetup, unable to find available IP address"), true);
                    break;

                case CIntellonUtils.IntellonAdapterSetupCompleteEventArgs.Results.UsbMacAddressFailure:
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, IntellonAdapterSetup, USB MAC address failure"), true);
                    m_UsbFailureReason = UsbFailureReasons.MacAddressFailure;
                    UsbProblemDetected();
                    break;

                case CIntellonUtils.IntellonAdapterSetupCompleteEventArgs.Results.NewAdapterConfig_EnableStaticFailed:
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, IntellonAdapterSetup, USB enable static address failure"), true);
                    break;

                default:
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, IntellonAdapterSetup, unknown failure {0}", e.Result), true);
                    break;
            }

            if (bTestPassed == true)
            {
                FindCameras_ComputerSetup_UpdateTestState(m_s32CurrentTest_ComputerSetup, StepState.State_Passed);
            }
            else
            {
                if (m_bUsbSetupFailure_FirstWarningIssued == false)
                {
                    FindCameras_ComputerSetup_UpdateTestState(m_s32CurrentTest_ComputerSetup, StepState.State_Passed);

                    //proceed to usb failure state and wait the user to initiate retry
                    m_bUsbSetupFailure_FirstWarningIssued = true;
                    m_UsbFailureReason = UsbFailureReasons.SetIpAddressFailure;
                    UsbProblemDetected();
                }
                else
                {
                    FindCameras_ComputerSetup_UpdateTestState(m_s32CurrentTest_ComputerSetup, StepState.State_Failed);

                    //Instruct the user to check and override the IP address pattern for this LAN adapter
                    string strMessage = G.BkgdErrorChecker.GetManualInstructions_IpConfig();
                    G.MainForm.ShowModalMessageBox(strMessage, FirstRunWizardResources.FRW_FindCameras_ErrorSettingIPAddressTitle);
                }
            }
        }

        //TEST 5 
        void Test_IntellonApiInit_Start()
        {
            if (m_RadioButton_Connection_OtherLAN.Checked == true)
            {
                FindCameras_ComputerSetup_UpdateTestState(m_s32CurrentTest_ComputerSetup, StepState.State_NotApplicable);
                return;
            }
            FindCameras_ComputerSetup_UpdateDetailsText_ThreadSafe(SyriRen.Evrotec.FirstRunWizard.FirstRunWizardResources.FRW_FindCameras_VerifyIntellonAPI);

            if (CIntellonUtils.bIntellonApiReady == true)
            {
                CIntellonUtils.IntellonApi_Close();
                System.Threading.Thread.Sleep(1000);
            }
            CIntellonUtils.IntellonApiInitCompleteEvent += new EventHandler(CIntellonUtils_IntellonApiInitCompleteEvent);
            CIntellonUtils.InitIntellonApi();
            m_Timer_FindCameras_TimeoutTimer.Interval = 10000;
            m_Timer_FindCameras_TimeoutTimer.Start();

            return;
        }

        void CIntellonUtils_IntellonApiInitCompleteEvent(object sender, EventArgs e)
        {
            CIntellonUtils.IntellonApiInitCompleteEvent -= new EventHandler(CIntellonUtils_IntellonApiInitCompleteEvent);

            m_Timer_FindCameras_TimeoutTimer.Stop();
            Test_IntellonApiInit_Finalize();
        }

        void Test_IntellonApiInit_Finalize()
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new MethodInvoker(Test_IntellonApiInit_Finalize));
                return;
            }
            //else - current thread is the GUI thread 

            //Verify APIs are up and make sure there is only one HomePlug/intellon device
            if ((CIntellonUtils.bIntellonApiReady == true) && (CIntellonUtils.TotalIntellonDeviceNum == 1))
            {
                //One device found, USB cable connected, and NIC enabled  

                //Check the local reset flag.  If set, reset the intellon device
                if (CIntellonUtils.bResetIntellonFlag == true)
                {
                    CIntellonUtils.bResetIntellonFlag = false;
                    CCamMaint.ResetIntellon_LocalDevice();
                }
                FindCameras_ComputerSetup_UpdateTestState((int)Tests.Test_IntellonApiInit, StepState.State_Passed);
                return;
            }
            else if ((CIntellonUtils.bIntellonApiReady == true) && (CIntellonUtils.TotalIntellonDeviceNum > 1))
            {
                FindCameras_ComputerSetup_CleanUpForPageExit();

                //Set the multiple device warning message text to the proper set and language
                string strMultipleDevicesMessage = String.Empty;
                if ((CIntellonUtils.UsbIntellonDeviceNum > 0) && (CIntellonUtils.EthIntellonDeviceNum > 0))
                {
                    strMultipleDevicesMessage = string.Format(CultureInfo.CurrentCulture,
                       FirstRunWizardResources.FRW_FindCameras_MultipleHomePlugDevices_1,
                       CIntellonUtils.UsbIntellonDeviceNum,
                       CIntellonUtils.EthIntellonDeviceNum);
                }
                else if (CIntellonUtils.UsbIntellonDeviceNum == 0)
                {
                    strMultipleDevicesMessage = string.Format(CultureInfo.CurrentCulture,
                        FirstRunWizardResources.FRW_FindCameras_MultipleHomePlugDevices_2,
                       CIntellonUtils.EthIntellonDeviceNum);
                }
                else
                {
                    //Don't know why this should ever happen
                }

                // Append the standard, instructional message that we always need to convey
                StringBuilder buildMultipleDevicesMessage = new StringBuilder();
                buildMultipleDevicesMessage.Append(strMultipleDevicesMessage);
                buildMultipleDevicesMessage.Append(" ");
                buildMultipleDevicesMessage.Append(FirstRunWizardResources.FRW_FindCameras_OnlyOneHomePlugDevice);

                // Now assign it to the label
                m_Label_MultipleHomePlugDevices_Instructions_Top_2.Text = buildMultipleDevicesMessage.ToString();
                m_UsbFailureReason = UsbFailureReasons.MultipleHomePlugDevices;

                string strWarning;
                SyriRen.Evrotec.Interop.CCamMaint.GetMultiAdaptersWarningMsg(out strWarning);
                G.EvrotecEventLog.Write(LogLevel.Normal, strWarning);

                NextTo_ThreadSafe(m_wpFindMyCameras_MultipleHomePlugDevices);
                return;
            }

            m_UsbFailureReason = UsbFailureReasons.ApiNotInitialized;
            UsbProblemDetected();
            return;
        }





        //TEST 6 
        void FindCameras_ComputerSetup_CorrectPasswordMismatchCompleteEvent(object sender, CPassword.PasswordChangedEventArgs e)
        {
            if (e.ChangeStatus == CPassword.PasswordChangedEventArgs.Status.Success)
            {
                G.Password.PasswordChanged -= new SyriRen.Evrotec.CPassword.PasswordChangedEventHandler(FindCameras_ComputerSetup_CorrectPasswordMismatchCompleteEvent);

                FindCameras_ComputerSetup_UpdateTestState((int)Tests.Test_IntellonApiInit, StepState.State_Passed);
            }
            else
            {
                wpFindMyCameras_ComputerSetup_RestartTests();
            }
        }

        //TEST 7 
        void Test_WindowsFirewallTests_Start()
        {
            FindCameras_ComputerSetup_UpdateDetailsText_ThreadSafe(SyriRen.Evrotec.FirstRunWizard.FirstRunWizardResources.FRW_FindCameras_CheckFirewall);

            if (m_bWindowsFirewallTestComplete == true)
            {
                //Should never execute this code path unless this test is re-run at the request of the user, 
                //in which case, m_bWindowsFirewallTestComplete would be false
                if (m_bWindowsFirewallTestPassed == true)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                        "FRW, Windows firewall test has already completed successfully."), false);
                    FindCameras_ComputerSetup_UpdateTestState((int)Tests.Test_WindowsFirewallTests, StepState.State_Passed);
                }
                else
                {
                    //after firewall failure, these should always be reset back to false (unless user
                    //declines to reattempt tests after failure, unlikely as firewalls are a real problem)
                    NextTo_ThreadSafe(m_wpFindMyCameras_FirewallFailure);
                }
                return;
            }

            //Just give the firewall tests to report results for a couple to several seconds to prevent queuing 
            //multiple firewall checks in the same case that the original tests haven't reported results yet 
            if (m_Timer_FirewallTest == null)
            {
                m_Timer_FirewallTest = new System.Timers.Timer();
            }

            if (m_Timer_FirewallTest != null)
            {
                m_s32FirewallTest_TimeoutCounter = 0;
                m_Timer_FirewallTest.Interval = 200.0;
                m_Timer_FirewallTest.AutoReset = true;
                m_Timer_FirewallTest.Elapsed += new System.Timers.ElapsedEventHandler(m_Timer_WindowsFirewallTest_Elapsed);
                m_Timer_FirewallTest.Start();
            }
        }

        private void m_Timer_WindowsFirewallTest_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Bugzilla 5437:  Set the thread culture properly in all new threads that we create
            SyriRenCultureManager.SetThreadCulture();

            if (m_Timer_FirewallTest.Enabled == false)
                return;

            if (m_bWindowsFirewallTestComplete == true)
            {
                m_Timer_FirewallTest.Stop();

                //There are implicit assumptions that this element exist that I don't agree with, but we 
                //have to make sure the GUI can handle who knows in what order the GUI elements will actually
                //be created or maybe not (but not exist long enough).  This just makes the GUI easier to test.
                m_Timer_FirewallTest.Elapsed -= m_Timer_WindowsFirewallTest_Elapsed;
                if (m_bWindowsFirewallTestPassed == true)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, Windows firewall test completed successfully."), false);
                    FindCameras_ComputerSetup_UpdateTestState((int)Tests.Test_WindowsFirewallTests, StepState.State_Passed);
                    return;
                }
                else
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, Windows firewall test failed."), true);
                    NextTo_ThreadSafe(m_wpFindMyCameras_FirewallFailure);
                }
            }

            m_s32FirewallTest_TimeoutCounter++;
            if ((double)m_s32FirewallTest_TimeoutCounter > (10000.0 / m_Timer_FirewallTest.Interval))
            {
                m_Timer_FirewallTest.Stop();
                m_Timer_FirewallTest.Elapsed -= m_Timer_WindowsFirewallTest_Elapsed;
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, Windows firewall test failed due to timeout."), true);
                NextTo_ThreadSafe(m_wpFindMyCameras_FirewallFailure);
            }
        }

        //TEST 8
        void Test_NonWindowsFirewallTests_Start()
        {
            FindCameras_ComputerSetup_UpdateDetailsText_ThreadSafe(SyriRen.Evrotec.FirstRunWizard.FirstRunWizardResources.FRW_FindCameras_Check3rdPartyFirewalls);

            //First see if we are running into a corner condition.  What this implies is that the camera system is 
            //in a state of perfect communication.  That is all cameras that are expected are detected and they are all streaming 
            //video using network communication.  Therefore any firewall detection failure tests will fail because they inspect
            //the LAST firewall detection packet(s) received for time stamp, firewall test state success, etc.

            //In such a corner condition in which we would incorrectly fail the tests here, we should only perform a very simple
            //check which is just to make sure that we are really in that state of perfect communication (since that's a very
            //good sign that all network communication is working fine)  

            //Expected number of cameras in system == Number of cameras that have been detected
            if ((G.CameraMgr.u8NumCameras_Detected >= G.CameraMgr.u8NumCamerasExpected) &&
                (G.CameraMgr.GetAnyStreamingActive() == true))
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, Non-Windows firewall test skipped because all expected cameras already found."), false);
                FindCameras_ComputerSetup_UpdateTestState((int)Tests.Test_NonWindowsFirewallTests, StepState.State_Passed);
                return;
            }
            //else - evaluate the firewall test state and continue the firewall detection unit testing as normal

            if (m_bNonWindowsFirewallTestComplete == true)
            {
                //Should never execute this code path unless this test is re-run at the request of the user, 
                //in which case, m_bNonWindowsFirewallTestComplete would be false
                if (m_bNonWindowsFirewallTestPassed == true)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, Non-Windows firewall test completed successfully."), false);
                    FindCameras_ComputerSetup_UpdateTestState((int)Tests.Test_NonWindowsFirewallTests, StepState.State_Passed);
                }
                else
                {
                    NextTo_ThreadSafe(m_wpFindMyCameras_FirewallFailure);
                }
                return;
            }

            //Just give the firewall tests to report results for a couple to several seconds to prevent queuing 
            //multiple firewall checks in the same case that the original tests haven't reported results yet 
            if (m_Timer_FirewallTest == null)
            {
                m_Timer_FirewallTest = new System.Timers.Timer();
            }

            if (m_Timer_FirewallTest != null)
            {
                m_s32FirewallTest_TimeoutCounter = 0;
                m_Timer_FirewallTest.Interval = 200.0;
                m_Timer_FirewallTest.AutoReset = true;
                m_Timer_FirewallTest.Elapsed += new System.Timers.ElapsedEventHandler(m_Timer_NonWindowsFirewallTest_Elapsed);
                m_Timer_FirewallTest.Start();
            }
        }

        private void m_Timer_NonWindowsFirewallTest_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (m_Timer_FirewallTest.Enabled == false)
                return;

            if ((G.CameraMgr.u8NumCameras_Detected >= G.CameraMgr.u8NumCamerasExpected) &&
                (G.CameraMgr.GetAnyStreamingActive() == true))
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, Non-Windows firewall test skipped because all expected cameras already found."), false);
                FindCameras_ComputerSetup_UpdateTestState((int)Tests.Test_NonWindowsFirewallTests, StepState.State_Passed);
                m_Timer_FirewallTest.Elapsed -= m_Timer_NonWindowsFirewallTest_Elapsed;
                return;
            }
            //else - evaluate the firewall test state and continue the firewall detection unit testing as normal


            if (m_bNonWindowsFirewallTestComplete == true)
            {
                m_Timer_FirewallTest.Stop();

                //There are implicit assumptions that this element exist that I don't agree with, but we 
                //have to make sure the GUI can handle who knows in what order the GUI elements will actually
                //be created or maybe not (but not exist long enough).  This just makes the GUI easier to test.
                m_Timer_FirewallTest.Elapsed -= m_Timer_NonWindowsFirewallTest_Elapsed;

                if (m_bNonWindowsFirewallTestPassed == true)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, Non-Windows firewall test completed successfully."), false);
                    FindCameras_ComputerSetup_UpdateTestState((int)Tests.Test_NonWindowsFirewallTests, StepState.State_Passed);
                    return;
                }
                else
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, Non-Windows firewall test failed."), true);
                    NextTo_ThreadSafe(m_wpFindMyCameras_FirewallFailure);
                }
            }

            m_s32FirewallTest_TimeoutCounter++;
            if ((double)m_s32FirewallTest_TimeoutCounter > (10000.0 / m_Timer_FirewallTest.Interval))
            {
                m_Timer_FirewallTest.Stop();
                m_Timer_FirewallTest.Elapsed -= m_Timer_NonWindowsFirewallTest_Elapsed;
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, Non-Windows firewall test failed due to timeout."), true);
                NextTo_ThreadSafe(m_wpFindMyCameras_FirewallFailure);
            }
        }

        void Test_Conflicting169Adapters_Start()
        {
            if (m_bSkipConflictingAdaptersTest == true)
            {
                m_Label_ComputerSetup_Conflicting169Adapter.Text = FirstRunWizardResources.FRW_FindCameras_SkipCheck169NIC;
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW skipping conflicting network adapters test at user request"), false);
                FindCameras_ComputerSetup_UpdateTestState((int)Tests.Test_Conflicting169Adapters, StepState.State_Passed);
                return;
            }

            FindCameras_ComputerSetup_UpdateDetailsText_ThreadSafe(SyriRen.Evrotec.FirstRunWizard.FirstRunWizardResources.FRW_FindCameras_Check169NIC);
            Thread thrd = new Thread(new ThreadStart(CheckConflicting169Adapters_NewThread));
            thrd.IsBackground = true;
            thrd.Name = string.Format(CultureInfo.InvariantCulture, "CheckConflicting169Adapters_NewThread");

            lock (G.Lock_ThreadCreation)
            {
                thrd.Start();
            }
        }

        private void CheckConflicting169Adapters_NewThread()
        {
            // Bugzilla 5437:  Set the thread culture properly in all new threads that we create
            SyriRenCultureManager.SetThreadCulture();

            //Only a single thread can scan the conflicting adapters at a time
            if (Monitor.TryEnter(m_Lock_CheckConflicting169Adapters_NewThread) == true)
            {
                int num169 = SyriRen.Evrotec.Interop.CCamMaint.GetNetAdapter169Num();

                if (num169 > 1)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW warning, {0} NICs found with 169.254 IP prefix", num169), true);
                    NextTo_ThreadSafe(m_wpConflictingAdapter);
                }
                else
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, Conflicting 169 adapters test completed successfully."), false);
                    FindCameras_ComputerSetup_UpdateTestState((int)Tests.Test_Conflicting169Adapters, StepState.State_Passed);
                }
                Monitor.Exit(m_Lock_CheckConflicting169Adapters_NewThread);
            }
        }

        void Test_ComputerSetup_AllTestsComplete_Start()
        {
            m_Timer_FindCameras_TestSequencer.Enabled = false;

            FindCameras_ComputerSetup_UpdateDetailsText_ThreadSafe(SyriRen.Evrotec.FirstRunWizard.FirstRunWizardResources.FRW_FindCamers_TestCompleted);
            EnableBackButton_ThreadSafe(true);
            EnableNextButton_ThreadSafe(true);

            m_Label_ComputerSetup_ClickNext.Show();
            m_PictureBox_ComputerSetup_Animation.Hide();

            ChangeCursor_ThreadSafe(Cursors.Default);
        }
    }
}
