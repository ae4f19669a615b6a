/*
 * Contract for a downloader that fetches a full URL as raw bytes, with cancellation support.
 */
using System.Threading;
using System.Threading.Tasks;

namespace IxreNex.XmlDownload.Domain.Download;

public interface ICfdiFileDownloader
{
    string MetodoDescarga { get; }
    bool EstaDisponible { get; }
    Task<byte[]> DownloadBytesAsync(string fullUrl, CancellationToken ct);
}
