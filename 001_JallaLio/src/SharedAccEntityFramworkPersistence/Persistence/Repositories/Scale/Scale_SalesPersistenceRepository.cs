/*
 * Converts sales header rows between the database entity Scale_Sales and the business object
 * Scale_SalesBusiness for the generic PersistenceRepository base. A private mapper class
 * implements both directions, and a single instance of it is returned by both MapFromDatabase and
 * MapToDatabase. Both directions copy the same 28 properties: dates, totals, scale and clerk
 * identifiers, the Accounting figures and registration details, and Guid. Each item map either
 * fills a caller-supplied destination or creates a new one, and it completes synchronously. Lists
 * are mapped by MapperUtilities through this same mapper. Dispose is guarded against repeated
 * calls; it clears the mapper and then disposes the base.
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
    class Scale_SalesPersistenceRepository : PersistenceRepository<Scale_SalesBusiness, Scale_Sales>, IScale_SalesRepository
    {
        #region Mapper to table - برای نگاشت انتیتی دیتابیس به انتیتی تجاری
        /// <summary>
        /// Backs MapFromDatabase and MapToDatabase. Dispose replaces it with null, after which both
        /// properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        /// <summary>
        /// Both directions live on one class, so one instance is enough for reading and for
        /// writing.
        /// </summary>
        private class mapper : IItemAsyncMapper<Scale_Sales, Scale_SalesBusiness>, IItemAsyncMapper<Scale_SalesBusiness, Scale_Sales>
        {
            /// <summary>
            /// Converts a database row to a business object. Every assignment runs on the calling
            /// thread, and Task.FromResult returns a task that is already complete.
            /// </summary>
            public Task<Scale_SalesBusiness> MapAsync(string contextGuid, Scale_Sales source, Scale_SalesBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // For a null row the result is null, and a destination the caller passed in
                    // keeps its current state because only the parameter variable is cleared.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A supplied destination is updated in place and returned as the same
                    // instance, so the 28 properties below are overwritten and any others stay as
                    // they were. New business objects are constructed with contextGuid.
                    if (destination == null)
                        destination = new Scale_SalesBusiness(contextGuid);

					// The assignments are independent of each other. If one throws, the properties
					// before it are already set on the destination, and the exception leaves
					// through the handlers below.
					destination.TotalBarcode = source.TotalBarcode;

					destination.MemoryGuid = source.MemoryGuid;

					destination.DateM = source.DateM;

					destination.DateSH = source.DateSH;

					destination.ReadDateM = source.ReadDateM;

					destination.MyProperty = source.MyProperty;

					destination.ReadDateSH = source.ReadDateSH;

					destination.PortIP = source.PortIP;

					destination.Count = source.Count;

					destination.Sum = source.Sum;

					destination.Tax = source.Tax;

					destination.Discount = source.Discount;

					destination.TotalSum = source.TotalSum;

					destination.ScaleNumber = source.ScaleNumber;

					destination.ScaleGuid = source.ScaleGuid;

					destination.FactorNumber = source.FactorNumber;

					destination.ClerkNumber = source.ClerkNumber;

					destination.ScaleName = source.ScaleName;

					destination.AccountingSum = source.AccountingSum;

					destination.AccountingDiscount = source.AccountingDiscount;

					destination.AccountingTax = source.AccountingTax;

					destination.AccountingTotalSum = source.AccountingTotalSum;

					destination.AccountingRegisterGuid = source.AccountingRegisterGuid;

					destination.AccountingRegisterTime = source.AccountingRegisterTime;

					destination.CustomerFullName = source.CustomerFullName;

					destination.AccountingFactorNumber = source.AccountingFactorNumber;

					destination.AccountingRegisterStatus = source.AccountingRegisterStatus;

					destination.Guid = source.Guid;
				}
                catch (OperationCanceledException)
                {
                    // Cancellation raised during mapping is rethrown unchanged and not logged.
                    throw;
                }
                catch (Exception ex)
                {
					// Either of these two message fragments turns the failure into a bare
					// OperationCanceledException. For example, a message "Invalid operation. The
					// connection is closed." reaches the caller as a cancellation, and the
					// original exception is neither logged nor kept as the inner exception.
					if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
						throw new OperationCanceledException();

					// All remaining failures are logged and then rethrown with the original stack
					// trace.
					WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// Converts a business object to a database row using the same 28 assignments, so each
            /// copied property survives a round trip. New rows come from the parameterless
            /// constructor.
            /// </summary>
            public Task<Scale_Sales> MapAsync(string contextGuid, Scale_SalesBusiness source, Scale_Sales destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // Null input returns null, and any row passed in is left unchanged.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A row passed by the caller is filled in place, which lets an already loaded
                    // row be updated without creating a new one.
                    if (destination == null)
                        destination = new Scale_Sales();

					destination.TotalBarcode = source.TotalBarcode;

					destination.MemoryGuid = source.MemoryGuid;

					destination.DateM = source.DateM;

					destination.DateSH = source.DateSH;

					destination.ReadDateM = source.ReadDateM;

					destination.MyProperty = source.MyProperty;

					destination.ReadDateSH = source.ReadDateSH;

					destination.PortIP = source.PortIP;

					destination.Count = source.Count;

					destination.Sum = source.Sum;

					destination.Tax = source.Tax;

					destination.Discount = source.Discount;

					destination.TotalSum = source.TotalSum;

					destination.ScaleNumber = source.ScaleNumber;

					destination.ScaleGuid = source.ScaleGuid;

					destination.FactorNumber = source.FactorNumber;

					destination.ClerkNumber = source.ClerkNumber;

					destination.ScaleName = source.ScaleName;

					destination.AccountingSum = source.AccountingSum;

					destination.AccountingDiscount = source.AccountingDiscount;

					destination.AccountingTax = source.AccountingTax;

					destination.AccountingTotalSum = source.AccountingTotalSum;

					destination.AccountingRegisterGuid = source.AccountingRegisterGuid;

					destination.AccountingRegisterTime = source.AccountingRegisterTime;

					destination.CustomerFullName = source.CustomerFullName;

					destination.AccountingFactorNumber = source.AccountingFactorNumber;

					destination.AccountingRegisterStatus = source.AccountingRegisterStatus;

					destination.Guid = source.Guid;
				}
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
					// Same translation as the other direction: these texts become cancellation,
					// and anything else is logged and rethrown.
					if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
						throw new OperationCanceledException();
					
					WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<List<Scale_SalesBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_Sales> source, List<Scale_SalesBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // MapperUtilities walks the source and uses this mapper for each element; the
                // arguments are forwarded exactly as received.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<Scale_Sales>> MapListAsync(string contextGuid, IEnumerable<Scale_SalesBusiness> source, List<Scale_Sales> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }

        /// <summary>
        /// Returns the same mapper as MapToDatabase, because one object implements both interfaces.
        /// </summary>
        public override IItemAsyncMapper<Scale_Sales, Scale_SalesBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }
        public override IItemAsyncMapper<Scale_SalesBusiness, Scale_Sales> MapToDatabase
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
        /// Forwards the context holder to the base constructor. This class stores no copy of it.
        /// </summary>
        public Scale_SalesPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                // The flag is raised before any teardown, so a later call returns at once even if
                // an earlier call threw part way through.
                if (IsDisposed)
                    return;
                IsDisposed = true;
                #region When disposing, the following disposing starts - در هنگام دیسپوز شدن این مورد شروع به دیسپوز نمودن می کند
                // Dropping the mapper makes both mapping properties return null for the rest of
                // this instance's life.
                Mapper = null;
                #endregion
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Exceptions from clearing the mapper or from base.Dispose are logged here and are
                // not rethrown.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
