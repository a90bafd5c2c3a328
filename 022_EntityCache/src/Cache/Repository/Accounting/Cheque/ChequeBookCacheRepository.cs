using EntityCache.Business.Accounting.Cheque;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Cheque;
using EntityCache.Mapping.BusinessMappers.Accounting.Cheque;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Cheque
{
    /// <summary>
    /// this class, is a chequeBookCacheRepository
    /// 
    /// <para>
    ///   this cache repository has built timingCache with key is guid and value is an instance of chequeBookBusiness.
    /// </para>
    ///   
    /// </summary>
    public class ChequeBookCacheRepository : CacheRepository<ChequeBookBusiness>, IChequeBookRepository, IDisposable
    {
        /// <summary>
        /// Set in the constructor and cleared to null in Dispose, so every pass-through method
        /// checks IsDisposed before touching it.
        /// </summary>
        private IChequeBookRepository dbRepository;

        /// <summary>
        /// it has status, always return true
        /// </summary>
        public override bool HasStatus => true;

        /// <summary>
        ///  it has modified, always return true
        /// </summary>
        public override bool HasModified => true;

        /// <summary>
        /// Mapper between business objects of <see cref="ChequeBookBusiness"/>
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<ChequeBookBusiness, ChequeBookBusiness> Mapper => ChequeBookMapper.Instance;

        /// <summary>
        /// ctor: to build instance of  ChequeBookCacheRepository by entire parameters
        /// </summary>
        /// <param name="dbRepository">db repository, to call over cache missed</param>
        /// <param name="CachingTime">cacheing time</param>
        public ChequeBookCacheRepository(IChequeBookRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime, true)
        {
            // IsDisposed is a field of this class, so here it is still false; the check can only
            // fire if the base constructor set it through a virtual path.
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            // Kept as the narrower IChequeBookRepository so the cheque-specific calls below can
            // reach the database store without a cast.
            this.dbRepository = dbRepository;
            // Built after the base constructor has run, because ContextGuid and Mapper come from
            // the base type; the cache is keyed by the record guid.
            TimingCache = new TimingCache<Guid, ChequeBookBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// this property, to access and build timing cache with guid code key and <see cref="ChequeBookBusiness"/> value for chequeBook 
        /// </summary>
        protected override TimingCache<Guid, ChequeBookBusiness> TimingCache { get; set; }

        /// <summary>
        /// Get all chequeBook
        /// </summary>
        /// <param name="bankGuid">chequeBook bank guid, it can be null, to caching all record</param>
        /// <param name="token">cancellation object token, maybe throwning operation cancel exception</param>
        /// <param name="tranName">tranasction name</param>
        /// <returns>list of ChequeBookBusiness</returns>
        public Task<List<ChequeBookBusiness>> GetAllAsync(Guid? bankGuid, CancellationToken token, string tranName)
        {
            // Every public call fails fast once Dispose has run, instead of hitting a null
            // dbRepository and throwing a NullReferenceException.
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            // Goes straight to the database and never reads or fills the timing cache, so a null
            // bankGuid returns every bank's cheque books.
            return dbRepository.GetAllAsync(bankGuid, token, tranName);
        }


        /// <summary>
        ///  get a ChequeBook record by serialNumber
        /// </summary>
        /// <param name="serialNumber">serial number of checque</param>
        /// <param name="bankGuid">bank guid of checque</param>
        /// <param name="token">cancellation object token, maybe throwning operation cancel exception</param>
        /// /// <param name="tranName">tranasction name</param>
        /// <returns>result of search</returns>
        public Task<ChequeBookBusiness> GetAsync(string serialNumber, Guid bankGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            // The serial lookup is not cached either, so the result always reflects the database
            // at the time of the call.
            return dbRepository.GetAsync(serialNumber, bankGuid, token, tranName);
        }


        /// <summary>
        /// remove all chequeBook from a specific, if bankGuid is null, so, treats as all bank
        /// </summary>
        /// <param name="bankGuid">guid of back</param>
        /// <param name="tryCount"> count of retry</param>
        /// <param name="token">cancellation object token, maybe throwning operation cancel exception</param>
        /// /// <param name="tranName">tranasction name</param>
        /// <returns>instance of <see cref="ReturnedSaveFuncInfo"/></returns>
        public Task<ReturnedSaveFuncInfo> RemoveAllAsync(Guid? bankGuid, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            // Rows removed here are not evicted from the timing cache, so cached
            // ChequeBookBusiness entries for that bank can outlive the database rows until they
            // expire.
            return dbRepository.RemoveAllAsync(bankGuid, tryCount, token, tranName);
        }

        /// <summary>
        /// to find next chequebook serial number
        /// </summary>
        /// <param name="BankGuid">bank guid of cheque for generate next serial number</param>
        /// <param name="token">cancellation object token, maybe throwning operation cancel exception</param>
        /// /// <param name="tranName">tranasction name</param>
        /// <returns>serial number</returns>
        public Task<string> NextSerialAsync(Guid BankGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            // The next serial comes only from the database, so two callers that ask before either
            // saves can both receive the same value.
            return dbRepository.NextSerialAsync(BankGuid, token, tranName);
        }

        /// <summary>
        /// to create chequebook, by specific nubmer1 and number2 and bank
        /// </summary>
        /// <param name="number1">first number of list</param>
        /// <param name="number2">last number of list</param>
        /// <param name="bankGuid">bank that chequebook is</param>
        /// <param name="isSadershode">state of sadershode</param>
        /// <param name="tryCount">try count for add record to database</param>
        ///<param name="token">cancellation object token, maybe throwning operation cancel exception</param>
        /// /// <param name="tranName">tranasction name</param>
        /// <returns>result of creation</returns>
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(long number1, long number2, Guid bankGuid, bool isSadershode, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            // Cheque books created from number1 to number2 are written only to the database and
            // are not added to the cache.
            return dbRepository.SaveRangeAsync(number1, number2, bankGuid, isSadershode, tryCount, token, tranName);
        }

        /// <summary>
        /// this property, determines whether this  CacheRepository is disposed 
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// this method, release all resources that allocated by this cache repository
        /// </summary>
        public override void Dispose()
        {
            // Any failure during cleanup is logged and then rethrown, so the caller still sees it.
            try
            {

                // A second call returns at once, which keeps Dispose idempotent.
                if (IsDisposed)
                    return;


                // The flag is set before base.Dispose runs, so calls on other threads are refused
                // even while cleanup is still under way.
                IsDisposed = true;
                dbRepository = null;
                // Releasing the timing cache and other base resources is left to the base class.
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Logged with an empty message, so the exception itself is the only detail in the
                // log.
                Log.Error(ex, "");
                throw;
            }
        }

    }
}
