/*
 * Defines the shared base for customer report repositories. Subclasses supply three report
 * queries, while the last-transaction query is passed to an order repository built on the same
 * database context. Disposal releases that order repository and then the context, and only the
 * first call does any work.
 */
using EntityCache.Business;
using EntityCache.Business.Customers;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Core.Repository.Report;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Report
{

    internal abstract class CustomerReportsPersistenceRepositoryBase : ICustomerReportsRepository, IDisposable
    {


        /// <summary>
        /// Set before anything is released, so a failure partway through disposal still stops later
        /// calls from repeating it.
        /// </summary>
        private bool _isDisposed;


        protected OrderPersistenceRepository _order;


        public ContextHolder DatabaseContext { get; private set; }
        public CustomerReportsPersistenceRepositoryBase(ContextHolder context, ITableRelationShipRepository attachmentRepo)
        {
            DatabaseContext = context;
            // The order repository is given the same context holder, which is why Dispose releases
            // it before the context itself.
            _order = new OrderPersistenceRepository(context, attachmentRepo);
        }

        public abstract Task<IEnumerable<RasBedahiBusiness>> GetAllRasBedahi(string contextGuid, DateTime Date1, DateTime Date2, short darsad, CancellationToken token, string tranName = "");

        public abstract Task<List<TafsilCurrencyGardeshModel>> GetAllTafsilCurrencyAsync(Guid tafsilGuid, DateTime? date1, DateTime? date2, CancellationToken token, string tranName);

        public abstract Task<List<CustomerVisitPriodModel>> GetAllCustomerVisitPriodAsync(CancellationToken token, string tranName);

        #region Dispose
        public virtual void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;
                _order.Dispose();
                _order = null;
                DatabaseContext?.Dispose();
                DatabaseContext = null;

            }
            catch (Exception exception)
            {
                // Errors during disposal are logged and swallowed, so Dispose itself never throws.
                WebErrorLog.Instance.StartLog(exception);
            }
        }
        #endregion Dispose
        public async Task<IEnumerable<OrderReportBusiness>> GetAllLastTransactionAsync(Document factorType, CancellationToken token, string tranName)
        {
            IEnumerable<OrderReportBusiness> factors = null;
            try
            {
                factors = await _order.GetAllCustomerLastTransactionAsync(factorType, token, tranName).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                // A user cancel or a closed connection is rethrown as OperationCanceledException
                // without logging, so callers treat it like token cancellation.
                if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(exp);
                // Any other failure is logged and then rethrown with its original stack trace.
                throw;
            }
            return factors;
        }

    }

}
