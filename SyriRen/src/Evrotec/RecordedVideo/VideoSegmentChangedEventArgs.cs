/*
 * Event data for a directory change, in two forms: one derives from CancelEventArgs so a handler
 * can set Cancel, the other is plain EventArgs. Both carry the old and new directory strings,
 * fixed in the constructor with no null check and read-only afterwards.
 */
using System;

namespace SyriRen.Evrotec.RecordedVideo {
    public class DirectoryChangingCancelEventArgs : System.ComponentModel.CancelEventArgs {
        private string m_oldDirectory;
        private string m_newDirectory;

        public DirectoryChangingCancelEventArgs(string oldDirectory, string newDirectory) {
            m_oldDirectory = oldDirectory;
            m_newDirectory = newDirectory;
        }

        public string OldDirectory {
            get { return m_oldDirectory; }
        }

        public string NewDirectory {
            get { return m_newDirectory; }
        }
    }

    public class DirectoryChangedEventArgs : EventArgs {
        private string m_oldDirectory;
        private string m_newDirectory;

        public DirectoryChangedEventArgs(string oldDirectory, string newDirectory) {
            m_oldDirectory = oldDirectory;
            m_newDirectory = newDirectory;
        }

        public string OldDirectory {
            get { return m_oldDirectory; }
        }

        public string NewDirectory {
            get { return m_newDirectory; }
        }
    }
}
