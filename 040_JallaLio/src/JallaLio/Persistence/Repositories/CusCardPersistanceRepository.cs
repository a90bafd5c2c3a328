/*
 * Reads customer cards through an EF Core context and converts them between database rows
 * (CusCard) and business objects (CusCardBusiness). Each query method asks the inherited context
 * holder for a context keyed by transaction name, builds a query, and maps the rows through the
 * nested mapper. The context is disposed only when no transaction name was given, so a named
 * transaction keeps its context open across calls. The nested mapper handles both directions, and
 * its list methods pass this same instance to MapperUtilities. Dispose clears the mapper before
 * handing off to the base class.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business.Customers;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace JallaLio.Persistence.Repositories
{
    class CusCardPersistanceRepository :
         PersistenceRepository<CusCardBusiness, CusCard>

        
        , ICusCardRepository
    {
        

        #region Constructors
        /// <summary>
        /// One instance backs both MapFromDatabase and MapToDatabase. Dispose sets it to null, and
        /// after that both properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        
        #endregion
        #region Properties
        public override IItemAsyncMapper<CusCard, CusCardBusiness> MapFromDatabase
        {
            get { return Mapper; }
        }
        public override IItemAsyncMapper<CusCardBusiness, CusCard> MapToDatabase
        {
            get{ return Mapper; }
        }
        public override IItemMapper<CusCard, CusCardBusiness> MapFromDatabaseNoneAsync
        {
            // Only asynchronous mapping exists, so any read of this property throws
            // NotSupportedException.
            get { throw new NotSupportedException(); }
        }
        /// <summary>
        /// Constant true, matching the Status field that the mapper copies in both directions.
        /// </summary>
        public override bool HasStatus
        {
			get { return true; }
        }
        /// <summary>
        /// Constant true, matching the Modified field that the mapper copies in both directions.
        /// </summary>
        public override bool HasModified
        {
            get { return true; }
        }
        /// <summary>
        /// Set once by Dispose, so later Dispose calls return at once.
        /// </summary>
        public bool IsDisposed { get; private set; }
        #endregion

        public CusCardPersistanceRepository(ContextHolder db)
            : base(db)
        {
        }


        /// <summary>
        /// Filters by customer guid and, when given, by status. The query goes to the mapper
        /// unmaterialized, and that call is awaited before the finally block can dispose the
        /// context.
        /// </summary>
        public async Task<IEnumerable<CusCardBusiness>> GetAllByCusGuidAsync(Guid custGuid,
            bool? status, CancellationToken token, string tranName)
        {
            // Declared outside the try so the finally block can reach the context.
            Acc_ModelContext context = null;
            using var monitor = new JaegerMonitor();
            try
            {
                var dbContext = this.dbContext.GetContextAsync(tranName);
                context = (Acc_ModelContext)await dbContext;
                var dbSet = context.CustomerCard;
               
                var queryAble = dbSet?.
                    Where(x => x.CusGuid == custGuid);

                // A null status applies no status filter. For example, false keeps only the rows
                // whose Status is false.
                if (status.HasValue)
                    queryAble = queryAble?.Where(q => q.Status == status);

              

                return await MapFromDatabase
                    .MapListAsync(ContextGuid, queryAble, null, tranName, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"");
                throw;
            }
            finally
            {
                // With a transaction name, the context belongs to that transaction and stays open
                // for later calls.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

        public async Task<IEnumerable<CusCardBusiness>> GetAllAsync(
                                                                      string search,
                                                                      CancellationToken token,
                                                                      bool? status,
                                                                      string tranName)
        {
            Acc_ModelContext context = null;
            using var monitor = new JaegerMonitor();
            try
            {
                var dbContext = this.dbContext.GetContextAsync(tranName);
                context = (Acc_ModelContext)await dbContext;
                // A null search leaves words null. The loop below then uses an empty list, so no
                // text filter is applied.
                var words = search?.FixString()?.SplitString();

                // Cancellation here returns null instead of throwing, so callers must handle a
                // null result.
                if (token.IsCancellationRequested)
                    return null;


                IQueryable<CusCard> queryAble = context.CustomerCard;

                // Each non-empty word adds its own Where clause, so the words are ANDed. If the
                // search splits into "gold" and "2020", a row must contain both words, each in
                // either Description or CardName.
                foreach (var word in words ?? new List<string>())
                    if (!string.IsNullOrEmpty(word))
                        queryAble = queryAble.Where(p =>
                         EF.Functions.Like(p.Description, $"%{word}%")
                         || EF.Functions.Like(p.CardName, $"%{word}%")
                         );

             

                if (status.HasValue)
                    queryAble = queryAble.Where(p => p.Status == status.Value);

                if (token.IsCancellationRequested)
                    return null;

                // ToList runs the query here, before mapping. GetAllByCusGuidAsync, by contrast,
                // hands over the raw query.
                return await MapFromDatabase.
                     MapListAsync(ContextGuid, queryAble.ToList(), null, tranName, token);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown without logging. Every other exception is logged first.
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

        /// <summary>
        /// Unlike the other queries, this one gets its context before the try block. It matches on
        /// CardNo and takes the first matching row.
        /// </summary>
        public async Task<CusCardBusiness> GetAsync(string cardNumber, CancellationToken token, string tranName)
        {
            var dbContext = this.dbContext.GetContextAsync(tranName);
            Acc_ModelContext context = (Acc_ModelContext)await dbContext;
            using var monitor = new JaegerMonitor();
            try
            {
                var modelDb = await context.CustomerCard
                    .FirstOrDefaultAsync(p => p.CardNo == cardNumber, token);

                // No matching card returns null without calling the mapper.
                if (modelDb == null)
                    return null;

                return await MapFromDatabase.MapAsync(ContextGuid, modelDb, null, tranName, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

        #region Mapper
        /// <summary>
        /// Implements both mapping directions, so one object serves reads and writes.
        /// </summary>
        class mapper :
         IItemAsyncMapper<CusCardBusiness, CusCard>,
            IItemAsyncMapper<CusCard, CusCardBusiness>
        {
            /// <summary>
            /// Business to database. A null source yields null. Otherwise it fills the given
            /// destination or a new CusCard, and replaces null CardName, CardNo, Pass and
            /// Description with empty strings.
            /// </summary>
            public Task<CusCard> MapAsync(string contextGuid,
                CusCardBusiness source, CusCard destination = null,
                string tranName = "", CancellationToken token = new CancellationToken())
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new CusCard();

	
	destination.Guid = source.Guid;
	destination.Modified = source.Modified;
	destination.CusGuid = source.CusGuid;
	destination.CardName = source.CardName ?? "";
	destination.CardNo = source.CardNo ?? "";
	destination.Status = source.Status;
	destination.Pass = source.Pass ?? "";
	destination.DateStart = source.DateStart;
	destination.DateExpire = source.DateExpire;
	destination.Description = source.Description ?? "";
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Database to business. Strings are copied as they are, with no null replacement.
            /// ContextGuid is set even when the caller supplies a destination.
            /// </summary>
            public Task<CusCardBusiness> MapAsync(string contextGuid,
                CusCard source, CusCardBusiness destination = null,
                string tranName = "", CancellationToken token = new CancellationToken())
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new CusCardBusiness(contextGuid);

                	destination.ContextGuid = contextGuid ;
	destination.Guid = source.Guid;
	destination.Modified = source.Modified;
	destination.CusGuid = source.CusGuid;
	destination.CardName = source.CardName ;
	destination.CardNo = source.CardNo ;
	destination.Status = source.Status;
	destination.Pass = source.Pass ;
	destination.DateStart = source.DateStart;
	destination.DateExpire = source.DateExpire;
	destination.Description = source.Description ;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"");
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// Delegates each item to the single-item MapAsync through MapperUtilities. The token
            /// is not passed on.
            /// </summary>
            public Task<List<CusCard>> MapListAsync(
                string contextGuid,
                IEnumerable<CusCardBusiness> source,
                List<CusCard> destination = null,
                string tranName = "",
                CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<
             CusCardBusiness,
             CusCard
                >(
                source,
                contextGuid,
                this,
                destination,
                tranName);
            }

            /// <summary>
            /// Same delegation in the database-to-business direction. The token is not passed on
            /// here either.
            /// </summary>
            public Task<List<CusCardBusiness>> MapListAsync(
                string contextGuid,
                IEnumerable<CusCard> source,
                List<CusCardBusiness> destination = null,
                string tranName = "",
                CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<
                 CusCard,
                    CusCardBusiness
                >(
                source,
                contextGuid,
                this,
                destination,
                tranName);
            }
        }
        #endregion

        /// <summary>
        /// Only the first call does any work. Any exception is logged and swallowed rather than
        /// rethrown.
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
            catch (Exception ex)
            {
                Log.Error(ex, $"");
            }
        }

        /// <summary>
        /// Projects straight to CustomerCardModel inside the query, skipping the mapper. Customer
        /// code and name come from the Customers and Tafsil navigations in the same query.
        /// ToListAsync runs it before the finally block can dispose the context.
        /// </summary>
        public async Task<IEnumerable<PacketParser.BusinessLayer.Models.CustomerCardModel>> GetAllModelAsync(
            CancellationToken token, string tranName)
        {
            Acc_ModelContext context = null;
            using var monitor = new JaegerMonitor();
            try
            {
                var dbContext = this.dbContext.GetContextAsync(tranName);
                context = (Acc_ModelContext)await dbContext;
                return await context.CustomerCard
                    .Select(q => new PacketParser.BusinessLayer.Models.CustomerCardModel
                {
                    CardName = q.CardName,
                    CardNo = q.CardNo,
                    CustomerCode = q.Customers.Tafsil.Code,
                    CustomerGuid = q.CusGuid,
                    CustomerName = q.Customers.FullName,
                    Description = q.Description,
                    Guid = q.Guid,
                    Pass = q.Pass,
                    Status = q.Status
                }).ToListAsync(token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

    }
}
