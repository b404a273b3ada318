/*
 * Appends UTF-8 lines to a primary file, and when the next line would take it past half of
 * MaxSize, moves it to a secondary file and starts a new primary. Writes filter by level and, in
 * the category overloads, by a dictionary shared with the other writers of the same configured
 * log, then take a lock and open the file on demand. Opening swaps the two files when the
 * secondary is newer, and Close writes a closing line before releasing the stream.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;


namespace SyriRen.Logging
{
	/// <summary>
	/// Log that writes to a primary file, rolling over to a secondary file when the size limit is reached.
	/// </summary>
	public class FileLog : ILog, IDisposable
	{
		protected string m_name;
		protected string m_fileNamePrimary;
		protected string m_fileNameSecondary;
        protected FileStream m_fileStream;
        /// <summary>
        /// Serializes ReOpen, Write, Flush and Close; Close calls Write while holding it, which
        /// works because Monitor locks are reentrant on the same thread.
        /// </summary>
        protected object m_lock = new object();
        /// <summary>
        /// Category name to enabled flag; when null, category filtering is skipped, and when set, a
        /// category missing from it is treated as disabled.
        /// </summary>
        protected Dictionary<string, bool> m_categories;

        protected int m_maxSize = Int32.MaxValue;
        protected bool m_useTimeStamp = true;
        protected LogLevel m_allowedLogLevel = LogLevel.Info;
	    
		public FileLog(string name, FileLogSettingsItem settings, Dictionary<string, bool> categories)
        {
            m_name = name;
            m_fileNamePrimary = settings.FullPath;
            m_maxSize = settings.MaxSize;
            m_useTimeStamp = settings.UseTimeStamp;
            m_allowedLogLevel = settings.LogLevel;
            m_categories = categories;
			// The secondary path adds " 2" before the extension in the same folder, so
			// C:\Logs\app.log gives C:\Logs\app 2.log; FullPath must already be resolved, which
			// Logs does by calling CalculateFullPath first.
			string baseDir = Path.GetDirectoryName(m_fileNamePrimary);
			string name1	= Path.GetFileNameWithoutExtension(m_fileNamePrimary);
			string extension = Path.GetExtension(m_fileNamePrimary);
			m_fileNameSecondary = Path.Combine(baseDir, string.Format(CultureInfo.InvariantCulture, "{0} 2{1}", name1, extension));
		}

		~FileLog()
		{
			// The stream is released by its own finalizer; nothing managed is touched here.
		}
		
		/// <summary>
		/// Dispose pattern for clean-up of objects that we may have created and left open
		/// </summary>
		public void Dispose()
        {
            if(m_fileStream != null)
            {
                Close();
            }
		    GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Get and set the maximum size of the log file (Default - Int32.MaxValue bytes)
		/// Note: Current alogrithm can result in log files 1.5 times this size, but ensures that
		///       logging will occur at most 1 write every (1/2 Max Size / # of bytes per log write)
		/// </summary>
		public int MaxSize
        {
            get { return m_maxSize; }
            set { m_maxSize = value; }
        }

		/// <summary>
		/// The full path to the primary log file
		/// </summary>
		public string FileNamePrimary
        {
            get { return m_fileNamePrimary; }
        }

		/// <summary>
		/// The full path to the secondary log file
		/// </summary>
		public string FileNameSecondary
        {
            get { return m_fileNameSecondary; }
		}

		/// <summary>
		/// The name of the Log (no file extension, just a logical name from code or configuration)
		/// </summary>
		public string Name
        {
            get { return m_name; }
        }

		/// <summary>
		/// Opens a specific log for writing
		/// </summary>
		public void Open()
        {
            // Logs.OpenNamedLog calls this only when IsOpen is false.
            OpenCurrent();
        }

		/// <summary>
		/// Returns true if the log is open and ready for writing, false otherwise
		/// </summary>
		public bool IsOpen
        {
            // Becomes false after Close and also after a failed rotation in Write, which leaves
            // the stream null.
            get { return m_fileStream != null; }
        }

		/// <summary>
		/// Closes and reopens the log.  This does not lose any data.
		/// </summary>
		public void ReOpen()
        {
            lock(m_lock)
            {
                if (m_fileNamePrimary == null || m_fileNamePrimary.Length < 1)
                   throw new Exception("SyriRen.Logging.FileLog ReOpen - no file name set.");

                // Closing first writes the closing line, then OpenCurrent appends to the same
                // file, so earlier content is kept.
                if (m_fileStream != null)
                   Close();

                OpenCurrent();
            }
	}

		/// <summary>
		/// Writes a message to the log
		/// </summary>
		public void Write(string message)
        {
            Write(LogLevel.Info, message);
        }

		/// <summary>
		/// Writes a message to the log, along with an importance indicator
		/// </summary>
        public void Write(LogLevel level, string message)
        {
            // The level check runs before the lock, so filtered messages cost no file work; a
            // configured level of All, a message level of All, or a level comparing greater than
            // the configured one drops the message.
            if (m_allowedLogLevel == LogLevel.All || level == LogLevel.All || level > m_allowedLogLevel)
                return;

            lock (m_lock)
            {
                if (m_fileStream == null)
                {
                    // The first accepted message opens the file even if Open was never called, and
                    // any exception from OpenCurrent reaches the caller.
                    OpenCurrent();
                }

                if (m_fileStream != null)
                {
                    string line = "";
                    if (m_useTimeStamp)
                    {
                        DateTime time = DateTime.Now;
                        // Error lines carry a "* " marker while others get two spaces, so message
                        // text lines up; hh with tt gives a 12-hour clock followed by AM or PM.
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

                    byte[] array = Encoding.UTF8.GetBytes(line);

                    // Rotation happens before the line is written, measured in encoded bytes; with
                    // MaxSize 1000, a 480-byte file and a 30-byte line give 510 > 500, so the line
                    // starts the new file. The sum is a long because FileStream.Length is long.
                    if(((array.Length + m_fileStream.Length) > (m_maxSize / 2)))
                    {
                        m_fileStream.Name.ToString();
                        m_fileStream.Close();
                        m_fileStream = null;
                        bool keepPrimary = false;

                        try
                        {
                            if (File.Exists(m_fileNameSecondary))
                                File.Delete(m_fileNameSecondary);

                            if (File.Exists(m_fileNamePrimary))
                                File.Move(m_fileNamePrimary, m_fileNameSecondary);
                        }
                        catch (Exception)
                        {
                            try
                            { // Must not be read-only
                                // Fallback when the delete or move fails: clear the read-only flag
                                // on the secondary and overwrite it with a copy of the primary; if
                                // this fails too, rotation is skipped silently.
                                FileAttributes attributes = File.GetAttributes(m_fileNameSecondary);
                                attributes &= ~FileAttributes.ReadOnly;
                                File.SetAttributes(m_fileNameSecondary, attributes);
                                File.Copy(m_fileNamePrimary, m_fileNameSecondary, true);
                            }
                            catch (Exception)
                            { // Well... can't so ignore
                                keepPrimary = true;
                            }
                        }

                        // Rehash the log file
                        try
                        {
                            // CreateF, Need to open in shared mode to allow for greather tail` like real time watching
                            m_fileStream = new FileStream(m_fileNamePrimary, keepPrimary ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                            // After a rotation the new primary is created with FileMode.Create,
                            // truncating any content left behind by the fallback copy; when both
                            // the move and the copy failed, the primary is kept and appended to.
                            // An empty file starts with the 3-byte UTF-8 byte-order mark.
                            byte[] preamble = new UTF8Encoding(true).GetPreamble();
                            if (m_fileStream.Length == 0)
                                m_fileStream.Write(preamble, 0, preamble.Length);
                        }
                        catch (Exception)
                        {
                            // If the new file cannot be created, the stream stays null and this
                            // message is lost; the next Write attempts OpenCurrent again.
                            return;
                        }
                    }

                    m_fileStream.Write(array, 0, array.Length);
                    m_fileStream.Flush();
                }
                else
                {
                    throw new Exception(string.Format(CultureInfo.InvariantCulture, "Attempt to write to closed log file, text={0}",
                                                                                  message));
                }
            }
        }

        /// <summary>
        /// Writes a message to the log (assumed Category with Message).  Category references are found in ILogCategories.cs
        /// </summary>
        public void Write(string category, string message)
        {
            // Null or empty categories skip the filter; with categories {Net: false}, Write("Net",
            // m) and Write("Db", m) are both dropped while Write("", m) is written at Info level.
            if(category != null && category.Length > 0 && m_categories != null)
            {
                if (!m_categories.ContainsKey(category) || m_categories[category] == false)
                    return;
            }
            Write(message);
        }

        /// <summary>
        /// Writes a message to the log, along with an importance indicator and the Category (assumed Category with Message).  
        /// Category references are found in ILogCategories.cs
        /// </summary>
        public void Write(LogLevel level, string category, string message)
        {
            if (m_allowedLogLevel == LogLevel.All || level == LogLevel.All || level > m_allowedLogLevel)
                return;

            // Filtering by level first avoids the dictionary lookup for rejected levels;
            // Write(level, message) repeats the level check but not the category check.
            if (category != null && category.Length > 0 && m_categories != null)
            {
                if (!m_categories.ContainsKey(category) || m_categories[category] == false)
                    return;
            }
            Write(level, message);
        }
    
		/// <summary>
		/// Forces any buffered data to be written to the file
		/// </summary>
        public void Flush()
        {
            lock(m_lock)
            {
                if(m_fileStream != null)
                {
                    m_fileStream.Flush();
                }
            }
	}

		/// <summary>
        /// Flushes any buffered data to the log and then closes the log file (the log can be re-opened).
		/// </summary>
		public void Close()
        {
            lock (m_lock)
            {
                if (m_fileStream != null)
                {
                    // The closing line goes through the normal Write path, so level filtering and
                    // rotation apply to it as well.
                    Write("Log File Closed");
                    if (m_fileStream != null)
                    {
                        m_fileStream.Flush();
                        m_fileStream.Close();
                    }
                    m_fileStream = null;
                }
            }
	}
	
		/// <summary>
        /// Private method to cause data stream to be opened to primary log file name
		/// </summary>
        protected void OpenCurrent()
        {
            if (m_fileNamePrimary == null || m_fileNameSecondary == null)
                throw new Exception("Unable to open the log file, because the log file name has not been set.");

            string useFirst = m_fileNamePrimary;

            if (File.Exists(m_fileNamePrimary) && File.Exists(m_fileNameSecondary))
            {
                // When the secondary was written more recently than the primary, the files are
                // swapped through a temporary name: app 2.log becomes app 2.log~.~tmp, app.log
                // becomes app 2.log, and the temporary file becomes app.log.
                if (File.GetLastWriteTime(m_fileNamePrimary).CompareTo(File.GetLastWriteTime(m_fileNameSecondary)) < 0)
                {
                    string tempFile = m_fileNameSecondary + "~.~tmp";
                    try
                    {
                        // A failure at any step is swallowed and leaves the files as that step
                        // left them, so appending may then go to the older file or to a new empty
                        // primary.
                        if (File.Exists(tempFile))
                            File.Delete(tempFile);

                        File.Move(m_fileNameSecondary, tempFile);
                        File.Move(m_fileNamePrimary, m_fileNameSecondary);
                        File.Move(tempFile, m_fileNamePrimary);
                    }
                    catch (Exception)
                    {
                        // Well, tried to make it the latest
                    }
                }
            }


            bool newFile = true;
            if (File.Exists(useFirst))
            {
                FileInfo infoObj = new FileInfo(useFirst);
                if (infoObj.Length > 0)
                {
                    newFile = false;
                }
            }

            //Create, Need to open in shared mode to allow for greather tail like real time watching
            m_fileStream = new FileStream(useFirst, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            if (m_fileStream != null)
            {
                if (newFile)
                {
                    byte[] preamble = new UTF8Encoding(true).GetPreamble();
                    m_fileStream.Write(preamble, 0, preamble.Length);
                }

                // Each open starts with a line break, which separates this session's lines from
                // the previous session's last line.
                byte[] array = Encoding.UTF8.GetBytes("\r\n");
                m_fileStream.Write(array, 0, array.Length);
            }
        }
	}
}
