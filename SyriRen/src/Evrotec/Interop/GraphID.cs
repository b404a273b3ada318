/*
 * Identifies the kinds of graph, numbered from 1, so no member has the value 0.
 */
namespace SyriRen.Evrotec.Interop
{
    public enum GraphID
    {
        Base     = 1,
        Live     = 2,
        Record   = 3,
        Playback = 4,
        Remote   = 5,
        Other    = 6,
    }
}
