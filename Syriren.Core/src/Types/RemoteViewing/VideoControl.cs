namespace Syriren.Core.Types.RemoteViewing
{
    /// <summary>
    /// Control message a viewer sends for a running stream; sent as its number.
    /// </summary>
    public enum VideoControl
    {
    }
}
