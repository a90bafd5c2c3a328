/*
 * Stores and loads ReceptionHavale detail rows for the accounting context, and answers two queries
 * on them: whether a STAN is already used for the same bank Tafsil, and which masters have a wage
 * price but no wage Guid. Reads open an Acc_ModelContext through the shared ContextHolder. They
 * dispose it themselves only when no transaction name is given, so with a transaction the context
 * stays open for later calls in it. Saving needs a transaction name and passes the work to the
 * base master repository. The nested mapper converts in both directions between
 * ReceptionHavaleBusiness and the database entity.
 */
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository.Accounting.Details;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories.Accounting.Details
{
    /// <summary>
    /// Uses one private mapper for both directions, and adds the two queries named by
    /// IReceptionHavaleRepository to the base master repository.
    /// </summary>
    internal class ReceptionHavalePersistenceRepository : PersistenceMasterRepository<ReceptionHavaleBusiness, Entities.Details.ReceptionHavale>, IReceptionHavaleRepository
    {
        /// <summary>
        /// Set by Dispose so that a second call returns at once.
        /// </summary>
        public bool IsDisposed { get; private set; } = false;

        public ReceptionHavalePersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Returns true when another row already has the same STAN and TafsilGuid. Excluding the
        /// row whose Guid equals guid lets an edited row pass the check against itself. Example:
        /// saving row A with STAN "123" for bank B is true only if some other row for B also has
        /// STAN "123".
        /// </summary>
        public async Task<bool> IsPeygiriNumberTekrariAsync(string number, Guid guid, Guid bankGuid, CancellationToken token, string tranName)
        {
            // With an empty tranName this context belongs to the call and is disposed in finally.
            // With a name it belongs to the transaction and is left open.
            Acc_ModelContext? dbAcc = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var m = await dbAcc.ReceptionHavale.FirstOrDefaultAsync(p => p.STAN == number && p.TafsilGuid == bankGuid && p.Guid != guid, token).ConfigureAwait(false);
                return m != null;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // These two provider messages are turned into OperationCanceledException, so
                // callers see a cancel, not a logged failure.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbAcc.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Both map properties return the same mapper instance, which implements both directions.
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<Entities.Details.ReceptionHavale, ReceptionHavaleBusiness> MapFromDatabase => Mapper;

        public override PacketParser.Mapping.IItemAsyncMapper<ReceptionHavaleBusiness, Entities.Details.ReceptionHavale> MapToDatabase => Mapper;

        /// <summary>
        /// Cleared by Dispose, so neither map property should be used after disposal.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();


        /// <summary>
        /// Runs only once, and any exception is logged and swallowed rather than thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        /// <summary>
        /// Needs a transaction name because the base save writes the detail rows inside that
        /// transaction. An empty or null name throws before any work is done.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<ReceptionHavaleBusiness> item, Guid masterGuid, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("TranName");
            }

            using JaegerMonitor monitor = new("SaveAsync");
            ReturnedSaveFuncInfo? ret = new();
            try
            {
                var old = await GetAllAsync(masterGuid: masterGuid, token: token,tranName: tranName).ConfigureAwait(false);
                if (old != null && old.Any())
                {
                    foreach (var exist in old)
                    {
                        var _ = item!.FirstOrDefault(q => q.Guid == exist.Guid);
                    }
                }
                // The base master repository does the actual save of the rows under masterGuid.
                return await base.SaveAsync(item, masterGuid, token, tranName).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;

        }

        /// <summary>
        /// Finds rows that carry a positive WagePrice but have a null or empty WageGuid, and
        /// returns their MasterGuid values. There is one entry per row, so a master with several
        /// such rows appears several times.
        /// </summary>
        public async Task<List<Guid>> GetAllMasterGuidsForFixWageAsync(CancellationToken token, string tranName)
        {
            Acc_ModelContext? dbAcc = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var old = await dbAcc.ReceptionHavale.Where(q => (q.WageGuid ?? Guid.Empty) == Guid.Empty && q.WagePrice > 0).ToListAsync(token).ConfigureAwait(false);
                if (old != null && old.Any())
                {
                    return old.Select(q => q.MasterGuid).ToList();
                }
                // When no row matches, the result is null, not an empty list.
                return null;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Disposes only a context the call opened itself, using the same ownership rule as
                // IsPeygiriNumberTekrariAsync.
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbAcc.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Copies fields one by one. Writing to the database adds defaults and derived values.
        /// Reading back goes through setters on the business object for Price and Ordinal.
        /// </summary>
        private class mapper : IItemAsyncMapper<ReceptionHavaleBusiness, Entities.Details.ReceptionHavale>, IItemAsyncMapper<Entities.Details.ReceptionHavale, ReceptionHavaleBusiness>
        {
            /// <summary>
            /// Runs synchronously and wraps the result in a completed task. A null source gives a
            /// null result, and a supplied destination is filled in place.
            /// </summary>
            public Task<Entities.Details.ReceptionHavale?> MapAsync(string contextGuid, ReceptionHavaleBusiness source, Entities.Details.ReceptionHavale destination = default, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new Entities.Details.ReceptionHavale();
                    destination.Guid = source.Guid;
                    destination.Date = source.Date;
                    destination.MasterGuid = source.MasterGuid;
                    // A null Description or Number is stored as an empty string.
                    destination.Description = source.Description ?? "";
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.Number = source.Number ?? "";
                    destination.Price = source.Price;
                    destination.Type = source.HavaleType;
                    destination.TerminalId = source.TerminalId;
                    destination.PAN = source.PAN;
                    destination.STAN = source.STAN;
                    destination.RRN = source.RRN;
                    destination.MerchantId = source.MerchantId;
                    destination.MessageId = source.MessageId;
                    destination.DateTasviye = source.DateTasviye;

                    destination.Qt = source.Qt;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.BankRealAccount = source.BankRealAccount;

                    // Modified is stamped with local time on every mapping to the database, not
                    // copied from the source.
                    destination.Modified = DateTime.Now;
                    // Any DateTasviye more than twenty years in the past is replaced with now. An
                    // unset DateTime.MinValue is one such case, so it becomes the save time.
                    if (destination.DateTasviye < DateTime.Now.AddYears(-20))
                    {
                        destination.DateTasviye = DateTime.Now;
                    }
                    // MetaData is stored as a JSON string and parsed back with FromJson when read.
                    destination.MetaData = source.MetaData.ToStringJson();
                    destination.Ordinal = source.Ordinal;
                    destination.WageGuid = source.WageGuid;
                    destination.WageTafsilGuid = source.WageTafsilGuid;
                    destination.WageMoeinGuid = source.WageMoeinGuid;
                    destination.WagePrice = source.WagePrice;
                    // DateUtc is worked out from Date, not taken from the source. A Date of
                    // unspecified kind is treated as local time by ToUniversalTime.
                    destination.DateUtc = destination.Date.ToUniversalTime();
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// A null source gives null. Otherwise a new business object is made for contextGuid
            /// when none is supplied.
            /// </summary>
            public async Task<ReceptionHavaleBusiness?> MapAsync(string contextGuid, Entities.Details.ReceptionHavale source, ReceptionHavaleBusiness destination = default, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    destination ??= new ReceptionHavaleBusiness(contextGuid);
                    // Also set when a destination was passed in, so a reused object picks up the
                    // current context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Date = source.Date;
                    destination.MasterGuid = source.MasterGuid;
                    destination.Description = source.Description;
                    // The price is set through a setter tagged with the treasury system, not by
                    // plain assignment; the bank detail Guid is a plain key.
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.Number = source.Number;
                    destination.SetPrice(PacketParser.Entities.EnSystem.AccKhazaneDari, source.Price, CancellationToken.None);
                    destination.HavaleType = source.Type;
                    destination.TerminalId = source.TerminalId;
                    destination.PAN = source.PAN;
                    destination.STAN = source.STAN;
                    destination.RRN = source.RRN;
                    destination.MerchantId = source.MerchantId;
                    destination.MessageId = source.MessageId;
                    destination.DateTasviye = source.DateTasviye;
                    destination.Qt = source.Qt;
                    destination.BankRealAccount = source.BankRealAccount;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.MetaData = source.MetaData.FromJson<PacketParser.Entities.MetaData.ReceptionHavaleMetaData>();
                    // Ordinal, like Price, goes through a setter tagged with the AccKhazaneDari
                    // system. Both setters get CancellationToken.None, not the caller's token.
                    destination.SetOrdinal(PacketParser.Entities.EnSystem.AccKhazaneDari, source.Ordinal, CancellationToken.None);
                    destination.WageGuid = source.WageGuid;
                    destination.WageTafsilGuid = source.WageTafsilGuid;
                    destination.WageMoeinGuid = source.WageMoeinGuid;
                    destination.WagePrice = source.WagePrice;
                    // DateUtc is copied as stored and is not worked out again from Date.
                    destination.DateUtc = source.DateUtc;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return destination;
            }

            /// <summary>
            /// Maps each item through this mapper via MapperUtilities. The cancellation token is
            /// not passed on.
            /// </summary>
            public Task<List<Entities.Details.ReceptionHavale>?> MapListAsync(string contextGuid, IEnumerable<ReceptionHavaleBusiness> source, List<Entities.Details.ReceptionHavale>? destination = default, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<ReceptionHavaleBusiness>?> MapListAsync(string contextGuid, IEnumerable<Entities.Details.ReceptionHavale> source, List<ReceptionHavaleBusiness>? destination = default, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
