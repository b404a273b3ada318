using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using SyriRen.Evrotec.Properties;

namespace SyriRen.Evrotec
{
  public class FirmwareDevicesNeedingNewSoftwarePassword
  {
    #region Static Variables, Properties and Methods

    // Keep a dictionary of devices needing a new software/firmware password. These devices either used the default software/firmware password, or
    // they used the new default software/firmware password without changing it before pressing OK in the software password dialog box.

    // Key is MAC address, value is always 1 (we need a value because the .NET class wrapping the Windows HashTable requires non-null values).

    // NOTE - we save this dictionary to the .wer file, and then restore it when Evrotec starts. This saving/restoring relies on the fact that
    // the key is always a string, and the value is always an int.

    private static Dictionary<string, int> s_devicesNeedingNewSoftwarePassword;
    private static int m_allowAllDevicesRefCount = 0;
    private static object s_lock = new object();

    #region Static Constructor

    static FirmwareDevicesNeedingNewSoftwarePassword()
    {
      // The should be the only place in the code that instantiates the dictionary of devices needing a new password.

      s_devicesNeedingNewSoftwarePassword = new Dictionary<string, int>();
    }

    #endregion

    public static bool AreAllDefaultPasswordDevicesAllowed()
    {
      return m_allowAllDevicesRefCount != 0;
    }

    public static void AllowAllDefaultPasswordDevices(bool allow)
    {
      if (allow)
      {
        Interlocked.Increment(ref m_allowAllDevicesRefCount);
      }
      else
      {
        Interlocked.Decrement(ref m_allowAllDevicesRefCount);
      }
    }

    public static void AddDevice(string macAddress)
    {
      lock (s_lock)
      {
        s_devicesNeedingNewSoftwarePassword[macAddress] = 1; // If macAddress was already in the dictionary, this replaces value with new value (1).
      }
    }

    public static void RemoveDevice(string macAddress)
    {
      lock (s_lock)
      {
        if (s_devicesNeedingNewSoftwarePassword.ContainsKey(macAddress))
        {
          s_devicesNeedingNewSoftwarePassword.Remove(macAddress);
        }
      }
    }

    public static bool IsDefaultPasswordDeviceAllowed(string macAddress)
    {
      bool isAllowed;

      lock (s_lock)
      {
        isAllowed = AreAllDefaultPasswordDevicesAllowed() || s_devicesNeedingNewSoftwarePassword.ContainsKey(macAddress);
      }

      return isAllowed;
    }

    // Called at startup after we've read the whole .wer file.

    public static void RestoreState(StreamReader sr)
    {
      lock (s_lock)
      {
        if (CPers.CompareFileVersionToVersion(2, 0, 14) >= 0) // True if the file has the new code that supports saving and restoring this dictionary.
        {
          string strSectionName, strKeyName, strKeyNumber, strKeyValue;

          int countOfDevicesNeedingNewSoftwarePassword = 0;

          if (CPers.GetParamsFromNextLine(sr, out strSectionName, out strKeyName, out strKeyNumber, out strKeyValue))
          {
            // The first line after the header contains the number of devices in the dictionary.

            try
            {
              countOfDevicesNeedingNewSoftwarePassword = Convert.ToInt32(strKeyValue, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
            }
          }

          for (int i = 0; i < countOfDevicesNeedingNewSoftwarePassword; i++)
          {
            string macAddress = null;

            if (CPers.GetParamsFromNextLine(sr, out strSectionName, out strKeyName, out strKeyNumber, out strKeyValue))
            {
              macAddress = strKeyValue;
            }

            if (macAddress != null && G.IsValidMA(macAddress))
            {
              AddDevice(macAddress);
            }
          }
        }
      }
    }

    // Called when Evrotec saves its state to a .wer file.

    public static void SaveState(StreamWriter sw)
    {
      lock (s_lock)
      {
        string strLine;

        // First line of section is the number of items in the dictionary.

        strLine = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", PersObj.DefaultDevicesToAllow, 1, "Count", s_devicesNeedingNewSoftwarePassword.Count);

        sw.WriteLine(strLine);

        int index = 0;

        foreach (string macAddress in s_devicesNeedingNewSoftwarePassword.Keys)
        {
          strLine = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", PersObj.DefaultDevicesToAllow, index, "Item", macAddress);

          sw.WriteLine(strLine);

          index++;
        }

        sw.WriteLine(string.Format(CultureInfo.InvariantCulture, "/", new object[0]));
      }
    }

    #endregion
  }
}
