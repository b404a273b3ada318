using System;
using System.Collections.Generic;
using Syriren.Core.Interfaces;

namespace Syriren.Core.Types
{
    [Serializable]
    public class RegisterCameraCollection : List<RegisterCamera>
    {
        /// <summary>
        /// Adds a new registration for the camera with the given MAC address and returns it.
        /// </summary>
        public IRegisterCamera AddNew(MacAddress mac)
        {
            RegisterCamera camera = new RegisterCamera();
            camera.Mac = mac;
            Add(camera);
            return camera;
        }

        /// <summary>
        /// The registration of the camera with the given MAC address, or null.
        /// </summary>
        public RegisterCamera this[MacAddress mac]
        {
            get { return Find(delegate(RegisterCamera camera) { return camera.Mac == mac; }); }
        }
    }
}
