/*
 * Registration data of a camera: site GUID, name, online flag, firmware and product id, plus the
 * MAC from IDevice.
 */
using System;
using Syriren.Core.Interfaces.Device;

namespace Syriren.Core.Interfaces
{
    public interface IRegisterCamera : IDevice
    {
        Guid SiteGuid { get; set; }
        string Name { get; set; }
        bool Online { get; set; }
        string Firmware { get; set; }
        int ProductId { get; set; }
    }
}
