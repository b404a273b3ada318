namespace Syriren.Core.Types.RemoteViewing
{
    /// <summary>
    /// How a stream runs: Pull, the viewer connects directly to the site; Push, the site sends to a
    /// relay server. The other names are the same values under the names other screens use.
    /// </summary>
    public enum StreamType
    {
        None = 0,
        Pull = 1,
        Push = 2,
        NoStream = None,
        StreamStop = None,
        PullStream = Pull,
        StreamStartDirect = Pull,
        Camera = Pull,
        PushStream = Push,
        StreamStartRelay = Push,
        Playback = Push
    }
}
