/*
 * An abstract base for customer report repositories. It shares one ContextHolder with an
 * OrderPersistenceRepository that the constructor builds from the same holder. Derived classes
 * supply the three abstract report queries. The last-transaction query is handed to the order
 * repository. Dispose releases the order repository first and then the shared context, and it does
 * this at most once.
 */
using EntityCache.Business.Customers;
using EntityCache.Core.Repository.Report;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Report
{
    abstract class CustomerReportsPersistenceRepositoryBase : ICustomerReportsRepository, IDisposable
    {
        #region ---- Dispose ----
        /// <summary>
        /// Set before any release work starts, so a second Dispose call returns at once and never
        /// disposes the order repository or context twice.
        /// </summary>
        private bool _isDisposed = false;
        #endregion ---- Dispose ----
        #region ----- Properties ----
        public ContextHolder DatabaseContext { get; private set; }
        public WebContextHolder Context => DatabaseContext.Context;
        public string ContextGuid => Context?.Guid;
        /// <summary>
        /// Built from the same ContextHolder as this class, so disposing both means the holder's
        /// Dispose can be reached twice. Once from here through the order repository, and once
        /// directly below.
        /// </summary>
        protected OrderPersistenceRepository _order;
        #endregion
        #region ----  Constructor ----
        public CustomerReportsPersistenceRepositoryBase(ContextHolder context)
        {
            DatabaseContext = context;
            _order = new OrderPersistenceRepository(context);
        }
        #endregion
        #region ---- Dispose ----
        public virtual void Dispose()
        {
            try
            {
                // Once the flag is set, later calls do nothing, even if an earlier call threw
                // partway and only logged the error.
                if (_isDisposed) return;
                _isDisposed = true;
                _order.Dispose();
                _order = null;
                DatabaseContext?.Dispose();
                DatabaseContext = null;
            }
            catch (Exception ex)
            {
                // Errors during release are logged and swallowed, so Dispose never throws to its
                // caller.
                Log.Error(ex, "");
            }
        }
        #endregion ---- Dispose ----
        #region ---- Abstract methods ----
        public abstract Task<IEnumerable<RasBedahiBusiness>> GetAllRasBedahi(string contextGuid, DateTime Date1, DateTime Date2,short darsad ,CancellationToken token, string tranName = "");
        public abstract Task<List<TafsilCurrencyGardeshModel>> GetAllTafsilCurrencyAsync(Guid tafsilGuid, DateTime? date1, DateTime? date2, CancellationToken token, string tranName);
        public abstract Task<List<CustomerVisitPriodModel>> GetAllCustomerVisitPriodAsync(CancellationToken token, string tranName);
        #endregion ---- Abstract methods ----
        #region ---- GetAllLastTransaction ----
        /// <summary>
        /// Passes the call straight to the order repository. A failure is logged here and then
        /// rethrown unchanged, so callers still see the original exception.
        /// </summary>
        public async Task<IEnumerable<EntityCache.Business.OrderReportBusiness>> GetAllLastTransactionAsync(Document factorType, CancellationToken token, string tranName)
        {
            IEnumerable<EntityCache.Business.OrderReportBusiness> lastTransactions = null;
            try
            {
                lastTransactions = await _order.GetAllCustomerLastTransactionAsync(factorType, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return lastTransactions;
        }
        #endregion ---- GetAllLastTransaction ----
    }
}
