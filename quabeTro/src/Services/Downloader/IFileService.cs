/*
 * Declares a synchronous query that returns a storage folder path as a string.
 */
namespace quabeTro.Services.Downloader
{
    public interface IFileService
    {
        string GetStorageFolderPath();
    }
}
