/*
 * Receives logon-related notifications as a COM sink and passes each one to a managed delegate.
 * The event provider creates one helper per subscribed handler and fills exactly one delegate
 * field. It also stores in m_dwCookie the cookie it got from Advise. Later the provider finds the
 * helper by that delegate field and uses the cookie to disconnect it. Each notification method
 * calls its delegate only when it is set, so a helper ignores the six kinds of notice it was not
 * created for.
 */
using System.Runtime.InteropServices;
namespace SensEvents
{
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class ISensLogon_SinkHelper : ISensLogon
	{
		public ISensLogon_LogonEventHandler m_LogonDelegate;

		public ISensLogon_LogoffEventHandler m_LogoffDelegate;

		public ISensLogon_StartShellEventHandler m_StartShellDelegate;

		public ISensLogon_DisplayLockEventHandler m_DisplayLockDelegate;

		public ISensLogon_DisplayUnlockEventHandler m_DisplayUnlockDelegate;

		public ISensLogon_StartScreenSaverEventHandler m_StartScreenSaverDelegate;

		public ISensLogon_StopScreenSaverEventHandler m_StopScreenSaverDelegate;

		public int m_dwCookie;

		public void Logon(string userName)
		{
			if (m_LogonDelegate != null)
			{
				m_LogonDelegate(userName);
			}
		}

		public void Logoff(string userName)
		{
			if (m_LogoffDelegate != null)
			{
				m_LogoffDelegate(userName);
			}
		}

		public void StartShell(string userName)
		{
			if (m_StartShellDelegate != null)
			{
				m_StartShellDelegate(userName);
			}
		}

		public void DisplayLock(string userName)
		{
			if (m_DisplayLockDelegate != null)
			{
				m_DisplayLockDelegate(userName);
			}
		}

		public void DisplayUnlock(string userName)
		{
			if (m_DisplayUnlockDelegate != null)
			{
				m_DisplayUnlockDelegate(userName);
			}
		}

		public void StartScreenSaver(string userName)
		{
			if (m_StartScreenSaverDelegate != null)
			{
				m_StartScreenSaverDelegate(userName);
			}
		}

		public void StopScreenSaver(string userName)
		{
			if (m_StopScreenSaverDelegate != null)
			{
				m_StopScreenSaverDelegate(userName);
			}
		}

		/// <summary>
		/// Internal, so only this assembly creates sinks; everything starts empty and the provider
		/// fills the cookie and one delegate after Advise returns.
		/// </summary>
		internal ISensLogon_SinkHelper()
		{
			m_dwCookie = 0;
			m_LogonDelegate = null;
			m_LogoffDelegate = null;
			m_StartShellDelegate = null;
			m_DisplayLockDelegate = null;
			m_DisplayUnlockDelegate = null;
			m_StartScreenSaverDelegate = null;
			m_StopScreenSaverDelegate = null;
		}
	}
}
