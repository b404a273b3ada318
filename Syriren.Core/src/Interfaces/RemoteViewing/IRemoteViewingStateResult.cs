/*
 * Carries a remote-viewing state as a StateCodes value.
 */
using Syriren.Core.Types.RemoteViewing;

namespace Syriren.Core.Interfaces.RemoteViewing
{
    public interface IRemoteViewingStateResult
    {
        StateCodes State { get; set; }
    }
}
