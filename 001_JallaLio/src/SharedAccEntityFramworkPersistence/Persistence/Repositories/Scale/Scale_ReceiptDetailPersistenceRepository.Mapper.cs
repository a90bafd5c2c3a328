/*
 * Converts receipt detail lines between the Scale_ReceiptDetail entity and
 * Scale_ReceiptDetailBusiness, one direction per MapAsync overload of a nested mapper. Each call
 * returns null for a null source, otherwise updates the given destination or a newly built one. It
 * then assigns thirteen properties, including HeaderRowGuid and the tax and discount totals. The
 * same error handling wraps both directions: cancellations are propagated, and other exceptions
 * are logged and rethrown.
 */
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
    using EntityCache.Business.Scale;
    using EntityCache.Core.Repository.Scale;
    using System.Threading.Tasks;
    using JallaLio.Persistence;
    using PacketParser.Mapping;
    using SharedAccEntityFramworkPersistence.Entities.Scale;
    using PacketParser.Entities;
    using System;
    using System.Threading;

    internal class Scale_ReceiptDetailPersistenceRepository : PersistenceRepository<Scale_ReceiptDetailBusiness, Scale_ReceiptDetail>, IScale_ReceiptDetailRepository
    {

        /// <summary>
        /// Implements both mapping directions so a single mapper object covers reads and writes of
        /// receipt detail lines.
        /// </summary>
        private class mapper : IItemAsyncMapper<Scale_ReceiptDetail, Scale_ReceiptDetailBusiness>, IItemAsyncMapper<Scale_ReceiptDetailBusiness, Scale_ReceiptDetail>
        {

            /// <summary>
            /// Entity to business; the completed task is built with Task.FromResult, so nothing
            /// runs after the method returns.
            /// </summary>
            public Task<Scale_ReceiptDetailBusiness> MapAsync(string contextGuid, Scale_ReceiptDetail source, Scale_ReceiptDetailBusiness destination = default(Scale_ReceiptDetailBusiness), string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    // A null source short-circuits before any allocation, so no empty business
                    // object is created for missing rows.
                    if (source == null)
                    {
                        destination = (null);
                        return Task.FromResult<Scale_ReceiptDetailBusiness>(destination);
                    }
                    if (destination == null)
                    {
                        destination = (new Scale_ReceiptDetailBusiness(contextGuid));
                    }
                    // Totals such as TotalDiscount, TotalDetailTax and TotalPrice are copied
                    // rather than computed from Price, Discount or WeightQuantity, so they arrive
                    // exactly as the source holds them.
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
                    destination.TotalPrice = source.TotalPrice;
                }
                catch (System.OperationCanceledException ex)
                {
                    // Passes cancellations through without logging.
                    throw;
                }
                catch (Exception es)
                {
                    // A message containing the exact phrase is turned into a new
                    // OperationCanceledException, which replaces the original exception and its
                    // stack trace; other messages are logged.
                    if (es.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(es);
                    throw;
                }
                return Task.FromResult<Scale_ReceiptDetailBusiness>(destination);
            }


            /// <summary>
            /// Business to entity; it assigns the same thirteen properties as the overload above.
            /// </summary>
            public Task<Scale_ReceiptDetail> MapAsync(string contextGuid, Scale_ReceiptDetailBusiness source, Scale_ReceiptDetail destination = default(Scale_ReceiptDetail), string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = (null);
                        return Task.FromResult<Scale_ReceiptDetail>(destination);
                    }
                    if (destination == null)
                    {
                        // A new entity is created only when none was passed; a supplied one is
                        // filled in place and returned.
                        destination = (new Scale_ReceiptDetail());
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
                    destination.TotalPrice = source.TotalPrice;
                }
                catch (System.OperationCanceledException ex)
                {
                    throw;
                }
                catch (Exception es)
                {
                    if (es.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(es);
                    throw;
                }
                return Task.FromResult<Scale_ReceiptDetail>(destination);
            }
        }
    }
}
