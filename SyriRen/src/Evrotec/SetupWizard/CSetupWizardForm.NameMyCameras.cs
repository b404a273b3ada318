/*
 * Runs the camera-naming page, the USB and plug-in reminder pages, and the existing-account remote
 * viewing page of the setup wizard. Showing the naming page subscribes to camera discovery changes
 * and starts a background thread. That thread lists the ready cameras, grabs a live frame from
 * each, rejects near-black frames, and posts thumbnails to the UI thread through
 * SetControlsForCamera_ThreadSafe; a discovery event either flags a rescan for the running thread
 * or starts a new one. The USB reminder page polls cable and adapter state on a UI-thread timer
 * until both are ready or a wait limit passes, and wpFindMyCameras_PlugInUsb_CleanUpForPageExit
 * must run when the page is left. The existing-account page validates its boxes locally, then
 * chains an authorization-ticket request and an account-validity check, guarded by a one-shot
 * timeout timer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using SyriRen.Interop;
using SyriRen.Logging;
using SyriRen.Evrotec.FirstRunWizard;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.RemoteServices;
using FirstRunWizardResources = SyriRen.Evrotec.FirstRunWizard.FirstRunWizardResources;


namespace SyriRen.Evrotec.SetupWizard
{
	public partial class CSetupWizardForm : Form
	{
		#region NameMyCameras

		/// <summary>
		/// Runs when the naming page is reached with Next. The placeholder thumbnail is built once,
		/// sized to the first picture box, and reused for every empty slot.
		/// SetControlsForCamera_ThreadSafe compares images against this same instance to decide
		/// whether a name box is enabled.
		/// </summary>
		private void m_wpNameMyCameras_ShowFromNext(object sender, EventArgs e)
		{
			G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW entering Name My Cameras page"), false);
			EnableBackButton_ThreadSafe(GetBackPage() != null);
			PictureBox c = m_PictureBox_Cam1;

			if (m_NoCameraThumbnail == null)
			{
				m_NoCameraThumbnail = MyBitmaps.VideoPanel_6_Small.GetThumbnailImage(c.Width, c.Height, CreateDragImageThumbnailCallback, IntPtr.Zero);
			}

			// Lets a camera that becomes ready after the page opens trigger a rescan or a new
			// thumbnail thread.
			G.CameraMgr.OnAnyCameraDiscoveryStatusChanged += CameraMgr_OnAnyCameraDiscoveryStatusChanged;

			ChangeCursor_ThreadSafe(Cursors.WaitCursor);
            ChangeCursor_ThreadSafe(Cursors.WaitCursor);
			Thread thread = new Thread(GetCameraImages_NewThread);
			//Start the thread.
			m_bRescanForActiveCameras = true;
			m_bExitThumbnailThread = false;
			thread.IsBackground = true;
			thread.Name = "FRW.GetCameraImages";

			// Thread starts are made under G.Lock_ThreadCreation, as at each thread start in this
			// document.
			lock (G.Lock_ThreadCreation)
			{
				thread.Start();
			}
		}

		/// <summary>
		/// Reacts only when the sending camera is DetectedAndReady. If a thumbnail thread is
		/// running, it only sets the rescan flag, which that thread reads at the top of its outer
		/// loop; otherwise it starts a fresh thread set up the same way as in the page's show
		/// handler.
		/// </summary>
		private void CameraMgr_OnAnyCameraDiscoveryStatusChanged(object sender, CCamera.CameraEventArgs e)
		{
			// A null sender casts to null and is rejected by the test below.
			CCamera camera = (CCamera)sender;

			if (camera != null && camera.UPnPState == CCamera._UPnPState.DetectedAndReady)
			{
				if (m_bThreadIsAlive == true)
				{
					m_bRescanForActiveCameras = true;
				}
				else
				{
					G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Starting camera name thread due to camera discovery change"), false);
					m_bExitThumbnailThread = false;
					Thread thread = new Thread(GetCameraImages_NewThread);
					//Start the thread.
					m_bRescanForActiveCameras = true;
					m_bExitThumbnailThread = false;
					thread.IsBackground = true;
					thread.Name = "FRW.GetCameraImages";

					lock (G.Lock_ThreadCreation)
					{
						thread.Start();
					}
				}
			}
		}

		//This thread fetches thumbnails for the detected cameras so we can update
		//their pictures.
		//
		//[URI 1.4 CORR.02427] - Thumbnails for multiple cameras
		private void GetCameraImages_NewThread()
		{
			// Runs on a background thread with two loops. The outer loop rebuilds the list of
			// ready cameras when a rescan was requested or G.CameraMgr reports more detected
			// cameras than the list holds. The inner loop retries each camera still lacking a
			// thumbnail. Both loops stop when asked to exit, when the app terminates, or once the
			// deadline passes.
			SyriRenCultureManager.SetThreadCulture();

			// Read by the discovery handler to choose between flagging a rescan and starting
			// another thread; it is cleared only at the very end of this method.
			m_bThreadIsAlive = true;
			int n = 0;
			bool bAbortedOrAllFound = false;
			// Use a timer so we do not hang alot betweeen checks or indefinitely
			long MaxTimeToWaitForAllCameraImages = DateTime.Now.Ticks + C.s64_100NS_Per_Second * 20;
			//
			// Store a list of camera number and thumbnails
			//
			List<CameraAndThumbnail> CamList = new List<CameraAndThumbnail>();
			// The deadline is fixed once, before the loops: C.s64_100NS_Per_Second ticks times 20
			// added to DateTime.Now.Ticks, which are 100 ns units, gives 20 seconds. A rescan does
			// not extend it.
			while (
				m_bExitThumbnailThread == false
				&& G.bAppTerminating == false
				&& DateTime.Now.Ticks < MaxTimeToWaitForAllCameraImages)
			{
				sbyte CameraIndex;

				// Example: the list holds 2 cameras and a third reaches DetectedAndReady; 3 > 2
				// forces a rebuild even if the event flag was missed.
				if (
					m_bRescanForActiveCameras == true
					|| G.CameraMgr.u8NumCameras_Detected > CamList.Count)
				{
					//
					// New camera found
					//
					m_bRescanForActiveCameras = false;

					// The list is rebuilt from scratch, so thumbnails already fetched are dropped
					// and every ready camera is fetched again; images already posted stay on
					// screen.
					CamList.Clear();

					// Scans indexes 0 up to C.s8MaxSyriRenCams - 1; CameraIndex2Camera may give
					// null for an empty slot, which is skipped.
					for (CameraIndex = 0; CameraIndex < C.s8MaxSyriRenCams; CameraIndex++)
					{
						CCamera camera =
							G.CameraMgr.CameraIndex2Camera(CameraIndex);
						bool bThisIsALiveCam =
							(camera != null
							&& camera.UPnPState ==
							CCamera._UPnPState.DetectedAndReady);

						if (bThisIsALiveCam == true)
						{
							CameraAndThumbnail TN = new CameraAndThumbnail(camera);
							CamList.Add(TN);
						}
					}
				}

				bAbortedOrAllFound = false;
				// Every camera's thumbnail is made at the first picture box's size.
				int s32W = m_PictureBox_Cam1.Width;
				int s32H = m_PictureBox_Cam1.Height;

				// Each pass assumes success, drops that assumption when any camera is still
				// missing a thumbnail, and then sleeps 100 ms before the next pass. This loop does
				// not look at the rescan flag, so a rescan requested meanwhile is acted on only
				// after this loop ends.
				while (!bAbortedOrAllFound
					&& DateTime.Now.Ticks < MaxTimeToWaitForAllCameraImages
					&& m_bExitThumbnailThread == false
					&& G.bAppTerminating == false)
				{
					n = 0;

					bAbortedOrAllFound = true;
					foreach (CameraAndThumbnail TN in CamList)
					{
						// Cameras that already have a thumbnail only add to n; only the ones
						// without one cost a grab attempt.
						if (TN != null)
						{
							if (TN.MyThumbnail != null)
							{
								n++;
								continue;
							}
							else
							{
								// Pause before each grab. A pass over k cameras without thumbnails
								// takes at least k × 100 ms, plus the 100 ms pause at the end of
								// the pass.
								Thread.Sleep(100);

								TN.MyThumbnail =
									GetThumbnailFromCamera(TN.camera,
									s32W, s32H);

								if (TN.MyThumbnail != null)
								{
									// TN.Clone() is what gets posted to the UI thread, not TN
									// itself.
									CameraAndThumbnail cloneTN = TN.Clone();
									SetControlsForCamera_ThreadSafe(cloneTN);
									n++;
								}
								else
								{
									// After more than 20 failed grabs for one camera (at least
									// about 2 seconds at 100 ms each), the counter resets, the
									// camera's live graph is restarted, and retries continue.
									TN.FailCount++;
									if (TN.FailCount > 20)
									{
										TN.FailCount = 0;
										TN.camera.RestartLiveGraph(true);
									}
									bAbortedOrAllFound = false;
								}
							}
						}
					}
					if (!bAbortedOrAllFound)
					{
						Thread.Sleep(100);
					}
					else
					{
						// All listed cameras have thumbnails. The thread ends only if the list
						// covers every detected camera; if G.CameraMgr now reports more, the outer
						// loop rebuilds the list on its next pass.
						if (CamList.Count >= G.CameraMgr.u8NumCameras_Detected)
						{
							m_bExitThumbnailThread = true;
						}
					}
				}
			}

			// Runs on every exit path. The alive flag is cleared last, so a later discovery event
			// starts a new thread instead of only flagging a rescan.
			ChangeCursor_ThreadSafe(Cursors.Default);

			EnableCancelButton_ThreadSafe(false);

			m_bThreadIsAlive = false;
		}

		/// <summary>
		/// Hands the call to the UI thread with BeginInvoke, so the worker does not wait for it. It
		/// maps the camera number to its picture box and name box, shows the thumbnail or the
		/// shared placeholder, enables the name box only for a real thumbnail, and writes the
		/// camera's name into the box only when it differs from the text shown.
		/// </summary>
		private void SetControlsForCamera_ThreadSafe(CameraAndThumbnail cat)
		{
			if (this.InvokeRequired == true)
			{
				Delegate_CamUpdate d = SetControlsForCamera_ThreadSafe;
				this.BeginInvoke(d, new object[] { cat });
			}
			else
			{
				if (cat == null) return;
				if (cat.camera == null) return;
				PictureBox spb = null;
				TextBox tb = null;

				// Only camera numbers 1 to 6 select controls; for any other number spb and tb stay
				// null.
				switch (cat.camera.s8CameraNumber)
				{
					case 1:
						spb = m_PictureBox_Cam1;
						tb = m_TextBox_CameraName_1;
						break;
					case 2:
						spb = m_PictureBox_Cam2;
						tb = m_TextBox_CameraName_2;
						break;
					case 3:
						spb = m_PictureBox_Cam3;
						tb = m_TextBox_CameraName_3;
						break;
					case 4:
						spb = m_PictureBox_Cam4;
						tb = m_TextBox_CameraName_4;
						break;
					case 5:
						spb = m_PictureBox_Cam5;
						tb = m_TextBox_CameraName_5;
						break;
					case 6:
						spb = m_PictureBox_Cam6;
						tb = m_TextBox_CameraName_6;
						break;
				}

				Image img;
				if (cat.MyThumbnail == null)
				{
					img = m_NoCameraThumbnail;
				}
				else
				{
					img = cat.MyThumbnail;
				}

				spb.BackgroundImage = img;

				// This is a reference comparison against the shared placeholder instance, not a
				// comparison of pixels.
				if (img == m_NoCameraThumbnail)
				{
					tb.Enabled = false;
				}
				else
				{
					tb.Enabled = true;
				}

				String strCamName = cat.camera.strCamNameNotNullOrEmpty;

				if (strCamName != tb.Text)
				{
					tb.Text = strCamName;
				}
			}
		}

		//
		// This function is used only in Get Cameras thread.  Worried about deadlocks
		// If anyone else calls it.  (Can't use ThreadSafe due to blocking while waiting for
		// thumbnail to arrive, so other threads might hang a long time.)
		//
		private Image GetThumbnailFromCamera(
			CCamera aCamera, int s32W, int s32H)
		{
			// Returns null unless the camera is DetectedAndReady, a current frame is available,
			// the frame is larger than 100×100, and more than 3 sampled pixels have some channel
			// above 16. Both the native bitmap handle and the managed copy are released before
			// returning.
			Image image = null;
			if (aCamera != null
				&& aCamera.UPnPState ==
				CCamera._UPnPState.DetectedAndReady)
			{
				IntPtr hBitmap =
					CDxCam.VMR_GetCurrentImage_AsBitmap
					(aCamera.s8Index, DvssModes.LiveView);

				if (hBitmap != IntPtr.Zero)
				{
					// Image.FromHbitmap builds a GDI+ Bitmap from the handle; the handle itself is
					// freed separately with Gdi32.DeleteObject below.
					Bitmap bmap = Image.FromHbitmap(hBitmap);
					Size size = bmap.Size;
					Color bmapPix;
					//
					// Check thumbnail to make sure something valid is in it!
					//
					if (size.Width > 100 && size.Height > 100)
					{
						// Sampling example: a 640×480 frame steps x by 64 (5, 69, … 581) and y by
						// 48 (5, 53, … 437), so at most 100 pixels are read. The >100 size check
						// keeps both steps at least 10, never zero.
						int hits = 0;
						int checks = 0;
						// Sample a 10 x 10 grid
						for (int x = 5; x < size.Width; x += size.Width / 10)
						{
							for (int y = 5; y < size.Height; y += size.Height / 10)
							{
								bmapPix = bmap.GetPixel(x, y);
								checks++;
								// A pixel counts as a hit when any one channel exceeds 16.
								if (bmapPix.R > 16
									|| bmapPix.G > 16
									|| bmapPix.B > 16)
								{
									hits++;
									if (hits > 3)
									{
										// Setting x to the width and breaking ends both loops at
										// the fourth hit, so the logged check count is often well
										// below 100.
										x = size.Width;
										break;
									}
								}
							}
						}

						G.MsgToEventLog(
							string.Format(
							CultureInfo.InvariantCulture,
							"Cam {0}, GetThumbnailFromCamera, checked {1} pixels, found {2} non-black pixels, /H{3}",
							aCamera.s8CameraNumber,
							checks, hits, aCamera.s8Index), false);

						// Frames with 3 or fewer hits give null, which the caller counts as a
						// failure and retries.
						if (hits > 3)
						{
							image = bmap.GetThumbnailImage(s32W, s32H,
								CreateDragImageThumbnailCallback,
								IntPtr.Zero);
						}
					}

					// GetThumbnailImage returns a separate Image, so the returned thumbnail
					// outlives bmap being disposed here.
					bmap.Dispose();
					Gdi32.DeleteObject(hBitmap);
				}
			}

			return image;
		}

		/// <summary>
		/// Abort callback that GetThumbnailImage requires; returning false means generation is
		/// never aborted.
		/// </summary>
		private bool CreateDragImageThumbnailCallback()
		{
			return false;
		}
		/// <summary>
		/// Enter in a name box is swallowed and sent as Tab, which moves focus on and so raises
		/// Validating on the box being left.
		/// </summary>
		private void m_TextBox_CameraName_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				e.Handled = true;
				SendKeys.Send("\t");
			}
		}

		/// <summary>
		/// e.Cancel is never set, so focus always leaves the box; an overlong name is trimmed
		/// instead of blocking.
		/// </summary>
		private void m_TextBox_CameraName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{

			TextBox tb = (TextBox)sender;
			NameMyCameras_ValidateEntry(tb);
		}

		/// <summary>
		/// Always returns true. A name longer than C.s8MaxLenCameraName gets a tooltip stating the
		/// rule, is cut to that length, and is refocused with all its text selected; a name 5
		/// characters over the limit loses its last 5.
		/// </summary>
		private bool NameMyCameras_ValidateEntry(TextBox tb)
		{
			bool bEntriesValid = true;
			if (tb.Text.Length > C.s8MaxLenCameraName)
			{
				String msg;
				msg = string.Format(
					CultureInfo.CurrentCulture,
					FirstRunWizardResources.FRW_NameCameras_CameraNameRule,
					C.s8MaxLenCameraName);
				SetProblemTooltip(string.Empty, msg, tb);
				tb.Text = tb.Text.Substring(0, C.s8MaxLenCameraName);
				tb.Focus();
				tb.SelectAll();
			}
			return bEntriesValid;
		}

		/// <summary>
		/// Restores the default cursor and routes by GetNextPage. A null result leaves the page the
		/// wizard already chose in e.Page; the Back handler below does the same with GetBackPage.
		/// </summary>
		private void m_wpFindMyCameras_PlugInCamerasReminder_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
		{
			ChangeCursor_ThreadSafe(Cursors.Default);

			Gui.Wizard.WizardPage nextPage = GetNextPage();

			if (nextPage != null)
			{
				e.Page = nextPage;
			}
		}
		private void m_wpFindMyCameras_PlugInCamerasReminder_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
		{
			ChangeCursor_ThreadSafe(Cursors.Default);

			Gui.Wizard.WizardPage backPage = GetBackPage();

			if (backPage != null)
			{
				e.Page = backPage;
			}
		}

		private void m_wpFindMyCameras_PlugInCamerasReminder_ShowFromNext(object sender, EventArgs e)
		{
			// GetBackPage maps this page to GetConfig, so Back is always enabled here.
			EnableBackButton_ThreadSafe(GetBackPage() != null);
		}

		private void m_wpFindMyCameras_PlugInCamerasReminder_ShowFromBack(object sender, EventArgs e)
		{
			m_wpFindMyCameras_PlugInCamerasReminder_ShowFromNext(sender, e);
		}

		/// <summary>
		/// True for every connection choice except m_RadioButton_Connection_OtherLAN.
		/// </summary>
		private bool bShowPlugInCamerasReminderPage
		{
			get
			{
				// If customer selected LAN then proceed to next screen.
				if (m_RadioButton_Connection_OtherLAN.Checked)
				{
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// This function is not an Event Handler
		/// </summary>
		private void wpFindMyCameras_PlugInUsb_Init()
		{
		}

		/// <summary>
		/// On Next, a missing cable is warned about first; otherwise a cable with no ready report
		/// from the adapter is warned about. Cancel is the default button. Any answer but OK keeps
		/// the wizard on this page and skips cleanup, so polling goes on; OK, or no warning at all,
		/// runs cleanup before moving on.
		/// </summary>
		private void m_wpFindMyCameras_PlugInUSBReminder_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
		{
			string msg = string.Empty;
			string title = string.Empty;

			// If there appears to be no homeplug adapter, or there is one and it
			// shows no network state, suggest user double-check
			if (!m_bHomePlugNicCableDetected)
			{
				title = FirstRunWizardResources.FRW_USBNotDetected_Title;
				msg = FirstRunWizardResources.FRW_USBNotDetected_Msg;
			}
			else if (!m_bHomePlugNicNetworkStatusOk)
			{
				title = FirstRunWizardResources.FRW_USBNotReady_Title;
				msg = FirstRunWizardResources.FRW_USBNotReady_Msg;
			}

			if (!string.IsNullOrEmpty(title))
			{
				// User can continue or go back
				DialogResult res;
                res = MessageBox.Show
                    (msg,
                        title,
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Asterisk,
                        MessageBoxDefaultButton.Button2);
                if (res != DialogResult.OK)
                {
                    e.Page = m_MyWizard.Page;		// Go back "Please Plug in homeplug..." page
                    return;
                }
			}

			wpFindMyCameras_PlugInUsb_CleanUpForPageExit();

			G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW leaving Find My Cameras, Plugin USB Reminder page."), false);

			Gui.Wizard.WizardPage nextPage = GetNextPage();

			if (nextPage != null)
			{
				e.Page = nextPage;
			}
		}

		/// <summary>
		/// Leaving backward always releases the timer and the event subscription.
		/// </summary>
		private void m_wpFindMyCameras_PlugInUSBReminder_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
		{
			wpFindMyCameras_PlugInUsb_CleanUpForPageExit();

			G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW leaving Find My Cameras, Plugin USB Reminder page."), false);

			Gui.Wizard.WizardPage backPage = GetBackPage();

			if (backPage != null)
			{
				e.Page = backPage;
			}
		}

		/// <summary>
		/// Checks the cable once. If CIntellonUtils.strUsbMac is null, it clears the ready flag,
		/// subscribes to adapter events and starts a polling timer; otherwise it marks the adapter
		/// ready at once. ShowFromBack runs the same code.
		/// </summary>
		private void m_wpFindMyCameras_PlugInUSBReminder_ShowFromNext(object sender, EventArgs e)
		{
			G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW entering Find My Cameras, Plugin USB Reminder page."), false);

			m_bHomePlugNicCableDetected = SyriRen.Evrotec.Interop.CCamMaint.CheckUsbCableConnected();

			// A non-null strUsbMac is taken to mean the adapter is already working, so no wait is
			// started.
			if (CIntellonUtils.strUsbMac == null)			// If hpana not functioning, go into wait loop to check on it
			{
				ChangeCursor_ThreadSafe(Cursors.WaitCursor);
				m_bEventsSubscribed = true;
				m_bHomePlugNicNetworkStatusOk = false;		// Init event flag, wait until hn array event arrives
				CIntellonUtils.OnHomePlugNicEvent
					+= CIntellonUtils_OnHomePlugNicNetworkStatusOk;

				// A nonzero dot count is also the marker that
				// wpFindMyCameras_PlugInUsb_CleanUpForPageExit checks before releasing anything.
				m_ProgressDotCount = 3;		// Start up animated dots
				m_label_WaitingForUsbPlugin.Text = string.Empty;
				if (m_Timer_WaitingForSomething == null)
				{
					m_Timer_WaitingForSomething = new System.Timers.Timer();
					m_Timer_WaitingForSomething.Interval = 1500;
					m_Timer_WaitingForSomething.AutoReset = true;
					// With SynchronizingObject set to the form, Elapsed runs on the UI thread, so
					// the handler can set label text directly.
					m_Timer_WaitingForSomething.SynchronizingObject = this;
				}
				// Example: 80000 / 1500 = 53.33, cast to 53 ticks, about 80 seconds of waiting for
				// the adapter once the cable is in.
				m_MaxWaitCount =
					(int)(80000 /
						(m_Timer_WaitingForSomething.Interval));
				m_WaitCount = 0;		// Init it
				// Attached on each show; cleanup detaches it and drops the timer, so the next show
				// builds a new one.
				m_Timer_WaitingForSomething.Elapsed
					+= m_Timer_WaitingForSomething_Elapsed;
				m_Timer_WaitingForSomething.Start();
			}
			else
			{
				m_ProgressDotCount = 0;		// Disable animation
				m_bHomePlugNicNetworkStatusOk = true;
				m_label_WaitingForUsbPlugin.Text =
					FirstRunWizardResources.FRW_USBReady;
			}

			EnableBackButton_ThreadSafe(GetBackPage() != null);
		}

		/// <summary>
		/// Only a Found event counts; the next timer tick sees the flag and takes the ready branch.
		/// </summary>
		private void CIntellonUtils_OnHomePlugNicNetworkStatusOk(
			object sender, CIntellonUtils.HomePlugNicEventArgs e)
		{
			if (e.EventType == CIntellonUtils.HomePlugNicEventArgs.EventTypes.Found)
			{
                m_bHomePlugNicNetworkStatusOk = true;				// Stop timer, enable page
            }
		}

		/// <summary>
		/// Does nothing unless the dot count is above zero, that is, only while a wait started by
		/// ShowFromNext is active. It can therefore be called from Next, Back and the timer's ready
		/// branch without harm.
		/// </summary>
		private void wpFindMyCameras_PlugInUsb_CleanUpForPageExit()
		{
			if (m_ProgressDotCount > 0)
			{
				m_ProgressDotCount = 0;		// Disable animation
				if (m_Timer_WaitingForSomething != null)
				{
					m_Timer_WaitingForSomething.Stop();
					m_Timer_WaitingForSomething.Elapsed -=
						m_Timer_WaitingForSomething_Elapsed;
					m_Timer_WaitingForSomething = null;
				}

				if (m_bEventsSubscribed)
				{
					m_bEventsSubscribed = false;						// Release event
					CIntellonUtils.OnHomePlugNicEvent -=
						CIntellonUtils_OnHomePlugNicNetworkStatusOk;
				}

				ChangeCursor_ThreadSafe(Cursors.Default);
			}
		}

		// Timer used when running USB check only
		// Display user messages, enable controls
		private void m_Timer_WaitingForSomething_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Each tick builds a status message. It reads "plug in" while the cable is still
			// missing; otherwise it reads "waiting for init" until the adapter reports ready or
			// m_MaxWaitCount ticks pass. An empty message means ready: the label shows the ready
			// text and cleanup stops the timer.
			StringBuilder sb = new StringBuilder();

			if (!m_bHomePlugNicCableDetected)										// If still
			{
				m_bHomePlugNicCableDetected =										// Unplug and plug in cable to recheck status
					SyriRen.Evrotec.Interop.CCamMaint.CheckUsbCableConnected();	// HomePlug after event
				if (!m_bHomePlugNicCableDetected)
				{
					// Resetting the count means the 80-second limit starts over every time the
					// cable is found missing.
					m_WaitCount = 0;	// User may pull and reinsert cable for a while
					sb.Append(FirstRunWizardResources.FRW_PlugUSB);
				}
			}

			if (sb.Length == 0 && !m_bHomePlugNicNetworkStatusOk)	// Cable plugged in for 1st attempt or re-attempt
			{
				// We may be here several times while Windows initializes the device
				sb.Append(FirstRunWizardResources.FRW_WaitUSBInit);
				// Example: with m_MaxWaitCount at 53, the 53rd tick without a Found event logs a
				// timeout and treats the adapter as ready.
				if ((++m_WaitCount) >= m_MaxWaitCount)
				{
					G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
						"FRW:  timed out waiting for Windows to configure the adapter after plug-in event.  Continuing on anyway."), true);
					m_bHomePlugNicNetworkStatusOk = true;
					// Emptying the builder sends this tick into the ready branch below.
					sb.Length = 0;		// Falls thru to enable controls
				}
			}

			if (sb.Length > 0)			// We are still waiting
			{
				// Starting from 3, the dots grow 4, 5, … 12, drop back to 3, then grow again.
				if (m_ProgressDotCount < 12)
					m_ProgressDotCount++;
				else
					m_ProgressDotCount = 3;

				sb.Append('.', m_ProgressDotCount);
				m_label_WaitingForUsbPlugin.Text = sb.ToString();
			}
			else										// Everything is ready
			{
				m_label_WaitingForUsbPlugin.Text =
					FirstRunWizardResources.FRW_USBReady;
				wpFindMyCameras_PlugInUsb_CleanUpForPageExit();
			}
		}


		private void m_wpFindMyCameras_PlugInUSBReminder_ShowFromBack(object sender, System.EventArgs e)
		{
			m_wpFindMyCameras_PlugInUSBReminder_ShowFromNext(sender, e);
		}

		/// <summary>
		/// Shown only when the connection is neither LAN nor other HomePlug, no USB camera is
		/// detected and no USB cable is connected. The cable check runs again each time GetNextPage
		/// reads this property.
		/// </summary>
		private bool bShowPlugInUsbReminderPage
		{
			get
			{
				// If customer selected LAN then proceed to next screen.
				if (m_RadioButton_Connection_OtherLAN.Checked)
				{
					return false;
				}
				// If customer selected homeplug then proceed to next screen.
				if (m_RadioButton_Connection_OtherHomePlug.Checked)
				{
					return false;
				}
				if (G.CameraMgr.u8NumUsbCameras_Detected > 0)
				{
					return false;
				}
				if (SyriRen.Evrotec.Interop.CCamMaint.CheckUsbCableConnected())
				{
					return false;
				}

				return true;
			}
		}
		#endregion NameMyCameras

		#region RVSetup

		/// <summary>
		/// Runs on show in both directions. It clears the validated flag and sets up the web
		/// service again each time, then puts focus in the e-mail box.
		/// </summary>
		private void m_wpRVUseExistingAccount_ShowFromNext(object sender, EventArgs e)
		{
			G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW entering RV Use Existing Account page"), false);

			EnableBackButton_ThreadSafe(GetBackPage() != null);

			m_bRVUseExistingAccount_EntriesValidated = false;
			InstantiateRemoteAdapterWebService();

			m_TextBox_RV_ExistingAcct_EmailAddress.Focus();
		}

		private void m_wpRVUseExistingAccount_ShowFromBack(object sender, EventArgs e)
		{
			m_wpRVUseExistingAccount_ShowFromNext(sender, e);
		}

		/// <summary>
		/// If the boxes pass, it starts a 15-second one-shot timer, disables Next and Back, and
		/// requests an authorization ticket on a background thread. The result chains to
		/// RV_UseExistingAccount_GetAuthTicketResult and then
		/// RV_UseExistingAccount_AccountValidityResult, which advances the wizard itself.
		/// </summary>
		private void m_wpRVUseExistingAccount_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
		{
			m_bRVUseExistingAccount_EntriesValidated = wpRVUseExistingAccount_ValidateEntries();

			if (m_bRVUseExistingAccount_EntriesValidated)
			{
				ChangeCursor_ThreadSafe(Cursors.WaitCursor);

				//
				// We can get an auth ticket even with a bogus username, password
				// so we must check account availability and validity.
				//
				CreateAccountEventCallback_AuthTicket = RV_UseExistingAccount_GetAuthTicketResult;

				// The callback set above marks the request as pending for the timeout handler. The
				// timer is created once and reused while it stays non-null.
				if (m_Timer_WaitingForRvServicesResult == null)
				{
					m_Timer_WaitingForRvServicesResult = new System.Timers.Timer();

					m_Timer_WaitingForRvServicesResult.Interval =
						15 * C.s32_1MS_Per_Second;
					// With AutoReset false, Elapsed fires only once per Start.
					m_Timer_WaitingForRvServicesResult.AutoReset = false;
					m_Timer_WaitingForRvServicesResult.SynchronizingObject = this;
				}

				// Added on each submit; both the timeout handler and the validity result remove it
				// and null the timer.
				m_Timer_WaitingForRvServicesResult.Elapsed += m_Timer_WaitingForRvServicesResult_UseExistingPage_Elapsed;
				m_Timer_WaitingForRvServicesResult.Start();

				EnableNextButton_ThreadSafe(false);
				EnableBackButton_ThreadSafe(false);

				// Runs m_RemoteAdaptorWS.GetAuthorizationTicket, which
				// InstantiateRemoteAdapterWebService on page show is meant to have set up.
				Thread thread = new Thread(m_RemoteAdaptorWS.GetAuthorizationTicket);
				//Start the thread.
				thread.Name = "RemoteAdaptorWS.GetAuthorizationTicket";
				thread.IsBackground = true;
				lock (G.Lock_ThreadCreation)
				{
					thread.Start();
				}
			}

			// e.Page is reset to the current page on every path, so Next never advances directly;
			// advancing happens later through NextTo_ThreadSafe.
			e.Page = m_MyWizard.Page;									// Stay on same page. (User must advance to next page manually.)
		}

		// Runs when the server did not answer in time.
		private void m_Timer_WaitingForRvServicesResult_UseExistingPage_Elapsed(
			object sender, System.Timers.ElapsedEventArgs e)
		{
			// Runs once, 15 seconds after submit. Only CreateAccountEventCallback_AcctAvailability
			// and CreateAccountEventCallback_AuthTicket are tested. If either is still set, it
			// shows a message, logs, and still moves past the remote viewing pages; otherwise it
			// only re-enables the buttons.
			if (m_Timer_WaitingForRvServicesResult != null)
			{
				m_Timer_WaitingForRvServicesResult.Elapsed -=
					m_Timer_WaitingForRvServicesResult_UseExistingPage_Elapsed;
				m_Timer_WaitingForRvServicesResult = null;

			}

			if (CreateAccountEventCallback_AcctAvailability != null
				|| CreateAccountEventCallback_AuthTicket != null)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(FirstRunWizardResources.FRW_UnableToContactServer_ExistingAccount_Msg);

				MessageBox.Show(this, sb.ToString(),
					FirstRunWizardResources.FRW_UnableToContactServer_Title,
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

				G.MsgToEventLog(
					string.Format(
					CultureInfo.InvariantCulture,
					"FRW, unable to contact Online services to validate account credentials for existing account"), true);

				EnableBackButton_ThreadSafe(true);
				EnableNextButton_ThreadSafe(true);

				// User is allowed to advance beyond RV pages
				m_bUserAdvancedBeyondRVSetupPages = true;
				Gui.Wizard.WizardPage nextPage = GetNextPage();

				if (nextPage != null)
				{
					NextTo_ThreadSafe(nextPage);
				}
			}

			EnableBackButton_ThreadSafe(true);
			EnableNextButton_ThreadSafe(true);
		}

		/// <summary>
		/// Hides any open problem tooltip so it does not stay on screen after leaving the page.
		/// </summary>
		private void m_wpRVUseExistingAccount_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
		{
			if (m_TextBox_LastError != null)
			{
				m_ToolTip_Problem.Hide(m_TextBox_LastError);
			}

			G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW leaving RV Use Existing Account page"), false);
			ChangeCursor_ThreadSafe(Cursors.Default);

			Gui.Wizard.WizardPage backPage = GetBackPage();

			if (backPage != null)
			{
				e.Page = backPage;
			}
		}

		/// <summary>
		/// Checks e-mail, then password, then site name, stopping at the first failure. The failing
		/// box gets a tooltip, focus and full selection, and is kept in m_TextBox_LastError so the
		/// next check or Back can hide its tooltip. Example: a bad e-mail and a bad password report
		/// only the e-mail.
		/// </summary>
		private bool wpRVUseExistingAccount_ValidateEntries()
		{
			if (m_TextBox_LastError != null)
			{
				m_ToolTip_Problem.Hide(m_TextBox_LastError);
			}
			m_TextBox_LastError = null;

			TextBox control;
			bool bAllPassed = true;

			if (bAllPassed)
			{
				control = m_TextBox_RV_ExistingAcct_EmailAddress;

				if (!G.RemoteViewing.ValidateEmailUsername(control.Text))
				{
					bAllPassed = false;
					m_TextBox_LastError = control;
					SetProblemTooltip(
						FirstRunWizardResources.FRW_InvalidEmailAccount_Title,
						FirstRunWizardResources.FRW_InvalidEmailAccount_Msg, control);
				}
			}

			if (bAllPassed)
			{
				control = m_TextBox_RV_ExistingAcct_Password;

				if (!G.RemoteViewing.ValidatePassword(control.Text))
				{
					bAllPassed = false;
					m_TextBox_LastError = control;
					SetProblemTooltip(
						FirstRunWizardResources.FRW_InvalidAccountPassword_Title,
						FirstRunWizardResources.FRW_InvalidAccountPassword_Msg, control);
				}
			}

			if (bAllPassed)
			{
				control = m_TextBox_RV_ExistingAcct_SiteName;

				if (!G.RemoteViewing.ValidateSiteName(control.Text))
				{
					bAllPassed = false;
					m_TextBox_LastError = control;
					SetProblemTooltip(
						FirstRunWizardResources.FRW_InvalidLocationName_Title,
						FirstRunWizardResources.FRW_InvalidLocationName_Msg,
						control);
				}
			}

			if (bAllPassed)
			{
				m_TextBox_LastError = null;
			}
			else if (m_TextBox_LastError != null)
			{
				m_TextBox_LastError.Focus();
				m_TextBox_LastError.SelectAll();
			}

			return bAllPassed;
		}

		private void m_LinkLabel_ForgotPassword_LinkClicked(
			object sender, LinkLabelLinkClickedEventArgs e)
		{
			UrlManager.LaunchUrlInWebBrowser(UrlManager.UrlName.SyriRenOnlineForgottenPassword);
		}

		/// <summary>
		/// First step of the chain. Clearing the ticket callback means the timeout handler no
		/// longer sees this request as pending. Validity is then checked with the typed e-mail and
		/// password; if m_RemoteAdaptorWS is null, no check is made and the page waits for the
		/// timeout.
		/// </summary>
		private void RV_UseExistingAccount_GetAuthTicketResult(bool bGotTicket)
		{
			CreateAccountEventCallback_AuthTicket = null;

			if (m_RemoteAdaptorWS != null)
			{
				CreateAccountEventCallback_AcctValidity =
					RV_UseExistingAccount_AccountValidityResult;
				m_RemoteAdaptorWS.CheckAccountValidity(
					m_TextBox_RV_ExistingAcct_EmailAddress.Text,
					m_TextBox_RV_ExistingAcct_Password.Text);
			}
		}

		/// <summary>
		/// Final step. It stops and drops the timer and re-enables the buttons. On success it logs
		/// and moves to the next page through NextTo_ThreadSafe; on rejection it logs and puts the
		/// problem tooltip on the e-mail box. Either way the default cursor is restored.
		/// </summary>
		private void RV_UseExistingAccount_AccountValidityResult(bool bValid)
		{
			CreateAccountEventCallback_AcctValidity = null;

			if (m_Timer_WaitingForRvServicesResult != null)
			{
				m_Timer_WaitingForRvServicesResult.Stop();
				m_Timer_WaitingForRvServicesResult.Elapsed -=
					m_Timer_WaitingForRvServicesResult_UseExistingPage_Elapsed;
				m_Timer_WaitingForRvServicesResult = null;
			}

			EnableBackButton_ThreadSafe(true);
			EnableNextButton_ThreadSafe(true);

			if (bValid)
			{
				G.MsgToEventLog(
					string.Format(
					CultureInfo.InvariantCulture,
					"Account name/password for account \"{0}\" were accepted as valid on server.",
					m_TextBox_RV_ExistingAcct_EmailAddress.Text), false);

				m_bUserAdvancedBeyondRVSetupPages = true;
				Gui.Wizard.WizardPage nextPage = GetNextPage();

				if (nextPage != null)
				{
					NextTo_ThreadSafe(nextPage);
				}
			}
			else
			{
				G.MsgToEventLog(
					string.Format(
					CultureInfo.InvariantCulture,
					"Account name/password for account \"{0}\" were rejected by the server.",
					m_TextBox_RV_ExistingAcct_EmailAddress.Text), true);

				m_TextBox_LastError = m_TextBox_RV_ExistingAcct_EmailAddress;
				SetProblemTooltip(
					FirstRunWizardResources.FRW_InvalidAccountParameters_Title,
					FirstRunWizardResources.FRW_InvalidAccountParameters_Msg,
					m_TextBox_LastError);
			}

			ChangeCursor_ThreadSafe(Cursors.Default);
		}

		/// <summary>
		/// Resets the remote viewing start page to the new-account choice and clears the
		/// advanced-beyond flag.
		/// </summary>
		private void wp_SetupRV_InitialPageInit()
		{
			m_RadioButton_RVSetupNewAccount.Checked = true;

			m_bUserAdvancedBeyondRVSetupPages = false;
		}

		#endregion
	}
}
