/*
 * Converts sale-detail rows between the database entity Scale_SaleDetail and the business object
 * Scale_SaleDetailBusiness for the generic PersistenceRepository base. A single private mapper
 * object serves both directions and is what both MapFromDatabase and MapToDatabase return. Each
 * direction copies the same 18 properties, covering the scale and product identifiers, the price,
 * discount, tax and total values, and their Accounting counterparts. Each item map either fills a
 * destination the caller supplies or creates a new one. List conversion is handed to
 * MapperUtilities with this mapper. Dispose marks the instance as disposed, drops the mapper, then
 * disposes the base.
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
    class Scale_SaleDetailPersistenceRepository : PersistenceRepository<Scale_SaleDetailBusiness, Scale_SaleDetail>, IScale_SaleDetailRepository
    {
        #region Mapper to table - برای نگاشت انتیتی دیتابیس به انتیتی تجاری
        /// <summary>
        /// Read through the two mapping properties. After Dispose it holds null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        /// <summary>
        /// One class implements both IItemAsyncMapper directions, so one instance covers reading
        /// and writing.
        /// </summary>
        private class mapper : IItemAsyncMapper<Scale_SaleDetail, Scale_SaleDetailBusiness>, IItemAsyncMapper<Scale_SaleDetailBusiness, Scale_SaleDetail>
        {
            /// <summary>
            /// Maps a database row into a business object. No step awaits anything, and
            /// Task.FromResult hands back an already completed task.
            /// </summary>
            public Task<Scale_SaleDetailBusiness> MapAsync(string contextGuid, Scale_SaleDetail source, Scale_SaleDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null row yields a null result, and any destination passed in is left as it
                    // was.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // When the caller passes a destination, the same instance is overwritten and
                    // returned. Properties outside the 18 listed keep their existing values. A new
                    // business object receives contextGuid through its constructor.
                    if (destination == null)
                        destination = new Scale_SaleDetailBusiness(contextGuid);
					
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
                catch (OperationCanceledException)
                {
                    // A genuine cancellation is rethrown unchanged and not logged.
                    throw;
                }
                catch (Exception ex)
                {
					// An exception whose message contains either text, such as "Operation
					// cancelled by user.", is replaced by a new OperationCanceledException with no
					// inner exception, and it is not logged.
					if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
						throw new OperationCanceledException();

					// Other errors are written to the error log, and then the same exception is
					// rethrown.
					WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// Maps a business object back into a database row. It uses the same 18 assignments as
            /// the reverse direction, so each copied value survives a round trip. A new row is
            /// created with the parameterless constructor.
            /// </summary>
            public Task<Scale_SaleDetail> MapAsync(string contextGuid, Scale_SaleDetailBusiness source, Scale_SaleDetail destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // Null input gives null output, and any supplied row stays untouched.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // An existing row passed in is updated in place rather than replaced.
                    if (destination == null)
                        destination = new Scale_SaleDetail();
					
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
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
					// Handled the same way as the other direction: these two message texts are
					// reported as cancellation, and everything else is logged and rethrown.
					if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
						throw new OperationCanceledException();
					
					WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<List<Scale_SaleDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_SaleDetail> source, List<Scale_SaleDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Per-item work is delegated to MapperUtilities, which receives this mapper as the
                // converter for each element.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<Scale_SaleDetail>> MapListAsync(string contextGuid, IEnumerable<Scale_SaleDetailBusiness> source, List<Scale_SaleDetail> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }

        /// <summary>
        /// Returns the same mapper object as MapToDatabase.
        /// </summary>
        public override IItemAsyncMapper<Scale_SaleDetail, Scale_SaleDetailBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }
        public override IItemAsyncMapper<Scale_SaleDetailBusiness, Scale_SaleDetail> MapToDatabase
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
        /// Only forwards the context holder to the base constructor.
        /// </summary>
        public Scale_SaleDetailPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                // Guards repeated calls. Because the flag is raised first, a second call returns
                // early even after a failed first attempt.
                if (IsDisposed)
                    return;
                IsDisposed = true;
                #region When disposing, the following disposing starts - در هنگام دیسپوز شدن این مورد شروع به دیسپوز نمودن می کند
                // From here on, MapFromDatabase and MapToDatabase return null.
                Mapper = null;
                #endregion
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Teardown errors are logged and not rethrown.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
