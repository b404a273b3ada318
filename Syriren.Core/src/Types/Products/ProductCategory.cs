/*
 * Product categories; Uncategorized, zero, is the only member.
 */
namespace Syriren.Core.Types.Products
{
    public enum ProductCategory
    {
        Uncategorized = 0
    }
}
