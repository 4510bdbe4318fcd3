/*
 * Contract exposing one read-only directory path string to its consumers.
 */
namespace VallaVan.Interfaces
{
    public interface IDirBrowse
    {
        string DirectoryPath { get; }
    }
}
