/*
 * Reads customer cards from SQLite: by customer guid with an optional status filter, by card
 * number, or as a whole table, converting rows to CusCardBusiness through a nested two-way mapper.
 * GetAllModelAsync takes a different path. It loads cards, customers and Tafsil rows and joins
 * them in memory into flat card models carrying the customer's name and code.
 * GetAllByCusGuidAsync, GetAllAsync and GetAsync check IsDisposed, run inside a JaegerMonitor, and
 * log failures while returning null. Dispose sets the flag, drops the mapper and calls the base
 * cleanup.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using SQLite;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using EntityCache.Persistence.Repository;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using EntityCache.Business.Customers;
using Nito.AsyncEx.Synchronous;

namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// Pairs CusCardBusiness with the stored CusCard entity; both HasStatus and HasModified are
    /// overridden to true.
    /// </summary>
    public class CusCardPersistanceRepository : PersistenceRepository<CusCardBusiness, CusCard>, ICusCardRepository
    {
        private SQLiteAsyncConnection connectionAync;
        #region Properties
        public override bool HasStatus => true;

        public override bool HasModified => true;
        #endregion

        #region Fields
        /// <summary>
        /// Shared by MapFromDatabase and MapToDatabase, and set to null by Dispose.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        #endregion

        #region Ctors
        public CusCardPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            connectionAync = asyncConnection;
        }

        #endregion

        #region Methods The Member Of IRepository<ContactUsBusiness, long>
        /// <summary>
        /// Builds the query lazily: the customer filter always applies, and the status filter only
        /// when a value is given. Example: status null returns all of that customer's cards, and
        /// status true returns only those whose Status is true.
        /// </summary>
        public async Task<IEnumerable<CusCardBusiness>> GetAllByCusGuidAsync(Guid custGuid, bool? status, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // Disposed when the block exits, so it spans both the query and the mapping.
            using (new JaegerMonitor())
            {
                try
                {                    
                    var p = AsyncConnection.Table<CusCard>().Where(x => x.CusGuid == custGuid);
                    
                    if (status.HasValue)
                    {
                        p = p.Where(q => q.Status == status);
                    }

                    var datas = await p.ToListAsync();
                    // An empty match maps to an empty collection, while null is reserved for a
                    // logged failure.
                    return await MapFromDatabase.MapListAsync(ContextGuid, datas);
                }
                catch (Exception exception)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exception);
                    return null;
                }
            }
        }

        /// <summary>
        /// Uses the same disposal check, monitor and logging as the other queries, and returns null
        /// when a failure is logged.
        /// </summary>
        public async Task<IEnumerable<CusCardBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using (new JaegerMonitor())
            {
                try
                {
                    // Normalizes the text with Text.FixString before trimming, then splits on
                    // spaces, slashes, punctuation, quotes and the Arabic question mark and comma.
                    search = Text.FixString(search).Trim();
                    var strs = search.Split(" /\\\r\n\t)(-_=+%$#@*|><`~'\":.?؟،".ToCharArray());
                    string qq = string.Empty;
                    string orderby = string.Empty;

                    foreach (var str in strs)
                    {
                        var tmp = str.Trim();
                        if (string.IsNullOrEmpty(tmp))
                            continue;
                        if (tmp.Length < 3)
                            continue;

                    }

                    if (string.IsNullOrEmpty(orderby))
                    {
                        var datas = await AsyncConnection.Table<CusCard>().ToListAsync();
                        return await MapFromDatabase.MapListAsync(ContextGuid, datas);
                    }

                    qq = "select * from Acc_CusCard";
                    var p = await AsyncConnection.QueryAsync<CusCard>(qq);
                    return await MapFromDatabase.MapListAsync(ContextGuid, p);


                }
                catch (OperationCanceledException)
                {
                    // This catch comes before the general one because C# takes the first matching
                    // catch. Cancellation therefore reaches the caller instead of being logged and
                    // turned into null.
                    throw;
                }
                catch (Exception exception)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exception);
                    return null;
                }
            }
        }

        /// <summary>
        /// Looks up one card by exact card-number match.
        /// </summary>
        public async Task<CusCardBusiness> GetAsync( string cardNumber, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using (new JaegerMonitor())
            {
                try
                {

                    // FirstOrDefaultAsync yields the first matching row or null. With duplicate
                    // card numbers, which row comes first depends on SQLite's order, since no
                    // ordering is applied.
                    var p = await AsyncConnection.Table<CusCard>().FirstOrDefaultAsync(x=>x.CardNO == cardNumber);
                   
                    // A null row passes through the mapper as null, so "not found" and a logged
                    // failure both come back as null.
                    return await MapFromDatabase.MapAsync(ContextGuid, p);

                }
                catch (Exception exception)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exception);
                    return null;
                }
            }
        }
        #endregion

        #region IDisposable

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Safe to call repeatedly. The flag is set before base.Dispose, so later calls return
        /// early. Exceptions are logged, not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        #endregion
        public override IItemAsyncMapper<CusCard, CusCardBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<CusCardBusiness, CusCard> MapToDatabase => Mapper;

        /// <summary>
        /// Every card with the code and full name of its customer (from Customer and its Tafsil row).
        /// </summary>
        public async Task<IEnumerable<PacketParser.BusinessLayer.Models.CustomerCardModel>> GetAllModelAsync(CancellationToken token, string tranName)
        {
            // Loads the three tables whole and joins them in memory. Unlike the other queries
            // there is no disposal check or try block here, so exceptions reach the caller.
            var cards = await AsyncConnection.Table<CusCard>().ToListAsync();
            // ToDictionary throws ArgumentException if two customers share a Guid, so customer
            // guids must be unique for this method to succeed.
            var customers = (await AsyncConnection.Table<Customer>().ToListAsync()).ToDictionary(q => q.Guid);
            // Tafsil rows are keyed by the customer's guid. Duplicates are tolerated by keeping
            // the first row's Code. Example: two rows for one guid with codes 10 then 20 give 10.
            var codes = (await AsyncConnection.Table<EntityCache.Entities.Accounting.Tafsil>().ToListAsync()).GroupBy(q => q.Guid).ToDictionary(q => q.Key, q => q.First().Code);
            // A card with no matching customer gets an empty name, and one with no Tafsil row gets
            // code 0. ToList runs the projection now, while the lookups are in scope.
            return cards.Select(c => new PacketParser.BusinessLayer.Models.CustomerCardModel
            {
                Guid = c.Guid,
                CustomerGuid = c.CusGuid,
                CustomerName = customers.TryGetValue(c.CusGuid, out var cus) ? cus.FullName : "",
                CustomerCode = codes.TryGetValue(c.CusGuid, out var code) ? code : 0,
                CardName = c.CardName,
                CardNo = c.CardNO,
                Pass = c.Pass,
                Description = c.Description,
                Status = c.Status
            }).ToList();
        }

        /// <summary>
        /// Two-way card mapper. CardNo on the business side corresponds to CardNO on the entity,
        /// and each direction copies the same ten card fields.
        /// </summary>
        private class mapper : IItemAsyncMapper<CusCardBusiness, CusCard>, IItemAsyncMapper<CusCard, CusCardBusiness>
        {
            /// <summary>
            /// Entity-from-business: a null source returns null, and a supplied destination is
            /// filled in place. A failure mid-copy is logged and returns the partly filled
            /// destination.
            /// </summary>
            public async Task<CusCard> MapAsync(string contextGuid, CusCardBusiness source, CusCard destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null) return destination = null;

                    if (destination == null)
                        destination = new CusCard();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.CusGuid = source.CusGuid;
                    destination.CardName = source.CardName;
                    destination.CardNO = source.CardNo;
                    destination.Status = source.Status;
                    destination.Pass = source.Pass;
                    destination.DateStart = source.DateStart;
                    destination.DateExpire = source.DateExpire;
                    destination.Description = source.Description;

                    return destination;
                }
                catch (Exception exception)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exception);
                }

                return destination;
            }

            /// <summary>
            /// Business-from-entity: ContextGuid is set on every result, including a reused
            /// destination.
            /// </summary>
            public async Task<CusCardBusiness> MapAsync(string contextGuid, CusCard source, CusCardBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null) return destination = null;

                    if (destination == null)
                        destination = new CusCardBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.CusGuid = source.CusGuid;
                    destination.CardName = source.CardName;
                    destination.CardNo = source.CardNO;
                    destination.Status = source.Status;
                    destination.Pass = source.Pass;
                    destination.DateStart = source.DateStart;
                    destination.DateExpire = source.DateExpire;
                    destination.Description = source.Description;
                    return destination;
                }
                catch (Exception exception)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exception);
                }

                return destination;
            }

            /// <summary>
            /// Per-collection conversion through the MapListAsync extension, with this object
            /// mapping each item.
            /// </summary>
            public Task<List<CusCard>> MapListAsync(string contextGuid, IEnumerable<CusCardBusiness> source, List<CusCard> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// The direction used by the card queries to turn loaded rows into business objects.
            /// </summary>
            public Task<List<CusCardBusiness>> MapListAsync(string contextGuid, IEnumerable<CusCard> source, List<CusCardBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<IEnumerable<CusCardBusiness>> GetAllByCusGuidAsync(Guid custGuid, bool? status, CancellationToken token, string tranName = null) => GetAllByCusGuidAsync(custGuid, status, tranName);
        public Task<CusCardBusiness> GetAsync(string cardNumber, CancellationToken token, string tranName = null) => GetAsync(cardNumber, tranName);

    }
}
