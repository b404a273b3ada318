/*
 * Receives power notifications as a COM sink and passes them to managed delegates. The provider
 * sets one delegate per helper and stores the Advise cookie in m_dwCookie for later disconnection.
 * Battery notices pass the battery-life percentage through unchanged, and a notice whose delegate
 * is unset is ignored.
 */
using System.Runtime.InteropServices;
namespace SensEvents
{
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class ISensOnNow_SinkHelper : ISensOnNow
	{
		public ISensOnNow_OnACPowerEventHandler m_OnACPowerDelegate;

		public ISensOnNow_OnBatteryPowerEventHandler m_OnBatteryPowerDelegate;

		public ISensOnNow_BatteryLowEventHandler m_BatteryLowDelegate;

		public int m_dwCookie;

		public void OnACPower()
		{
			if (m_OnACPowerDelegate != null)
			{
				m_OnACPowerDelegate();
			}
		}

		public void OnBatteryPower(uint batteryLifePercent)
		{
			if (m_OnBatteryPowerDelegate != null)
			{
				m_OnBatteryPowerDelegate(batteryLifePercent);
			}
		}

		public void BatteryLow(uint batteryLifePercent)
		{
			if (m_BatteryLowDelegate != null)
			{
				m_BatteryLowDelegate(batteryLifePercent);
			}
		}

		internal ISensOnNow_SinkHelper()
		{
			m_dwCookie = 0;
			m_OnACPowerDelegate = null;
			m_OnBatteryPowerDelegate = null;
			m_BatteryLowDelegate = null;
		}
	}
}
