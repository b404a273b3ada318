/*
 * Binds two Cdecl exports of Encrypt.dll: one passes a clear-text password as UTF-16 with a
 * caller-supplied native pointer, the other sets 16-bit minimum and maximum password lengths.
 */
using System;
using System.Runtime.InteropServices;

namespace SyriRen.Evrotec
{
  public class CEncrypt
  {
    [DllImport("Encrypt.dll", ExactSpelling = true, EntryPoint="EncryptPassword", CallingConvention = CallingConvention.Cdecl)]
    public static extern int EncryptPassword([MarshalAs(UnmanagedType.LPWStr)] string strClearText, IntPtr EncryptedValue);

    [DllImport("Encrypt.dll", ExactSpelling = true, EntryPoint="SetMinMaxPwdLen", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool SetMinMaxPwdLen(Int16 s16PwdLen_Min, Int16 s16PwdLen_Max);
  }
}
