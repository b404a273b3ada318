using System;

namespace Syriren.Core.Types.Products
{
    /// <summary>
    /// One limit of a product: Unit units of UnitId for the kind LimitTypeId (e.g. 5 Gigabytes of Storage).
    /// </summary>
    [Serializable]
    public class ProductLimit
    {
        public Guid LimitId { get; set; }
        public ProductLimitType LimitTypeId { get; set; }
        public long Unit { get; set; }
        public UnitType UnitId { get; set; }
    }
}
