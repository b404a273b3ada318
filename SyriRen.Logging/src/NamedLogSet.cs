/*
 * Forwards every ILog call to a list of child logs, so one named set can stand in for several
 * outputs. The set takes only its name from the settings item; child logs are added afterwards
 * through AddLog and can be read or removed by index. Open, Write, Flush and Close each loop over
 * the children in insertion order, and Dispose closes them all and empties the list.
 */
using System;

namespace SyriRen.Logging
{
    using System.Collections.Generic;
    public class NamedLogSet : ILog, IDisposable
    {
        #region Data Members
        /// <summary>
        /// Set once in the constructor from the settings name and returned by Name.
        /// </summary>
        protected string m_name;
        protected List<ILog> m_logs = new List<ILog>();

        #endregion

        #region Constructors
        public NamedLogSet(LogSettingsItem settings)
        {
            m_name = settings.Name;
        }


        ~NamedLogSet()
        {
            // Child logs are managed objects with their own finalizers, so they are not touched here.
        }



        #endregion

        #region Methods

        #region Logs
        /// <summary>
        /// A log added twice stays in the list twice and receives every forwarded call twice. A
        /// null is not rejected here, so a null entry would throw NullReferenceException on the
        /// next forwarded call.
        /// </summary>
        public void AddLog(ILog log)
        {
            m_logs.Add(log);
        }
        public int LogCount
        {
            get { return m_logs.Count; }
        }
        /// <summary>
        /// Throws ArgumentOutOfRangeException for an index below zero or at or above LogCount.
        /// </summary>
        public ILog GetLogAtIndex(int index)
        {
            return m_logs[index];
        }

        
        /// <summary>
        /// Removes only the first matching entry and does nothing if the log is not in the list.
        /// </summary>
        public void RemoveLog(ILog log)
        {
            m_logs.Remove(log);
        }
        public ILog RemoveLogAt(int index)
        {
            ILog l = m_logs[index];
            m_logs.RemoveAt(index);
            return l;
        }



        #endregion

        #region IDisposable Members

        /// <summary>
        /// Closes every child before clearing the list, so each output is shut when the set is
        /// discarded; afterwards the set forwards to nothing.
        /// </summary>
        public void Dispose()
        {
            foreach (ILog log in m_logs)
                log.Close();
            m_logs.Clear();
            // Removes the set from the finalization queue after an explicit dispose.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region ILog Members

        public string Name
        {
            get { return m_name; }
        }

        public void Open()
        {
            foreach (ILog log in m_logs)
                log.Open();
        }

        public bool IsOpen
        {
            get 
            {
                bool isOpen = false;
                foreach (ILog log in m_logs)
                {
                    isOpen |= log.IsOpen; 
                }
                return isOpen;
            }
        }

        public void ReOpen()
        {
            foreach (ILog log in m_logs)
                log.ReOpen();
        }

        /// <summary>
        /// Each child decides for itself what to do with the message. An exception from one child
        /// ends the loop, so children later in the list miss that message.
        /// </summary>
        public void Write(string message)
        {
            foreach (ILog log in m_logs)
                log.Write(message);
        }

        public void Write(LogLevel level, string message)
        {
            foreach (ILog log in m_logs)
                log.Write(level, message);
        }

        public void Write(string category, string message)
        {
            foreach (ILog log in m_logs)
                log.Write(category, message);
        }

        public void Write(LogLevel level, string category, string message)
        {
            foreach (ILog log in m_logs)
                log.Write(level, category, message);
        }

        public void Flush()
        {
            foreach (ILog log in m_logs)
                log.Flush();

        }

        /// <summary>
        /// Unlike Dispose, this leaves the children in the list, so later Open or ReOpen calls
        /// still reach them.
        /// </summary>
        public void Close()
        {
            foreach (ILog log in m_logs)
                log.Close();
        }

        #endregion
        #endregion
    }

    #region SystemEventLog
    class SystemEventLog : ILog
    {
        private readonly string name;

        public SystemEventLog(string name, SystemEventLogSettingsItem settings, Dictionary<string, bool> categories)
        {
            this.name = name;
        }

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
            get 
            {
                throw new Exception("The method or operation is not implemented.");
            }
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
    #endregion
}
