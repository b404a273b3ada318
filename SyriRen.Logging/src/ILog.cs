/*
 * Declares the contract that every log output and log set shares: a name, an open, reopen and
 * close lifecycle, four Write overloads with optional level and category, and Flush.
 */
namespace SyriRen.Logging
{
    public interface ILog
    {
        #region Methods
        #region ILog
        string Name
        {
            get;
        }

        void Open();
        bool IsOpen
        {
            get;
        }
        void ReOpen();

        void Write(string message);
        void Write(LogLevel level, string message);
        void Write(string category, string message);
        void Write(LogLevel level, string category, string message);

        void Flush();
        void Close();

        #endregion
        #endregion
    }
}
