/*
 * Implements ILog for the console-log configuration element; Logs.InitializeApplicationLogs
 * constructs it with the item's name, settings and category dictionary; the constructor keeps only
 * the name, and Name returns the configured log name.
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
        /// <summary>
        /// Readonly, so it is set only here in the constructor, and Name returns whatever value was
        /// passed in, including null or an empty string.
        /// </summary>
        private readonly string name;

        public ConsoleLog(string name, ConsoleLogSettingsItem settings, Dictionary<string, bool> categories)
        {
            this.name = name;
        }

        /// <summary>
        /// Read-only, with no setter, so the name cannot change after construction; any renaming
        /// means building a new instance.
        /// </summary>
        public string Name
        {
            get { return name; }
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
