/*
 * Delegate type for callbacks that receive a single destination path string.
 */
namespace VallaVan.Delegates
{
    public delegate void ProgressDelegate(string destinationPath);
}
