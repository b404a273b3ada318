/*
 * Runs network throughput tests against the checked cameras in one of two modes and shows the
 * results. In individual mode the cameras are tested one at a time: each finished test raises
 * OnCameraBwTestComplete, and its handler launches the test for the next checked camera. In
 * simultaneous mode every checked camera is switched into test mode and tested on its own worker
 * thread. The last result of a cycle starts the next cycle until the requested count is used up.
 * Results are serialized through m_Lock_Result, kept per camera number in m_CamResults and written
 * to labels through UpdateLabel_ThreadSafe. The checkboxes double as the run list, so they are
 * frozen while m_bTestInProgress is set.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.CompilerServices;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.Utilities;

namespace SyriRen.Evrotec
{
	public class BandwidthTestForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Fired through EventHelper.FireEventAsync at the end of each worker's test. The form
		/// subscribes its own OnBwTestComplete in the Load handler and removes it on closing, so
		/// this event is what chains one test to the next.
		/// </summary>
		public event CameraBwTestCompleteEvent OnCameraBwTestComplete;

		/// <summary>
		/// Event fires when an individual camera bandwidth test is complete.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public delegate void CameraBwTestCompleteEvent(object sender, BwTestCompleteEventArgs e);

		private delegate void Delegate_PerformBwTestOnCamera(CCamera c, int s);

		private delegate void Delegate_UpdateLabel_ThreadSafe(Label l, string s);

		/// <summary>
		/// Defines event argument object to pass along status of the test.
		/// </summary>
		public class BwTestCompleteEventArgs : EventArgs
		{
			/// <summary>
			/// Used to reflect test status
			/// </summary>
			public enum ResultCodes
			{
				/// <summary>
				/// Initial code in PerformBwTestOnCamera_Async. Every path there replaces it, and
				/// both completion handlers would log it as a warning.
				/// </summary>
				undefined = -1,
				success = 0,
				failedSetupCommand = 1,
				/// <summary>
				/// Set when the closing disable command fails. It replaces whatever the test itself
				/// produced, even success, so that camera's kbps is then left out of the
				/// statistics.
				/// </summary>
				failedRestoreCommand = 2,
				failedBwTest = 3
			};

			int m_resultKbps;
			CCamera m_Camera;
			ResultCodes m_Result;

			/// <summary>
			/// The fields are set only here and exposed through getters, so the arguments cannot
			/// change after the event is fired.
			/// </summary>
			public BwTestCompleteEventArgs(CCamera camera, int resultKbps, ResultCodes result)
			{
				m_resultKbps = resultKbps;
				m_Camera = camera;
				m_Result = result;
			}

			public int resultKbps { get { return m_resultKbps; } }
			public CCamera camera { get { return m_Camera; } }
			public ResultCodes result { get { return m_Result; } }

		}



		/// <summary>
		/// Running statistics for one camera in simultaneous mode. Only
		/// OnSimultaneousBwTestComplete updates them, under m_Lock_Result. They are never cleared,
		/// so they keep accumulating across runs for as long as the form exists.
		/// </summary>
		class CamResults
		{
			public CamResults()
			{
				kbps_ave = 0;
				kbps_current = 0;
				kbps_indiv = 0;
				kbps_max = 0;
				// Starts far above any expected reading so the first successful result becomes the
				// minimum. Labels are only written after a success, so this starting value is
				// never shown.
				kbps_min = 9999999;
				kbps_total = 0;
				numTests = 0;
			}
			public int kbps_indiv, kbps_current, kbps_min, kbps_ave, kbps_max;
			public int numTests;
			/// <summary>
			/// Kept as long so the running sum of many readings does not overflow before it is
			/// divided by numTests.
			/// </summary>
			public long kbps_total;
		};


		/// <summary>
		/// Indexed directly by camera number, so slot 0 stays null and the array is one longer than
		/// C.s8MaxSyriRenCams.
		/// </summary>
		BandwidthTestForm.CamResults [] m_CamResults;	// one for each camera detected

		public enum TestType
		{
			Indiv = 0,
			Simultaneous = 1
		};


		//------------------------------------------------------

		System.Windows.Forms.Button m_Button_StartSimultaneous;
		System.Windows.Forms.Button m_Button_Done;
		System.Windows.Forms.NumericUpDown m_NumericUpDown_Duration_Seconds;
		System.Windows.Forms.Label m_Label_Duration;
		System.Windows.Forms.CheckBox m_CheckBox_Cam1;
		System.Windows.Forms.CheckBox m_CheckBox_Cam2;
		System.Windows.Forms.CheckBox m_CheckBox_Cam3;
		System.Windows.Forms.CheckBox m_CheckBox_Cam4;
		System.Windows.Forms.CheckBox m_CheckBox_Cam5;
		System.Windows.Forms.CheckBox m_CheckBox_Cam6;
		System.Windows.Forms.Label label1;
		System.Windows.Forms.NumericUpDown m_NumericUpDown_NumCycles;
		System.Windows.Forms.Label label2;
		System.Windows.Forms.Label label3;
		System.Windows.Forms.Label label4;
		System.Windows.Forms.Label m_label_Min_C1;
		System.Windows.Forms.Label m_label_Min_C2;
		System.Windows.Forms.Label m_label_Min_C3;
		System.Windows.Forms.Label m_label_Min_C4;
		System.Windows.Forms.Label m_label_Min_C5;
		System.Windows.Forms.Label m_label_Min_C6;
		System.Windows.Forms.Label m_label_Ave_C1;
		System.Windows.Forms.Label m_label_Ave_C2;
		System.Windows.Forms.Label m_label_Ave_C3;
		System.Windows.Forms.Label m_label_Ave_C4;
		System.Windows.Forms.Label m_label_Ave_C5;
		System.Windows.Forms.Label m_label_Ave_C6;
		System.Windows.Forms.Label m_label_Max_C1;
		System.Windows.Forms.Label m_label_Max_C2;
		System.Windows.Forms.Label m_label_Max_C3;
		System.Windows.Forms.Label m_label_Max_C4;
		System.Windows.Forms.Label m_label_Max_C5;
		System.Windows.Forms.Label m_label_Max_C6;
		System.Windows.Forms.Label m_label_Current_C6;
		System.Windows.Forms.Label m_label_Current_C5;
		System.Windows.Forms.Label m_label_Current_C4;
		System.Windows.Forms.Label m_label_Current_C3;
		System.Windows.Forms.Label m_label_Current_C2;
		System.Windows.Forms.Label m_label_Current_C1;
		System.Windows.Forms.Label label11;
		System.Windows.Forms.GroupBox m_groupBox_IndividualResults;
		System.Windows.Forms.GroupBox m_groupBox_SimultaneousResults;
		System.Windows.Forms.Label m_label_Individual_C6;
		System.Windows.Forms.Label m_label_Individual_C5;
		System.Windows.Forms.Label m_label_Individual_C4;
		System.Windows.Forms.Label m_label_Individual_C3;
		System.Windows.Forms.Label m_label_Individual_C2;
		System.Windows.Forms.Label m_label_Individual_C1;
		System.Windows.Forms.Button m_button_Run_Individual;
		System.Windows.Forms.Label label5;
		System.Windows.Forms.Label m_Label_Status_Cam6;
		System.Windows.Forms.Label m_Label_Status_Cam5;
		System.Windows.Forms.Label m_Label_Status_Cam4;
		System.Windows.Forms.Label m_Label_Status_Cam3;
		System.Windows.Forms.Label m_Label_Status_Cam2;
		System.Windows.Forms.Label m_Label_Status_Cam1;
		System.Windows.Forms.GroupBox m_groupBox_SelectCameras;
		private int				m_Duration_Seconds;
		private int				m_NumRepeats;			// only for simultaneous test
		// Required designer variable.
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Number of worker threads still outstanding in the current simultaneous cycle. It is set
		/// in StartNewSimultaneousTestCycle and counted down by each result; reaching zero ends the
		/// cycle.
		/// </summary>
		private int m_NumCamsWaitingFor_ThisCycle;
		/// <summary>
		/// Cycles left, including the one running. It is decremented when a cycle's last result
		/// arrives.
		/// </summary>
		private int m_NumCyclesToGo;
		/// <summary>
		/// Chosen by RunIndividualTests or RunSimultaneousTests. The worker reads it to pick which
		/// label to update, and OnBwTestComplete reads it to pick which handler to use.
		/// </summary>
		private TestType m_TestType;
		/// <summary>
		/// Set by the start buttons and cleared when the last test of a run completes. While it is
		/// set, discovery events leave the checkboxes untouched.
		/// </summary>
		private bool m_bTestInProgress;

		//------------------------------------------------------



		public BandwidthTestForm()
		{
			InitializeComponent();

			m_bTestInProgress = false;

			//--- allocate the per-camera results array, go with "enough" for the max possible
			m_CamResults = new BandwidthTestForm.CamResults[C.s8MaxSyriRenCams + 1];

			// Starts at 1 to match camera numbering, leaving slot 0 unallocated.
			for ( int i=1; i <= C.s8MaxSyriRenCams; i++ )
			{
				m_CamResults[i] = new CamResults();
			}
		}


		//---------------------------------------------------------

		public int Duration_Seconds
		{
			get { return this.m_Duration_Seconds; }
			set { this.m_Duration_Seconds = value; }
		}
		public int NumRepeats
		{
			get { return this.m_NumRepeats; }
			set { this.m_NumRepeats = value; }
		}


		/// <summary>
		/// Maps camera numbers 1 to 6 onto the six checkboxes. Any other number yields null, which
		/// GetNextSelectedCamNum treats as not selected and the Load loop skips.
		/// </summary>
		CheckBox GetCheckBoxForCamera(sbyte s8CamNum)
		{
			switch ( s8CamNum )
			{
				case 1:
					return m_CheckBox_Cam1;
				case 2:
					return m_CheckBox_Cam2;
				case 3:
					return m_CheckBox_Cam3;
				case 4:
					return m_CheckBox_Cam4;
				case 5:
					return m_CheckBox_Cam5;
				case 6:
					return m_CheckBox_Cam6;
				default:
					return null;
			}
		}


		private void BandwidthTestForm_Load(object sender, EventArgs e)
		{
			m_NumCamsWaitingFor_ThisCycle = 0;

			// subscribe to event for bw test complete
			this.OnCameraBwTestComplete += new BandwidthTestForm.CameraBwTestCompleteEvent(OnBwTestComplete);

			//Wi-Ref SW-3824: Check for new cams right before Config SW is opened
			G.CameraMgr.OnAnyCameraDiscoveryStatusChanged += new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);

			// set camera checkboxes to current state of camera (detected/not)
			for ( sbyte i = 1; i <= C.s8MaxSyriRenCams; i++ )
			{
				// Only cameras detected over UPnP are enabled and pre-checked. A known but
				// undetected camera still gets its name and firmware version in the text but stays
				// disabled and unchecked. A missing camera keeps the designer text.
				CCamera camera = G.CameraMgr.CameraNumber2Camera(i);
				CheckBox cb = GetCheckBoxForCamera(i);
				if ( cb != null )
				{
					bool bEnable = false;
					if ( camera != null )
					{
						cb.Text = string.Format(CultureInfo.CurrentCulture, SyriRen.Evrotec.Properties.Resources.BWTestForm_CamFWVer_Format, i, camera.strAssignedName, camera.GetFwVersion());
						if ( camera.bIsDetected_UPnP )
							bEnable = true;
					}
					cb.Enabled = bEnable;
					cb.Checked = bEnable;
				}
			}

			// initial values for numeric spinners
			m_NumericUpDown_Duration_Seconds.Value = 5;
			// Together with the line above, this overrides the designer duration of 1 second. The
			// duration range is 1 to 120 seconds and the cycle range 1 to 1000.
			m_NumericUpDown_NumCycles.Value = 10;

			// results initial text
			m_Label_Status_Cam1.Text = string.Empty;
			m_Label_Status_Cam2.Text = string.Empty;
			m_Label_Status_Cam3.Text = string.Empty;
			m_Label_Status_Cam4.Text = string.Empty;
			m_Label_Status_Cam5.Text = string.Empty;
			m_Label_Status_Cam6.Text = string.Empty;

			m_label_Individual_C1.Text = string.Empty;
			m_label_Individual_C2.Text = string.Empty;
			m_label_Individual_C3.Text = string.Empty;
			m_label_Individual_C4.Text = string.Empty;
			m_label_Individual_C5.Text = string.Empty;
			m_label_Individual_C6.Text = string.Empty;
			m_label_Current_C1.Text = string.Empty;
			m_label_Current_C2.Text = string.Empty;
			m_label_Current_C3.Text = string.Empty;
			m_label_Current_C4.Text = string.Empty;
			m_label_Current_C5.Text = string.Empty;
			m_label_Current_C6.Text = string.Empty;
			m_label_Min_C1.Text = string.Empty;
			m_label_Min_C2.Text = string.Empty;
			m_label_Min_C3.Text = string.Empty;
			m_label_Min_C4.Text = string.Empty;
			m_label_Min_C5.Text = string.Empty;
			m_label_Min_C6.Text = string.Empty;
			m_label_Ave_C1.Text = string.Empty;
			m_label_Ave_C2.Text = string.Empty;
			m_label_Ave_C3.Text = string.Empty;
			m_label_Ave_C4.Text = string.Empty;
			m_label_Ave_C5.Text = string.Empty;
			m_label_Ave_C6.Text = string.Empty;
			m_label_Max_C1.Text = string.Empty;
			m_label_Max_C2.Text = string.Empty;
			m_label_Max_C3.Text = string.Empty;
			m_label_Max_C4.Text = string.Empty;
			m_label_Max_C5.Text = string.Empty;
			m_label_Max_C6.Text = string.Empty;

		}

		//Wi-Ref SW-3824: Check for new cams right before Config SW is opened
		void CameraMgr_OnAnyCameraDiscoveryStatusChanged(object sender, CCamera.CameraEventArgs e)
		{
			//Don't do this if a bandwidth test is in progress
			if (m_bTestInProgress)
				return;

			// Checkbox state is the run list read by GetNextSelectedCamNum, which is why the early
			// return above freezes it during a test. A null sender passes the cast and is ignored
			// below.
			CCamera camera = (CCamera)sender;

			// set camera checkboxes to current state of camera (detected/not)
				if (camera != null)
				{
					// Unlike the Load loop, this only toggles Enabled and Checked; the checkbox
					// text is left as it was.
					CheckBox cb = GetCheckBoxForCamera(camera.s8CameraNumber);
					if (cb != null)
					{
						bool bEnable = false;
								if ( camera.bIsDetected_UPnP )
									bEnable = true;

						cb.Enabled = bEnable;
						cb.Checked = bEnable;
					}
				}
		}

		private void RefreshCheckBoxes()
		{
		}

		/// <summary>
		/// Ends the run on the UI thread: restores the cameras, clears the in-progress flag and
		/// re-enables both start buttons.
		/// </summary>
		private void FinishTestRun()
		{
			if ( this.InvokeRequired )
			{
				this.BeginInvoke(new MethodInvoker(FinishTestRun));
			}
			else
			{
				EnableAllCameras(true);
				m_bTestInProgress = false;

				m_button_Run_Individual.Enabled = true;
				m_Button_StartSimultaneous.Enabled = true;
			}
		}

		/// <summary>
		/// Walks cameras by index 0 to C.s8MaxSyriRenCams - 1 through CameraIndex2Camera, unlike
		/// the rest of the form, which uses 1-based camera numbers. It sets bEnabled_Live on each
		/// present camera: false before a run starts, true when a run ends or the form closes.
		/// </summary>
		private void EnableAllCameras(bool bEnable)
		{
			CCamera camera;
			for ( sbyte camIndex = 0; camIndex < C.s8MaxSyriRenCams; camIndex++ ) 
			{
				camera = G.CameraMgr.CameraIndex2Camera(camIndex);
				if ( camera != null )
				{
					camera.bEnabled_Live = bEnable;
				}
			}
		}

		private void RunIndividualTests()
		{
			// The test type must be set before the first worker starts, since both the worker and
			// OnBwTestComplete branch on it.
			m_TestType = BandwidthTestForm.TestType.Indiv;

			EnableAllCameras(false);

			sbyte nCamNum = 1;
			CheckBox cb;

			// Finds the first checked camera from number 1 upward. Only that one is launched here,
			// and each completion starts the next, so individual tests never overlap.
			GetNextSelectedCamNum(ref nCamNum, out cb);

			CCamera camera = G.CameraMgr.CameraNumber2Camera(nCamNum);
			if ( camera != null )
			{
				LaunchCameraTestOnWorkerThread(camera);
			}
		}


		private void LaunchCameraTestOnWorkerThread(CCamera camera)
        {
			sbyte numCam = camera.s8CameraNumber;
            Thread thread = new Thread(PerformBwTestOnCamera_Async);
            thread.Name = string.Format( CultureInfo.InvariantCulture, "PerformBwTestOnCamera_Async, Cam {0}", numCam );
            thread.Priority = ThreadPriority.Normal;
            // As a background thread, a test still running does not keep the process alive after
            // the UI exits.
            thread.IsBackground = true;
            // The duration is captured at launch and packed with the camera, because Thread.Start
            // passes a single object. Changing the spinner mid-run therefore affects only tests
            // launched afterwards, such as later cameras or later cycles.
            TestParams param = new TestParams(camera, (int)m_NumericUpDown_Duration_Seconds.Value);
            // Launch the thread with a mutex so we're 100% sure the thread names are unique
            lock (G.Lock_ThreadCreation)
            {
                thread.Start(param);
            }
        }


		/// <summary>
		/// Find next selected camera, new index is >= to passed in index. Index==-1 means not found.
		/// </summary>
		/// <param name="s8CamNum"></param>
		void GetNextSelectedCamNum(ref sbyte s8CamNum, out CheckBox cb)
		{
			sbyte i;
			// Scans upward from the passed number, which is checked first. Example with cameras 2
			// and 5 checked: starting at 1 gives 2; starting at 3 skips 3 and 4 and gives 5;
			// starting at 6 finds nothing. The ref value advances as it goes, so callers pass one
			// past the last found camera to continue.
			do
			{
				cb = GetCheckBoxForCamera(s8CamNum);
				if ( (cb != null) && cb.Checked )
				{	// found a used camera
					return;
				}
				else
				{
					// otherwise next camera
					i = ++s8CamNum;
				}
			} while (i <= C.s8MaxSyriRenCams);
			
			// Nothing is checked from the start number up to C.s8MaxSyriRenCams, so both outputs
			// signal not found. Callers test for a number above zero or a non-null checkbox.
			cb = null;
			s8CamNum = -1;
		}

		private void RunSimultaneousTests()
		{
			m_TestType = BandwidthTestForm.TestType.Simultaneous;
			// The spinner value is the total number of cycles, counting the one started just
			// below.
			this.m_NumCyclesToGo = (int)m_NumericUpDown_NumCycles.Value;

			EnableAllCameras(false);
			// Only the first cycle starts here; later ones are started from
			// OnSimultaneousBwTestComplete.
			StartNewSimultaneousTestCycle();
		}


		private void StartNewSimultaneousTestCycle()
		{
			sbyte nCamNum = 1;
			CheckBox cb;
			// Cameras are collected first, all switched into test mode next, and only then
			// launched, so no worker begins measuring while other selected cameras are still being
			// set up.
			List<CCamera> camerasToTest = new List<CCamera>();
			List<CCamera> camerasToTest_ok = new List<CCamera>();

			GetNextSelectedCamNum(ref nCamNum, out cb);

			// Reset before the launches below; the launch loop is the only place it is raised.
			m_NumCamsWaitingFor_ThisCycle = 0;
			while ( (nCamNum > 0) && (cb != null) )
			{
				CCamera camera = G.CameraMgr.CameraNumber2Camera(nCamNum);
				if ( camera != null )
				{
					camerasToTest.Add(camera);
				}
				// Moves past the camera just found; otherwise GetNextSelectedCamNum would return
				// it again.
				nCamNum++;
				GetNextSelectedCamNum(ref nCamNum, out cb);
			}
			// set up each camera that's selected to run
			foreach ( CCamera c in camerasToTest )
			{
				if ( this.EnableBwTest(c, 1) )
				{
					camerasToTest_ok.Add(c);
				}
				else
				{
					// A camera whose enable command failed is sent the disable command and dropped
					// from this cycle. It neither runs nor is counted among the results to wait
					// for.
					EnableBwTest(c, 0);
				}
			}//foreach
			foreach ( CCamera c in camerasToTest_ok )
			{
				// Raised before the thread starts, so this camera's own result always decrements a
				// count that already includes it.
				m_NumCamsWaitingFor_ThisCycle++;
				LaunchCameraTestOnWorkerThread(c);
			}//foreach
			// With no camera launched, no result will arrive to end the run.
			if ( m_NumCamsWaitingFor_ThisCycle == 0 )
			{
				FinishTestRun();
			}


		}// StartNewSimultaneousTestCycle



		/// <summary>
		/// Sends WiUPnPCPSetBWTest to the camera's DeviceUDN, with 1 to enter test mode and 0 to
		/// leave it. On failure it logs the camera, command and value as a warning and returns
		/// false, leaving any recovery to the caller.
		/// </summary>
		bool EnableBwTest(CCamera camera, int enable)
		{
			if ( WiUPnPInterface.WiUPnPCPSetBWTest(camera.DeviceUDN, enable) == true )
			{
				return true;
			}
			else
			{
				string msg = string.Format(CultureInfo.InvariantCulture, "Cam {0}, WiUPnPCPSetBWTest command with value = {1} failed", camera.s8CameraNumber, enable);
				G.MsgToEventLog(msg, true);
				return false;
			}
		}


		/// <summary>
		/// This thread launch method takes a Camera to test.
		/// </summary>
		/// <param name="o"></param>
		void PerformBwTestOnCamera_Async(object o)
		{
			TestParams param = (TestParams)o;
			CCamera camera = param.camera;

			// A null camera returns without firing the completion event, so nothing chains after
			// it.
			if ( camera == null )
			{
				return;
			}

			SyriRenCultureManager.SetThreadCulture();

			int resultKbps = 0;
			BwTestCompleteEventArgs.ResultCodes result = BwTestCompleteEventArgs.ResultCodes.undefined;

			// The test number shown and logged is one past the recorded count. numTests only rises
			// on successful simultaneous results, so failed attempts reuse the same number.
			int testNum = m_CamResults[(int)camera.s8CameraNumber].numTests + 1;

			G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "Cam {0}, performing BW test #{1}...", camera.s8CameraNumber, testNum ), false );

			// setup command
			if ( EnableBwTest(camera, 1) == false )
			{
				result = BwTestCompleteEventArgs.ResultCodes.failedSetupCommand;
			}
			else
			{
				Label lbl_numResults, lbl_indiv, lbl_current, lbl_min, lbl_ave, lbl_max;
				this.GetLabelsForCamera(camera.s8CameraNumber, out lbl_numResults, out lbl_indiv, out lbl_current, out lbl_min, out lbl_ave, out lbl_max);
				// In individual mode the result label shows the testing text. In simultaneous mode
				// the status label shows the test number.
				if ( m_TestType == BandwidthTestForm.TestType.Indiv )
				{
					UpdateLabel_ThreadSafe(lbl_indiv, SyriRen.Evrotec.Properties.Resources.BWTestForm_Testing);
				}
				else
				{
					UpdateLabel_ThreadSafe(lbl_numResults, string.Format(CultureInfo.CurrentCulture, SyriRen.Evrotec.Properties.Resources.BWTestForm_TestNum_Format, testNum));
				}
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, really performing BW test #{1}...", camera.s8CameraNumber, testNum), false);
				// actual BW test
				bool bSuccess = CCamMaint.BwTestBandwidth(camera.strIPAddress, (uint)(param.seconds * 1000), out resultKbps);
				// BwTestBandwidth is given milliseconds, so a 5 second setting becomes 5000.
				if ( bSuccess == true )
				{ // BW test succeeded
					result = BwTestCompleteEventArgs.ResultCodes.success;
				}
				else
				{ // bw test failed
					result = BwTestCompleteEventArgs.ResultCodes.failedBwTest;
				}
			}

			// restore command
			if ( (camera.DeviceUDN != null) &&
				(EnableBwTest(camera, 0) == false) )
			{
				//Wi-Ref SW-3751: Fixed issue where DeviceUDN was sometimes 'null' resulting in an exception
				result = BwTestCompleteEventArgs.ResultCodes.failedRestoreCommand;
			}

			// The restore step above runs whether or not the test succeeded, and is skipped when
			// DeviceUDN is null; a failed restore replaces any earlier code. The event is then
			// fired for every camera that got this far, and its handler decides what runs next.
			EventHelper.FireEventAsync<CameraBwTestCompleteEvent,
				BwTestCompleteEventArgs>(this.OnCameraBwTestComplete,
				this,
				new BwTestCompleteEventArgs(camera, resultKbps, result),
				G.EvrotecEventLog);

		}//PerformBwTestOnCamera_Async



		private void UpdateLabel_ThreadSafe(Label label, string text)
		{
			// Called from worker threads. Off the UI thread it re-posts itself with BeginInvoke,
			// which returns without waiting. The posted call then finds InvokeRequired false and
			// sets the text on the UI thread.
			if ( this.InvokeRequired )
			{
				this.BeginInvoke(new Delegate_UpdateLabel_ThreadSafe(UpdateLabel_ThreadSafe), label, text);
			}
			else
			{
				label.Text = text;
			}
		}



		/// <summary>
		/// Serializes result handling across concurrent workers. It guards the m_CamResults updates
		/// and the cycle counter m_NumCamsWaitingFor_ThisCycle.
		/// </summary>
		object m_Lock_Result = new object();

		void OnBwTestComplete(object sender, BwTestCompleteEventArgs e)
		{
			// Use a thread exclusion lock to coordinate incoming test
			//	results from camera completion events. This is required when
			//	tests are being performed simultaneously with multiple cameras.
			//	Otherwise these events presumtively occur within a single thread.
			if ( Monitor.TryEnter(m_Lock_Result, 10000) != false )
			{
				// If the lock is not obtained within 10000 ms, the result is neither logged nor
				// counted, and in either mode nothing chains after it.
				try
				{
					// Dispatches by m_TestType, which stays fixed for the whole run.
					if ( m_TestType == BandwidthTestForm.TestType.Indiv )
					{
						OnIndividualBwTestComplete(sender, e);
					}
					else
					{
						OnSimultaneousBwTestComplete(sender, e);
					}// if individual test, else simultaneous
				}
				catch (System.Exception ex)
				{
					G.MsgToEventLog(ex.ToString(), true);
					FinishTestRun();
				}
				finally
				{
					// Always relinquish thread exclusion when we're done
					//	with this result set processing code -- regardless
					//	of whether or not an exception occurs within the block.
					Monitor.Exit(m_Lock_Result);
				}
			}// if lock was acquired
		}// func


		/// <summary>
		/// If there are more cameras to be used do another, else test is complete.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnSimultaneousBwTestComplete(object sender, BwTestCompleteEventArgs e)
		{
			string msg = "";
			bool bEventIsWarning = true;

			sbyte camNum = e.camera.s8CameraNumber;

			switch ( e.result )
			{
				case BwTestCompleteEventArgs.ResultCodes.success:
					bEventIsWarning = false;
					msg = string.Format( CultureInfo.InvariantCulture, "Cam {0} ({1}), BW Simultaneous Test Result = {2} kbps",
						camNum, e.camera.strAssignedName, e.resultKbps );
					// get results
					BandwidthTestForm.CamResults cr = m_CamResults[ (int)camNum ];
					// Only successful results enter the statistics. Failures are logged but still
					// count toward finishing the cycle below.
					cr.numTests++;
					int kbps = e.resultKbps;
					cr.kbps_current = kbps;
					cr.kbps_total += kbps;
					if ( kbps < cr.kbps_min )
					{
						cr.kbps_min = kbps;
					}
					if ( kbps > cr.kbps_max )
					{
						cr.kbps_max = kbps;
					}
					// Integer average of all successes so far. For example, readings of 1000, 1500
					// and 1200 give a total of 3700 and an average of 3700 / 3 = 1233.
					cr.kbps_ave = (int)(cr.kbps_total / cr.numTests);
					Label lbl_numResults, lbl_indiv, lbl_current, lbl_min, lbl_ave, lbl_max;
					this.GetLabelsForCamera( camNum, out lbl_numResults, out lbl_indiv, out lbl_current, out lbl_min, out lbl_ave, out lbl_max );
					// A camera number outside 1 to 6 yields null labels, so the statistics are
					// still kept but not shown.
					if ( lbl_numResults != null )
					{	// update results on UI
						this.UpdateLabel_ThreadSafe( lbl_current, cr.kbps_current.ToString( CultureInfo.CurrentCulture ) );
						this.UpdateLabel_ThreadSafe( lbl_min, cr.kbps_min.ToString( CultureInfo.CurrentCulture ) );
						this.UpdateLabel_ThreadSafe( lbl_ave, cr.kbps_ave.ToString( CultureInfo.CurrentCulture ) );
						this.UpdateLabel_ThreadSafe( lbl_max, cr.kbps_max.ToString( CultureInfo.CurrentCulture ) );
						this.UpdateLabel_ThreadSafe( lbl_numResults, cr.numTests.ToString( CultureInfo.CurrentCulture ) );
					}
					break;
				case BwTestCompleteEventArgs.ResultCodes.failedBwTest:
					msg = string.Format( CultureInfo.InvariantCulture, "Cam {0} ({1}), BW simultaneous test failed", camNum, e.camera.strAssignedName );
					break;
				case BwTestCompleteEventArgs.ResultCodes.failedRestoreCommand:
					msg = string.Format( CultureInfo.InvariantCulture, "Cam {0} ({1}), Restore command after BW test failed", camNum, e.camera.strAssignedName );
					break;
				case BwTestCompleteEventArgs.ResultCodes.failedSetupCommand:
					msg = string.Format( CultureInfo.InvariantCulture, "Cam {0} ({1}), Setup command before BW test failed", camNum, e.camera.strAssignedName );
					break;
				case BwTestCompleteEventArgs.ResultCodes.undefined:
					msg = string.Format( CultureInfo.InvariantCulture, "Cam {0} ({1}), undefined result in BW test!", camNum, e.camera.strAssignedName );
					break;
			}

			// Success is logged as information and every other result as a warning.
			G.MsgToEventLog(msg, bEventIsWarning);

			// Counted down for every result, success or failure.
			m_NumCamsWaitingFor_ThisCycle--;
			if ( m_NumCamsWaitingFor_ThisCycle == 0 )
			{
				// The pre-decrement means a setting of 10 runs exactly 10 cycles. After the first
				// cycle, 10 becomes 9 and another cycle starts; after the tenth, it reaches 0 and
				// the run ends.
				if ( --m_NumCyclesToGo > 0 )
				{
					// The pause happens inside the handler while m_Lock_Result is held, so the
					// next cycle starts about one second after the last result.
					Thread.Sleep(1000);	// wait 1 sec
					StartNewSimultaneousTestCycle();
				}
				else
				{
					// The run is finished: restore the cameras, clear the in-progress flag so
					// discovery events update checkboxes again, and re-enable both start buttons.
					FinishTestRun();
				}
			}


		}//OnSimultaneousBwTestComplete


		void OnIndividualBwTestComplete(object sender, BwTestCompleteEventArgs e)
		{
			string msg = "";
			bool bEventIsWarning = true;

			sbyte s8camNum = e.camera.s8CameraNumber;

			Label lbl_numResults, lbl_indiv, lbl_current, lbl_min, lbl_ave, lbl_max;
			this.GetLabelsForCamera(s8camNum, out lbl_numResults, out lbl_indiv, out lbl_current, out lbl_min, out lbl_ave, out lbl_max);

			switch ( e.result )
			{
				case BwTestCompleteEventArgs.ResultCodes.success:
					bEventIsWarning = false;
					msg = string.Format( CultureInfo.InvariantCulture, "Cam {0} ({1}), BW Simultaneous Test Result = {2} kbps",
						s8camNum, e.camera.strAssignedName, e.resultKbps );
					break;
				case BwTestCompleteEventArgs.ResultCodes.failedBwTest:
					msg = string.Format( CultureInfo.InvariantCulture, "Cam {0} ({1}), BW simultaneous test failed", s8camNum, e.camera.strAssignedName );
					break;
				case BwTestCompleteEventArgs.ResultCodes.failedRestoreCommand:
					msg = string.Format( CultureInfo.InvariantCulture, "Cam {0} ({1}), Restore command after BW test failed", s8camNum, e.camera.strAssignedName );
					break;
				case BwTestCompleteEventArgs.ResultCodes.failedSetupCommand:
					msg = string.Format( CultureInfo.InvariantCulture, "Cam {0} ({1}), Setup command before BW test failed", s8camNum, e.camera.strAssignedName );
					break;
				case BwTestCompleteEventArgs.ResultCodes.undefined:
					msg = string.Format( CultureInfo.InvariantCulture, "Cam {0} ({1}), undefined result in BW test!", s8camNum, e.camera.strAssignedName );
					break;
			}

			G.MsgToEventLog(msg, bEventIsWarning);

			// The received kbps is shown whatever the result code. When the setup command failed,
			// the worker never measured, so it shows 0.
			if ( lbl_numResults != null )
			{
				// test results is a string in kbps
				this.UpdateLabel_ThreadSafe(lbl_indiv, e.resultKbps.ToString(CultureInfo.CurrentCulture));
			}

			// next camera to test
			sbyte nCamNum = (sbyte)(s8camNum + 1);
			// The search resumes one past the camera just tested, so each checked camera is tested
			// once per run, in ascending number order.
			CheckBox cb = null;
			GetNextSelectedCamNum(ref nCamNum, out cb);
			if ( nCamNum > 0 )
			{ // more cameras to test
				// A checked camera that no longer resolves to a CCamera ends the whole run here
				// rather than being skipped.
				CCamera nextCamera = G.CameraMgr.CameraNumber2Camera(nCamNum);
				if ( nextCamera != null )
				{
					LaunchCameraTestOnWorkerThread(nextCamera);
				}
				else
				{ // no more cameras selectedd
					FinishTestRun();
				}
			}
			else
			{ // no more cameras selectedd
				FinishTestRun();
			}


		}//OnIndividualBwTestComplete


		private void BandwidthTestForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Removing a fresh delegate for the same method works, because delegate removal
			// matches by target and method.
			this.OnCameraBwTestComplete -= new CameraBwTestCompleteEvent(OnBwTestComplete);
			G.CameraMgr.OnAnyCameraDiscoveryStatusChanged -= new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);

			// restore bw test setting on any enabled cameras
			for ( sbyte i = 1; i <= C.s8MaxSyriRenCams; ++i )
			{
				// Every camera detected over UPnP is sent the disable command, tested or not, so
				// none is left in test mode when the window closes. Failures are only logged by
				// EnableBwTest.
				CCamera c = G.CameraMgr.CameraNumber2Camera(i);
				if ( c != null )
				{
					if ( c.bIsDetected_UPnP )
					{
						EnableBwTest(c, 0);
					}
				}
			}

			EnableAllCameras(true);
		}



		/// <summary>
		/// Get labels for individual camera. If camera number is invalid,
		/// all out return values are null.
		/// </summary>
		/// <param name="s8CamNum"></param>
		/// <param name="numResults"></param>
		/// <param name="indiv"></param>
		/// <param name="current"></param>
		/// <param name="min"></param>
		/// <param name="ave"></param>
		/// <param name="max"></param>
		private void GetLabelsForCamera( int s8CamNum, out Label numResults,
			out Label indiv, out Label current, out Label min, out Label ave, out Label max )
		{
			// numResults is the per-camera status label. In simultaneous mode it shows the test
			// number while running and the success count afterwards.
			switch ( s8CamNum )
			{
				case 1:
					numResults = m_Label_Status_Cam1;
					indiv = m_label_Individual_C1;
					current = m_label_Current_C1;
					min = m_label_Min_C1;
					ave = m_label_Ave_C1;
					max = m_label_Max_C1;
					break;
				case 2:
					numResults = m_Label_Status_Cam2;
					indiv = m_label_Individual_C2;
					current = m_label_Current_C2;
					min = m_label_Min_C2;
					ave = m_label_Ave_C2;
					max = m_label_Max_C2;
					break;
				case 3:
					numResults = m_Label_Status_Cam3;
					indiv = m_label_Individual_C3;
					current = m_label_Current_C3;
					min = m_label_Min_C3;
					ave = m_label_Ave_C3;
					max = m_label_Max_C3;
					break;
				case 4:
					numResults = m_Label_Status_Cam4;
					indiv = m_label_Individual_C4;
					current = m_label_Current_C4;
					min = m_label_Min_C4;
					ave = m_label_Ave_C4;
					max = m_label_Max_C4;
					break;
				case 5:
					numResults = m_Label_Status_Cam5;
					indiv = m_label_Individual_C5;
					current = m_label_Current_C5;
					min = m_label_Min_C5;
					ave = m_label_Ave_C5;
					max = m_label_Max_C5;
					break;
				case 6:
					numResults = m_Label_Status_Cam6;
					indiv = m_label_Individual_C6;
					current = m_label_Current_C6;
					min = m_label_Min_C6;
					ave = m_label_Ave_C6;
					max = m_label_Max_C6;
					break;
				default:
					numResults = null;
					indiv = null;
					current = null;
					min = null;
					ave = null;
					max = null;
					break;
			}
		}

		bool AtLeastOneCheckboxChecked
		{
			get
			{
				// Reading this property has a side effect: when no box in m_groupBox_SelectCameras
				// is checked, it shows a message box before returning false. Only CheckBox
				// children are counted, so the duration label and spinner in the same group are
				// skipped.
				int nCheckedBoxes = 0;
				foreach ( System.Windows.Forms.Control cntrl in this.m_groupBox_SelectCameras.Controls )
				{
					if ( cntrl is System.Windows.Forms.CheckBox )
					{
						CheckBox cb = cntrl as System.Windows.Forms.CheckBox;
						if ( cb.Checked == true )
						{
							nCheckedBoxes++;
						}
					}
				}
				if ( nCheckedBoxes < 1 )
				{
					MessageBox.Show(SyriRen.Evrotec.Properties.Resources.BWTestForm_SelectAtLeastOneCamera, SyriRen.Evrotec.Properties.Resources.BWTestForm_NoCamerasSelected, System.Windows.Forms.MessageBoxButtons.OK);
					return false;
				}
				else
				{
					return true;
				}
			}
		}


		#region ButtonClickHandling
		private void m_button_Run_Individual_Click(object sender, EventArgs e)
		{
			if ( this.AtLeastOneCheckboxChecked )
			{
				// The flag and buttons are set before the run starts so the start buttons cannot
				// begin a second run. The completion handlers restore them.
				this.m_bTestInProgress = true;

				m_button_Run_Individual.Enabled = false;
				m_Button_StartSimultaneous.Enabled = false;
				RunIndividualTests();
			}
		}

		private void m_Button_RunSimultaneous_Click(object sender, EventArgs e)
		{
			if ( this.AtLeastOneCheckboxChecked )
			{
				this.m_bTestInProgress = true;

				m_button_Run_Individual.Enabled = false;
				m_Button_StartSimultaneous.Enabled = false;
				RunSimultaneousTests();
			}
		}

		private void m_Button_Done_Click(object sender, EventArgs e)
		{
			// Closing runs BandwidthTestForm_FormClosing, which sends the disable command to every
			// detected camera.
			Close();
		}
		#endregion


		#region Windows Form Designer generated code


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is never assigned in InitializeComponent, so it stays null and only the
			// base disposal runs.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BandwidthTestForm));
			this.m_Button_StartSimultaneous = new System.Windows.Forms.Button();
			this.m_Button_Done = new System.Windows.Forms.Button();
			this.m_NumericUpDown_Duration_Seconds = new System.Windows.Forms.NumericUpDown();
			this.m_Label_Duration = new System.Windows.Forms.Label();
			this.m_CheckBox_Cam1 = new System.Windows.Forms.CheckBox();
			this.m_CheckBox_Cam2 = new System.Windows.Forms.CheckBox();
			this.m_CheckBox_Cam3 = new System.Windows.Forms.CheckBox();
			this.m_CheckBox_Cam4 = new System.Windows.Forms.CheckBox();
			this.m_CheckBox_Cam5 = new System.Windows.Forms.CheckBox();
			this.m_CheckBox_Cam6 = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.m_NumericUpDown_NumCycles = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.m_label_Min_C1 = new System.Windows.Forms.Label();
			this.m_label_Min_C2 = new System.Windows.Forms.Label();
			this.m_label_Min_C3 = new System.Windows.Forms.Label();
			this.m_label_Min_C4 = new System.Windows.Forms.Label();
			this.m_label_Min_C5 = new System.Windows.Forms.Label();
			this.m_label_Min_C6 = new System.Windows.Forms.Label();
			this.m_label_Ave_C1 = new System.Windows.Forms.Label();
			this.m_label_Ave_C2 = new System.Windows.Forms.Label();
			this.m_label_Ave_C3 = new System.Windows.Forms.Label();
			this.m_label_Ave_C4 = new System.Windows.Forms.Label();
			this.m_label_Ave_C5 = new System.Windows.Forms.Label();
			this.m_label_Ave_C6 = new System.Windows.Forms.Label();
			this.m_label_Max_C1 = new System.Windows.Forms.Label();
			this.m_label_Max_C2 = new System.Windows.Forms.Label();
			this.m_label_Max_C3 = new System.Windows.Forms.Label();
			this.m_label_Max_C4 = new System.Windows.Forms.Label();
			this.m_label_Max_C5 = new System.Windows.Forms.Label();
			this.m_label_Max_C6 = new System.Windows.Forms.Label();
			this.m_label_Current_C6 = new System.Windows.Forms.Label();
			this.m_label_Current_C5 = new System.Windows.Forms.Label();
			this.m_label_Current_C4 = new System.Windows.Forms.Label();
			this.m_label_Current_C3 = new System.Windows.Forms.Label();
			this.m_label_Current_C2 = new System.Windows.Forms.Label();
			this.m_label_Current_C1 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.m_groupBox_IndividualResults = new System.Windows.Forms.GroupBox();
			this.m_button_Run_Individual = new System.Windows.Forms.Button();
			this.m_label_Individual_C6 = new System.Windows.Forms.Label();
			this.m_label_Individual_C5 = new System.Windows.Forms.Label();
			this.m_label_Individual_C1 = new System.Windows.Forms.Label();
			this.m_label_Individual_C4 = new System.Windows.Forms.Label();
			this.m_label_Individual_C2 = new System.Windows.Forms.Label();
			this.m_label_Individual_C3 = new System.Windows.Forms.Label();
			this.m_groupBox_SimultaneousResults = new System.Windows.Forms.GroupBox();
			this.m_Label_Status_Cam6 = new System.Windows.Forms.Label();
			this.m_Label_Status_Cam5 = new System.Windows.Forms.Label();
			this.m_Label_Status_Cam4 = new System.Windows.Forms.Label();
			this.m_Label_Status_Cam3 = new System.Windows.Forms.Label();
			this.m_Label_Status_Cam2 = new System.Windows.Forms.Label();
			this.m_Label_Status_Cam1 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.m_groupBox_SelectCameras = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDown_Duration_Seconds)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDown_NumCycles)).BeginInit();
			this.m_groupBox_IndividualResults.SuspendLayout();
			this.m_groupBox_SimultaneousResults.SuspendLayout();
			this.m_groupBox_SelectCameras.SuspendLayout();
            this.SuspendLayout();

			//
			// m_Button_StartSimultaneous
			//
            resources.ApplyResources(this.m_Button_StartSimultaneous, "m_Button_StartSimultaneous");
			this.m_Button_StartSimultaneous.Name = "m_Button_StartSimultaneous";
            this.m_Button_StartSimultaneous.UseVisualStyleBackColor = true;
			this.m_Button_StartSimultaneous.Click += new System.EventHandler(this.m_Button_RunSimultaneous_Click);
			//
			// m_Button_Done
			//
            resources.ApplyResources(this.m_Button_Done, "m_Button_Done");
			this.m_Button_Done.Name = "m_Button_Done";
            this.m_Button_Done.UseVisualStyleBackColor = true;
			this.m_Button_Done.Click += new System.EventHandler(this.m_Button_Done_Click);
			//
			// m_NumericUpDown_Duration_Seconds
			//
            resources.ApplyResources(this.m_NumericUpDown_Duration_Seconds, "m_NumericUpDown_Duration_Seconds");
			this.m_NumericUpDown_Duration_Seconds.Maximum = new decimal(new int[] {
						 120,
						 0,
						 0,
						 0});
			this.m_NumericUpDown_Duration_Seconds.Minimum = new decimal(new int[] {
						 1,
						 0,
						 0,
						 0});
			this.m_NumericUpDown_Duration_Seconds.Name = "m_NumericUpDown_Duration_Seconds";
			this.m_NumericUpDown_Duration_Seconds.Value = new decimal(new int[] {
						 1,
						 0,
						 0,
						 0});
			//
			// m_Label_Duration
			//
            resources.ApplyResources(this.m_Label_Duration, "m_Label_Duration");
			this.m_Label_Duration.Name = "m_Label_Duration";
			//
			// m_CheckBox_Cam1
			//
            resources.ApplyResources(this.m_CheckBox_Cam1, "m_CheckBox_Cam1");
			this.m_CheckBox_Cam1.Name = "m_CheckBox_Cam1";
			this.m_CheckBox_Cam1.UseVisualStyleBackColor = true;
			//
			// m_CheckBox_Cam2
			//
            resources.ApplyResources(this.m_CheckBox_Cam2, "m_CheckBox_Cam2");
			this.m_CheckBox_Cam2.Name = "m_CheckBox_Cam2";
            this.m_CheckBox_Cam2.UseVisualStyleBackColor = true;
			//
			// m_CheckBox_Cam3
			//
            resources.ApplyResources(this.m_CheckBox_Cam3, "m_CheckBox_Cam3");
			this.m_CheckBox_Cam3.Name = "m_CheckBox_Cam3";
            this.m_CheckBox_Cam3.UseVisualStyleBackColor = true;
			//
			// m_CheckBox_Cam4
			//
            resources.ApplyResources(this.m_CheckBox_Cam4, "m_CheckBox_Cam4");
			this.m_CheckBox_Cam4.Name = "m_CheckBox_Cam4";
            this.m_CheckBox_Cam4.UseVisualStyleBackColor = true;
			//
			// m_CheckBox_Cam5
			//
            resources.ApplyResources(this.m_CheckBox_Cam5, "m_CheckBox_Cam5");
			this.m_CheckBox_Cam5.Name = "m_CheckBox_Cam5";
			this.m_CheckBox_Cam5.UseVisualStyleBackColor = true;
			//
			// m_CheckBox_Cam6
			//
            resources.ApplyResources(this.m_CheckBox_Cam6, "m_CheckBox_Cam6");
			this.m_CheckBox_Cam6.Name = "m_CheckBox_Cam6";
            this.m_CheckBox_Cam6.UseVisualStyleBackColor = true;
			//
			// label1
			//
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
			//
			// m_NumericUpDown_NumCycles
			//
            resources.ApplyResources(this.m_NumericUpDown_NumCycles, "m_NumericUpDown_NumCycles");
			this.m_NumericUpDown_NumCycles.Maximum = new decimal(new int[] {
						 1000,
						 0,
						 0,
						 0});
			this.m_NumericUpDown_NumCycles.Minimum = new decimal(new int[] {
						 1,
						 0,
						 0,
						 0});
			this.m_NumericUpDown_NumCycles.Name = "m_NumericUpDown_NumCycles";
			this.m_NumericUpDown_NumCycles.Value = new decimal(new int[] {
						 10,
						 0,
						 0,
						 0});
			//
			// label2
			//
            resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			//
			// label3
			//
            resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			//
			// label4
			//
            resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			//
			// m_label_Min_C1
			//
            resources.ApplyResources(this.m_label_Min_C1, "m_label_Min_C1");
			this.m_label_Min_C1.Name = "m_label_Min_C1";
			//
			// m_label_Min_C2
			//
            resources.ApplyResources(this.m_label_Min_C2, "m_label_Min_C2");
			this.m_label_Min_C2.Name = "m_label_Min_C2";
			//
			// m_label_Min_C3
			//
            resources.ApplyResources(this.m_label_Min_C3, "m_label_Min_C3");
			this.m_label_Min_C3.Name = "m_label_Min_C3";
			//
			// m_label_Min_C4
			//
            resources.ApplyResources(this.m_label_Min_C4, "m_label_Min_C4");
			this.m_label_Min_C4.Name = "m_label_Min_C4";
			//
			// m_label_Min_C5
			//
            resources.ApplyResources(this.m_label_Min_C5, "m_label_Min_C5");
			this.m_label_Min_C5.Name = "m_label_Min_C5";
			//
			// m_label_Min_C6
			//
            resources.ApplyResources(this.m_label_Min_C6, "m_label_Min_C6");
			this.m_label_Min_C6.Name = "m_label_Min_C6";
			//
			// m_label_Ave_C1
			//
            resources.ApplyResources(this.m_label_Ave_C1, "m_label_Ave_C1");
			this.m_label_Ave_C1.Name = "m_label_Ave_C1";
			//
			// m_label_Ave_C2
			//
            resources.ApplyResources(this.m_label_Ave_C2, "m_label_Ave_C2");
			this.m_label_Ave_C2.Name = "m_label_Ave_C2";
			//
			// m_label_Ave_C3
			//
            resources.ApplyResources(this.m_label_Ave_C3, "m_label_Ave_C3");
			this.m_label_Ave_C3.Name = "m_label_Ave_C3";
			//
			// m_label_Ave_C4
			//
            resources.ApplyResources(this.m_label_Ave_C4, "m_label_Ave_C4");
			this.m_label_Ave_C4.Name = "m_label_Ave_C4";
            //
			// m_label_Ave_C5
			//
            resources.ApplyResources(this.m_label_Ave_C5, "m_label_Ave_C5");
			this.m_label_Ave_C5.Name = "m_label_Ave_C5";
			//
			// m_label_Ave_C6
			//
            resources.ApplyResources(this.m_label_Ave_C6, "m_label_Ave_C6");
			this.m_label_Ave_C6.Name = "m_label_Ave_C6";
			//
			// m_label_Max_C1
			//
            resources.ApplyResources(this.m_label_Max_C1, "m_label_Max_C1");
			this.m_label_Max_C1.Name = "m_label_Max_C1";
			//
			// m_label_Max_C2
			//
            resources.ApplyResources(this.m_label_Max_C2, "m_label_Max_C2");
			this.m_label_Max_C2.Name = "m_label_Max_C2";
			//
			// m_label_Max_C3
			//
            resources.ApplyResources(this.m_label_Max_C3, "m_label_Max_C3");
			this.m_label_Max_C3.Name = "m_label_Max_C3";
			//
			// m_label_Max_C4
			//
            resources.ApplyResources(this.m_label_Max_C4, "m_label_Max_C4");
			this.m_label_Max_C4.Name = "m_label_Max_C4";
			//
			// m_label_Max_C5
			//
            resources.ApplyResources(this.m_label_Max_C5, "m_label_Max_C5");
			this.m_label_Max_C5.Name = "m_label_Max_C5";
			//
			// m_label_Max_C6
			//
            resources.ApplyResources(this.m_label_Max_C6, "m_label_Max_C6");
			this.m_label_Max_C6.Name = "m_label_Max_C6";
			//
			// m_label_Current_C6
			//
            resources.ApplyResources(this.m_label_Current_C6, "m_label_Current_C6");
			this.m_label_Current_C6.Name = "m_label_Current_C6";
			//
			// m_label_Current_C5
			//
            resources.ApplyResources(this.m_label_Current_C5, "m_label_Current_C5");
			this.m_label_Current_C5.Name = "m_label_Current_C5";
			//
			// m_label_Current_C4
			//
            resources.ApplyResources(this.m_label_Current_C4, "m_label_Current_C4");
			this.m_label_Current_C4.Name = "m_label_Current_C4";
			//
			// m_label_Current_C3
			//
            resources.ApplyResources(this.m_label_Current_C3, "m_label_Current_C3");
			this.m_label_Current_C3.Name = "m_label_Current_C3";
			//
			// m_label_Current_C2
			//
            resources.ApplyResources(this.m_label_Current_C2, "m_label_Current_C2");
			this.m_label_Current_C2.Name = "m_label_Current_C2";
			//
			// m_label_Current_C1
			//
            resources.ApplyResources(this.m_label_Current_C1, "m_label_Current_C1");
			this.m_label_Current_C1.Name = "m_label_Current_C1";
			//
			// label11
			//
            resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			//
			// m_groupBox_IndividualResults
			//
			this.m_groupBox_IndividualResults.Controls.Add(this.m_button_Run_Individual);
			this.m_groupBox_IndividualResults.Controls.Add(this.m_label_Individual_C6);
			this.m_groupBox_IndividualResults.Controls.Add(this.m_label_Individual_C5);
			this.m_groupBox_IndividualResults.Controls.Add(this.m_label_Individual_C1);
			this.m_groupBox_IndividualResults.Controls.Add(this.m_label_Individual_C4);
			this.m_groupBox_IndividualResults.Controls.Add(this.m_label_Individual_C2);
			this.m_groupBox_IndividualResults.Controls.Add(this.m_label_Individual_C3);
            resources.ApplyResources(this.m_groupBox_IndividualResults, "m_groupBox_IndividualResults");
			this.m_groupBox_IndividualResults.Name = "m_groupBox_IndividualResults";
			this.m_groupBox_IndividualResults.TabStop = false;
			//
			// m_button_Run_Individual
			//
            resources.ApplyResources(this.m_button_Run_Individual, "m_button_Run_Individual");
			this.m_button_Run_Individual.Name = "m_button_Run_Individual";
            this.m_button_Run_Individual.UseVisualStyleBackColor = true;
			this.m_button_Run_Individual.Click += new System.EventHandler(this.m_button_Run_Individual_Click);
			//
			// m_label_Individual_C6
			//
            resources.ApplyResources(this.m_label_Individual_C6, "m_label_Individual_C6");
			this.m_label_Individual_C6.Name = "m_label_Individual_C6";
			//
			// m_label_Individual_C5
			//
            resources.ApplyResources(this.m_label_Individual_C5, "m_label_Individual_C5");
			this.m_label_Individual_C5.Name = "m_label_Individual_C5";
			//
			// m_label_Individual_C1
			//
            resources.ApplyResources(this.m_label_Individual_C1, "m_label_Individual_C1");
			this.m_label_Individual_C1.Name = "m_label_Individual_C1";
			//
			// m_label_Individual_C4
			//
            resources.ApplyResources(this.m_label_Individual_C4, "m_label_Individual_C4");
            this.m_label_Individual_C4.Name = "m_label_Individual_C4";
			//
			// m_label_Individual_C2
			//
            resources.ApplyResources(this.m_label_Individual_C2, "m_label_Individual_C2");
			this.m_label_Individual_C2.Name = "m_label_Individual_C2";
			//
			// m_label_Individual_C3
			//
            resources.ApplyResources(this.m_label_Individual_C3, "m_label_Individual_C3");
            this.m_label_Individual_C3.Name = "m_label_Individual_C3";
			//
			// m_groupBox_SimultaneousResults
			//
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_Label_Status_Cam6);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_Label_Status_Cam5);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.label1);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_Label_Status_Cam4);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_NumericUpDown_NumCycles);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_Label_Status_Cam3);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_Label_Status_Cam2);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_Label_Status_Cam1);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.label5);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_Button_StartSimultaneous);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Min_C6);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.label2);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Current_C6);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.label3);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Current_C5);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.label4);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Current_C4);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Min_C1);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Current_C3);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Min_C2);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Current_C2);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Min_C3);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Current_C1);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Min_C4);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.label11);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Min_C5);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Max_C6);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Ave_C1);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Max_C5);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Ave_C2);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Max_C4);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Ave_C3);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Max_C3);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Ave_C4);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Max_C2);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Ave_C5);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Max_C1);
			this.m_groupBox_SimultaneousResults.Controls.Add(this.m_label_Ave_C6);
            resources.ApplyResources(this.m_groupBox_SimultaneousResults, "m_groupBox_SimultaneousResults");
			this.m_groupBox_SimultaneousResults.Name = "m_groupBox_SimultaneousResults";
			this.m_groupBox_SimultaneousResults.TabStop = false;
			//
			// m_Label_Status_Cam6
			//
            resources.ApplyResources(this.m_Label_Status_Cam6, "m_Label_Status_Cam6");
			this.m_Label_Status_Cam6.Name = "m_Label_Status_Cam6";
			//
			// m_Label_Status_Cam5
			//
            resources.ApplyResources(this.m_Label_Status_Cam5, "m_Label_Status_Cam5");
			this.m_Label_Status_Cam5.Name = "m_Label_Status_Cam5";
			//
			// m_Label_Status_Cam4
			//
            resources.ApplyResources(this.m_Label_Status_Cam4, "m_Label_Status_Cam4");
			this.m_Label_Status_Cam4.Name = "m_Label_Status_Cam4";
			//
			// m_Label_Status_Cam3
			//
            resources.ApplyResources(this.m_Label_Status_Cam3, "m_Label_Status_Cam3");
			this.m_Label_Status_Cam3.Name = "m_Label_Status_Cam3";
			//
			// m_Label_Status_Cam2
			//
            resources.ApplyResources(this.m_Label_Status_Cam2, "m_Label_Status_Cam2");
			this.m_Label_Status_Cam2.Name = "m_Label_Status_Cam2";
			//
			// m_Label_Status_Cam1
			//
            resources.ApplyResources(this.m_Label_Status_Cam1, "m_Label_Status_Cam1");
			this.m_Label_Status_Cam1.Name = "m_Label_Status_Cam1";
			//
			// label5
			//
            resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			//
			// m_groupBox_SelectCameras
			//
			this.m_groupBox_SelectCameras.Controls.Add(this.m_CheckBox_Cam6);
			this.m_groupBox_SelectCameras.Controls.Add(this.m_CheckBox_Cam1);
			this.m_groupBox_SelectCameras.Controls.Add(this.m_CheckBox_Cam2);
			this.m_groupBox_SelectCameras.Controls.Add(this.m_CheckBox_Cam3);
			this.m_groupBox_SelectCameras.Controls.Add(this.m_Label_Duration);
			this.m_groupBox_SelectCameras.Controls.Add(this.m_NumericUpDown_Duration_Seconds);
			this.m_groupBox_SelectCameras.Controls.Add(this.m_CheckBox_Cam5);
			this.m_groupBox_SelectCameras.Controls.Add(this.m_CheckBox_Cam4);
            resources.ApplyResources(this.m_groupBox_SelectCameras, "m_groupBox_SelectCameras");
			this.m_groupBox_SelectCameras.Name = "m_groupBox_SelectCameras";
			this.m_groupBox_SelectCameras.TabStop = false;
			//
			// BandwidthTestForm
			//
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.m_groupBox_SelectCameras);
			this.Controls.Add(this.m_groupBox_SimultaneousResults);
			this.Controls.Add(this.m_groupBox_IndividualResults);
			this.Controls.Add(this.m_Button_Done);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BandwidthTestForm";
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BandwidthTestForm_FormClosing);
			this.Load += new System.EventHandler(this.BandwidthTestForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDown_Duration_Seconds)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDown_NumCycles)).EndInit();
			this.m_groupBox_IndividualResults.ResumeLayout(false);
			this.m_groupBox_IndividualResults.PerformLayout();
			this.m_groupBox_SimultaneousResults.ResumeLayout(false);
			this.m_groupBox_SimultaneousResults.PerformLayout();
			this.m_groupBox_SelectCameras.ResumeLayout(false);
			this.m_groupBox_SelectCameras.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

		#endregion

		#region TestParams
		/// <summary>
		/// Param type for threads.
		/// </summary>
		public class TestParams
		{
			/// <summary>
			/// Camera being tested
			/// </summary>
			public CCamera camera;
			/// <summary>
			/// Number of seconds to test.
			/// </summary>
			public int seconds;

			/// <summary>
			/// Bundles the camera and test length into the single object that Thread.Start accepts.
			/// PerformBwTestOnCamera_Async casts it back and reads both fields.
			/// </summary>
			public TestParams(CCamera c, int s)
			{
				camera = c;
				seconds = s;
			}
		}
		#endregion

	}
}
