/*
 * Copies one Scale_ReceiptDetailBusiness onto a given or new object stamped with the caller's
 * context GUID. The copy includes HeaderRowGuid, ItemNumber, product, price, discount, tax,
 * weight, unit and total. MapAsync maps a single item, and MapListAsync sends sequences with this
 * mapper to MapperUtilities.MapListAsync. Callers share the static Instance.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Scale;
using PacketParser.Mapping;
using Serilog;
namespace EntityCache.Mapping.BusinessMappers.Scale
{
    public class Scale_ReceiptDetailMapper : IItemAsyncMapper<Scale_ReceiptDetailBusiness, Scale_ReceiptDetailBusiness>
    {
        #region Singleton Property

        public static Scale_ReceiptDetailMapper Instance { get; private set; } = new Scale_ReceiptDetailMapper();

        #endregion Singleton Property
        public Task<Scale_ReceiptDetailBusiness> MapAsync(string contextGuid, Scale_ReceiptDetailBusiness source, Scale_ReceiptDetailBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                if (source == null)
                {
                    // A null source returns a completed task holding null, and no new object is
                    // created.
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new Scale_ReceiptDetailBusiness(contextGuid);
                }
                destination.Guid = source.Guid;
                destination.HeaderRowGuid = source.HeaderRowGuid;
                destination.ItemNumber = source.ItemNumber;
                destination.ProductGuid = source.ProductGuid;
                destination.Name = source.Name;
                destination.Price = source.Price;
                destination.Discount = source.Discount;
                destination.TotalDiscount = source.TotalDiscount;
                destination.PluTax = source.PluTax;
                destination.TotalDetailTax = source.TotalDetailTax;
                destination.WeightQuantity = source.WeightQuantity;
                destination.Unit = source.Unit;
                // TotalPrice, TotalDiscount and TotalDetailTax are copied as stored. They are not
                // recomputed from Price, Discount, PluTax or WeightQuantity.
                destination.TotalPrice = source.TotalPrice;
                destination.ContextGuid = contextGuid;
            }
            catch (Exception e)
            {
                // Logged and rethrown. Because the method is not async, the exception reaches the
                // caller directly.
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<Scale_ReceiptDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_ReceiptDetailBusiness> source, List<Scale_ReceiptDetailBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
