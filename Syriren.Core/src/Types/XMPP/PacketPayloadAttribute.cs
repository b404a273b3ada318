using System;

namespace Syriren.Core.Types.XMPP
{
    /// <summary>
    /// Marks a packet property that carries part of the packet's payload.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PacketPayloadAttribute : Attribute
    {
    }
}
