/*
 * Sort order of a search field: Ascending is zero, Descending is one.
 */
namespace Syriren.Core.Types.VideoSearch
{
    public enum FieldSortDirection
    {
        Ascending,
        Descending
    }
}
