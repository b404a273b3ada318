using System;

namespace Syriren.Core.Types.Products
{
    /// <summary>
    /// A product registered (bought) for a site, with its renewal and expiry dates.
    /// </summary>
    [Serializable]
    public class RegisteredProduct : Product
    {
        public bool IsAutoRenew { get; set; }
        public DateTime? DateExpires { get; set; }
        public DateTime? DateRegistered { get; set; }
    }
}
