/*
 * Implements ILog for the console-log configuration element; Logs.InitializeApplicationLogs
 * constructs it with the item's name, settings and category dictionary, which the constructor does
 * not keep, and Name returns the fixed text "Name" rather than the configured log name.
 */
using System;
using System.Collections.Generic;

namespace SyriRen.Logging
{
    /// <summary>
    /// Console log class.
    /// </summary>
	public class ConsoleLog : ILog
	{
        public ConsoleLog(string name, ConsoleLogSettingsItem settings, Dictionary<string, bool> categories)
        {
        }

        public string Name
        {
            get { return "Name"; }
        }

        public void Open()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool IsOpen
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public void ReOpen()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Write(string message)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Write(LogLevel level, string message)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Write(string category, string message)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Write(LogLevel level, string category, string message)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Flush()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Close()
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
