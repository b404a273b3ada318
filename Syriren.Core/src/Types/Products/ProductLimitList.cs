using System;
using System.Collections.Generic;

namespace Syriren.Core.Types.Products
{
    [Serializable]
    public class ProductLimitList : List<ProductLimit>
    {
        /// <summary>
        /// Sum of the units of the limits of the given kind.
        /// </summary>
        public long Sum(ProductLimitType limitType)
        {
            long sum = 0;
            foreach (ProductLimit limit in this)
            {
                if (limit.LimitTypeId == limitType)
                    sum += limit.Unit;
            }
            return sum;
        }
    }
}
