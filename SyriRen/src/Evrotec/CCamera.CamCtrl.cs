/*
 * Keeps a cached copy of the camera control structure in m_strCamCtrl and exposes its fields as
 * properties that read the copy and, on a change, write the whole structure back through
 * WiUPnPInterface; a few flags use their own WiUPnP calls instead. GetCamCtrlStructure fills the
 * copy from a hex string returned by the device, so the getters only match the device after it has
 * run. While bIsDetected_UPnP is false, most getters return fixed defaults and most setters do
 * nothing, and setters that need DeviceUDN log a message instead of sending when it is null.
 * Motion-detection zones arrive as hex and are parsed into rectangles. Threshold changes are sent
 * on a pool thread, which resends the setup slider's value if the slider has moved in the
 * meantime.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.Runtime.InteropServices;
using SyriRen.Evrotec;
using SyriRen.Evrotec.Interop;

namespace SyriRen.Evrotec
{
	public partial class CCamera
	{
		/// <summary>
		/// Restarts the stream at most once while m_bRestarted stays true, and only when neither
		/// the base nor the live wait flag is set. The flag is raised before the asynchronous start
		/// so that a second caller arriving in between does not start the stream again.
		/// </summary>
		private void CheckForRestart()
		{
			if ((!m_bWaiting_Base)
			&& (!m_bWaiting_Live)
			&& (!m_bRestarted))
			{
				m_bRestarted = true;
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, Restarting video stream, /H{1}", s8CameraNumber, s8Index), false);
				StartVideoStream_Async();
			}
		}

		/// <summary>
		/// Converts the whole structure to hex with G.ConvertToBinHex and sends it in one call, so
		/// every field of s goes to the device, not only the one a caller changed. The return value
		/// is whatever the WiUPnP call reports.
		/// </summary>
		public bool SetCamCtrlStructure(strCamCtrl s)
		{
			return WiUPnPInterface.WiUPnPCPSetCamCtrl(DeviceUDN, G.ConvertToBinHex(s));
		}

		/// <summary>
		/// The date-time flag is raised for this one send and cleared afterwards, even when
		/// DeviceUDN is null or the send fails. The other setters write back the whole
		/// m_strCamCtrl, so a flag left set would make each later write carry this timestamp again.
		/// The clock value is taken in UTC.
		/// </summary>
		public bool SetClockInCamera()
		{
			DateTime now = DateTime.UtcNow;
			SetDateTimeInCamCtrlStruct(now);
			m_strCamCtrl.bSetDateTime = 1;

			bool ret = false;
			if (DeviceUDN == null)
			{
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in SetClockInCamera, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
			}
			else
			{
				ret = SetCamCtrlStructure(m_strCamCtrl);
				if (ret == false)
				{
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, SetClockInCamera's call to SetCamCtrlStructure failed, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
				}
			}
			m_strCamCtrl.bSetDateTime = 0;
			return ret;
		}

		/// <summary>
		/// Returns the cached structure as last loaded or edited here, not a fresh read from the
		/// device.
		/// </summary>
		public strCamCtrl strCamCtrl { get { return m_strCamCtrl; } }

		public string strFirmwareVersion { get { return String.Format(CultureInfo.CurrentCulture, "{0}", GetFwVersion()); } }

		/// <summary>
		/// Maps the raw byte 0 to CBR and 1 to VBR. Any other byte, or a camera that is not
		/// detected, reads as CBR.
		/// </summary>
		public BitRateType BitRateType
		{
			get
			{
				if (bIsDetected_UPnP == false)
				{
					return BitRateType.BitRate_CBR;
				}
				byte u8BitRateType = m_strCamCtrl.u8BitRateType;
				if (u8BitRateType == 0) //0 : CBR -- Constant Bit Rate
				{
					return BitRateType.BitRate_CBR;
				}
				else if (u8BitRateType == 1) //1 : VBR -- Variable Bit Rate
				{
					return BitRateType.BitRate_VBR;
				}
				else //default to CBR
				{
					return BitRateType.BitRate_CBR;
				}
			}
			set
			{
				if (bIsDetected_UPnP == false)
				{
					return;
				}
				// -1 marks an enum value other than CBR or VBR. Such a value leaves the structure
				// unchanged and nothing is sent.
				sbyte s8BitRateType = -1;
				if (value == BitRateType.BitRate_CBR)
				{
					s8BitRateType = 0;
				}
				else if (value == BitRateType.BitRate_VBR)
				{
					s8BitRateType = 1;
				}
				if (s8BitRateType >= 0)
				{
					m_strCamCtrl.u8BitRateType = (byte)s8BitRateType;

					if (DeviceUDN == null)
					{
						G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in BitRateType:Set, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
					}
					else
					{
						SetCamCtrlStructure(m_strCamCtrl);
					}
				}
			}
		}

		/// <summary>
		/// Target bitrate in kbps. The setter accepts 110 through 2000 inclusive.
		/// </summary>
		public ushort u16TargetBitrateKbps
		{
			get
			{
				if (bIsDetected_UPnP == false)
				{
					return 0;
				}
				return m_strCamCtrl.u16BitRate;
			}
			set
			{
				if (bIsDetected_UPnP == false)
				{
					return;
				}
				// Out-of-range input shows the error box and returns without touching the
				// structure or the device. For example, 2500 and 100 are both rejected, while 500
				// is stored and sent.
				if (value > 2000) // 2000 Kbps Max
				{
					String Max = String.Format(CultureInfo.CurrentCulture, SyriRen.Evrotec.Properties.Resources.Camera_InputIgnoredMaxValueIs0Kbps_Format, 2000);
					G.MainForm.ShowModalMessageBox(Max, SyriRen.Evrotec.Properties.Resources.Camera_InputError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				}
				else if (value < 110) // 110 Kbps Min
				{
					String Min = String.Format(CultureInfo.CurrentCulture, SyriRen.Evrotec.Properties.Resources.Camera_InputIgnoredMinValueIs0Kbps_Format, 110);
					G.MainForm.ShowModalMessageBox(Min, SyriRen.Evrotec.Properties.Resources.Camera_InputError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				}
				else
				{
					m_strCamCtrl.u16BitRate = value;

					if (DeviceUDN == null)
					{
						G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in u16TargetBitrateKbps:Set, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
					}
					else
					{
						SetCamCtrlStructure(m_strCamCtrl);
					}
				}
			}
		}

		/// <summary>
		/// Frame rate in tenths of a frame per second, so 75 means 7.5 fps. The setter accepts 5
		/// through 150 (0.5 to 15 fps) and rejects anything else with an error box, leaving the
		/// cached value unchanged.
		/// </summary>
		public ushort u16FrameRateX10
		{
			get
			{
				if (bIsDetected_UPnP == false)
				{
					return 0;
				}
				return m_strCamCtrl.u16FrameRateX10;
			}
			set
			{
				if (bIsDetected_UPnP == false)
				{
					return;
				}
				if (value > 150) // 15 fps Max
				{
					String Max = String.Format(CultureInfo.CurrentCulture, SyriRen.Evrotec.Properties.Resources.Camera_InputIgnoredMaxValueIs0Fps_Format, 15.0);
					G.MainForm.ShowModalMessageBox(Max, SyriRen.Evrotec.Properties.Resources.Camera_InputError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				}
				else if (value < 5) // 0.5 fps Min
				{
					String Min = String.Format(CultureInfo.CurrentCulture, SyriRen.Evrotec.Properties.Resources.Camera_InputIgnoredMinValueIs0Fps_Format, 0.5);
					G.MainForm.ShowModalMessageBox(Min, SyriRen.Evrotec.Properties.Resources.Camera_InputError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				}
				else
				{
					m_strCamCtrl.u16FrameRateX10 = value;

					if (DeviceUDN == null)
					{
						G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in u16FrameRateX10:Set, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
					}
					else
					{
						SetCamCtrlStructure(m_strCamCtrl);
					}
				}
			}
		}

		public Size ImageRes
		{
			get
			{
				if (bIsDetected_UPnP == false)
				{
					return new Size(0, 0);
				}
				return new Size((int)m_strCamCtrl.u16ImageResH, (int)m_strCamCtrl.u16ImageResV);
			}
			set
			{
				if (bIsDetected_UPnP == false)
				{
					return;
				}
				// Only a different width or height is sent, so assigning the current resolution
				// again produces neither device traffic nor a log entry.
				if ((value.Height != m_strCamCtrl.u16ImageResV) || (value.Width != m_strCamCtrl.u16ImageResH))
				{
					if (DeviceUDN == null)
					{
						G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in ImageRes:Set, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
					}
					else
					{
						// The log line is built before the fields are overwritten, so it shows the
						// old size first and then the requested one.
						G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, ImageRes:Set changing res from {1} to {2} via UPnP, /H{3}", m_s8CameraNumber, new Size((int)m_strCamCtrl.u16ImageResH, (int)m_strCamCtrl.u16ImageResV), value, m_s8CamIndex), false);
						m_strCamCtrl.u16ImageResH = (ushort)value.Width;
						m_strCamCtrl.u16ImageResV = (ushort)value.Height;
						SetCamCtrlStructure(m_strCamCtrl, true);
					}
				}
			}
		}

		/// <summary>
		/// Identifies the resolution from the cached width alone; the height is never compared.
		/// Unlike ImageRes, it does not check UPnP detection. Any width that matches none of the
		/// listed constants gives CamRes.Other.
		/// </summary>
		public CamRes CamResolution
		{
			get
			{
				ushort u16ImageResH = m_strCamCtrl.u16ImageResH;
				if (u16ImageResH == C.Res_VGA_640_480.Width)
				{
					return CamRes.VGA_640x480;
				}
				else if (u16ImageResH == C.Res_CIF_352_288.Width)
				{
					return CamRes.CIF_352x288;
				}
				else if (u16ImageResH == C.Res_QVGA_320_240.Width)
				{
					return CamRes.QVGA_320x240;
				}
				else if (u16ImageResH == C.Res_QCIF_176_144.Width)
				{
					return CamRes.QCIF_176x144;
				}
				else if (u16ImageResH == C.Res_QSIF_160_120.Width)
				{
					return CamRes.QSIF_160x120;
				}
				else
				{
					return CamRes.Other;
				}
			}
		}

		/// <summary>
		/// The setter applies no range check and sends the structure even when the offset is
		/// unchanged.
		/// </summary>
		public Point ImageOffset
		{
			get
			{
				if (bIsDetected_UPnP == false)
				{
					return new Point(0, 0);
				}
				return new Point((int)m_strCamCtrl.u16ImageOffsetH, (int)m_strCamCtrl.u16ImageOffsetV);
			}
			set
			{
				if (bIsDetected_UPnP == false)
				{
					return;
				}
				m_strCamCtrl.u16ImageOffsetH = (ushort)value.X;
				m_strCamCtrl.u16ImageOffsetV = (ushort)value.Y;

				if (DeviceUDN == null)
				{
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in ImageOffset:Set, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
				}
				else
				{
					SetCamCtrlStructure(m_strCamCtrl);
				}
			}
		}

		public Size SensorSize
		{
			get
			{
				// Reads the cached sensor fields without a detection check, so it reports whatever
				// the structure held when it was last loaded.
				return new Size((int)m_strCamCtrl.u16SensorSizeH, (int)m_strCamCtrl.u16SensorSizeV);
			}
		}

		/// <summary>
		/// Any nonzero byte reads as true. The setter always writes exactly 0 or 1.
		/// </summary>
		public bool bAutoBrightness
		{
			get
			{
				if (bIsDetected_UPnP == false)
				{
					return false;
				}
				if (m_strCamCtrl.bAutoBrightness == 0)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			set
			{
				if (bIsDetected_UPnP == false)
				{
					return;
				}
				if (value == false)
				{
					m_strCamCtrl.bAutoBrightness = 0;
				}
				else
				{
					m_strCamCtrl.bAutoBrightness = 1;
				}

				if (DeviceUDN == null)
				{
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in bAutoBrightness:Set, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
				}
				else
				{
					SetCamCtrlStructure(m_strCamCtrl);
				}
			}
		}

		/// <summary>
		/// The flag is stored in the cached structure under m_lockUPnP_BoolProperty even while the
		/// camera is undetected. It is sent only when the camera is detected and DeviceUDN is set,
		/// through its own WiUPnP call rather than the whole structure. The getter treats only the
		/// byte 1 as true.
		/// </summary>
		public bool bImageFlip
		{
			get
			{
				if (bIsDetected_UPnP == false)
				{
					return false;
				}
				lock (m_lockUPnP_BoolProperty)
				{
					return (m_strCamCtrl.bImageFlip == 1);
				}
			}
			set
			{
				lock (m_lockUPnP_BoolProperty)
				{
					m_strCamCtrl.bImageFlip = (byte)((value == true) ? 1 : 0);
				}
				if (bIsDetected_UPnP == false)
				{
					return;
				}
				if (DeviceUDN != null)
				{
					WiUPnPInterface.WiUPnPCPSetImageFlip(DeviceUDN, (value == true) ? 1 : 0);
				}
			}
		}

		/// <summary>
		/// Follows the same pattern as bImageFlip: stored under the lock in every case, sent
		/// through its own call only when detected.
		/// </summary>
		public bool bImageMirror
		{
			get
			{
				if (bIsDetected_UPnP == false)
				{
					return false;
				}
				lock (m_lockUPnP_BoolProperty)
				{
					return (m_strCamCtrl.bImageMirror == 1);
				}
			}
			set
			{
				lock (m_lockUPnP_BoolProperty)
				{
					m_strCamCtrl.bImageMirror = (byte)((value == true) ? 1 : 0);
				}
				if (bIsDetected_UPnP == false)
				{
					return;
				}
				if (DeviceUDN != null)
				{
					WiUPnPInterface.WiUPnPCPSetImageMirror(DeviceUDN, (value == true) ? 1 : 0);
				}
			}
		}

		/// <summary>
		/// This flag is kept in m_bEnableStatusLEDs rather than in the structure, and it reads as
		/// true while the camera is undetected.
		/// </summary>
		public bool bEnableStatusLEDs
		{
			get
			{
				if (bIsDetected_UPnP == false)
				{
					return true;
				}
				lock (m_lockUPnP_BoolProperty)
				{
					return m_bEnableStatusLEDs;
				}
			}
			set
			{
				lock (m_lockUPnP_BoolProperty)
				{
					m_bEnableStatusLEDs = value;
				}
				if (bIsDetected_UPnP == false)
				{
					return;
				}
				if (DeviceUDN != null)
				{
					FirmwareDeviceType devType = this.DeviceType;
					// Only the two standard camera types with firmware 1.54 or newer receive the
					// change; other devices keep the value locally. Versions compare by number, so
					// 1.6 counts as older than 1.54.
					if ((devType == FirmwareDeviceType.SyriRenStandardCamera) || (devType == FirmwareDeviceType.SyriRenStandardPoECamera))
					{
						if (GetFwVersion() >= new Version(1, 54))
						{
							WiUPnPInterface.WiUPnPCPSetLedsEnable(DeviceUDN, (value == true) ? 1 : 0);
						}
					}
				}
			}
		}

		/// <summary>
		/// Unlike the other flags, the getter ignores detection and reports the cached byte, true
		/// only when it equals 1.
		/// </summary>
		public bool bEnableMotionLED
		{
			get
			{
				lock (m_lockUPnP_BoolProperty)
				{
					return (m_strCamCtrl.bEnableMotionLED == 1);
				}
			}
			set
			{
				lock (m_lockUPnP_BoolProperty)
				{
					m_strCamCtrl.bEnableMotionLED = (byte)((value == true) ? 1 : 0);
				}
				if (bIsDetected_UPnP == false)
				{
					return;
				}
				if (DeviceUDN != null)
				{
					WiUPnPInterface.WiUPnPCPSetMoDetLed(DeviceUDN, (value == true) ? 1 : 0);
				}
			}
		}

		/// <summary>
		/// An undetected camera reads as StandbyMode_On.
		/// </summary>
		public byte bCameraStandbyMode
		{
			get
			{
				if (bIsDetected_UPnP == false)
				{
					return ((byte)UPnP_CamStandby.StandbyMode_On);
				}
				return m_strCamCtrl.bStbyMode;
			}
			set
			{
				if (bIsDetected_UPnP == false)
				{
					return;
				}
				m_strCamCtrl.bStbyMode = value;

				if (DeviceUDN == null)
				{
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in CameraStandbyMode:Set, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
				}
				else
				{
					SetCamCtrlStructure(m_strCamCtrl);
				}
				// UPnPDetected_Clear runs after every accepted write, whether or not the structure
				// could be sent.
				UPnPDetected_Clear();
			}
		}

		/// <summary>
		/// Only the two day/night device types report or accept a mode; every other type reads Auto
		/// and ignores writes. The setter stores the enum as a byte and sends it through a
		/// dedicated call rather than the whole structure.
		/// </summary>
		public Illumination IlluminationMode
		{
			get
			{
				if (bIsDetected_UPnP == false)
				{
					return Illumination.Auto;
				}
				if ((DeviceType != FirmwareDeviceType.SyriRenDayNightCamera) && (DeviceType != FirmwareDeviceType.SyriRenDayNightPoECamera))
				{
					return Illumination.Auto;
				}
				return ((Illumination)m_strCamCtrl.u8DayNightMode);
			}
			set
			{
				if (bIsDetected_UPnP == false)
				{
					return;
				}
				if ((DeviceType != FirmwareDeviceType.SyriRenDayNightCamera) && (DeviceType != FirmwareDeviceType.SyriRenDayNightPoECamera))
				{
					return;
				}
				m_strCamCtrl.u8DayNightMode = (byte)value;
				WiUPnPInterface.WiUPnPCPSetDayNightMode(DeviceUDN, (int)value);
			}
		} // IlluminationMode

		/// <summary>
		/// Brightness, contrast, quality and sharpness share one pattern: the setter stores the
		/// value with no range check and writes back the whole structure.
		/// </summary>
		public ushort u16CameraBrightness
		{
			get
			{
				if (bIsDetected_UPnP == false)
				{
					return 0;
				}
				return m_strCamCtrl.u16Brightness;
			}
			set
			{
				if (bIsDetected_UPnP == false)
				{
					return;
				}
				m_strCamCtrl.u16Brightness = value;

				if (DeviceUDN == null)
				{
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in CameraBrightness:Set, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
				}
				else
				{
					SetCamCtrlStructure(m_strCamCtrl);
				}
			}
		}

		public ushort u16CameraContrast
		{
			get
			{
				if (bIsDetected_UPnP == false)
				{
					return 0;
				}
				return m_strCamCtrl.u16Contrast;
			}
			set
			{
				if (bIsDetected_UPnP == false)
				{
					return;
				}
				m_strCamCtrl.u16Contrast = value;

				if (DeviceUDN == null)
				{
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in CameraContrast:Set, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
				}
				else
				{
					SetCamCtrlStructure(m_strCamCtrl);
				}
			}
		}

		public ushort u16CameraQuality
		{
			get
			{
				if (bIsDetected_UPnP == false)
				{
					return 0;
				}
				return m_strCamCtrl.u16Quality;
			}
			set
			{
				if (bIsDetected_UPnP == false)
				{
					return;
				}
				m_strCamCtrl.u16Quality = value;

				if (DeviceUDN == null)
				{
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in CameraQuality:Set, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
				}
				else
				{
					SetCamCtrlStructure(m_strCamCtrl);
				}
			}
		}

		public ushort u16CameraSharpness
		{
			get
			{
				if (bIsDetected_UPnP == false)
				{
					return 0;
				}
				UInt16 sharpness = m_strCamCtrl.u16Sharpness;
				return sharpness;
			}
			set
			{
				if (bIsDetected_UPnP == false)
				{
					return;
				}
				m_strCamCtrl.u16Sharpness = value;

				if (DeviceUDN == null)
				{
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in CameraSharpness:Set, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
				}
				else
				{
					SetCamCtrlStructure(m_strCamCtrl);
				}
			}
		}

		/// <summary>
		/// Resets five picture fields to fixed values and pushes them in one write: brightness 100,
		/// contrast 50, quality 0, sharpness 0 and auto brightness off. Unlike the property
		/// setters, it does not check bIsDetected_UPnP.
		/// </summary>
		public void SetDefaultVideoValues()
		{
			m_strCamCtrl.u16Brightness = 100;
			m_strCamCtrl.u16Contrast = 50;
			m_strCamCtrl.u16Quality = 0;
			m_strCamCtrl.u16Sharpness = 0;
			m_strCamCtrl.bAutoBrightness = 0;

			if (DeviceUDN == null)
			{
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in SetDefaultVideoValues, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
			}
			else
			{
				SetCamCtrlStructure(m_strCamCtrl);
			}
		}

		public String strMacAddress_Intellon
		{
			get
			{
				return m_strMacAddress_Intellon;
			}
		}

		public String strDEK_Intellon
		{
			get
			{
				return m_strDEK_Intellon;
			}
		}

		public bool bBurnPsMac { get { return m_bBurnPsMac; } }

		public bool bHasPlMac
		{
			get
			{
				// True only when the address is non-empty, is neither the all-zero address nor one
				// of the two marker strings, and begins with "00-12-AB". The comparisons are
				// case-sensitive, so a lower-case form of the prefix fails.
				return ((String.IsNullOrEmpty(m_strMacAddress_Intellon) == false)
						&& (m_strMacAddress_Intellon != "00-00-00-00-00-00")							
						&& (m_strMacAddress_Intellon != "UPNP_ERROR")
						&& (m_strMacAddress_Intellon != "NOT_POWERSUPPLY")
						&& (m_strMacAddress_Intellon.StartsWith("00-12-AB"))
						);
			}
		}

		// GetCamCtrlStructure reads the current bitrate and image resolution from the Power Supply.
		public bool GetCamCtrlStructure()
		{
			String pszResults = null;
			IntPtr pStruct = (IntPtr)0;
			if (DeviceUDN == null)
			{
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in GetCamCtrlStructure, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
				return false;
			}
			// Any failure here returns false and leaves the cached structure as it was.
			if (WiUPnPInterface.WiUPnPCPGetCamCtrl(DeviceUDN, out pszResults) == false)
			{
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, WiUPnPCPGetCamCtrl call failed in GetCamCtrlStructure, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
				return false;
			}
			if ((pszResults == null) || (pszResults.Length == 0))
			{
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, GetCamCtrlStructure_Hex command failure, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
				return false;
			}
			else
			{
				pStruct = (IntPtr)0;

				try
				{
					// The reply is turned into bytes and copied into an unmanaged buffer of the
					// structure's marshaled size, and PtrToStructure then rebuilds m_strCamCtrl
					// from that buffer. At most structSize bytes are copied, so a longer reply is
					// cut to the structure's length.
					int structSize = Marshal.SizeOf(m_strCamCtrl);
					pStruct = Marshal.AllocHGlobal(structSize);
					byte[] bytes = G.ConvertFromBinHex(pszResults);
					Marshal.Copy(bytes, 0, pStruct, Math.Min(bytes.Length, structSize)); //Copy our byte array to our pointer
					m_strCamCtrl = (strCamCtrl)Marshal.PtrToStructure(pStruct, typeof(strCamCtrl));

					//! A (temporary) Hack to downlevel detection back to the last version before the added packet time
					if (GetFwVersion() < new Version(1, 29))
					{
						// GetFwVersion already reads the structure just loaded. A camera reporting
						// 1.28 therefore has its version byte forced to 1, while one reporting
						// 1.29 keeps the value it sent.
						m_strCamCtrl.u8Version = 1;
					}
				}
				finally
				{
					// The buffer is freed even when conversion or marshaling throws; the exception
					// still reaches the caller.
					if (pStruct != (IntPtr)0)
					{
						Marshal.FreeHGlobal(pStruct);
						pStruct = (IntPtr)0;
					}
				}
			}
			return true;
		}

        /// <summary>
        /// Starts from the default data port and replaces it only for the golden camera type,
        /// taking the text after the first colon of the IP reply; a reply ending in ":5000" gives
        /// port 5000. If there is no colon, IndexOf returns -1 and the whole string is parsed.
        /// Returns false only when the WiUPnP call fails, and the default port then stays.
        /// </summary>
        private bool DetermineCameraDataPort()
		{
			u32DataPort = C.u32CameraDataPort;

			String pszIPandData = null;
			if (DeviceType == FirmwareDeviceType.SyriRenGoldenCamera)
			{

				if (WiUPnPInterface.WiUPnPCPGetIpAddress(DeviceUDN, out pszIPandData) == false)
				{
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, WiUPnPCPGetIpAddress call failed for LukGoldenCamera in DetermineCameraDataPort, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
					return false;
				}
				int index = pszIPandData.IndexOf(":");
				String data = pszIPandData.Remove(0, index + 1);
				u32DataPort = Convert.ToUInt32(data, CultureInfo.InvariantCulture);
			}

			return true;
		}

		public void GetMotDetRects()
		{
			if (DeviceUDN == null)
			{
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in GetMotDetRects, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
				return;
			}
			else
			{
				// Overlay zones are cleared before the fetch, so the parsed zones replace the old
				// ones instead of adding to them.
				CDxCam.Overlay_ClearAllMotionZones(m_s8CamIndex);

				String strDataXml;
				WiUPnPInterface.WiUPnPCPGetMDRects(DeviceUDN, out strDataXml);
				HexData2MDRects(strDataXml);
			}
		}

		/// <summary>
		/// Reads fields of four hex digits each: a zone count, then for every zone an id, left,
		/// top, right and bottom. Width and height are inclusive, so left 10 and right 29 give a
		/// width of 20. A count below zero or above C.s8MaxMotDetZones empties the zone state and
		/// returns. Only the last zone passes true as the final MD_AddRect argument.
		/// </summary>
		private void HexData2MDRects(String HexData)
		{
			if ((HexData != null) && (HexData.Length > 0))
			{
				short iStart = 0;
				short iLength = 4; // four hex digits per 16-bit value
				String strV = HexData.Substring(iStart, iLength);
				sbyte s8tmpNumZones = 0;
				s8tmpNumZones = (sbyte)G.ConvertFromBinHex(strV, s8tmpNumZones.GetType());
				if ((s8tmpNumZones < 0) || (s8tmpNumZones > C.s8MaxMotDetZones))
				{
					m_s8NumMotDetRects = 0;
					m_s8MotDetRects_ArraySize = 0;
					m_MotDetRects = null;
					return;
				}
				MD_ArrayInit(s8tmpNumZones);

				for (sbyte s8 = 0; s8 < s8tmpNumZones; s8++)
				{
					Rectangle rect = new Rectangle();

					//ushort u16Zone
					iStart = (short)(iStart + iLength);
					strV = HexData.Substring(iStart, iLength);
					sbyte s8Zone = 0;
					s8Zone = (sbyte)G.ConvertFromBinHex(strV, s8Zone.GetType());


					if (s8Zone >= 0)
					{
						//rect.X
						iStart = (short)(iStart + iLength);
						strV = HexData.Substring(iStart, iLength);
						rect.X = (int)G.ConvertFromBinHex(strV, rect.X.GetType());

						//rect.Y
						iStart = (short)(iStart + iLength);
						strV = HexData.Substring(iStart, iLength);
						rect.Y = (int)G.ConvertFromBinHex(strV, rect.Y.GetType());

						iStart = (short)(iStart + iLength);
						strV = HexData.Substring(iStart, iLength);
						rect.Width = ((int)G.ConvertFromBinHex(strV, rect.Width.GetType()) - rect.X) + 1;

						iStart = (short)(iStart + iLength);
						strV = HexData.Substring(iStart, iLength);
						rect.Height = ((int)G.ConvertFromBinHex(strV, rect.Height.GetType()) - rect.Y) + 1;

						if (s8 == (s8tmpNumZones - 1))
						{
							MD_AddRect(rect, s8Zone, false, true);
						}
						else
						{
							MD_AddRect(rect, s8Zone, false, false);
						}
					}
				}
			}
		}

		public void SetMotDetThreshold(ushort u16NewValue)
		{
			if (DeviceUDN == null)
			{
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in SetMotDetThreshold, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
				return;
			}
			else
			{
				// No new send starts while m_SetMotDetCmd_Result_Status is 0. Otherwise the work
				// runs through delegate BeginInvoke on a pool thread, so the caller does not wait
				// for the device.
				if (m_SetMotDetCmd_Result_Status != 0)
				{
					FcnU16 SetMotDetThreshold_NewThreadDel = new FcnU16(this.SetMotDetThreshold_NewThread);
					SetMotDetThreshold_NewThreadDel.BeginInvoke(u16NewValue, null, null);
				}
			}
		}
		private void SetMotDetThreshold_NewThread(ushort u16NewValue)
		{
			SyriRenCultureManager.SetThreadCulture();
			short sResult = -1;
			short sPrevResult = m_SetMotDetCmd_Result_Status;	//We send a different value (just to ensure a new command).
			if (DeviceUDN == null)
			{
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in SetMotDetThreshold_NewThread, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
			}
			else
			{
				WiUPnPInterface.WiUPnPCPSetMotionDetectionThreshold(DeviceUDN, (short)u16NewValue, sPrevResult, out sResult);
			}
			// The stored result gates the next SetMotDetThreshold call, and it is passed to the
			// device as the previous status on the following send.
			m_SetMotDetCmd_Result_Status = sResult;
			if (sResult == (short)MotDet_CmdStatus.MotDet_CmdStatus_Success)
			{
				// The cached threshold changes only on success, so a failed send leaves the old
				// value for the slider comparison below.
				m_strCamCtrl.u16MotDetThresh = u16NewValue;
			}
			else if (sResult == (short)MotDet_CmdStatus.MotDet_CmdStatus_Error)
			{
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, failure to set MD threshold to {1}, /H{2}", m_s8CameraNumber, u16NewValue, m_s8CamIndex), true);
			}

			// When the recording page of the setup controls is visible, a slider moved while this
			// command ran differs from the cached threshold. The method then calls itself with the
			// slider value, so the latest position is sent next.
			if ((sResult != (short)MotDet_CmdStatus.MotDet_CmdStatus_Idle)
				&& (sResult != (short)MotDet_CmdStatus.MotDet_CmdStatus_Error)
				&& (G.SetupControls.Visible == true)
				&& (G.SetupControls.GetActiveTabPageIndex() == CSetupControls.TabPageIndex.Recording))
			{
				ushort Slider = (ushort)G.SetupControls.GetSliderValue_MotDetSens();
				if (m_strCamCtrl.u16MotDetThresh != Slider)
				{
					SetMotDetThreshold_NewThread(Slider);
				}
			}
		}

	}
}
