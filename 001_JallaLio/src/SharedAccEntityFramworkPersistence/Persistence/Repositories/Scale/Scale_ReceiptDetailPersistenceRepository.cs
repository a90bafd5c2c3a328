/*
 * Converts receipt-detail rows between the database entity Scale_ReceiptDetail and the business
 * object Scale_ReceiptDetailBusiness, and hands that conversion to the generic
 * PersistenceRepository base. One private mapper instance implements both directions and is
 * returned by both MapFromDatabase and MapToDatabase. Each single-item map copies the same 13
 * properties, either into a destination the caller supplies or into a new one, and finishes before
 * it returns. List mapping goes through MapperUtilities using this same mapper. Dispose clears the
 * mapper before disposing the base, so both mapping properties return null afterwards.
 */
using JallaLio;
using JallaLio.Persistence;
using EntityCache.Business.Scale;
using EntityCache.Core;
using EntityCache.Core.Repository.Scale;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Scale;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
    class Scale_ReceiptDetailPersistenceRepository : PersistenceRepository<Scale_ReceiptDetailBusiness, Scale_ReceiptDetail>, IScale_ReceiptDetailRepository
    {
        #region Mapper to table - برای نگاشت انتیتی دیتابیس به انتیتی تجاری
        /// <summary>
        /// Shared by both mapping properties. Only Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        /// <summary>
        /// Implements both directions on one object, so a single instance serves both reading and
        /// writing.
        /// </summary>
        private class mapper : IItemAsyncMapper<Scale_ReceiptDetail, Scale_ReceiptDetailBusiness>, IItemAsyncMapper<Scale_ReceiptDetailBusiness, Scale_ReceiptDetail>
        {
            /// <summary>
            /// Database-to-business direction. All work is synchronous, and the result is wrapped
            /// with Task.FromResult, so the returned task is already complete.
            /// </summary>
            public Task<Scale_ReceiptDetailBusiness> MapAsync(string contextGuid, Scale_ReceiptDetail source, Scale_ReceiptDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null row maps to a null result. A destination passed in is not touched in
                    // that case, because only the local parameter is cleared.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A supplied destination is filled in place and returned as the same instance.
                    // Only the 13 copied properties change, and anything else on it keeps its
                    // value. The business type takes contextGuid in its constructor.
                    if (destination == null)
                        destination = new Scale_ReceiptDetailBusiness(contextGuid);
					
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
                catch (OperationCanceledException)
                {
                    // Cancellation passes through without being logged.
                    throw;
                }
                catch (Exception ex)
                {
					// These two message texts are turned into a bare OperationCanceledException,
					// so a closed connection looks like a cancellation to callers. The original
					// exception is neither logged nor attached as the inner exception. For
					// example, a message "Invalid operation. The connection is closed." surfaces
					// as OperationCanceledException.
					if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
						throw new OperationCanceledException();

					// Any other failure is logged and then rethrown with its original stack trace.
					WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// Business-to-database direction. It copies the same 13 properties as the method
            /// above, so a round trip keeps each of them. The database entity is built with its
            /// parameterless constructor.
            /// </summary>
            public Task<Scale_ReceiptDetail> MapAsync(string contextGuid, Scale_ReceiptDetailBusiness source, Scale_ReceiptDetail destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new Scale_ReceiptDetail();
					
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
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
					if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
						throw new OperationCanceledException();
					
					WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<List<Scale_ReceiptDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_ReceiptDetail> source, List<Scale_ReceiptDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Mapping each element is left to MapperUtilities, which is given this mapper as
                // the per-item converter.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<Scale_ReceiptDetail>> MapListAsync(string contextGuid, IEnumerable<Scale_ReceiptDetailBusiness> source, List<Scale_ReceiptDetail> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }

        /// <summary>
        /// Both this property and MapToDatabase return the same object.
        /// </summary>
        public override IItemAsyncMapper<Scale_ReceiptDetail, Scale_ReceiptDetailBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }
        public override IItemAsyncMapper<Scale_ReceiptDetailBusiness, Scale_ReceiptDetail> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override bool HasStatus
        {
            get
            {
                return true;
            }
        }
        public override bool HasModified
        {
            get
            {
                return true;
            }
        }

        #endregion
        /// <summary>
        /// The context holder goes straight to the base class. This class keeps no reference to it.
        /// </summary>
        public Scale_ReceiptDetailPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                // The flag is set before any teardown, so a repeated call returns at once even if
                // the first call failed part way through.
                if (IsDisposed)
                    return;
                IsDisposed = true;
                #region When disposing, the following disposing starts - در هنگام دیسپوز شدن این مورد شروع به دیسپوز نمودن می کند
                // Clearing the mapper makes MapFromDatabase and MapToDatabase return null from now
                // on.
                Mapper = null;
                #endregion
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Exceptions raised during teardown are logged here and not rethrown to the
                // caller.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
