/*
 * Downloads a URL into the user's storage folder in chunks, reporting percent progress and
 * honouring cancellation. Setup_Downloader registers the service and its view model in the
 * SimpleIoc container. DownloadFileAsync then asks IFileService for the folder, names the file
 * from the response's Content-Disposition header and streams the body into it.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Ioc;
using quabeTro.ViewModels.Downloader;

namespace quabeTro.Services.Downloader
{
    public class DownloadService : IDownloadService
    {
        public static void Setup_Downloader()
        {
            SimpleIoc.Default.Register<IDownloadService, DownloadService>();
            SimpleIoc.Default.Register<DownloadViewModel>();
        }


        HttpClient _client;
        readonly IFileService _fileService;

        /// <summary>
        /// Serves both as the length of the read buffer and as the FileStream's internal buffer
        /// size.
        /// </summary>
        int bufferSize = 4095;




        public DownloadService(IFileService fileService)
        {
            _client = new HttpClient();
            _fileService = fileService;
        }

        /// <summary>
        /// Any failure, cancellation included, removes the partly written file and is rethrown to
        /// the caller.
        /// </summary>
        public async Task DownloadFileAsync(string url, IProgress<double> progress, CancellationToken token)
        {
            string partialFile = null;
            try
            {
                // ResponseHeadersRead returns as soon as the headers arrive, so the body is read
                // from the stream below instead of being buffered whole in memory.
                HttpResponseMessage response = await _client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token);
                if (!response.IsSuccessStatusCode)
                {
                    throw new Exception(string.Format("The request returned with HTTP status code {0}", response.StatusCode));
                }

                // Path.GetFileName inside GetLocalFileName drops any directory part of the
                // header's file name, which keeps the file in the storage folder; a missing name
                // becomes tmp.txt.
                var filename = GetLocalFileName(response.Content.Headers?.ContentDisposition?.FileName);

                // Without a Content-Length, totalData is -1 and no progress is reported.
                var totalData = response.Content.Headers.ContentLength ?? -1L;
                var canSendProgress = totalData != -1L && progress != null;

                var file = Path.Combine(_fileService.GetStorageFolderPath(), filename);
                using (var fileStream = OpenStream(file))
                {
                    // This is set only after the stream has opened, so a failed open never deletes
                    // a file.
                    partialFile = file;
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    {
                        var totalRead = 0L;
                        var buffer = new byte[bufferSize];
                        var isMoreDataToRead = true;

                        do
                        {
                            token.ThrowIfCancellationRequested();
                            var read = await stream.ReadAsync(buffer, 0, buffer.Length, token);

                            if (read == 0)
                            {
                                isMoreDataToRead = false;
                            }
                            else
                            {
                                await fileStream.WriteAsync(buffer, 0, read);

                                totalRead += read;

                                if (canSendProgress)
                                {
                                    // Reports the percent of the expected length: with a
                                    // Content-Length of 8190, a first full read of 4095 bytes
                                    // reports 50.
                                    progress.Report(totalRead * 1d / (totalData * 1d) * 100);
                                }
                            }
                        } while (isMoreDataToRead);
                    }
                }
            }
            catch (Exception)
            {
                if (partialFile != null)
                {
                    // The catch sits outside both using blocks, so the file is already closed when
                    // it is deleted. A failing delete is swallowed so that the original exception
                    // is the one rethrown.
                    try { File.Delete(partialFile); } catch (Exception) { }
                }
                throw;
            }


        }

        private static string GetLocalFileName(string name)
        {
            var fileName = Path.GetFileName(name ?? string.Empty);
            if (string.IsNullOrWhiteSpace(fileName) || fileName == "." || fileName == "..")
            {
                return "tmp.txt";
            }
            return fileName;
        }

        private Stream OpenStream(string path)
        {
            // FileMode.Create overwrites any existing file with the same name.
            return new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None, bufferSize);
        }
    }
}
