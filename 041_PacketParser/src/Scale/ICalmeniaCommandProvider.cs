using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Scale.Provider;

namespace PacketParser.Scale
{
    /// <summary>
    /// Commands of Calmenia scales on top of the shared scale commands: the scale clock, the
    /// access password, the barcode memories and the fetch flag of stored receipts.
    /// scaleNumber selects the device on the connection.
    /// </summary>
    public interface ICalmeniaCommandProvider : IScaleCommandProvider
    {
        Task<DateTime> ReadRtc(int scaleNumber, CancellationToken token = default);
        Task WriteRtc(int scaleNumber, DateTime miladi, CancellationToken token = default);
        Task DisableAccessPassword(int scaleNumber, CancellationToken token = default);
        Task EnableAccessPassword(int scaleNumber, CancellationToken token = default);
        Task<string> ReadAccessPassword(int scaleNumber, CancellationToken token = default);
        Task WriteAccessPassword(int scaleNumber, string password, CancellationToken token = default);
        Task<int> FindFirstBlankMemory(int scaleNumber, int startIndex, CancellationToken token = default);
        Task<string> ReadBarcodeMemory(int scaleNumber, int memoryIndex, CancellationToken token = default);
        Task WriteBarcodeMemory(int scaleNumber, int memoryIndex, string barcode, CancellationToken token = default);
        /// <summary>
        /// Sets the fetch flag of the receipt stored at receiptIndex.
        /// </summary>
        Task SetFetchStatus(int scaleNumber, int receiptIndex, FetchStatus status, CancellationToken token = default);
    }
}
