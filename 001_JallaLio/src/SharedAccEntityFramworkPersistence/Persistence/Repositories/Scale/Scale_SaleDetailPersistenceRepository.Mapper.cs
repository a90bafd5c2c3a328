/*
 * Maps scale sale detail lines between the Scale_SaleDetail entity and Scale_SaleDetailBusiness
 * through a nested mapper that has one MapAsync overload per direction. Eighteen properties are
 * assigned one by one, with the plain price, discount, tax and total figures kept apart from their
 * Accounting counterparts. A null source yields a null result, and an existing destination is
 * updated in place. Cancellations propagate, and any other exception is logged before it is
 * rethrown.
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

    internal class Scale_SaleDetailPersistenceRepository : PersistenceRepository<Scale_SaleDetailBusiness, Scale_SaleDetail>, IScale_SaleDetailRepository
    {

        /// <summary>
        /// Both directions are on one class, so the entity-to-business and business-to-entity
        /// conversions of a sale detail stay side by side.
        /// </summary>
        private class mapper : IItemAsyncMapper<Scale_SaleDetail, Scale_SaleDetailBusiness>, IItemAsyncMapper<Scale_SaleDetailBusiness, Scale_SaleDetail>
        {

            /// <summary>
            /// Entity to business. The result is returned through Task.FromResult, so awaiting it
            /// never yields control.
            /// </summary>
            public Task<Scale_SaleDetailBusiness> MapAsync(string contextGuid, Scale_SaleDetail source, Scale_SaleDetailBusiness destination = default(Scale_SaleDetailBusiness), string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    // Mapping a null source returns null instead of an empty object, so callers
                    // must check the result.
                    if (source == null)
                    {
                        destination = (null);
                        return Task.FromResult<Scale_SaleDetailBusiness>(destination);
                    }
                    if (destination == null)
                    {
                        // Business objects get the caller's contextGuid; entities below are built
                        // without it.
                        destination = (new Scale_SaleDetailBusiness(contextGuid));
                    }
                    // Each assignment copies the source value unchanged; QT, IM, Order and
                    // MyProperty are taken as they stand.
                    destination.ScaleGuid = source.ScaleGuid;
                    destination.ProductGuid = source.ProductGuid;
                    destination.ProductCode = source.ProductCode;
                    destination.ProductName = source.ProductName;
                    destination.PluNumber = source.PluNumber;
                    destination.UnitName = source.UnitName;
                    destination.UnitPrice = source.UnitPrice;
                    destination.Discount = source.Discount;
                    destination.Tax = source.Tax;
                    destination.TotalPrice = source.TotalPrice;
                    destination.QT = source.QT;
                    destination.IM = source.IM;
                    destination.Order = source.Order;
                    // The Accounting figures are copied on their own and not derived from
                    // UnitPrice, Discount or Tax. For example, UnitPrice 500 and
                    // AccountingUnitPrice 450 stay 500 and 450.
                    destination.AccountingUnitPrice = source.AccountingUnitPrice;
                    destination.AccountingDiscount = source.AccountingDiscount;
                    destination.MyProperty = source.MyProperty;
                    destination.AccountingTax = source.AccountingTax;
                    destination.AccountingTotalPrice = source.AccountingTotalPrice;
                }
                catch (System.OperationCanceledException ex)
                {
                    // Cancellation exceptions leave unchanged and are not logged.
                    throw;
                }
                catch (Exception es)
                {
                    // Matching is on the message text only, with ordinal, case-sensitive
                    // comparison. A match becomes a new OperationCanceledException without
                    // logging, while other exceptions are logged and then rethrown.
                    if (es.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(es);
                    throw;
                }
                // Reached only after all eighteen assignments have succeeded.
                return Task.FromResult<Scale_SaleDetailBusiness>(destination);
            }


            public Task<Scale_SaleDetail> MapAsync(string contextGuid, Scale_SaleDetailBusiness source, Scale_SaleDetail destination = default(Scale_SaleDetail), string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = (null);
                        return Task.FromResult<Scale_SaleDetail>(destination);
                    }
                    if (destination == null)
                    {
                        destination = (new Scale_SaleDetail());
                    }
                    destination.ScaleGuid = source.ScaleGuid;
                    destination.ProductGuid = source.ProductGuid;
                    destination.ProductCode = source.ProductCode;
                    destination.ProductName = source.ProductName;
                    destination.PluNumber = source.PluNumber;
                    destination.UnitName = source.UnitName;
                    destination.UnitPrice = source.UnitPrice;
                    destination.Discount = source.Discount;
                    destination.Tax = source.Tax;
                    destination.TotalPrice = source.TotalPrice;
                    destination.QT = source.QT;
                    destination.IM = source.IM;
                    destination.Order = source.Order;
                    destination.AccountingUnitPrice = source.AccountingUnitPrice;
                    destination.AccountingDiscount = source.AccountingDiscount;
                    destination.MyProperty = source.MyProperty;
                    destination.AccountingTax = source.AccountingTax;
                    destination.AccountingTotalPrice = source.AccountingTotalPrice;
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
                return Task.FromResult<Scale_SaleDetail>(destination);
            }
        }
    }
}
