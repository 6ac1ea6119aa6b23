/*
 * Declares an asynchronous download from a URL that reports progress as a double and can be
 * cancelled through a token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace quabeTro.Services.Downloader
{
    public interface IDownloadService
    {
        Task DownloadFileAsync(string url, IProgress<double> progress,
            CancellationToken token);
    }
}
