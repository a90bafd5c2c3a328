using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting.Cheque
{
    /// <summary>
    /// Cheques read by their scanned barcode.
    /// </summary>
    public interface ICheScanBarcodeRepository
    {
        /// <summary>
        /// The cheque's code, last change date and status flags, or null when the cheque is unknown.
        /// </summary>
        Task<ChequeForMoveModel> GetChequeForMoveAsync(Guid chequeGuid, string tranName, CancellationToken token);
    }

    public class ChequeForMoveModel
    {
        public long Code { get; set; }
        public DateTime DateChange { get; set; }
        public int Status { get; set; }
    }
}
