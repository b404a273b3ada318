using System;
using System.Collections.Generic;
using System.Timers;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing;
using System.Threading;


namespace SyriRen.Evrotec
{
	public class FirmwareUpdateTortureTest
	{
		private FirmwareUpdateManager m_fum;
		private System.Timers.Timer m_TortureTestTimer; //intentionally not reset during Enable/Disable cycling, so that cameras don't get their Tx rate kicked up resulting from a discomnnect
		private DateTime m_dtTimeOfLastTortureTestStart;	//time when the current cycle began.  It's also the last time the timer elapsed
		private Dictionary<string,CamDiscData> m_CamDiscData;
		private Form m_pb;
		private int m_TortureTestCycleNumber;
		private bool m_bFirmwareUpdateTortureTestInProgress;
		private object m_Lock_FirmwareUpdate;
		private Font m_Font = new Font("Tahoma", 12, FontStyle.Regular, GraphicsUnit.Pixel);
		private Brush m_Brush_Red = new SolidBrush(Color.Red);
		private Brush m_Brush_Green = new SolidBrush(Color.LightGreen);
		private Brush m_Brush_Yellow = new SolidBrush(Color.Yellow);


		public FirmwareUpdateTortureTest()
		{
			//create a file on which to log area updates
			G.EvrotecDebugLog_Initialize();

			//torture test timer can't be reset since it's only running off
			//a single player being enabled, and bouncing it makes the camera
			//drop the Stream rate.
			m_TortureTestTimer = new System.Timers.Timer();
			m_TortureTestTimer.Interval = 240000;	//four minutes
			m_TortureTestTimer.AutoReset = false;
			m_TortureTestTimer.Enabled = false;

			//create a panel
			m_pb = new Form();
			m_pb.TopLevel = false;
			m_pb.Size = new Size(G.MainForm.Size.Width - 400 - 20, 194);
			m_pb.Location = new Point(400, G.MainForm.Size.Height - m_pb.Size.Height - 5);
			m_pb.BackColor = Color.Black;
			m_pb.MinimizeBox = false;
			m_pb.Icon = null;	//remove the default icon
			m_pb.ControlBox = false;	//remove close button
			m_pb.Text = string.Format(CultureInfo.InvariantCulture, "Firmware Update Torture Test, FW Ver. {0}", G.FirmwareUpdateTortureTest_FwVersion);
			G.MainForm.Controls.Add(m_pb);
			m_pb.BringToFront();
			m_pb.Show();

			//create an array of camera structures
			m_CamDiscData = new Dictionary<string,CamDiscData>();

			m_TortureTestTimer.Elapsed += new ElapsedEventHandler(TortureTestTimer_Elapsed);
			m_Lock_FirmwareUpdate = new object();	//for synchronizing firmware updates

			m_dtTimeOfLastTortureTestStart = DateTime.Now;	//first time around, this is now...


			//firmware update
			m_fum = new FirmwareUpdateManager();
			m_fum.PopulateAvailableFileLists();
			G.CameraMgr.OnAnyCameraDiscoveryStatusChanged += new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);
			m_fum.OnProgressStatusUpdate += new FirmwareUpdateManager.ProgressStatusEvent(fum_OnProgressStatusUpdate);
			m_fum.OnOneCameraUpdateComplete += new FirmwareUpdateManager.OneCameraUpdateComplete(fum_OnOneCameraUpdateComplete);
			m_fum.OnAllCameraUpdatesComplete += new FirmwareUpdateManager.AllCameraUpdatesComplete(m_fum_OnAllCameraUpdatesComplete);
		}

		//When a camera appears on the network, record its rediscovery time...
		private void CameraMgr_OnAnyCameraDiscoveryStatusChanged(object sender, CCamera.CameraEventArgs e)	//note: we don't use CCameraDiscoveryEventArgs (which contains a CCamera) because we already have the CCamera as part of CameraEventArgs
		{
			CCamera camWhichChanged = (CCamera)sender;
			if (camWhichChanged.UPnPState == CCamera._UPnPState.DetectedAndReady)
			{
				//get (or create) the object associated with this camera
				CamDiscData cd;
				if (!m_CamDiscData.TryGetValue(camWhichChanged.strMacAddress_Camera, out cd))
				{
					cd = new CamDiscData();
					m_CamDiscData.Add(camWhichChanged.strMacAddress_Camera, cd);
				}
				if ((cd != null))		//make sure we got a valid cd
				{
					cd.CameraDiscovered();
					G.MsgToDebugLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}\t{1}\t#Disc\t{2}\tTime\t{3:n1} sec\tTMin\t{4:n1}\tTAve\t{5:n1}\tTMax\t{6:n1}", camWhichChanged.strMacAddress_Camera, camWhichChanged.strAssignedName, cd.NumDiscoveries, cd.LastTime, cd.MinTime, cd.AveTime, cd.MaxTime));
				}
			}

