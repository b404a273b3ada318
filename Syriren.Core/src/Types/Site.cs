/*
 * Site state: its identifier, the Major number, the online and XMPP flags, and its assigned
 * product collection.
 */
using System;
using Syriren.Core.Interfaces;
using Syriren.Core.Types.Products;

namespace Syriren.Core.Types
{
    [Serializable]
    public class Site : ISite
    {
        public Guid SiteGuid { get; set; }
        public int Major { get; set; }
        public bool Online { get; set; }
        public bool IsXmpp { get; set; }
        public ProductCollection<Product> AssignedProducts { get; set; }
    }
}
