/*
 * Tests whether the local router supports UPnP port mapping and shows the outcome in a two-column
 * list. Loading the form sets the shared testing flag and calls StartUPnPRouterTest. That method
 * shows a "detecting" row, decides whether this form must tear the mapping down later, and
 * subscribes to the router test event. It then starts a worker thread that waits for any port
 * opening already in progress before opening the video port range. When the event fires,
 * DisplayUPnPRouterTestResult rebuilds the list on the UI thread with the router details, the
 * mapping result and a verdict. Clicking OK clears the flag, unsubscribes, and releases the
 * mapping if this form owns it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;

using SyriRen.Evrotec.Diagnostics;
using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.RemoteServices;
using SyriRen.Evrotec.RemoteServices.UPnP;
using SyriRen.Evrotec.RemoteServices.UPnPNATInterface;
using SyriRen.Evrotec.XMPP;

namespace SyriRen.Evrotec.RemoteViewing
{
	/// <summary>
	/// Remote viewing UPnP router info form.
	/// </summary>
	public partial class RemoteViewingRouterInfoForm : Form
	{
		/// <summary>
		/// Set in StartUPnPRouterTest. When true, FormOKButton_Click closes the port and stops the
		/// NAT interface. When false, because remote viewing was connecting or connected with UPnP
		/// enabled, the click leaves both alone.
		/// </summary>
		private bool m_bNeedStopUPnPNAT;

        #region Constructor

        /// <summary>
		/// Constructor.
		/// </summary>
		public RemoteViewingRouterInfoForm()
		{
			InitializeComponent();
            this.Icon = MyBitmaps.CommandCenterIcon;
        }

        #endregion
        #region Init & Close form

        private void RemoteViewingRouterInfoForm_Load(object sender, EventArgs e)
        {
            // Set before the worker starts, because the worker's wait loop and its open step both
            // read this flag. FormOKButton_Click clears it, so a worker still waiting then exits
            // without opening ports, unless it is reopening remote viewing's own mapping.
            WiUPnPNATInterface.bTestingUPnPRouter = true;

            // The label stays hidden until DisplayUPnPRouterTestResult has a hint to show.
            m_Label_ErrorInfo.Hide();

			G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "RVTest: UPnP router test starts."), false);
            StartUPnPRouterTest();
        }

        /// <summary>
        /// Open port on UPnP router.
        /// </summary>
        void OpenPortOnUPNPNATTest()
        {
            SyriRenCultureManager.SetThreadCulture();

            // Remote viewing's mapping, closed by StartUPnPRouterTest, is opened again even when
            // OK cancels the test.
            bool bReopenForRemoteViewing = !m_bNeedStopUPnPNAT;

            // Polls every 100 ms until no other port opening is running, or until the test is
            // cancelled. There is no timeout, so the thread waits as long as bPortIsOpening stays
            // true.
            while ((WiUPnPNATInterface.bTestingUPnPRouter || bReopenForRemoteViewing) && (WiUPnPNATInterface.bPortIsOpening))
            {
                Thread.Sleep(100);
            }

            // Checked again because OK may have been clicked during the wait. In that case nothing
            // is opened, unless the mapping was remote viewing's.
            if (WiUPnPNATInterface.bTestingUPnPRouter || bReopenForRemoteViewing)
            {
                // Asks for the video range from RemoteViewingVideoPortAutoStart to
                // RemoteViewingVideoPortAutoEnd. The port actually mapped is later read from
                // CUPnP_NAT.iOpenPort.
                WiUPnPNATInterface.bEnableUPnPNAT = true;
                CUPnP_NAT.OpenPortOnUPNPNAT(
                    G.RemoteViewing.RemoteViewingVideoPortAutoStart,
                    G.RemoteViewing.RemoteViewingVideoPortAutoEnd);
            }
        }

        /// <summary>
        /// Register UPnP router test event.
        /// </summary>
        void StartUPnPRouterTest()
        {
            // This placeholder row is replaced when DisplayUPnPRouterTestResult clears the list.
            m_ListView_RouterInfo.Items.Clear();

            ListViewItem item = new ListViewItem();
            item = m_ListView_RouterInfo.Items.Add(Resources.RVRouterTest_UPnPRouter);
            item.SubItems.Add(Resources.RVRouterTest_RouterDetecting);

            // Decides who owns the mapping. If remote viewing is active with UPnP enabled, its
            // current mapping is closed so the test can reopen it, and the form does not stop NAT
            // afterwards. In every other case the form owns the cleanup.
            if ((G.RemoteViewing.LoginStatus == LoginStatus.Connecting) ||
                (G.RemoteViewing.LoginStatus == LoginStatus.Connected))
            {
                if (G.RemoteViewing.EnableUPnPNAT)
                {
                    SyriRen.Evrotec.RemoteServices.UPnP.CUPnP_NAT.ClosePortOnUPNPNAT();
                    m_bNeedStopUPnPNAT = false;
                }
                else
                    m_bNeedStopUPnPNAT = true;
            }
            else
                m_bNeedStopUPnPNAT = true;

            // Subscribes before the worker starts so the result event cannot fire unheard.
            // FormOKButton_Click removes this handler.
            CUPnP_NAT.UPnPRouterTestEvent += new CUPnP_NAT.UPnPRouterTestEventHandler(DisplayUPnPRouterTestResult);
            Thread openPortThread = new Thread(new ThreadStart(OpenPortOnUPNPNATTest));
            // Thread start is serialised with other thread creation through the shared
            // G.Lock_ThreadCreation lock.
            lock (G.Lock_ThreadCreation)
            {
                openPortThread.Start();
            }
        }


        /// <summary>
        /// Used to re-enter DisplayUPnPRouterTestResult on the UI thread when the event is raised
        /// on another thread.
        /// </summary>
        private delegate void Delegate_DisplayUPnPRouterTestResult(object sender);
        /// <summary>
        /// Display UPnP router test result.
        /// </summary>
		private void DisplayUPnPRouterTestResult(object sender)
        {
            // Invoke it from main thread.
            if (this.InvokeRequired)
            {
                Delegate_DisplayUPnPRouterTestResult del =
                    new Delegate_DisplayUPnPRouterTestResult(DisplayUPnPRouterTestResult);
                // BeginInvoke queues the call and returns at once, so the thread raising the event
                // is not held up by list updates.
                this.BeginInvoke(del, new object[] { sender });
                return;
            }

            // Verdict code: 0 means failed (no router, no router details, or no mapped port). 1
            // means a port was mapped but the router's host interface differs from
            // LocalIPForInternet. 2 means passed.
            int i_SummaryResult = 0;

            m_ListView_RouterInfo.Items.Clear();

            //1st item. In this row, we display the router exist or not.
            ListViewItem item = new ListViewItem();
            item = m_ListView_RouterInfo.Items.Add(Resources.RVRouterTest_UPnPRouter);

            // Set this to false so that our custom colors will show.
            item.UseItemStyleForSubItems = false;

            // Every branch below adds its own rows and hint; the shared verdict rows are added at
            // the end.
            if (CUPnP_NAT.bFoundRouter)
            {
                item.SubItems.Add(Resources.RVRouterTest_Detected,
                                 Color.Green,
                                 Color.Transparent,
                                 this.Font);

                //Acquire router information

                string Manufacturer = string.Empty;
                string ModelName = string.Empty;
                string ModelNumber = string.Empty;
                string Description = string.Empty;
                int MajorVersion = 0;
                int MinorVersion = 0;
                // Only a default; the out parameter replaces it.
                System.Net.IPAddress HostEthAddress = System.Net.IPAddress.Loopback;
                string InternalIPAddress = string.Empty;

                // Router details, the mapping result and the verdict rows 1 and 2 are reachable
                // only when the make and model can be read. Otherwise a single "unknown
                // information" row is added and the verdict stays 0.
                if (CUPnP_NAT.ReturnValue.Success ==
                            CUPnP_NAT.GetRouterMakeAndModel(out Manufacturer, out ModelName,
                                                            out ModelNumber, out Description,
                                                            out MajorVersion, out MinorVersion,
                                                            out HostEthAddress, out InternalIPAddress))
                {
                    // Manufacturer
                    item = m_ListView_RouterInfo.Items.Add(DiagnosticsResources.DiagnosticsSummary_UPnPRouter_Manufacturer);
                    item.SubItems.Add(Manufacturer);

                    // Model Name
                    item = m_ListView_RouterInfo.Items.Add(DiagnosticsResources.DiagnosticsSummary_UPnPRouter_ModelName);
                    item.SubItems.Add(ModelName);

                    // Model Number
                    item = m_ListView_RouterInfo.Items.Add(DiagnosticsResources.DiagnosticsSummary_UPnPRouter_ModelNumber);
                    item.SubItems.Add(ModelNumber);

                    // Version
                    item = m_ListView_RouterInfo.Items.Add(DiagnosticsResources.DiagnosticsSummary_UPnPRouter_Version);
                    item.SubItems.Add(String.Format(System.Globalization.CultureInfo.CurrentCulture,
                            DiagnosticsResources.DiagnosticsSummary_UPnPRouter_Version_Value, MajorVersion, MinorVersion));

                    // Interface to Host
                    item = m_ListView_RouterInfo.Items.Add(DiagnosticsResources.DiagnosticsSummary_UPnPRouter_InterfaceToHost);
                    item.SubItems.Add(HostEthAddress.ToString());

                    // Internal IP Address
                    item = m_ListView_RouterInfo.Items.Add(DiagnosticsResources.DiagnosticsSummary_UPnPRouter_InternalIpAddress);
                    item.SubItems.Add(InternalIPAddress);

                    // External IP Address
                    item = m_ListView_RouterInfo.Items.Add(DiagnosticsResources.DiagnosticsSummary_UPnPRouter_ExternalIpAddress);
                    if (SyriRen.Evrotec.RemoteServices.UPnPNATInterface.WiUPnPNATInterface.CurrentExternalIP != null)
                        item.SubItems.Add(SyriRen.Evrotec.RemoteServices.UPnPNATInterface.WiUPnPNATInterface.CurrentExternalIP.ToString());
                    else
                        item.SubItems.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "0.0.0.0"));

                    // Mapped Port
                    item = m_ListView_RouterInfo.Items.Add(Resources.RVRouterTest_UPnPPortMapping);
                    // A nonzero iOpenPort means a port was mapped. Zero means mapping failed, and
                    // the Mapped Port row is left blank.
                    if (CUPnP_NAT.iOpenPort != 0)
                    {
                        item.SubItems.Add(Resources.RVRouterTest_Succeeded);
                        // Needed so the green sub-item color is drawn instead of the item's own
                        // style.
                        item.UseItemStyleForSubItems = false;
                        item.SubItems[1].ForeColor = Color.Green;

                        item = m_ListView_RouterInfo.Items.Add(Resources.RVRouterTest_MappedPort);
                        item.SubItems.Add(CUPnP_NAT.iOpenPort.ToString(CultureInfo.CurrentCulture));

						G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "RVTest: UPnP router test succeeds."), false);

                        if ((string.IsNullOrEmpty(RemoteViewingAdvancedForm.LocalIPForInternet)) ||
                            (HostEthAddress.ToString() != RemoteViewingAdvancedForm.LocalIPForInternet))
                        {
                            m_Label_ErrorInfo.Text = Resources.RVRouterTest_NotUsedForInternet;
                            m_Label_ErrorInfo.Show();

                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "RVTest: Your computer is not using this router to access Internet or SyriRen online server"), false);

                            i_SummaryResult = 1;
                        }
                        else
                        {
                            i_SummaryResult = 2;
                        }
                    }
                    else
                    {
                        // The router answered but no port was mapped, so the configuration hint is
                        // shown.
                        m_Label_ErrorInfo.Text = Resources.RVRouterTest_ConfigError;
                        m_Label_ErrorInfo.Show();

                        item.SubItems.Add(Resources.RVRouterTest_Failed);
                        item.UseItemStyleForSubItems = false;
                        item.SubItems[1].ForeColor = Color.Red;

                        item = m_ListView_RouterInfo.Items.Add(Resources.RVRouterTest_MappedPort);
                        item.SubItems.Add(string.Empty);

						G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "RVTest: UPnP router is detected but it can't be configured automatically."), false);
					}
                }
                else
                {
                    item = m_ListView_RouterInfo.Items.Add(Resources.RVRouterTest_RouterInformation);
                    item.UseItemStyleForSubItems = false;
                    item.SubItems.Add(Resources.RVRouterTest_UnknownInformation,
                                     Color.Red,
                                     Color.Transparent,
                                     this.Font);

					G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "RVTest: UPnP router is detected but its information can't be acquired."), false);

					m_Label_ErrorInfo.Text = Resources.RVRouterTest_Unknown;
                    m_Label_ErrorInfo.Show();
                }
            }
            else
            {
                item.SubItems.Add(Resources.RVRouterTest_NotFound,
                                 Color.Red,
                                 Color.Transparent,
                                 this.Font);

                m_Label_ErrorInfo.Text = Resources.RVRouterTest_NotDetected;
                m_Label_ErrorInfo.Show();

				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "RVTest: UPnP router can't be found."), false);
			}

            //Test result
            item = m_ListView_RouterInfo.Items.Add(string.Empty);
            item.SubItems.Add(string.Empty);

            item = m_ListView_RouterInfo.Items.Add(Resources.RVRouterTest_TestResult);
            // Maps the verdict code to its text: 2 Passed in green, 1 No Internet Connection in
            // red, anything else Failed in red.
            if (i_SummaryResult == 2)
            {
                item.SubItems.Add(Resources.RVRouterTest_Passed);
                item.UseItemStyleForSubItems = false;
                item.SubItems[1].ForeColor = Color.Green;
            }
            else if (i_SummaryResult == 1)
            {
                item.SubItems.Add(Resources.RVRouterTest_NoInternetConnection);
                item.UseItemStyleForSubItems = false;
                item.SubItems[1].ForeColor = Color.Red;
            }
            else
            {
                item.SubItems.Add(Resources.RVRouterTest_Failed);
                item.UseItemStyleForSubItems = false;
                item.SubItems[1].ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// OK button click
        /// </summary>
        private void FormOKButton_Click(object sender, EventArgs e)
        {
            // Cancels any worker still waiting in OpenPortOnUPNPNATTest. This handler also runs on
            // Esc, because the designer makes this button both AcceptButton and CancelButton.
            WiUPnPNATInterface.bTestingUPnPRouter = false;

            // A new delegate instance works for removal because delegates are matched by target
            // and method.
            CUPnP_NAT.UPnPRouterTestEvent -= new CUPnP_NAT.UPnPRouterTestEventHandler(DisplayUPnPRouterTestResult);

            // Cleanup happens only when StartUPnPRouterTest gave this form ownership of the
            // mapping. The flag is reset so the cleanup cannot run twice.
            if (m_bNeedStopUPnPNAT)
            {
                CUPnP_NAT.ClosePortOnUPNPNAT();
                WiUPnPNATInterface.WiUPnPNATStop();
                m_bNeedStopUPnPNAT = false;
            }
        }
        #endregion Init & Close form
    }
}
