/*
 * Reads, saves and removes the lines of an accounting voucher (Sanad_Det rows), converting them
 * between database entities and business objects through the nested mapper. Each method takes its
 * database context from the holder by transaction name. GetAllAsync filters rows by voucher Guid
 * and type, maps them and orders them by Ordinal. SaveRangeAsync maps each business line and adds
 * or updates it by Guid, and RemoveRangeAsync marks a voucher's rows for removal. Both write
 * methods require a transaction name, and failures inside their loops are logged and added to the
 * returned ReturnedSaveFuncInfo instead of being thrown.
 */
using Microsoft.EntityFrameworkCore;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository;
using JallaLio.Entities;
using JallaLio.Model;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Linq.Expressions;

namespace JallaLio.Persistence.Repositories
{
    internal class SanadDetPersistenceRepository : PersistenceRepository<Sanad_DetBusiness, Sanad_Det>, ISanad_DetRepository
    {
        /// <summary>
        /// Set once by Dispose, so a second Dispose call returns at once.
        /// </summary>
        public bool IsDisposed { get; private set; }


        /// <summary>
        /// Both directions use the same nested mapper instance. After Dispose sets Mapper to null,
        /// this property and MapToDatabase return null.
        /// </summary>
        public override IItemAsyncMapper<Sanad_Det, Sanad_DetBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<Sanad_DetBusiness, Sanad_Det> MapToDatabase => Mapper;
        public override bool HasStatus => false;
        public override bool HasModified => false;
        private mapper Mapper { get; set; } = new mapper();

        public SanadDetPersistenceRepository(ContextHolder db) : base(db) { }

