/*
 * Keeps the user password as a machine-key DPAPI ciphertext, sends it to cameras or powerline
 * adapters, and gates functions behind a password prompt with a timed grace period.
 * SetUserPassword raises the cancelable PasswordChanging event, may re-encrypt the password while
 * keeping the prior ciphertext for RevertToPreviousPassword, and then routes the plain text to the
 * powerline helper or to SetSoftwarePasswordOnAllCameras. That method runs a challenge/response
 * exchange with each eligible camera and then stores the password in both UPnP authentication
 * objects. The m_bPasswordChangeInProgress flag pairs PasswordChanging with at most one
 * PasswordChanged. SaveState and RestoreState persist the ciphertext and an encrypted list of
 * access settings, in that order.
 */
using System;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime.Remoting.Messaging;
using SyriRen.Evrotec.Utilities;
using SyriRen.UPnP.Authentication;
using SyriRen.Logging;
using SyriRen.Interop;
using System.Text;
using SyriRen.Evrotec.Interop;
using System.ComponentModel;
using SyriRen.Evrotec.Properties;

namespace SyriRen.Evrotec
{
    public class CPassword
	{
        /// <summary>
        /// Carries the outcome of a password change to PasswordChanged handlers.
        /// </summary>
        public class PasswordChangedEventArgs : EventArgs
        {
            public enum Status
            {
                Failed = 0,
                Success = 1,
                PartialSuccess = 2,
                /// <summary>
                /// Raised by SetUserPassword when a PasswordChanging handler sets Cancel.
                /// </summary>
                Cancelled = 10
            }

            public PasswordChangedEventArgs(Status status)
            {
                m_status = status;
            }

            public Status ChangeStatus
            {
                get { return m_status; }
            }

            private Status m_status;
        }

        public delegate void PasswordChangedEventHandler(object sender, PasswordChangedEventArgs e);
        /// <summary>
        /// Raised from the grace-period timer handler, and only when a grace period was active at
        /// that moment.
        /// </summary>
        public event EventHandler PasswordAuthorizationExpired;
        /// <summary>
        /// Raised asynchronously by the Protect setters, and only when a value actually changes.
        /// </summary>
        public event EventHandler AccessControlChanged;
        /// <summary>
        /// Raised synchronously before a change. If any handler sets Cancel, the change stops and
        /// PasswordChanged reports Cancelled.
        /// </summary>
        public event CancelEventHandler PasswordChanging;
        public event PasswordChangedEventHandler PasswordChanged;

        /// <summary>
        /// Matches AuthenticatePassword's signature so that a call from a worker thread can be
        /// marshalled onto the main form's thread with Invoke.
        /// </summary>
        private delegate PwdAuthenticateResult Delegate_AuthenticatePassword(string s, bool b);

        /// <summary>
        /// Written as the third colon-separated field of each record line that SaveState emits.
        /// </summary>
        private enum PersSubObj
        {
            UserPwd                        = 0,
            AccessControlParameters        = 1,
            PasswordLockWait               = 2
        }

        // Membership
        private PersObj m_PersObj;
        /// <summary>
        /// DPAPI ciphertext of the current password. When it is null or empty, GetUserPassword
        /// returns an empty string and GetIntellonNEKForCurrentPassword returns null. Assign it
        /// through the strDPAPIEncryptedPwd property so that the network password configuration is
        /// refreshed. RestoreState writes the field directly and refreshes the configuration at its
        /// end instead.
        /// </summary>
        private string m_strDPAPIEncryptedPwd      = null;
        /// <summary>
        /// Ciphertext in effect before the last saved change. Only one level is kept, and null
        /// means there is nothing to revert to.
        /// </summary>
        private string m_strDPAPIEncryptedPwd_Old  = null;
        private bool m_bSearchingForDefaultCams    = false;
		/// <summary>
		/// Set by FirePasswordChangingEventSync and cleared by the first
		/// FirePasswordChangedEventAsync call. Later calls in the same change therefore raise
		/// nothing.
		/// </summary>
		private bool m_bPasswordChangeInProgress   = false;
        /// <summary>
        /// Held true only while SetUserPassword runs the software camera loop.
        /// </summary>
        private bool m_bAddSinkDisable             = false;
        private _AccessControlObject m_AccessControlObject;
		#region AccessControlObject
        /// <summary>
        /// Protection flags, plus a one-shot timer that lets prompts be skipped for a set period
        /// after a correct password entry.
        /// </summary>
        public class _AccessControlObject
		{
			public _AccessControlObject()
			{
				m_Lock_AccessControl = new Object();

				// The single-argument Timer constructor creates a timer with no due time. The
				// callback runs on thread-pool threads, which is why state changes in the handler
				// take m_Lock_AccessControl.
				m_AutoAuthenticateTimer = new System.Threading.Timer(
					new TimerCallback(m_PasswordAutoAuthenticateTimer_Elapsed));
				m_AutoAuthenticateTimer.Change(Timeout.Infinite, Timeout.Infinite);	// effectively stop the initial time

				m_ProtectExitCommandCenter = true;	// this cannot be changed for any reason
                m_ProtectFileDelete        = true;  // this is the safest setting for shipping

				// Assigned through the property, so the one-minute floor applies here as well.
				PasswordAutoAuthenticatePeriod   = TimeSpan.FromMinutes(10);
			}

			/// <summary>
			/// The class is not IDisposable, so the timer is released only when this object is
			/// finalized.
			/// </summary>
			~_AccessControlObject()
			{
				m_AutoAuthenticateTimer.Dispose();
			}

