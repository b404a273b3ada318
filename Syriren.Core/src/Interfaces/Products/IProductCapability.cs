/*
 * Lets a type answer whether it meets a given product limit type.
 */
using Syriren.Core.Types.Products;

namespace Syriren.Core.Interfaces.Products
{
    public interface IProductCapability
    {
        /// <summary>
        /// limits is passed by ref, so an implementation may replace the caller's list.
        /// </summary>
        bool IsCapable(ProductLimitType limitType, ref ProductLimitList limits);
    }
}
