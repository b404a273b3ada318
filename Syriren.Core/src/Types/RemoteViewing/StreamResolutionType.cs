/*
 * Stream resolution kinds; this enum declares no named values.
 */
namespace Syriren.Core.Types.RemoteViewing
{
    public enum StreamResolutionType
    {
    }
}