			/// <summary>
			/// Runs on a pool thread when the timer fires, and also directly from
			/// AutoAuthenticateTimer_Stop with a null state. Because the active flag is cleared
			/// under the lock, only the first of these calls raises PasswordAuthorizationExpired.
			/// Monitor locks are re-entrant, so being called from Stop while the lock is already
			/// held does not deadlock.
			/// </summary>
			private void m_PasswordAutoAuthenticateTimer_Elapsed(Object state)
			{
				SyriRenCultureManager.SetThreadCulture();

				lock(m_Lock_AccessControl)
				{
					if(m_AutoAuthenticateActive)
					{
						m_AutoAuthenticateActive = false;
                        G.Password.PasswordAuthorizationExpired.FireEventAsync(this, EventArgs.Empty, G.EvrotecEventLog);
					}
				}
			}


			/// <summary>
			/// Every Protect property follows the same pattern. Assigning the value it already
			/// holds, as SetToNonPlatinumValues and RestoreState often do, raises no
			/// AccessControlChanged event.
			/// </summary>
			public bool ProtectExitCommandCenter
			{
				get{return m_ProtectExitCommandCenter;}
				set{if(m_ProtectExitCommandCenter != value)
					{
                        m_ProtectExitCommandCenter = value;
                        G.Password.AccessControlChanged.FireEventAsync(this, EventArgs.Empty, G.EvrotecEventLog);
					}
				}
			}
			public bool ProtectShowCommandCenter
			{
				get{return m_ProtectShowCommandCenter;}
				set{if(m_ProtectShowCommandCenter != value)
					{
                        m_ProtectShowCommandCenter = value;
                        G.Password.AccessControlChanged.FireEventAsync(this, EventArgs.Empty, G.EvrotecEventLog);
					}
				}
			}
			public bool ProtectSetupOptions
			{
				get{return m_ProtectSetupOptions;}
				set{if(m_ProtectSetupOptions != value)
					{
                        m_ProtectSetupOptions = value;
                        G.Password.AccessControlChanged.FireEventAsync(this, EventArgs.Empty, G.EvrotecEventLog);
					}
				}
			}
			public bool ProtectPlayback
			{
				get{return m_ProtectPlayback;}
				set{if(m_ProtectPlayback != value)
					{
                        m_ProtectPlayback = value;
                        G.Password.AccessControlChanged.FireEventAsync(this, EventArgs.Empty, G.EvrotecEventLog);
					}
				}
			}
			public bool ProtectArmDisarm
			{
				get{return m_ProtectArmDisarm;}
				set{if(m_ProtectArmDisarm != value)
					{
						m_ProtectArmDisarm = value;
						G.Password.AccessControlChanged.FireEventAsync(this, EventArgs.Empty, G.EvrotecEventLog);
					}
				}
			}
            public bool ProtectPanTiltZoom
            {
                get { return m_ProtectPanTiltZoom; }
                set
                {
                    if (m_ProtectPanTiltZoom != value)
                    {
                        m_ProtectPanTiltZoom = value;
						G.Password.AccessControlChanged.FireEventAsync(this, EventArgs.Empty, G.EvrotecEventLog);
                    }
                }
            }
            public bool ProtectFileDelete
            {
                get { return m_ProtectFileDelete; }
                set
                {
                    if (m_ProtectFileDelete != value)
                    {
                        m_ProtectFileDelete = value;
                        G.Password.AccessControlChanged.FireEventAsync(this, EventArgs.Empty, G.EvrotecEventLog);
                    }
                }
            }

			/// <summary>
			/// Goes through the setters, so each flag that actually changes raises its own
			/// AccessControlChanged event, up to seven in all. The grace period is ended by
			/// clearing the flag directly, without stopping the timer or raising
			/// PasswordAuthorizationExpired. If the timer is still armed, it fires later, finds the
			/// flag false and raises nothing.
			/// </summary>
			public void SetToNonPlatinumValues()
			{
                ProtectExitCommandCenter = true;
                ProtectFileDelete = true;            // set to safest setting for shipping

                // all else spring back to defaults
                ProtectSetupOptions               = false;
                ProtectShowCommandCenter          = false;
                ProtectPlayback                   = false;
                ProtectArmDisarm                  = false;
                ProtectPanTiltZoom                = false;

                m_AutoAuthenticateActive          = false;
                PasswordAutoAuthenticatePeriod    = TimeSpan.FromMinutes(10);
			}

			/// <summary>
			/// Values below one minute are clamped. For example, 30 seconds, or a restored 0.5
			/// minutes, becomes 1 minute. Start and Reset cast the total milliseconds to int, so a
			/// period above Int32.MaxValue milliseconds (about 24.8 days) does not fit that cast.
			/// </summary>
			public TimeSpan PasswordAutoAuthenticatePeriod
			{
				get{return m_tsAutoAuthenticatePeriod;}
				set{if (value < TimeSpan.FromMinutes(1))
						 m_tsAutoAuthenticatePeriod = TimeSpan.FromMinutes(1);
					else m_tsAutoAuthenticatePeriod = value;
				}
			}
			/// <summary>
			/// True from a correct prompt entry until the timer fires, Stop is called, or
			/// SetToNonPlatinumValues runs.
			/// </summary>
			public bool bAutoAthenticateActive
			{
				get{return m_AutoAuthenticateActive;}
			}

			/// <summary>
			/// Arms a one-shot countdown with an infinite period. The default 10 minutes gives a
			/// due time of 600000 ms. Calling Start again restarts the countdown from the full
			/// period.
			/// </summary>
			public void AutoAuthenticateTimer_Start()
			{
				lock(m_Lock_AccessControl)
				{
                    m_AutoAuthenticateActive = true;
					m_AutoAuthenticateTimer.Change((int)m_tsAutoAuthenticatePeriod.TotalMilliseconds, Timeout.Infinite);
				}
			}
			/// <summary>
			/// Runs the elapsed handler first, so an active grace period ends now and raises
			/// PasswordAuthorizationExpired. It then disarms the timer.
			/// </summary>
			public void AutoAuthenticateTimer_Stop()
			{
				lock(m_Lock_AccessControl)
				{
					m_PasswordAutoAuthenticateTimer_Elapsed(null);
					m_AutoAuthenticateTimer.Change(Timeout.Infinite, Timeout.Infinite);
				}
			}
            /// <summary>
            /// Pushes the expiry a full period forward, but only while a grace period is active. An
            /// inactive timer stays disarmed. The flag is read here without taking the lock.
            /// </summary>
            public void AutoAuthenticateTimer_ResetTimerIfActive()
            {
                if (bAutoAthenticateActive)
                {
                    m_AutoAuthenticateTimer.Change((int)m_tsAutoAuthenticatePeriod.TotalMilliseconds,
                        Timeout.Infinite);
                }
            }

