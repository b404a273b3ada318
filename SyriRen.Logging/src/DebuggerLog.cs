/*
 * Sends formatted lines to an attached debugger through Debugger.Log, with the same level filter
 * and line format as FileLog. There is no resource to manage, so Open, ReOpen, Flush and Close do
 * nothing, and IsOpen reports whether a debugger is logging. All Write overloads end in the
 * three-argument one, passing Info when no level is given and null when no category is given.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace SyriRen.Logging
{
    /// <summary>
    /// This class just provides a wrapper around the .Net System.Diagnostics.Debugger.Log functionality.
    /// </summary>
    public class DebuggerLog : ILog
    {
        protected string m_name;
        /// <summary>
        /// Held while formatting and sending, so lines from concurrent threads through this
        /// instance go out one at a time.
        /// </summary>
        protected object m_lock = new object();
        protected bool m_useTimeStamp;
        /// <summary>
        /// Null, as after the parameterless constructor, turns off category filtering.
        /// </summary>
        protected Dictionary<string, bool> m_categories;
        protected LogLevel m_allowedLogLevel = LogLevel.Info;

        /// <summary>
        /// Default constructor
        /// </summary>
        public DebuggerLog()
        {
        }

        /// <summary>
        /// Constructor for a named debugger log
        /// </summary>
        public DebuggerLog(string name, DebuggerLogSettingsItem settings, Dictionary<string, bool> categories)
        {
            // Used by Logs for a configured debugger element; the category dictionary is the one
            // shared with the item's other writers.
            m_name = name;
            m_useTimeStamp = settings.UseTimeStamp;
            m_allowedLogLevel = settings.LogLevel;
            m_categories = categories;
        }

        /// <summary>
        /// Returns the logical name of the log
        /// </summary>
        public string Name
        {
            get { return m_name; }
        }

        /// <summary>
        /// Opens the '.Net Debugger Log'
        /// </summary>
        public void Open()
        {
        }

        /// <summary>
        /// Indicates whether the Debugger.Log is being used
        /// </summary>
        public bool IsOpen
        {
            // Logs.UninitializeApplicationLogs closes this log only when this is true, and Close
            // has no effect either way.
            get { return Debugger.IsLogging(); }
        }

        /// <summary>
        /// Closes and reopens the log.  This does not lose any data.
        /// </summary>
        public void ReOpen()
        {
        }

        /// <summary>
        /// Writes a message to the '.net Debugger Log'
        /// </summary>
        /// <param name="message">Message to write</param>
        public void Write(string message)
        {
            Write(LogLevel.Info, null, message);
        }

        /// <summary>
        /// Writes a message to the log, along with an importance indicator
        /// </summary>
        /// <param name="level">Log Level of message</param>
        /// <param name="message">Message to write</param>
        public void Write(LogLevel level, string message)
        {
            Write(level, null, message);
        }

        /// <summary>
        /// Writes a message to the .Net Debugger Log, along with the Category (assumed Category with Message).  
        /// Category references are found in ILogCategories.cs
        /// </summary>
        /// <param name="category">The formal name of a message category (see ILogCategories.cs)</param>
        /// <param name="message">Message to write</param>
        public void Write(string category, string message)
        {
            Write(LogLevel.Info, category, message);
        }

        /// <summary>
        /// Writes a message to the .Net Debugger Log, along with an importance indicator and the Category (assumed Category 
        /// with Message).  Category references are found in ILogCategories.cs
        /// </summary>
        /// <param name="level">Log Level of message</param>
        /// <param name="category">The formal name of a message category (see ILogCategories.cs)</param>
        /// <param name="message">Message to write</param>
        public void Write(LogLevel level, string category, string message)
        {
            // A configured or message level of All, or a level comparing greater than the
            // configured one, drops the message.
            if (m_allowedLogLevel == LogLevel.All || level == LogLevel.All || level > m_allowedLogLevel)
                return;

            // Unlike FileLog, only a null category skips the filter; an empty string must be
            // present and enabled in the dictionary, or the message is dropped.
            if (category != null && m_categories != null)
            {
                if (!m_categories.ContainsKey(category) || m_categories[category] == false)
                    return;
            }

            lock (m_lock)
            {
                string line = "";
                if (m_useTimeStamp)
                {
                    DateTime time = DateTime.Now;
                    // The format matches FileLog's, including the "* " marker on error lines.
                    if (level == LogLevel.Error)
                        line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy/MM/dd hh:mm:ss:fff tt}: * {1}\r\n", time, message);
                    else
                        line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy/MM/dd hh:mm:ss:fff tt}:   {1}\r\n", time, message);
                }
                else
                {
                    if (level == LogLevel.Error)
                        line = string.Format(CultureInfo.InvariantCulture, "* {0}\r\n", message);
                    else
                        line = string.Format(CultureInfo.InvariantCulture, "  {0}\r\n", message);
                }
                // The level's numeric value and the category go to the debugger with the line;
                // when no debugger is attached, Debugger.Log has no effect.
                Debugger.Log((int)level, category, line);
            }
        }

        /// <summary>
        /// Flushes the content of the log to the output.
        /// </summary>
        public void Flush()
        {
        }

        /// <summary>
        /// Closes the log.
        /// </summary>
        public void Close()
        {
        }
    }
}
