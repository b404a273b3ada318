/*
 * Window layout choice; Normal is 0, so it is the default value.
 */
using System;

namespace SyriRen.Evrotec
{
    [Serializable]
    public enum WindowLayoutMode
    {
        Normal,
        FullScreen,
    }
}
