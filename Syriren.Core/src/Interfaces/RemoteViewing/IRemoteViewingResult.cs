/*
 * Outcome of a remote-viewing call: a ResponseType together with an Exception.
 */
using System;
using Syriren.Core.Types.RemoteViewing;

namespace Syriren.Core.Interfaces.RemoteViewing
{
    public interface IRemoteViewingResult
    {
        ResponseType Result { get; set; }
        Exception ResultException { get; set; }
    }
}