        // Lines are kept by the voucher's Guid here (SaveRangeAsync); saving by an int voucher id is
        // another version's form, which nothing calls.
        public Task<ReturnedSaveFuncInfo> SaveListToSanadDetAsync(int SanadGuid, Document SanadType, List<Sanad_DetBusiness> lst, Guid SanadMoeinGuid, Guid SanadTafsilGuid, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();

        /// <summary>
        /// Returns the lines of one voucher, matched by Guid and type and ordered by Ordinal. It
        /// returns null, not an empty list, when there are no lines.
        /// </summary>
        public async Task<List<Sanad_DetBusiness>> GetAllAsync(Guid SanadGuid, Document SanadType, Guid? MoeinGuid, Guid? TafsilGuid, CancellationToken token, string tranName)
        {
            // With an empty tranName this is a context of its own, which the finally block
            // disposes. With a name it is the transaction's shared context, which is left open for
            // the caller.
            Acc_ModelContext db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            using JaegerMonitor jm = new JaegerMonitor();

            try
            {
                // The query is deferred. Both the voucher Guid and the document type must match,
                // so vouchers of different types that share a Guid are kept apart.
                var query = db.Set<Sanad_Det>().Where(x => x.AsGuid == SanadGuid && x.AsType == SanadType);

                // Any() runs a query of its own. When no rows exist the method returns null, so
                // callers must check for null before using the result.
                if (query == null || query.Any() == false)
                    return null;

                // Each row is mapped to a business line, which resolves its account Guids. The
                // ordering runs in memory after mapping, so Ordinals 3, 1, 2 come back as 1, 2, 3.
                return (await MapFromDatabase.MapListAsync(ContextGuid, query, null, tranName, token).ConfigureAwait(false))?.OrderBy(q => ((BaseKhazaneDetail)q).Ordinal)?.ToList();
            }
            catch (ThreadAbortException)
            {
                // Rethrown unlogged so that aborts pass straight through.
                throw;
            }
            catch (OperationCanceledException)
            {
                 throw;
            }
            catch (Exception ex)
            {
                // These two messages are turned into cancellation, so a user cancel or a closed
                // connection reaches the caller as OperationCanceledException and is not logged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                // Any other error is logged and then rethrown unchanged.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Only a context opened by this call is disposed. A transaction's context must
                // stay usable for later calls.
                if(string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
        }


        /// <summary>
        /// Writes every line of a voucher into the transaction's context, keyed by each line's
        /// Guid. The master parameter is not read here.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<Sanad_DetBusiness> items, SanadBusiness master, CancellationToken token, string tranName)
        {
            // Writes must go to a context held by a named transaction, so a missing name is
            // rejected before anything is touched.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // This check sits outside the try block, so an empty or null list reaches the caller
            // as an exception and not as an entry in ret.
            if (items == null || items.Any() == false)
                throw new Exception("this is user log/ items is null or empty/ sender must changed");

            try
            {
                BaseModelContext dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                // Lines are handled in order. A failure stops the loop, and lines handled before
                // it stay in the context.
                foreach (var item in items)
                {
                    // Thrown inside the try block, so it is caught below, logged and added to ret.
                    // For example, with lines A, null, C, only A has been passed to the context.
                    if (item == null)
                        throw new ArgumentException("this is user log/item of list is null!");


                    // No destination is passed, so the mapper builds a new Sanad_Det for each
                    // line.
                    var newItem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                    // The result for each line is gathered into ret, so the caller reads every
                    // outcome from one object.
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(newItem, newItem.Guid).ConfigureAwait(false));
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and stored in ret, and the method still returns
                // normally.
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }



        /// <summary>
        /// Can be called more than once. Errors while disposing are logged and never thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;

                // Dropping the mapper makes the mapping properties return null from this point on.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        /// <summary>
        /// Marks every line of the voucher for deletion in the transaction's context. The rows are
        /// removed only when the caller saves.
        /// </summary>
        // As in the cache side, the line is removed by its Guid; the voucher number only names it.
        public Task<ReturnedSaveFuncInfo> DeleteBySanadNoAsync(int SanadNo, Guid SanadGuid, short tryCount, CancellationToken token, string tranName = "") => RemoveAsync(SanadGuid, tryCount, token, tranName);
        /// <summary>
        /// Marks every row of the voucher's Guid and type for removal in the shared context.
        /// Nothing is deleted until the transaction's context is saved.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using JaegerMonitor jm = new JaegerMonitor();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                // ToList loads the rows into the context, so RemoveRange can track them as
                // deleted.
                var queryNew = dbcontext.Set<Sanad_Det>().Where(x => x.AsGuid == asGuid && x.AsType == asType)?.ToList();

                // When the voucher has no rows nothing is marked, and ret comes back with no
                // values.
                if (queryNew != null && queryNew.Any())
                    dbcontext.Set<Sanad_Det>().RemoveRange(queryNew);
            }
            catch (ThreadAbortException)
            {
                throw ;
            }
            catch (Exception ex)
            {
                // Failures are logged and stored in ret instead of being thrown.
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;

        }


        /// <summary>
        /// Converts voucher lines in both directions. The entity-to-business direction is
        /// asynchronous because account fields are set through async setters.
        /// </summary>
        private class mapper : IItemAsyncMapper<Sanad_DetBusiness, Sanad_Det>, IItemAsyncMapper<Sanad_Det, Sanad_DetBusiness>
        {
            public mapper() { }

            public Task<Sanad_Det> MapAsync(string contextGuid, Sanad_DetBusiness source, Sanad_Det destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                using JaegerMonitor jm = new JaegerMonitor();

                try
                {
                    // A null source maps to a null result in both directions.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A destination passed in is overwritten field by field. Otherwise a new
                    // entity is created.
                    if (destination == null)
                        destination = new Sanad_Det();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.Debit = source.Debit;
                    destination.Credit = source.Credit;
                    destination.DecimalGuid = source.DecimalGuid;
                    // The business RowDesc is stored in the entity's Description column, and the
                    // reverse mapping reads it back.
                    destination.Description = source.RowDesc;
                    destination.Qt = source.Qt;
                    destination.AsType = source.AsType;
                    destination.AsGuid = source.AsGuid;
                    destination.Serial = source.Serial;
                    destination.DateSarresid = source.DateSarresid;
                    // Ordinal is read through the BaseKhazaneDetail cast, so the value stored is
                    // the one that class holds.
                    destination.Ordinal = ((BaseKhazaneDetail)source).Ordinal;
                    // MetaData is stored as a JSON string and parsed back into SanadDetMetaData by
                    // the reverse mapping.
                    destination.MetaData = source.MetaData.ToStringJson();
                    destination.TafsilGuid2 = source.TafsilGuid2;
                    destination.TafsilGuid3 = source.TafsilGuid3;
                    destination.TafsilGuid4 = source.TafsilGuid4;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Has the same cancellation translation as GetAllAsync.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }

            public async Task<Sanad_DetBusiness> MapAsync(string contextGuid, Sanad_Det source, Sanad_DetBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                using JaegerMonitor jm = new JaegerMonitor();

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }


                    if (destination == null)
                        destination = new Sanad_DetBusiness(contextGuid, EnSystem.Accounting, source.AsGuid, source.AsType, source.Ordinal);

                    ((BaseKhazaneDetail)destination).ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    // The account Guids go through async setters that receive the transaction name
                    // and token, not plain assignment.
                    await destination.SetMoeinGuidAsync(source.MoeinGuid, token: token, tranName: tranName).ConfigureAwait(false);

                    await destination.SetTafsilGuidAsync(source.TafsilGuid, tranName: tranName, token: token).ConfigureAwait(false);


                    destination.Debit = source.Debit;
                    destination.Credit = source.Credit;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.RowDesc = source.Description;
                    destination.Qt = source.Qt;
                    destination.AsType = source.AsType;
                    destination.AsGuid = source.AsGuid;
                    destination.Serial = source.Serial;
                    destination.DateSarresid = source.DateSarresid;
                    destination.MetaData = source.MetaData.FromJson<SanadDetMetaData>();

                    // The second to fourth tafsil levels are set through the same kind of async
                    // setters.
                    await destination.SetTafsil2GuidAsync(source.TafsilGuid2, tranName: tranName, token: token).ConfigureAwait(false);

                    await destination.SetTafsil3GuidAsync(source.TafsilGuid3, tranName: tranName, token: token).ConfigureAwait(false);

                    await destination.SetTafsil4GuidAsync(source.TafsilGuid4, tranName: tranName, token: token).ConfigureAwait(false);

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

                return destination;
            }

            public Task<List<Sanad_Det>> MapListAsync(string contextGuid, IEnumerable<Sanad_DetBusiness> source, List<Sanad_Det> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                // Passes the whole list, together with this mapper, to the MapListAsync extension.
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<Sanad_DetBusiness>> MapListAsync(string contextGuid, IEnumerable<Sanad_Det> source, List<Sanad_DetBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
    }
}
