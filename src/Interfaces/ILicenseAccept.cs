/*
 * Contract exposing one read-only boolean, LicenseAccept, to its consumers.
 */
namespace VallaVan.Interfaces
{
    public interface ILicenseAccept
    {
        bool LicenseAccept { get; }
    }
}
