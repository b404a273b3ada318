/*
 * Product licensing kinds; NoLicensing, zero, is the only member.
 */
namespace Syriren.Core.Types.Products
{
    public enum LicenseType
    {
        NoLicensing = 0
    }
}
