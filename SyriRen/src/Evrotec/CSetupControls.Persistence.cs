/*
 * Saves and restores this form's window position and sixteen custom colours as colon-separated
 * text lines in a persistence stream. SaveState writes X, Y, a visibility flag, the colours and a
 * closing "/" line. RestoreState reads the lines back in the same order, uses only each line's
 * data field and ignores the other fields, so the two methods must keep the same sequence.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using SyriRen.Logging;
using Syriren.Core;
using SyriRen.Evrotec.Properties;

namespace SyriRen.Evrotec
{
//* ***************************************************************************
public partial class CSetupControls: Form
{
    //* ************************************************************
    //* void SetupControlsInit_Persistence ()
    //* ************************************************************
    private void SetupControlsInit_Persistence ()
    {
        // These two values are the first two fields of every line SaveState writes.
        m_PersObj = PersObj.SetupCtrlForm;
        m_u8InstanceNum = 1;
    }
    //* ************************************************************
    //* void SaveState (StreamWriter sw)
    //* ************************************************************
    public void SaveState (StreamWriter sw)
    {
        //* ----------------------------------------------------
        string  strOut;
        int     s32Index;
        //* ----------------------------------------------------
        strOut = string.Format (CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj, m_u8InstanceNum, PersSubObj.WinLoc_X, Location.X);
        // Each line has four fields: object, instance, item and value. InvariantCulture keeps the
        // numbers free of locale-specific formatting.
        sw.WriteLine (strOut);
        //* ----------------------------------------------------
        strOut = string.Format (CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj, m_u8InstanceNum, PersSubObj.WinLoc_Y, Location.Y);
        sw.WriteLine (strOut);
        //* ----------------------------------------------------
        strOut = string.Format (CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj, m_u8InstanceNum, PersSubObj.Visible, false);
        // The flag is always written as false, whatever the form's actual visibility.
        sw.WriteLine (strOut);
        //* ----------------------------------------------------
        for (s32Index = 0; s32Index < 16; s32Index++)
            {
            // Sixteen entries are read from m_CustomColors, so the array needs at least that many.
            // RestoreState parses each value back with Convert.ToInt32.
            strOut = string.Format (CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj, m_u8InstanceNum, PersSubObj.CustomColor, m_CustomColors[s32Index]);
            sw.WriteLine (strOut);
            }
        // This line closes the block. RestoreState does not read it.
        sw.WriteLine ("/");
}
    //* ************************************************************
    //* void RestoreState (StreamReader sr)
    //* ************************************************************
    public void RestoreState (StreamReader sr)
    {
        //* ----------------------------------------------------
        string  strPersObj;     //  (not used)
        string  strInstanceNum; //  (not used)
        string  strItem, strData;
        //* ----------------------------------------------------
        int     s32X;
        int     s32Y;
        bool    bVisible;   //  (not used)
        //* ----------------------------------------------------
        s32X = 641;
        // X falls back to 641 if its line is absent or unparsable. Y falls back to 0.
        if (CPers.GetParamsFromNextLine (sr, out strPersObj, out strInstanceNum, out strItem, out strData))
            {
            // A malformed number is swallowed, so the default value stays.
            try { s32X = Convert.ToInt32 (strData, CultureInfo.InvariantCulture); } catch (Exception) { }
            }
        //* ----------------------------------------------------
        s32Y = 0;
        if (CPers.GetParamsFromNextLine (sr, out strPersObj, out strInstanceNum, out strItem, out strData))
            {
            try { s32Y = Convert.ToInt32 (strData, CultureInfo.InvariantCulture); } catch (Exception) { }
            }
        // The position is applied only after both reads. For example, with X read as 120 and the Y
        // line missing, the form moves to (120, 0).
        Location = new Point (s32X, s32Y);
        //* ----------------------------------------------------
        if (CPers.GetParamsFromNextLine (sr, out strPersObj, out strInstanceNum, out strItem, out strData))
            {
            // The value is parsed but never applied. The read still consumes the line so that the
            // colour lines stay aligned.
            try { bVisible = Convert.ToBoolean (strData, CultureInfo.InvariantCulture); } catch (Exception) { }
            }
        //* ----------------------------------------------------
        for (int s32Index = 0; s32Index < 16; s32Index++)
            {
            int s32CustomColor = 0;

            if (CPers.GetParamsFromNextLine (sr, out strPersObj, out strInstanceNum, out strItem, out strData))
                {
                try { s32CustomColor = Convert.ToInt32 (strData, CultureInfo.InvariantCulture); } catch (Exception) { }
                // If a line is present but malformed, this slot becomes 0. If the line is missing,
                // the slot keeps its previous value.
                m_CustomColors[s32Index] = s32CustomColor;
                }
            }
    }
} //  End of class CSetupControls
} //  End of namespace SyriRen.Evrotec