            private bool m_AutoAuthenticateActive;
            private bool m_ProtectExitCommandCenter;
            private bool m_ProtectShowCommandCenter;
            private bool m_ProtectSetupOptions;
            private bool m_ProtectPlayback;
            private bool m_ProtectArmDisarm;
            private bool m_ProtectPanTiltZoom;
            private bool m_ProtectFileDelete;
            private TimeSpan m_tsAutoAuthenticatePeriod;
            private System.Threading.Timer m_AutoAuthenticateTimer;
			private object  m_Lock_AccessControl;
		}
		#endregion AccessControlObject

        /// <summary>
        /// Starts from the default password, so the ciphertext and both UPnP password stores are
        /// populated before RestoreState runs.
        /// </summary>
        public CPassword()
		{
            if (G.bWantSplashScreen)
            {
                G.EvrotecSplashScreen.ChangeProgressText(Properties.Resources.SplashScreenMsg_InitPassword);
                G.EvrotecSplashScreen.UpdateProgress(G.s32InitProgress++, 18);
            }

            m_PersObj = PersObj.Password;
            m_strDPAPIEncryptedPwd = null;
            m_strDPAPIEncryptedPwd_Old = null;
			m_bSearchingForDefaultCams = false;
            m_bAddSinkDisable = false;
			m_AccessControlObject = new _AccessControlObject();

			// This goes through the strDPAPIEncryptedPwd setter and so calls
			// UpdateNetworkPasswordConfig. Any exception from that call is caught and logged
			// inside SetToDefaultPassword.
			SetToDefaultPassword();
		}

		/// <summary>
		/// Must be balanced with UnRegisterForExternalEvents. Delegates compare equal by target and
		/// method, so the new delegate built there removes this subscription.
		/// </summary>
		public void RegisterForExternalEvents()
		{
			G.RemoteViewing.OnRVRegisteredProductsChanged += new EventHandler(RemoteViewing_OnRVRegisteredProductsChanged);
		}

		public void UnRegisterForExternalEvents()
		{
			G.RemoteViewing.OnRVRegisteredProductsChanged -= new EventHandler(RemoteViewing_OnRVRegisteredProductsChanged);
		}

        /// <summary>
        /// When the product registration no longer reports IsPlatinum, the access settings drop to
        /// the reduced set at once.
        /// </summary>
        private void RemoteViewing_OnRVRegisteredProductsChanged(Object sender, EventArgs e)
		{
			if(!G.RemoteViewing.IsPlatinum)
			{
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Resetting access control to non-Platinum settings"), false);
				m_AccessControlObject.SetToNonPlatinumValues();
			}
		}

		// return true if the form is up.
		public bool PasswordEntryFormAlreadyUp()
		{
			// The is test also matches forms derived from CPasswordEntryForm.
			foreach (Form form in System.Windows.Forms.Application.OpenForms)
			{
				if (form is CPasswordEntryForm)
					return true;
			}
			return false;
		}

		/// <summary>
		/// True between FirePasswordChangingEventSync and the first FirePasswordChangedEventAsync
		/// that follows it.
		/// </summary>
		public bool bPasswordChangeInProgress
		{
			get { return m_bPasswordChangeInProgress; }
		}

        public bool bSearchingForDefaultCams
        {
            get { return m_bSearchingForDefaultCams; }
            set { m_bSearchingForDefaultCams = value; }
        }

        public bool bAddSinkDisable
        {
            get { return m_bAddSinkDisable; }
            set { m_bAddSinkDisable = value; }
        }

        public _AccessControlObject AccessControlObject
        {
            get
            {
                return m_AccessControlObject;
            }
        }

        /// <summary>
        /// If encryption fails, GetEncryptedDefaultPassword returns null and the ciphertext becomes
        /// null, so GetUserPassword yields an empty string. The UPnP stores still receive the
        /// default password.
        /// </summary>
        private void SetToDefaultPassword()
        {
            try
            {
                strDPAPIEncryptedPwd = GetEncryptedDefaultPassword();
                G.UPnPCameraClientAuthentication.StorePassword("SelneVik");
                G.UPnPLUKSDKServerAuthentication.StorePassword("SelneVik");
            }
            catch (Exception e)
            {
                string str = string.Format(CultureInfo.InvariantCulture,
                    "Exception invoking DPAPI encryption of default password, {0}", e.Message);
                G.MsgToEventLog(str, true);
            }
        }

        /// <summary>
        /// Returns the machine-key ciphertext of the default password. If DPAPI throws, it logs the
        /// error and returns null.
        /// </summary>
        private string GetEncryptedDefaultPassword()
        {
            string strResult = null;
            try
            {
                return (DPAPI.Encrypt(DPAPI.KeyType.MachineKey, "SelneVik", strResult, "Plain Text Pwd"));
            }
            catch (Exception e)
            {
                string str = string.Format(CultureInfo.InvariantCulture,
                    "Exception invoking DPAPI encryption of default password, {0}", e.Message);
                G.MsgToEventLog(str, true);
            }

            return null;
        }

        /// <summary>
        /// Write-only property. Every assignment through it also refreshes the network password
        /// configuration, keeping that configuration in step with the ciphertext.
        /// </summary>
        private string strDPAPIEncryptedPwd
        {
            set
            {
                m_strDPAPIEncryptedPwd = value;
                G.MainForm.UpdateNetworkPasswordConfig();
            }
        }

