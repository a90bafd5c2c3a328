/*
 * Pairs one original order line with its current counterpart and a remaining ComparedQuantity, and
 * exposes read-only fields of both lines for display, with fallbacks when a line is missing.
 * Disposing it disposes only the current line and raises OnDisposed, which OrderComparerWrapper
 * uses to add the current quantity back.
 */
using PacketParser;
using PacketParser.Entities;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using EntityCache.Utilities;
using PacketParser.Entities.Interfaces.Accounting.Order;
using Serilog;
using System;
using System.Threading.Tasks;

namespace EntityCache.Business.OrderDepot.OrderComparer
{
    public class OrderDetailComparerWrapper : Serializable<OrderDetailComparerWrapper>
    {
        #region events        
        public event Func<object, EventArgs, Task> OnDisposed;
        #endregion

        #region properties
        public OrderDetailBusiness OriginalDetail { get; set; }
        public OrderDetailBusiness CurrentDetail { get; set; }
        public decimal ComparedQuantity { get; set; }
        /// <summary>
        /// Goes through double and replaces the decimal point with a slash, so 2.5 shows as 2/5
        /// where the current culture writes a period.
        /// </summary>
        public string ComparedQuantityForDisplay => ((double)ComparedQuantity).ToString().Replace(".", "/");
        #endregion

        #region actions
        public byte[] EditImage => ImageResourceManager.OpenInvoiceEdit;
        public byte[] DeleteImage => ImageResourceManager.OpenInvoiceDelete;
        public byte[] MatchImage => ImageResourceManager.MatchCompare;
        #endregion

        #region readonly      
        /// <summary>
        /// False when the line is null, so a missing line does not count as disposed; the comparer
        /// filters on both flags.
        /// </summary>
        public bool CurrentIsDisposed => CurrentDetail?.IsDisposed ?? false;      
        public bool OriginalIsDisposed => OriginalDetail?.IsDisposed ?? false;      



        /// <summary>
        /// These fall back to Guid.Empty, 0 or an empty string when OriginalDetail is null, and the
        /// Current ones do the same for CurrentDetail.
        /// </summary>
        public Guid OriginalGuid => OriginalDetail?.Guid ?? Guid.Empty;
        public int OriginalOrdinal => OriginalDetail?.Ordinal ?? 0;
        public Guid OriginalProductGuid => OriginalDetail?.ProductGuid ?? Guid.Empty;
        public string OriginalProductName => OriginalDetail?.ProductNameForDisplay ?? "";
        public string OriginalProductCode => OriginalDetail?.Code ?? "";
        public string OriginalQuantityUnit => OriginalDetail?.QuantityUnitForDisplay ?? "";
        public decimal OriginalTotalSum => OriginalDetail?.RowSum ?? 0;
        public decimal OriginalQuantity => OriginalDetail?.Quantity ?? 0;


        public int CurrentOrdinal => CurrentDetail?.Ordinal ?? 0;
        public Guid CurrentGuid => CurrentDetail?.Guid ?? Guid.Empty;
        public Guid CurrentProductGuid => CurrentDetail?.ProductGuid ?? Guid.Empty;
        public string CurrentProductName => CurrentDetail?.ProductNameForDisplay ?? "";
        public string CurrentQuantityUnit => CurrentDetail?.QuantityUnitForDisplay ?? "";
        public decimal CurrentTotalSum => CurrentDetail?.RowSum ?? 0;
        public decimal CurrentQuantity => CurrentDetail?.Quantity ?? 0;




        #endregion

        #region public method & functions
        public override void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Runs again on every call, since there is no disposed flag; OriginalDetail is left alone
        /// and CurrentDetail stays assigned for OnDisposed handlers. Failures are logged, then
        /// rethrown.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            try
            {
                CurrentDetail?.Dispose();

                if (OnDisposed != null)
                    OnDisposed?.RaiseEvent(this, new EventArgs());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion
    }
}
