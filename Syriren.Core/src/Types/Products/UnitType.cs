/*
 * Size units from Bytes to Terabytes, numbered zero to four.
 */
namespace Syriren.Core.Types.Products
{
    public enum UnitType
    {
        Bytes = 0,
        Kilobytes = 1,
        Megabytes = 2,
        Gigabytes = 3,
        Terabytes = 4
    }
}