        /// <summary>
        /// Both bounds are inclusive: a length of exactly s16PwdLen_Min or s16PwdLen_Max passes,
        /// and s16PwdLen_Min minus one fails. Null input is rejected.
        /// </summary>
        public bool CheckForValidLength(string strPlainTextPwd)
        {   
            if (strPlainTextPwd == null)
                return false;

            int nLength = strPlainTextPwd.Length;

            if ((nLength < C.s16PwdLen_Min) || (nLength > C.s16PwdLen_Max))
                return false;

            return true;
        }

        /// <param name="bSilent">This represents if any UI is visible, such as WiEventSetupForm, CProgressIndModalForm.</param>
		public void SetUserPassword(string strPlainTextPwd,
									bool bSaveAsNewPassword,
									SetPasswordModes setPasswordMode,
                                    bool bSilent)
        {
            // Order of steps: the cancelable PasswordChanging event, then optional re-encryption,
            // then the device update. Null plain text means the default password.
            try
            {
				// Besides checking for cancellation, this call sets m_bPasswordChangeInProgress.
				// Without that flag, none of the FirePasswordChangedEventAsync calls below would
				// raise anything.
				bool bSuccess = FirePasswordChangingEventSync();
				if(!bSuccess)
				{
					// password change cancelled
					FirePasswordChangedEventAsync(PasswordChangedEventArgs.Status.Cancelled);
					return;
				}

                string strPlainTextPwd_Copy = strPlainTextPwd == null ? "SelneVik" : strPlainTextPwd;

                // Are we saving the new password. For comm center setup, we are not saving the password. This is
                // because change password is done sequentially on every camera. If we persist the password when
                // setting it on the first camera, the others will fail when tried because the password has changed
                // already for the first camera. The type of issues that would arise then are very hard to debug.
                if (bSaveAsNewPassword)
                {
                    // Captured before the new ciphertext overwrites it, so
                    // RevertToPreviousPassword can restore it. When bSaveAsNewPassword is false,
                    // neither the ciphertext nor its saved copy changes.
                    m_strDPAPIEncryptedPwd_Old = m_strDPAPIEncryptedPwd;

                    string strPtr = null;

                    strDPAPIEncryptedPwd =
                        DPAPI.Encrypt(DPAPI.KeyType.MachineKey,
                            strPlainTextPwd_Copy,
                            strPtr,
                            "Plain Text Pwd");
                }

                // Based on powerline type, set the password using it's api.
                if (CIntellonUtils.bWiUsbIntellonDevice || (!CIntellonUtils.bWiUsbIntellonDevice && CIntellonUtils.EthIntellonDeviceNum > 0 && setPasswordMode != SetPasswordModes.EndDefaultPasswordDeviceSearch))
                {
                    CIntellonUtils.SetPowerlinePassword(strPlainTextPwd_Copy, setPasswordMode, bSilent);
                }
                else
                {
                    G.Password.bAddSinkDisable = true;
                    bool bResult = SetSoftwarePasswordOnAllCameras(strPlainTextPwd_Copy, setPasswordMode);
                    G.Password.bAddSinkDisable = false;

					// Success requires every attempted camera to succeed. No camera attempted also
					// counts as success.
					FirePasswordChangedEventAsync(bResult ? PasswordChangedEventArgs.Status.Success : PasswordChangedEventArgs.Status.Failed);
                }

            }
            catch (Exception exc)
            {
                // Walks the exception and its InnerException chain, logging each one. Only the
                // first Failed call raises an event, because it clears the in-progress flag. If
                // the flag was already cleared, no Failed event follows.
                while (exc != null)
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                        "SetUserPassword, exception, {0}", exc.Message), true);
                    exc = exc.InnerException;
					// fire an event due to password change success/failure up to caller, as someone may be waiting on it
					// if the event has already been fired once or more in the catch loop, the event helper will avoid firing
					// from those threads.
					FirePasswordChangedEventAsync(PasswordChangedEventArgs.Status.Failed);
                }
            }
        }

        /// <summary>
        /// BeginDefaultPasswordDeviceSearch skips the camera loop and only allows default-password
        /// devices. EndDefaultPasswordDeviceSearch disallows them. Every other mode stores the new
        /// password after the loop. Cameras that are null, have no UDN, or run firmware below 1.55
        /// are neither attempted nor counted. The result is true when changed equals attempted,
        /// including 0 == 0. For example, 3 attempted with 2 changed returns false.
        /// </summary>
        public bool SetSoftwarePasswordOnAllCameras(string strPlainTextPwd, SetPasswordModes setPasswordMode)
        {
            int devicesChanged = 0;
            int devicesAttempted = 0;

            if (setPasswordMode != SetPasswordModes.BeginDefaultPasswordDeviceSearch)
            {
                // Version compares component by component. Version 1.6 (major 1, minor 6) is
                // therefore lower than 1.55 (minor 55), and that camera is skipped.
                Version avFwDeprecatedVersion = new Version(1, 55);
                // Built once for all cameras. Both password stores are updated only after the
                // loop, so challenge responses inside SetDeviceSoftwarePassword are computed while
                // the stored password is still the one used before this change.
                string transitPassword = G.UPnPCameraClientAuthentication.EncryptNewPasswordForTransit(strPlainTextPwd);

                for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
                {
                    CCamera Camera = G.CameraMgr.CameraIndex2Camera(s8Index);
                    if (Camera != null && Camera.DeviceUDN != null && Camera.GetFwVersion()>=avFwDeprecatedVersion)
                    {
                        devicesAttempted++;

                        if (SetDeviceSoftwarePassword(Camera, transitPassword))
                        {
                            devicesChanged++;
                        }
                    }
                }
            }

            if (setPasswordMode == SetPasswordModes.BeginDefaultPasswordDeviceSearch)
            {
                FirmwareDevicesNeedingNewSoftwarePassword.AllowAllDefaultPasswordDevices(true);
            }
            else if (setPasswordMode == SetPasswordModes.EndDefaultPasswordDeviceSearch)
            {
                FirmwareDevicesNeedingNewSoftwarePassword.AllowAllDefaultPasswordDevices(false);
            }
            else
            {
                // Done after the loop, so later authentication uses the new password that the
                // cameras now hold.
                G.UPnPCameraClientAuthentication.StorePassword(strPlainTextPwd);
                G.UPnPLUKSDKServerAuthentication.StorePassword(strPlainTextPwd);
            }

            // if a device was being blacklisted for any reason, new password should allow it to finally be configured
            WiUPnPInterface.WiUPnPCPRemoveAllBlackListDevice();

            return (devicesChanged == devicesAttempted);
        }

        /// <summary>
        /// A two-step exchange with one camera: get a challenge, answer it with an authentication
        /// code, and send the transit password. Each failure is logged and returns false.
        /// </summary>
        private bool SetDeviceSoftwarePassword(CCamera aCamera, string transitPassword)
        {
            string challenge = null;
            // Int32.MaxValue serves as a sentinel. A status still equal to it after the call is
            // logged as never set.
            int clientStatus = Int32.MaxValue;
            if (!WiUPnPInterface.WiUPnPCPGetChallenge(aCamera.DeviceUDN, out challenge, out clientStatus))
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "SetDeviceSoftwarePassword failed for camera {0}. GetChallenge call failed. /H{1}", 
                    aCamera.s8CameraNumber, aCamera.s8Index), true);
                return false;
            }
            if (clientStatus != 0)
            {
                if (clientStatus == Int32.MaxValue)
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                        "SetDeviceSoftwarePassword failed for camera {0}. WiUPnPCPGetChallenge didn't set clientStatus (still UNDEFINED). /H{1}", 
                        aCamera.s8CameraNumber, aCamera.s8Index), true);
                }
                else
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                        "SetDeviceSoftwarePassword failed for camera {0}. GetChallenge rejected attempt with status 0x{1:x8}. /H{2}", 
                        aCamera.s8CameraNumber, clientStatus, aCamera.s8Index), true);
                    
                }
                return false;
            }
            // A null or empty challenge cannot produce an authentication code, so the camera is
            // counted as failed.
            if (challenge == null || challenge.Length < 1)
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "SetDeviceSoftwarePassword failed for camera {0}. WiUPnPCPGetChallenge returned {1} string for the challenge. /H{2}", 
                    aCamera.s8CameraNumber, challenge==null ? "a null" : "an empty", aCamera.s8Index), true);
                return false;
            }

            string authCode = String.Empty;
            try
            {
                // Exceptions from code generation are caught here, so one camera's failure does
                // not stop the loop over the others.
                authCode = G.UPnPCameraClientAuthentication.GenerateAuthenticationCodeString(
                    challenge);
            }
            catch (Exception exc)
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "SetDeviceSoftwarePassword failed to set camera password for camera {0}: {1} /H{2}",
                    aCamera.s8Index, exc.Message, aCamera.s8Index), true);
                return false;
            }

            // Resetting the sentinel keeps the 0 left over from the challenge call from passing as
            // success if SetCamPassword does not write the status.
            clientStatus = Int32.MaxValue;
            if (!WiUPnPInterface.WiUPnPCPSetCamPassword(aCamera.DeviceUDN,
                authCode, 
                transitPassword, 
                out clientStatus))
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "SetDeviceSoftwarePassword failed for camera {0}. SetCamPassword call failed. /H{1}", 
                    aCamera.s8CameraNumber, aCamera.s8Index), true);
                return false;
            }
            if (clientStatus != 0)
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "SetDeviceSoftwarePassword failed for camera {0}. SetCamPassword rejected attempt with status 0x{1:x8}. /H{2}", 
                    aCamera.s8CameraNumber, clientStatus, aCamera.s8Index), true);
                return false;
            }

            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                "SetDeviceSoftwarePassword succeeded for camera {0}. /H{1}", aCamera.s8CameraNumber, aCamera.s8Index), false);
            return true;
        }

		#region Password Changed event handling

		/// <summary>
		/// Completes an asynchronous PasswordChangedEventHandler call by recovering the delegate
		/// from the AsyncResult and calling EndInvoke. EndInvoke rethrows any exception the handler
		/// raised.
		/// </summary>
		[OneWay]
		protected void PasswordChangedCallback(IAsyncResult ar)
		{
			PasswordChangedEventHandler caller = (PasswordChangedEventHandler)((AsyncResult)ar).AsyncDelegate;
			caller.EndInvoke(ar);
		}

		/// <summary>
		/// Always marks a change as in progress, even when it is then cancelled. The Cancelled
		/// event that follows clears the flag again.
		/// </summary>
		public bool FirePasswordChangingEventSync()
		{
			m_bPasswordChangeInProgress = true;
			CancelEventArgs ceParm = new CancelEventArgs(false);
			PasswordChanging.FireCancelableEventSync<CancelEventHandler, CancelEventArgs>(this, ceParm, G.EvrotecEventLog);
			// if cancel is set to true, an event handler wants to cancel the operation
			// if all handlers set it to false, or if there are no handlers... operation can proceed
			return (!ceParm.Cancel);
		}

		/// <summary>
		/// Raises at most one event per change: the first call clears the flag, and later calls do
		/// nothing.
		/// </summary>
		public void FirePasswordChangedEventAsync(PasswordChangedEventArgs.Status status)
		{
			if(m_bPasswordChangeInProgress)
			{
				m_bPasswordChangeInProgress = false;
				PasswordChanged.FireEventAsync<PasswordChangedEventHandler, PasswordChangedEventArgs>(this, new PasswordChangedEventArgs(status), G.EvrotecEventLog);
			}
		}

		#endregion Password Changed event handling

        /// <summary>
        /// Decrypts on every read. An empty ciphertext gives an empty string, which is not the
        /// default. Decryption exceptions propagate to the caller.
        /// </summary>
        public bool bPasswordIsDefault
        {
            get 
            {
                if (GetUserPassword() == "SelneVik")
                    return true;
                return false;
            }
        }

        public bool bUsingPrivatePassword
        {
            get { return !bPasswordIsDefault; }
        }

        /// <summary>
        /// Restores the prior ciphertext through the property, then pushes the decrypted password
        /// to both UPnP stores. The warning box is shown even when there was nothing to restore.
        /// The saved copy is not cleared, so calling again restores the same value.
        /// </summary>
        public void RevertToPreviousPassword(string strReason)
        {
            if (m_strDPAPIEncryptedPwd_Old != null)
            {
                strDPAPIEncryptedPwd = m_strDPAPIEncryptedPwd_Old;
                string decryptedPassword = GetUserPassword();
                G.UPnPCameraClientAuthentication.StorePassword(decryptedPassword);
                G.UPnPLUKSDKServerAuthentication.StorePassword(decryptedPassword);
            }

            string szMessage = String.Format(CultureInfo.CurrentCulture,
                Resources.Password_RevertPrevPassword_Msg, strReason);
            G.MainForm.ShowModalMessageBox(szMessage, Resources.Password_RevertPrevPassword_Title,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// DPAPI decryption can throw, and the exception reaches the caller; RestoreState catches
        /// it and falls back to the default.
        /// </summary>
        public string GetUserPassword()
        {
            if (string.IsNullOrEmpty(m_strDPAPIEncryptedPwd))
                return string.Empty;

            string strPtr = null;
            string dpapiDescription;

            //  return the decrypted password
            string userPassword = DPAPI.Decrypt(m_strDPAPIEncryptedPwd, strPtr, out dpapiDescription);
            return userPassword;
        }

        /// <summary>
        /// Derives an 8-byte key from the decrypted password into a preallocated buffer. Returns
        /// null when no ciphertext is stored.
        /// </summary>
        public byte[] GetIntellonNEKForCurrentPassword()
        {
            if (string.IsNullOrEmpty(m_strDPAPIEncryptedPwd))
                return null;

            string dpapiDescription;
            string strPtr = null;

            //  return the decrypted password
            string userPassword = DPAPI.Decrypt(m_strDPAPIEncryptedPwd, strPtr, out dpapiDescription);

            byte[] nek = new byte[8];
            CIntellonUtils.GenerateIntellonNEK(userPassword, ref nek);
            return nek;
        }

		public enum PwdAuthenticateResult
		{
			IncorrectPwd		= 0,
			CorrectPwd			= 1,
			Cancel				= 2
		}
        
        /// <summary>
        /// Checks run in order. The default password always passes without a prompt. An active
        /// grace period passes only when bCheckAutoAuthentication is true. Otherwise the user is
        /// prompted on the main thread.
        /// </summary>
        public PwdAuthenticateResult AuthenticatePassword(String requestedFunction, Boolean bCheckAutoAuthentication)
        {
            if (bPasswordIsDefault)
                return PwdAuthenticateResult.CorrectPwd;

            if (m_AccessControlObject.bAutoAthenticateActive)
            {
                if (bCheckAutoAuthentication)
                    return PwdAuthenticateResult.CorrectPwd;
            }

            // if called by a different thread, invoke to the main thread
            if (G.MainForm.InvokeRequired)
            {
                Delegate_AuthenticatePassword dlg = new Delegate_AuthenticatePassword(AuthenticatePassword);
                // Invoke blocks this worker thread until the dialog finishes on the UI thread, and
                // the boxed result is cast back.
                return (PwdAuthenticateResult)G.MainForm.Invoke(dlg, requestedFunction, bCheckAutoAuthentication);
            }

            // use a generic text entry window
            using (CTextEntryDialog form = new CTextEntryDialog())
            {
                DialogResult dlgResult;
                String userPassword = null;
                String msg = String.Format(CultureInfo.CurrentCulture, 
                    Resources.Password_AuthTextEntryDlg_Msg, requestedFunction);

                form.SetTitle(Resources.Password_AuthTextEntryDlg_Title);
                form.SetInstructions(msg);
                form.SetText(String.Empty);
                form.ShowTextEntryWindow(true);
                form.bUsePasswordCharForText = true;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.SetButtonParameters(1, String.Empty, DialogResult.Ignore, false);
                form.SetButtonParameters(2, Resources.Password_AuthTextEntryDlg_OkBtn, DialogResult.OK, true);
                form.SetButtonParameters(3, Resources.Password_AuthTextEntryDlg_CancelBtn, DialogResult.Cancel, false);

                // sit in a loop until the user enters the correct password, or cancels
                while(true)
                {
                    // The same dialog is shown again on each pass. Any result other than OK,
                    // including closing the window, returns Cancel.
                    dlgResult = form.ShowDialog(G.MainForm);
                    if (dlgResult != DialogResult.OK)
                        return PwdAuthenticateResult.Cancel;

                    // An entry shorter than s16PwdLen_Min is ignored and the dialog reappears with
                    // the text unchanged. A wrong password of valid length clears the field. A
                    // correct one starts the grace period, so later checks that allow it skip the
                    // prompt.
                    userPassword = form.GetText().Trim();
                    if (userPassword != null)
                    {
                        if (userPassword.Length >= C.s16PwdLen_Min)
                        {
                            if (GetUserPassword() == userPassword)
                            {
                                m_AccessControlObject.AutoAuthenticateTimer_Start();
                                return PwdAuthenticateResult.CorrectPwd;
                            }
                            form.SetText(String.Empty);
                            form.Focus();
                        }
                    }
                }
            }
        }

        public enum LocalAdapterPasswordMatchResult
        {
            ApiNotReady = 0,
            Match = 1,
            Mismatch = 2,
            ErrorReadingDevice = 3,
            NullNekArgument = 4,
            OperationDisabled = 5
        }

        /// <summary>
        /// Compares the key derived from the stored password with the key read from the local
        /// adapter. NullNekArgument is returned, without logging, when no ciphertext is stored.
        /// </summary>
        public LocalAdapterPasswordMatchResult UserPasswordMatchesLocalAdapterPassword()
        { 
            if (CIntellonUtils.bIntellonApiReady)
            {
                byte[] userNek = G.Password.GetIntellonNEKForCurrentPassword();
                byte[] deviceNek = new byte[8];
                if (userNek != null)
                {
                    if (CIntellonUtils.GetCurrentNEK(CIntellonUtils.bWiUsbIntellonDevice, ref deviceNek))
                    {
                        if (CIntellonUtils.CompareNEKs(deviceNek, userNek))
                        {
                            if (bPasswordIsDefault)
                            {
                                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                    "Password match test passed, using default password"), false);
                            }
                            else
                            {
                                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                    "Password match test passed, using private password"), false);
                            }

                            return LocalAdapterPasswordMatchResult.Match;
                        }
                        else
                        {
                            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                "Password match test failed, user password doesn't match local device NEK"), true);
                            return LocalAdapterPasswordMatchResult.Mismatch;
                        }
                    }
                    else
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                "Password match test failed, unable to read NEK from local device."), true);
                        return LocalAdapterPasswordMatchResult.ErrorReadingDevice;
                    }
                }
                else
                {
                    return LocalAdapterPasswordMatchResult.NullNekArgument;
                }
            }
            else
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "Password match test failed, Intellon API not ready"), true);
                    return LocalAdapterPasswordMatchResult.ApiNotReady;
            }
        }

        /// <summary>
        /// Writes three lines: the UserPwd record, the AccessControlParameters record, and a lone
        /// "/". With the defaults, the encrypted list reads
        /// "True,False,False,False,False,False,10,True". FileDelete comes last, at index 7, so
        /// RestoreState can still read seven-field lists.
        /// </summary>
        public void SaveState(StreamWriter sw)
        {
			string strParams = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
				m_PersObj, 1, PersSubObj.UserPwd, m_strDPAPIEncryptedPwd);
            sw.WriteLine(strParams);


			// Access control parameters
			string strParamsToEncrypt = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5},{6},{7}",
				m_AccessControlObject.ProtectArmDisarm,
				m_AccessControlObject.ProtectExitCommandCenter,
				m_AccessControlObject.ProtectPlayback,
				m_AccessControlObject.ProtectShowCommandCenter,
				m_AccessControlObject.ProtectSetupOptions,
				m_AccessControlObject.ProtectPanTiltZoom,
				m_AccessControlObject.PasswordAutoAuthenticatePeriod.TotalMinutes,
                m_AccessControlObject.ProtectFileDelete);

			string strPtr = null;
			string strEncrypt = DPAPI.Encrypt(DPAPI.KeyType.MachineKey,
				strParamsToEncrypt, strPtr, string.Format(CultureInfo.InvariantCulture, "Access Control Parameters"));

			strParams = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
				m_PersObj, 1, PersSubObj.AccessControlParameters,
				strEncrypt);
            sw.WriteLine(strParams);

            sw.WriteLine(string.Format(CultureInfo.InvariantCulture, "/"));
        }

        /// <summary>
        /// Reads records in the order SaveState wrote them. If the first line cannot be read, the
        /// default from the constructor stays in place.
        /// </summary>
        public void RestoreState(StreamReader sr)
		{
			string strParam1, strParam2, strParam3, strParam4;
			bool bStatus =  CPers.GetParamsFromNextLine(sr, out strParam1, out strParam2, out strParam3, out strParam4);
            if (bStatus == true)
			{
				// Written to the field, not the property. The network configuration is refreshed
				// once at the end instead.
				m_strDPAPIEncryptedPwd	= strParam4;
			}

			string userPassword = string.Empty;
			try
			{
				userPassword = GetUserPassword();
			}
			catch (Exception exc)
			{
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "Exception restoring password from .ini file, {0}", exc), true);
                // An unreadable ciphertext falls back to the default password, both in memory and
                // in the stores updated at the end.
                userPassword = "SelneVik";
				strDPAPIEncryptedPwd = GetEncryptedDefaultPassword();
			}


			// Access settings are read only from files of version 2.0.30 or later. Older files
			// keep the constructor's settings.
			if (CPers.CompareFileVersionToVersion(2, 0, 30) >= 0)
			{
				if(CPers.GetParamsFromNextLine(sr, out strParam1, out strParam2, out strParam3, out strParam4))
				{
					try
					{
						string strPtr = null;
						// The decrypted description overwrites strParam3, which is not read
						// afterwards.
						string strDecrypt = DPAPI.Decrypt(strParam4, strPtr, out strParam3);

						string[] strParams = strDecrypt.Split(',');
						int length = strParams.GetLength(0);
						if(length >= 7)
						{
							m_AccessControlObject.ProtectArmDisarm				= Convert.ToBoolean(strParams[0], CultureInfo.InvariantCulture);
							m_AccessControlObject.ProtectExitCommandCenter		= Convert.ToBoolean(strParams[1], CultureInfo.InvariantCulture);
							m_AccessControlObject.ProtectPlayback				= Convert.ToBoolean(strParams[2], CultureInfo.InvariantCulture);
							m_AccessControlObject.ProtectShowCommandCenter		= Convert.ToBoolean(strParams[3], CultureInfo.InvariantCulture);
							m_AccessControlObject.ProtectSetupOptions			= Convert.ToBoolean(strParams[4], CultureInfo.InvariantCulture);
							m_AccessControlObject.ProtectPanTiltZoom			= Convert.ToBoolean(strParams[5], CultureInfo.InvariantCulture);

							// Goes through the clamping property, so a stored "0.5" becomes 1
							// minute.
							m_AccessControlObject.PasswordAutoAuthenticatePeriod	= TimeSpan.FromMinutes(Convert.ToDouble(strParams[6], CultureInfo.InvariantCulture));
						}
                        if (length == 8)
                        {
                            m_AccessControlObject.ProtectFileDelete        = Convert.ToBoolean(strParams[7], CultureInfo.InvariantCulture);
                        }
                        // Fewer than seven fields applies nothing before this throw. More than
                        // eight applies the first seven and then throws. Either way, the catch
                        // below replaces everything.
                        if (length < 7 || length > 8)
						{
							throw new Exception(string.Format(CultureInfo.InvariantCulture,
								"Unexpected number of parameters"));
						}
					}
					catch (Exception exc)
					{
						G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
							"Exception in Password:RestoreState, restoring access control parameters, {0}", exc.Message), true);
						// Any parse or decryption failure turns on every protection and sets the
						// period to the one-minute minimum.
						m_AccessControlObject.ProtectArmDisarm				= true;
						m_AccessControlObject.ProtectExitCommandCenter		= true;
						m_AccessControlObject.ProtectPlayback				= true;
						m_AccessControlObject.ProtectShowCommandCenter		= true;
						m_AccessControlObject.ProtectSetupOptions			= true;
						m_AccessControlObject.ProtectPanTiltZoom			= true;
                        m_AccessControlObject.ProtectFileDelete             = true;

						m_AccessControlObject.PasswordAutoAuthenticatePeriod	= TimeSpan.FromMinutes(1);
					}
				}
				G.EvrotecEventLog.Write(LogLevel.Debug, string.Format(CultureInfo.InvariantCulture,
					"Password Protections:  Arm Events {0}, Exit {1}, Playback {2}, Show {3}, Setup {4}, PTZ {5}, Delete Video {6}, Delay {7} min",
					m_AccessControlObject.ProtectArmDisarm,
					m_AccessControlObject.ProtectExitCommandCenter,
					m_AccessControlObject.ProtectPlayback,
					m_AccessControlObject.ProtectShowCommandCenter,
					m_AccessControlObject.ProtectSetupOptions,
					m_AccessControlObject.ProtectPanTiltZoom,
					m_AccessControlObject.ProtectFileDelete,
					m_AccessControlObject.PasswordAutoAuthenticatePeriod.TotalMinutes));
			}

			// check if platinum or not
			if(!G.RemoteViewing.IsPlatinum)
			{
				// Applied after the restored values, so stored protections do not survive when the
				// registration is not IsPlatinum.
				m_AccessControlObject.SetToNonPlatinumValues();
			}

            // Needed because the restored ciphertext bypassed the property setter. Both stores
            // then receive the restored password, or the default fallback.
            G.MainForm.UpdateNetworkPasswordConfig();    
            G.UPnPCameraClientAuthentication.StorePassword(userPassword);
            G.UPnPLUKSDKServerAuthentication.StorePassword(userPassword);
		}

        public bool IsCameraClientSoftwarePasswordUsingDefault()
        {
            // Answers for the client-side authentication object's stored password.
            return G.UPnPCameraClientAuthentication.ComparePasswordToStoredPassword("SelneVik");
        }

        public bool IsLUKSDKServerSoftwarePasswordUsingDefault()
        {
            return G.UPnPLUKSDKServerAuthentication.ComparePasswordToStoredPassword("SelneVik");
        }

        /// <summary>
        /// Rejects a null or empty code by throwing, so callers never send an empty answer to a
        /// challenge.
        /// </summary>
        public string GenerateAuthenticationCodeString(string challenge)
        {
            string authenticationCode = G.UPnPCameraClientAuthentication.GenerateAuthenticationCodeString(challenge);
            if (authenticationCode == null || authenticationCode.Length < 1)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture,
                    "GenerateAuthenticationCodeString returned an empty authentication code"));
            }

            return authenticationCode;
        }

        /// <summary>
        /// Computes the answer as if the device still holds the default password: the MD5 hash of
        /// the default's UTF-8 bytes is combined with the challenge, and the result is Base64
        /// encoded.
        /// </summary>
        public string GenerateAuthenticationCodeStringForDefaultPassword(string challenge)
        {
            byte[] passwordHash = AuthenticationMD5.GenerateMD5Hash(UTF8Encoding.UTF8.GetBytes("SelneVik"));
            byte[] authenticationCodeBytes = AuthenticationAlgorithms.GenerateAuthenticationCode(passwordHash, challenge);
            string authenticationCode = AuthConvertUtilities.Base64Encode(authenticationCodeBytes);
            if (authenticationCode == null || authenticationCode.Length < 1)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture,
                    "GenerateAuthenticationCodeStringForDefaultPassword returned an empty authentication code"));
            }

            return authenticationCode;
        }

        public string EncryptNewPasswordForTransitForDefaultPassword()
        {
            // The current password's hash is passed together with the default's hash to
            // EncryptNewPasswordHashForTransit. An empty current password is hashed as zero bytes.
            byte[] pwdHashToSetOnDevice = AuthenticationMD5.GenerateMD5Hash(UTF8Encoding.UTF8.GetBytes(GetUserPassword()));
            byte[] pwdHashOnDevice = AuthenticationMD5.GenerateMD5Hash(UTF8Encoding.UTF8.GetBytes("SelneVik"));
            byte[] transitPasswordBytes = AuthenticationAlgorithms.EncryptNewPasswordHashForTransit(pwdHashToSetOnDevice,
                pwdHashOnDevice);
            string transitPassword = AuthConvertUtilities.Base64Encode(transitPasswordBytes);
            if (transitPassword == null || transitPassword.Length < 1)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture,
                    "EncryptNewPasswordForTransitForDefaultPassword returned an empty transit password"));
            }

            return transitPassword;
        }
    }
}
