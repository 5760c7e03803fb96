/*
 * Handler signature that takes a file name and returns nothing.
 */
namespace customermanagement
{
    public delegate void RefreshDocEventHandler(string fileName);
}
