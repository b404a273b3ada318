/*
 * Holds one camera's registration values and compares registrations by value. Equality checks all
 * six properties, while the hash uses only the MAC address, so equal registrations always share a
 * hash.
 */
using System;
using System.Globalization;
using Syriren.Core.Interfaces;

namespace Syriren.Core.Types
{
    /// <summary>
    /// A camera as registered with the online service. Two registrations are equal when all their
    /// values are, so that only changed cameras are sent again.
    /// </summary>
    [Serializable]
    public class RegisterCamera : IRegisterCamera
    {
        public MacAddress Mac { get; set; }
        public Guid SiteGuid { get; set; }
        public string Name { get; set; }
        public bool Online { get; set; }
        public string Firmware { get; set; }
        public int ProductId { get; set; }

        public static bool operator ==(RegisterCamera a, RegisterCamera b)
        {
            // The same reference, including both null, is equal before any property is read.
            if (ReferenceEquals(a, b))
                return true;
            // Casting to object keeps the null test from recursing into this operator.
            if ((object)a == null || (object)b == null)
                return false;
            return a.Mac == b.Mac && a.SiteGuid == b.SiteGuid && a.Name == b.Name && a.Online == b.Online
                && a.Firmware == b.Firmware && a.ProductId == b.ProductId;
        }

        public static bool operator !=(RegisterCamera a, RegisterCamera b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj as RegisterCamera;
        }

        public override int GetHashCode()
        {
            // Only the MAC is hashed, so registrations that differ in other values collide. The
            // cast makes the null test a plain reference check on Mac.
            return (object)Mac == null ? 0 : Mac.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} '{1}' online={2} firmware={3} product={4} site={5}",
                Mac, Name, Online, Firmware, ProductId, SiteGuid);
        }
    }
}
