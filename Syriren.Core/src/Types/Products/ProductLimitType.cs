/*
 * Product limit kinds; Storage, value one, is the only member.
 */
namespace Syriren.Core.Types.Products
{
    public enum ProductLimitType
    {
        Storage = 1
    }
}
