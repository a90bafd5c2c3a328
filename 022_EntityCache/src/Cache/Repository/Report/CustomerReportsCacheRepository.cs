/*
 * Implements the customer reports repository by delegating each report query to an inner
 * repository. It has no cache and no base class. It keeps its own disposed flag, exposed through
 * IsDisposed. Dispose sets the flag, disposes the inner repository and drops the reference, so the
 * reference is owned by this object once it is handed in.
 */
using EntityCache.Business;
using EntityCache.Business.Customers;
using EntityCache.Core.Repository.Report;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Report
{
    public class CustomerReportsCacheRepository : ICustomerReportsRepository, IDisposable
    {
        /// <summary>
        /// Starts false and becomes true on the first Dispose call. It is never reset.
        /// </summary>
        private bool _isDisposed = false;
        public bool IsDisposed { get { return _isDisposed; } }

        private ICustomerReportsRepository _dbRepository;

        public CustomerReportsCacheRepository(ICustomerReportsRepository dbRepository, int CachingTimeSeconds)
        {
            _dbRepository = dbRepository;
        }

        public void Dispose()
        {
            try
            {
                // The early return makes Dispose idempotent, so the inner repository is disposed
                // at most once.
                if (_isDisposed) return;

                // The flag is set before the inner repository is disposed, so a call that arrives
                // during that disposal already sees this object as disposed.
                _isDisposed = true;

                // The null-conditional call skips disposal when no inner repository was supplied.
                _dbRepository?.Dispose();
                _dbRepository = null;
            }
            catch (Exception exc)
            {
                // The error is logged and rethrown, so the caller still sees the disposal failure.
                Log.Error(exc, "");
                throw;
            }
        }

        /// <summary>
        /// Hands the token and transaction name to the inner repository and returns its task
        /// directly.
        /// </summary>
        public Task<List<CustomerVisitPriodModel>> GetAllCustomerVisitPriodAsync(CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllCustomerVisitPriodAsync(token, tranName);
        }

        public Task<IEnumerable<OrderReportBusiness>> GetAllLastTransactionAsync(Document factorType, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllLastTransactionAsync(factorType, token, tranName);
        }

        /// <summary>
        /// The context guid, date range and percentage go through unchanged. tranName is optional
        /// here and, when supplied, is forwarded as given.
        /// </summary>
        public Task<IEnumerable<RasBedahiBusiness>> GetAllRasBedahi(string contextGuid, DateTime Date1, DateTime Date2, short darsad, CancellationToken token, string tranName = "")
        {
            return _dbRepository.GetAllRasBedahi(contextGuid, Date1, Date2, darsad, token, tranName);
        }

        /// <summary>
        /// The nullable dates are passed as is, and the inner repository decides what a missing
        /// bound means.
        /// </summary>
        public Task<List<TafsilCurrencyGardeshModel>> GetAllTafsilCurrencyAsync(Guid tafsilGuid, DateTime? date1, DateTime? date2, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllTafsilCurrencyAsync(tafsilGuid, date1, date2, token, tranName);
        }
    }
}
