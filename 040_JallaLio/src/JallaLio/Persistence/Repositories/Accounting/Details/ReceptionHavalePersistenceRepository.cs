/*
 * Stores and loads ReceptionHavaleBusiness items through the base master repository, which
 * converts in both directions using one nested mapper instance. IsPeygiriNumberTekrariAsync checks
 * whether a given STAN is already used by another row with the same TafsilGuid. SaveAsync needs a
 * transaction name. It loads the rows already stored under the master and refuses to save if an
 * incoming item would drop MetaData that its stored row has. It then hands the items to the base
 * save. Failures inside SaveAsync are logged and returned in a ReturnedSaveFuncInfo instead of
 * being thrown. The mapper stores MetaData as a JSON string and sets Modified to the current time
 * on every write.
 */
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Details;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.Details
{
    internal class ReceptionHavalePersistenceRepository :
        PersistenceMasterRepository<ReceptionHavaleBusiness, ReceptionHavale>,
        IReceptionHavaleRepository
    {
        /// <summary>
        /// Set once by Dispose so that repeated Dispose calls return early instead of running the
        /// base cleanup again.
        /// </summary>
        public bool IsDisposed { get; private set; } = false;

        /// <summary>
        /// Both mapping directions are served by the same Mapper instance, so after Dispose sets it
        /// to null these properties return null.
        /// </summary>
        public override IItemAsyncMapper<ReceptionHavale, ReceptionHavaleBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<ReceptionHavaleBusiness, ReceptionHavale> MapToDatabase => Mapper;
        private mapper Mapper { get; set; } = new mapper();

        public ReceptionHavalePersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Returns true when a row other than the one identified by guid has STAN equal to number
        /// and TafsilGuid equal to bankGuid. Excluding guid keeps a row that is being edited from
        /// counting against itself.
        /// </summary>
        public async Task<bool> IsPeygiriNumberTekrariAsync(string number, Guid guid, Guid bankGuid, CancellationToken token, string tranName)
        {
            // With an empty tranName the context belongs to this call alone and is disposed in the
            // finally block. With a named transaction it is the transaction's shared context.
            Acc_ModelContext context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

            try
            {
                var rec = await context.ReceptionHavale.FirstOrDefaultAsync(p =>
                    p.STAN == number
                    && p.TafsilGuid == bankGuid
                    && p.Guid != guid, token);

                return rec != null;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
            finally
            {
                // Only a context opened for this call is disposed; a context tied to a named
                // transaction is left open for the caller.
                if(string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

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
            catch(Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Unlike the rest of the method, a missing tranName is thrown directly because the check
        /// sits outside the try block. Other failures end up in the returned info object.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<ReceptionHavaleBusiness> item, Guid masterGuid, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");

            using JaegerMonitor monitor = new();
            ReturnedSaveFuncInfo ret = new();

            try
            {
                // Reads the rows currently stored under masterGuid inside the same transaction, so
                // the comparison below sees any earlier uncommitted changes.
                var items = await GetAllAsync(masterGuid, token, tranName);
                if(items != null && items.Any())
                {
                    foreach (var exist in items)
                    {
                        // Example: a stored row has MetaData and the incoming item with the same
                        // Guid has null MetaData. The exception is thrown before base.SaveAsync
                        // runs, so nothing is saved and the error is returned in ret. Stored rows
                        // with no matching incoming item are not checked here.
                        var newOne = item.FirstOrDefault(q => q.Guid == exist.Guid);
                        if(newOne != null && exist.MetaData != null && newOne.MetaData == null)
                            throw new Exception("MetaData for ReceptionHavale is Removed!");
                    }
                }

                // On success the base result is returned, and the local ret stays unused.
                return await base.SaveAsync(item, masterGuid, tryCount, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                // Records the exception under the name SaveAsync so callers read the failure from
                // the result rather than catching it.
                ret.AddReturnedValue(ex, "", "SaveAsync");
            }

            return ret;
        }

        /// <summary>
        /// Mapper From Business To Database ReceptionHavale  **OR**  Mapper From Database To Business ReceptionHavale
        /// </summary>
        private class mapper: IItemAsyncMapper<ReceptionHavaleBusiness, ReceptionHavale>, IItemAsyncMapper<ReceptionHavale, ReceptionHavaleBusiness>
        {
            /// <summary>
            /// Converts business to entity. A null source yields null. A supplied destination is
            /// updated in place; otherwise a new entity is created.
            /// </summary>
            public Task<ReceptionHavale> MapAsync(string contextGuid, ReceptionHavaleBusiness source, ReceptionHavale destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    
                    if (destination == null)
                        destination = new ReceptionHavale();
                    
                    destination.Guid = source.Guid;
                    destination.Date = source.Date;
                    destination.MasterGuid = source.MasterGuid;
                    // A null Description is written as an empty string.
                    destination.Description = source.Description ?? "";
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.Number = source.Number;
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
                    // Modified is stamped with the local time on every mapping rather than copied
                    // from source. The reverse mapping copies the stored value back.
                    destination.Modified = DateTime.Now;

                    // Any settlement date more than twenty years before now is replaced with now.
                    // For example, DateTime.MinValue, which is in year 1, falls before the cutoff
                    // and becomes the current time.
                    if(destination.DateTasviye < DateTime.Now.AddYears(-20))
                        destination.DateTasviye = DateTime.Now;

                    // MetaData is stored as a JSON string. The reverse mapping parses it back with
                    // FromJson<ReceptionHavaleMetaData>.
                    destination.MetaData = source.MetaData.ToStringJson();
                    destination.Ordinal = source.Ordinal;
                    destination.WageGuid = source.WageGuid;
                    destination.WageTafsilGuid = source.WageTafsilGuid;
                    destination.WageMoeinGuid = source.WageMoeinGuid;
                    destination.WagePrice = source.WagePrice;
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    throw;
                }
                
                return Task.FromResult(destination);
            }


            /// <summary>
            /// Converts entity to business. A new business object is built with contextGuid, and
            /// ContextGuid is also overwritten on a supplied destination so it matches the context
            /// being read.
            /// </summary>
            public Task<ReceptionHavaleBusiness> MapAsync(string contextGuid, ReceptionHavale source, ReceptionHavaleBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new ReceptionHavaleBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Date = source.Date;
                    destination.MasterGuid = source.MasterGuid;
                    destination.Description = source.Description;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.Number = source.Number;
                    destination.Price = source.Price;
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
                    destination.MetaData = source.MetaData.FromJson<ReceptionHavaleMetaData>();
                    // Ordinal goes through SetOrdinal with EnSystem.Khazane instead of being
                    // assigned directly, while the opposite direction copies Ordinal as a plain
                    // value.
                    destination.SetOrdinal(EnSystem.Khazane, source.Ordinal);
                    destination.WageGuid = source.WageGuid;
                    destination.WageTafsilGuid = source.WageTafsilGuid;
                    destination.WageMoeinGuid = source.WageMoeinGuid;
                    destination.WagePrice = source.WagePrice;
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    throw;
                }
                
                return Task.FromResult(destination);
            }


            /// <summary>
            /// Lists are mapped item by item by the MapListAsync extension, which is given this
            /// mapper and the value 20.
            /// </summary>
            public Task<List<ReceptionHavale>> MapListAsync(string contextGuid, IEnumerable<ReceptionHavaleBusiness> source, List<ReceptionHavale> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }


            public Task<List<ReceptionHavaleBusiness>> MapListAsync(string contextGuid, IEnumerable<ReceptionHavale> source, List<ReceptionHavaleBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
