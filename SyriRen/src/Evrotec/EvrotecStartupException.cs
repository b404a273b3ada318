/*
 * Exception type for startup failures, carrying an optional message and an optional wrapped cause.
 */
using System;

namespace SyriRen.Evrotec
{
  public class EvrotecStartupException : Exception
  {
    /// <summary>
    /// Keeps the underlying exception as InnerException so its details survive.
    /// </summary>
    public EvrotecStartupException(string message, Exception innerException) : base(message, innerException)
    {
    }

    public EvrotecStartupException(string message) : base(message)
    {
    }

    public EvrotecStartupException()
    {
    }
  }
}
