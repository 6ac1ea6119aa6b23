/*
 * Supplies the download folder as the user's MyDocuments path, as Environment.GetFolderPath
 * resolves it.
 */
using System;

namespace quabeTro.Services.Downloader
{
    public class FileService : IFileService
    {
        public string GetStorageFolderPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }
    }
}