			//if all of the cameras are discovered, begin the next cycle immediately
			//if you wait until the timer expires, it's possible that a camera with a sensor has kicked up
			//its rate, and requires a longer timeout to trigger a player to be OFF
			if (G.CameraMgr.bAllExpectedCamerasFound && (!m_bFirmwareUpdateTortureTestInProgress))
			{
				m_TortureTestTimer.Stop();
				TortureTest_EndCycleAndStartNewCycle();
			}
		}

		private void TortureTestTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			//If we make it here, it means that our timer expired before all cameras were discovered

			//we should never get here, now that we wait until all cameras are found.  Thus...
			if (!G.CameraMgr.bAllExpectedCamerasFound)
			{
				//We omitted one or more cameras...some problem in camera detection
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "TORTURE TEST -- Just before firmware update, expected {0} cameras, only had {1}", (int)G.CameraMgr.u8NumCamerasExpected, (int)G.CameraMgr.u8NumCameras_Detected), true);
			}

			TortureTest_EndCycleAndStartNewCycle();
		}

		private void TortureTest_EndCycleAndStartNewCycle()
		{
			m_TortureTestTimer.Stop();
			//spawn a new thread to change the firmware
			//we need to do it within a safe thread, so that it can wait until the cameras are all available
			Thread thdRemoveAndRediscover = new Thread(new ThreadStart(FirmwareTortureTest_NewThread));
			thdRemoveAndRediscover.IsBackground = true;
			thdRemoveAndRediscover.Name = string.Format(CultureInfo.InvariantCulture, "FirmwareTortureTest_NewThread");
			lock (G.Lock_ThreadCreation) { thdRemoveAndRediscover.Start(); }
			m_TortureTestTimer.Start();
		}

		public bool bFirmwareUpdateTortureTestInProgress
		{
			//Some tests shouldn't begin while the torture test is running
			get { return m_bFirmwareUpdateTortureTestInProgress; }
		}

		private void FirmwareTortureTest_NewThread()
		{
			//Set culture for this thread to the culture that the client computer is using,
			//so that measurement units are appropriate to that culture.
			//Must do this in each thread, since it is special for UI only
			SyriRenCultureManager.SetThreadCulture();

			//if we're already in the middle of the torture test, return
			if (m_bFirmwareUpdateTortureTestInProgress) return;

			//try to acquire a lock for such
			if (System.Threading.Monitor.TryEnter(m_Lock_FirmwareUpdate,10000))
			{
				if (m_bFirmwareUpdateTortureTestInProgress) { System.Threading.Monitor.Exit(m_Lock_FirmwareUpdate); return; }
				//TORTURE TEST SPECIFIC
				m_bFirmwareUpdateTortureTestInProgress = true;
				//give some time for the current string of player/status events to complete, so they don't collide with shutdown
				//while we're in the torture test.
				Thread.Sleep(5000);

				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "TORTURE TEST, FIRMWARE UPDATE BEGINNING..."), false);

				string strNewLine;
				using (Graphics gfx = m_pb.CreateGraphics())
				{
					//Display the cycle number in the form
					PointF f = new PointF(0f, 0f);
					Point pt1 = new Point(0, 0);
					using (Brush brBlack = new SolidBrush(Color.Black)) gfx.FillRectangle(brBlack, new Rectangle(pt1, new Size(m_pb.Width, 15)));
					strNewLine = string.Format(CultureInfo.InvariantCulture, "FIRMWARE UPDATE CYCLE #{0}", ++m_TortureTestCycleNumber);
					gfx.DrawString(strNewLine, m_Font, m_Brush_Yellow, f);
				}
				G.MsgToDebugLog(strNewLine);

				m_fum.ClearUpdates();
				//for all of the hardware cameras that we detected, add an update to the Queue for that camera
				for (sbyte iCam = 1; iCam <= C.s8MaxSyriRenCams; iCam++)
				{
					CCamera cam = G.CameraMgr.CameraNumber2Camera(iCam);
					if (cam != null)
					{
						if ((cam.UPnPState == CCamera._UPnPState.DetectedAndReady) || (cam.UPnPState == CCamera._UPnPState.DetectedButDisabled))	//if it wasn't detected, don't try to update it's firmware...
						{
							FirmwareDeviceType fdt = cam.DeviceType;
							string strVersion = G.FirmwareUpdateTortureTest_FwVersion;
							FirmwareUpdateFile fuf = GetFileForVersion(fdt, strVersion);
							if (fuf != null)
							{
								m_fum.AddUpdate(cam, fuf);
							}
						}
					}
				}

				//now that the pending requests are loaded into the firmware updater, begin the updates.
				//They'll be processed in another thread, but that's ok, we need to process the queue in that thread anyway
				Thread thdFum = new Thread(new ThreadStart(m_fum.BeginUpdates));
				thdFum.Name = string.Format(CultureInfo.InvariantCulture, "m_fum.BeginUpdates");
				lock (G.Lock_ThreadCreation) { thdFum.Start(); }

				System.Threading.Monitor.Exit(m_Lock_FirmwareUpdate);
			}
			else
			{
				//the Try/Timeout failed, probably cameras not yet available
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "RemoveAndRediscover_NewThread skipped because of Try/Enter failure"), true);
			}
		}


		private FirmwareUpdateFile GetFileForVersion(FirmwareDeviceType deviceType, string strVersion)
		{
			FirmwareUpdateFile fuf = null;	//initialize return value

			//Get list of available file for camera type, and see if one matches the requested version
			BindingList<FirmwareUpdateFile> bindingList = m_fum.GetAvailFilesList(deviceType);
			foreach (FirmwareUpdateFile file in bindingList)
			{
				//ignore null file entries
				if (file == null) continue;

				if (String.Compare(file.firmwareVersion.ToString(), strVersion) == 0)
				{
					fuf = file;	//SUCCESS!! assign return value and quit the loop
					break;
				}
			}

			//if we didn't find a match, log it
			if (fuf == null)
			{
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "GetFileForVersion returning null file, device type {0}, version {1}", deviceType, strVersion), true);
			}
			return fuf;
		}


		//Progress status update
		private void fum_OnProgressStatusUpdate(object sender, FirmwareUpdateManager.StatusEventArgs e)
		{
			//add the progress data to the status list
			using (Graphics gfx = m_pb.CreateGraphics())
			{
				List<FirmwareUpdateManager.StatusEventArgs.OneCameraStatus> ocsList = e.GetStatus();
				//if there's nothing in the updates list, nothing to do...
				if (ocsList.Count > 0)
				{
					foreach (FirmwareUpdateManager.StatusEventArgs.OneCameraStatus ocs in ocsList)
					{
						if (ocs.camera != null)
						{
							//See if we can get the last elapsed time for this camera
							string strOut;
							CamDiscData cd_out = null;
							if (m_CamDiscData.TryGetValue(ocs.camera.strMacAddress_Camera, out cd_out) && cd_out.NumDiscoveries >= 1)
							{
								strOut = String.Format(CultureInfo.InvariantCulture, "Cam {0} - {1}, #Disc {2}, Redisc. Time {3:f1}, Tmin {4:f1}, Tave {5:f1}, Tmax {6:f1}", ocs.camera.s8CameraNumber, ocs.statusMsg, cd_out.NumDiscoveries, cd_out.LastTime, cd_out.MinTime, cd_out.AveTime, cd_out.MaxTime);
							}
							else
							{
								strOut = String.Format(CultureInfo.InvariantCulture, "Cam {0} - {1}", ocs.camera.s8CameraNumber, ocs.statusMsg);
							}

							PointF f = new PointF(0f, (float)(5 + ocs.camera.s8CameraNumber*15));
							Point pt1 = new Point(0, (5 + ocs.camera.s8CameraNumber*15));
							//First blank the line
							using (Brush brBlack = new SolidBrush(Color.Black)) gfx.FillRectangle(brBlack, new Rectangle(pt1, new Size(m_pb.Width, 15)));

							if (strOut.Contains(String.Format(CultureInfo.InvariantCulture, "Transfer")))
							{
								gfx.DrawString(strOut, m_Font, m_Brush_Green, f);
							}
							else if (strOut.Contains(String.Format(CultureInfo.InvariantCulture, "Prog")))
							{
								gfx.DrawString(strOut, m_Font, m_Brush_Red, f);
							}
							else
							{
								gfx.DrawString(strOut, m_Font, m_Brush_Yellow, f);
							}
						}
					}
				}
			}
		}

		//Handle end of update event for a single camera
		private void fum_OnOneCameraUpdateComplete(object sender, FirmwareUpdateManager.OneCameraUpdateCompleteEventArgs e)
		{
			CCamera cam = e.CamUpdateInfo.camera;
			if (cam != null)
			{
				CamDiscData cd_out = null;
				if (m_CamDiscData.TryGetValue(cam.strMacAddress_Camera, out cd_out) && (cd_out != null))
				{
					cd_out.dtProgrammingCompleteTime = DateTime.Now;
				}
			}
		}


		//This event fires if all of the firmware updates have been completed
		private void m_fum_OnAllCameraUpdatesComplete(object sender, FirmwareUpdateManager.AllCameraUpdatesCompleteEventArgs e)
		{
			m_bFirmwareUpdateTortureTestInProgress = false;
			//at this point, the set of updates is complete, so turn the cameras back on for local viewing...
			G.CameraMgr.LiveEnable_TemporaryDisableAllCameras(false);
			G.CameraMgr.bMotionDetection_TempDisableAll = false;
		}

		private void CleanUpForExit(bool bSuccess)
		{
			//firmware update cleanup
			m_fum.OnProgressStatusUpdate -= new FirmwareUpdateManager.ProgressStatusEvent(fum_OnProgressStatusUpdate);
			m_fum.OnOneCameraUpdateComplete -= new FirmwareUpdateManager.OneCameraUpdateComplete(fum_OnOneCameraUpdateComplete);
			m_fum.OnAllCameraUpdatesComplete -= new FirmwareUpdateManager.AllCameraUpdatesComplete(m_fum_OnAllCameraUpdatesComplete);
			m_fum = null;

			//at this point, the set of updates is complete, so turn the cameras back on for local viewing...
			G.CameraMgr.LiveEnable_TemporaryDisableAllCameras(false);
			G.CameraMgr.bMotionDetection_TempDisableAll = false;
			G.CameraMgr.OnAnyCameraDiscoveryStatusChanged -= new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);
		}


		//class that holds timing info for one camera
		private class CamDiscData
		{
			private double m_Time_MostRecent;
			private double m_Time_Min;
			private double m_Time_Max;
			private double m_Time_Sum;
			private DateTime m_dtProgrammingCompleteTime;
			
			private int m_NumDiscoveries;
			private int m_NumRemovals;
			private int m_NumNotDiscovered;
			
			public CamDiscData()
			{
				m_Time_Min = 999.0;
				m_Time_Max = 0.0;
				m_NumDiscoveries = 0;
				m_NumRemovals = 0;
				m_NumNotDiscovered = 0;
				m_dtProgrammingCompleteTime = DateTime.Now.AddYears(1);	//Beginning time: far, far in the future
			}

			//call when the camera is discovered
			public void CameraDiscovered()
			{
				TimeSpan ts = (DateTime.Now - m_dtProgrammingCompleteTime);
				if (ts.TotalSeconds > 0)	 //protect against parallel programming of fw in all cameras, which will cause a negative time... we can't account for parallel programming when the stale data is still in m_dtProgrammingComplete time
				{
					//bump this count first, in order to protect against divide by zero
					m_NumDiscoveries++;	
					m_Time_MostRecent = ts.TotalSeconds;
					m_Time_Sum += ts.TotalSeconds;
					
					//until the most recent time, the max and min have to be stale, so no point in calculating them until then
					if (ts.TotalSeconds > m_Time_Max)
					{
						m_Time_Max = ts.TotalSeconds;
					}
					
					if (ts.TotalSeconds < m_Time_Min)
					{
						m_Time_Min = ts.TotalSeconds;
					}
				}
			}
			
			//don't really care, but we should always have the same number
			//of discoveries as removals
			public void CameraRemoved()
			{
				m_NumRemovals++;
			}
			
			
			public double LastTime
			{
				get{return m_Time_MostRecent;}
				set{m_Time_MostRecent = value;}
			}
			
			public double MinTime
			{
				get{return m_Time_Min;}
			}
			
			public double MaxTime
			{
				get{return m_Time_Max;}
			}
			
			public double AveTime
			{
				get
				{
					if (m_NumDiscoveries > 0)
					{
						return (m_Time_Sum / (double)m_NumDiscoveries);
					}
					else
					{
						return -1.0;
					}
				}
			}
			
			public int NumDiscoveries
			{
				get{return m_NumDiscoveries;}
			}
			
			public int NumRemovals
			{
				get{return m_NumRemovals;}
			}
			
			public int NumNotDiscovered
			{
				get{return m_NumNotDiscovered;}
				set{m_NumNotDiscovered = value;}
			}
			
			public DateTime dtProgrammingCompleteTime
			{
				get{return m_dtProgrammingCompleteTime;}
				set{m_dtProgrammingCompleteTime = value;}
			}
		} //end class CamDiscData
		
		private delegate void Delegate_Bool(bool b);
	}
}
