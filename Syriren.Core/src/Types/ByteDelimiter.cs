namespace Syriren.Core.Types
{
    /// <summary>
    /// Separator between the bytes of a printed MAC address.
    /// </summary>
    public enum ByteDelimiter
    {
        None,
        Colon,
        Dash
    }
}
