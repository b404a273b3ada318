/*
 * Base contract for a device: a readable and writable MacAddress, which IRegisterCamera inherits.
 */
using Syriren.Core.Types;

namespace Syriren.Core.Interfaces.Device
{
    public interface IDevice
    {
        MacAddress Mac { get; set; }
    }
}
