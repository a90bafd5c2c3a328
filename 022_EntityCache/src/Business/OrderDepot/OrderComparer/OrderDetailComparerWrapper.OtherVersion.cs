/*
 * Pairs an original order detail with its current counterpart, so both can be shown side by side
 * in one comparison row with a compared quantity and fixed edit, delete and match images. Every
 * Original* and Current* property reads through to its detail. When that detail is null, it falls
 * back to an empty Guid, zero, false or an empty string, so a row with only one side still binds.
 * Disposal disposes only the current detail and then raises OnDisposed.
 */
using EntityCache.Utilities;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Threading.Tasks;

namespace EntityCache.Business.OrderDepot.OrderComparer
{
    public class OrderDetailComparerWrapper : Serializable<OrderDetailComparerWrapper>
    {
        public event Func<dynamic, EventArgs, Task> OnDisposed;

        public OrderDetailBusiness OriginalDetail { get; set; }
        public OrderDetailBusiness CurrentDetail { get; set; }
        public decimal ComparedQuantity { get; set; }
        /// <summary>
        /// The decimal is cast to double before formatting, so trailing zeros drop: 2.50 gives
        /// "2.5" and then "2/5". The period is replaced only when the current culture writes it as
        /// the decimal separator.
        /// </summary>
        public string ComparedQuantityForDisplay { get => ((double)ComparedQuantity).ToString().Replace(".","/"); }

        public byte[] EditImage
        {
            get
            {
                return ImageResourceManager.OpenInvoiceEdit;
            }
        }
        public byte[] DeleteImage
        {
            get
            {
                return ImageResourceManager.OpenInvoiceDelete;
            }
        }
        public byte[] MatchImage
        {
            get
            {
                return ImageResourceManager.MatchCompare;
            }
        }
        /// <summary>
        /// A missing detail reports false, so a null side reads as not disposed.
        /// </summary>
        public Boolean CurrentIsDisposed { get => CurrentDetail?.IsDisposed ?? false; }
        public Boolean OriginalIsDisposed { get => OriginalDetail?.IsDisposed ?? false; }

        public Guid OriginalGuid { get => OriginalDetail?.Guid ?? Guid.Empty; }
        public Int32 OriginalOrdinal { get => OriginalDetail?.Ordinal ?? 0 ; }
        public Guid OriginalProductGuid { get => OriginalDetail?.ProductGuid ?? Guid.Empty; }
        public String OriginalProductName { get => OriginalDetail?.ProductNameForDisplay ?? ""; }
        public String OriginalProductCode { get => OriginalDetail?.Code ?? ""; }
        public String OriginalQuantityUnit { get => OriginalDetail?.QuantityUnitForDisplay ?? ""; }
        public Decimal OriginalTotalSum { get => OriginalDetail?.RowSum ?? Decimal.Zero; }
        public Decimal OriginalQuantity { get => OriginalDetail?.Quantity ?? Decimal.Zero; }

        public Int32 CurrentOrdinal { get => CurrentDetail?.Ordinal ?? 0; }
        public Guid CurrentGuid { get => CurrentDetail?.Guid ?? Guid.Empty; }
        public Guid CurrentProductGuid { get => CurrentDetail?.ProductGuid ?? Guid.Empty; }
        public String CurrentProductName { get => CurrentDetail?.ProductNameForDisplay ?? ""; }
        public String CurrentQuantityUnit { get => CurrentDetail?.QuantityUnitForDisplay ?? ""; }
        public Decimal CurrentTotalSum { get => CurrentDetail?.RowSum ?? Decimal.Zero; }
        public Decimal CurrentQuantity { get => CurrentDetail?.Quantity ?? Decimal.Zero; }

        public override void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Only CurrentDetail is disposed here; OriginalDetail is not touched. The event is raised
        /// after the current detail's disposal.
        /// </summary>
        public override void Dispose(Boolean disposing)
        {
            try
            {
                CurrentDetail?.Dispose();
                if (OnDisposed != null) { PacketParser.Utilities.RaiseEvent(OnDisposed,this, new System.EventArgs()); }
            }
            catch (Exception ex)
            {
                // Exceptions from the detail's disposal or from event handlers are logged and
                // swallowed, so Dispose itself does not throw them.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
