/*
 * Stores and loads license records (LkInfo rows) for the department database, keyed by the long
 * LKSerial instead of a Guid. Saves convert a LkInfoBusiness into a LkInfo row through the nested
 * mapper and upsert it on that serial. Reads convert rows back into LkInfoBusiness objects through
 * the same mapper. Each database call takes its context from the shared holder by transaction
 * name, and read methods dispose that context themselves only when no transaction name was given.
 * Operations that address records by Guid, and the delivery and save-result callbacks, throw
 * NotSupportedException.
 */
using JallaLio.Entities;
using JallaLio.Entities.Department;
using JallaLio.Model;
using EntityCache.Business.Department;
using EntityCache.Core;
using EntityCache.Core.Repository.Department;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using Serilog;
using Log = Serilog.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Department
{
    /// <summary>
    /// Builds on the no-Guid persistence base, which supplies the context holder (dbContext) and
    /// ContextGuid used below, and implements the department ILkInfoRepository contract.
    /// </summary>
    internal class LkInfoPersistenceRepository : PersistenceNoGuidRepository<LkInfoBusiness, LkInfo>, ILkInfoRepository
    {
        /// <summary>
        /// Both flags report true, matching the Status and Modified fields that the mapper copies
        /// in both directions.
        /// </summary>
        public bool HasStatus => true;
        public bool HasModified => true;
        /// <summary>
        /// A single mapper instance serves all three mapping properties, so MapFromDatabase,
        /// MapFromDatabaseNoneAsync and MapToDatabase return null once Dispose has cleared it.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public bool IsDisposed { get; private set; }
        public LkInfoPersistenceRepository(ContextHolder db) : base(db)
        {

        }

        // The token-only forms hand on to the forms with a retry budget, given none.
        public override Task<ReturnedSaveFuncInfo> SaveAsync(LkInfoBusiness item, CancellationToken token, string tranName) => SaveAsync(item, (short)0, token, tranName);
        public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<LkInfoBusiness> items, CancellationToken token, string tranName) => SaveRangeAsync(items, (short)0, token, tranName);
        /// <summary>
        /// Maps the item to a row and upserts it with LKSerial as the key, so saving the same
        /// serial twice updates the one row. Failures are logged and added to the returned info
        /// instead of being thrown, so callers must inspect the result. The TryCount argument is
        /// not read here.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(LkInfoBusiness item, short TryCount, CancellationToken token, string tranName)
        {

            using var monitor = new PacketParser.Entities.JaegerMonitor(nameof(SaveAsync));


            var ret = new ReturnedSaveFuncInfo();
            LkInfo dbitem;


            try
            {
                // The context is cast to the department model context because the upsert helper
                // and the LkInfo set live on that type.
                var db = await dbContext.GetContextAsync(tranName);
                var dbcontext = (Dpt_ModelContext)db;
                // A null item maps to a null row, which then fails on dbitem.LKSerial and ends up
                // as an exception in the result.
                dbitem = await MapToDatabase.MapAsync(ContextGuid, item, null, "", token);
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(dbitem, dbitem.LKSerial));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;

        }


        /// <summary>
        /// Saves items one at a time and in order within the same transaction name, gathering every
        /// per-item result into one info object.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<LkInfoBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();

            using var monitor = new PacketParser.Entities.JaegerMonitor(nameof(SaveRangeAsync));


            try
            {

                foreach (var item in items)
                {
                    // SaveAsync catches its own errors, so one failing item is recorded and the
                    // loop moves on to the next; only errors from enumerating items reach the
                    // outer catch.
                    ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));


                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;

        }



        /// <summary>
        /// The IsDisposed check makes a second call return at once, so base.Dispose runs only once.
        /// Errors during disposal are logged and swallowed.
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
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Loads the record with the given serial, or returns null when none exists, because the
        /// mapper turns a null row into a null business object.
        /// </summary>
        public async Task<LkInfoBusiness> GetAsync(long lkSerial, string transaction)
        {
            // The context is fetched before the try block, so a failure here is neither logged nor
            // followed by the dispose in finally.
            var db = await dbContext.GetContextAsync(transaction);
            var dbcontext = (Dpt_ModelContext)db;
            using var monitor = new PacketParser.Entities.JaegerMonitor(nameof(GetAsync));

            try
            {
                // FirstOrDefault runs synchronously, even though this method is async.
                var query = dbcontext.LkInfo.FirstOrDefault(x => x.LKSerial == lkSerial);

                var ret = await MapFromDatabase.MapAsync(ContextGuid, query);
                return ret;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // With no transaction name the context belongs to this call and is disposed here.
                // With one, it stays open for the caller's transaction.
                if (string.IsNullOrEmpty(transaction))
                    await dbcontext.DisposeAsync(nameof(GetAsync));
            }
        }


        /// <summary>
        /// Returns the active (Status true) records that match the optional filters, mapped to
        /// business objects. When nothing matches it returns null instead of an empty list, so
        /// callers must check for null.
        /// </summary>
        public async Task<List<LkInfoBusiness>> GetAllAsync(LkModel filters, CancellationToken token, string tranName)
        {
            var db = await dbContext.GetContextAsync(tranName);
            var dbcontext = (Dpt_ModelContext)db;
            using var monitor = new PacketParser.Entities.JaegerMonitor(nameof(GetAllAsync));

            try
            {
                var query = dbcontext.LkInfo.Where(p => p.Status == true);
                if (filters != null)
                {
                    // A BeginExpireDate left at DateTime's default of 1/1/0001 means no lower
                    // bound. For example, a filter with only EndExpireDate set to 2030-01-01 keeps
                    // only rows expiring on or before that date.
                    if (filters?.BeginExpireDate != new DateTime(1, 1, 1))
                        query = query.Where(p => p.ExpireDate >= filters.BeginExpireDate);
                    if (filters.EndExpireDate.HasValue)
                        query = query.Where(p => p.ExpireDate <= filters.EndExpireDate);
                    // Only the first Guid in TafsilGuid is matched; any further entries in the
                    // list are ignored.
                    if (filters?.TafsilGuid?.Any() == true)
                        query = query.Where(p => p.TafsilGuid == filters.TafsilGuid.FirstOrDefault());
                    // The serial is matched as a substring of its text, so the search "12" matches
                    // serials 12, 3120 and 1299.
                    if (!string.IsNullOrEmpty(filters?.LkSearial))
                        query = query.Where(p => p.LKSerial.ToString().Contains(filters.LkSearial));
                }

                token.ThrowIfCancellationRequested();

                // Any() sends its own existence query before the list query, so a non-empty result
                // costs two round trips.
                if(query == null || !query.Any())
                    return null;
           
                var q = await query.ToListAsync(token);


                token.ThrowIfCancellationRequested();
                // The mapper does not read the tranName and token passed here; mapping fills a new
                // list through MapperUtilities.
                var ret = await MapFromDatabase.MapListAsync(ContextGuid, q, new List<LkInfoBusiness>(), tranName, token);
                return ret;

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // As in GetAsync, the context is disposed only when this call opened it without a
                // transaction name.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync(nameof(GetAllAsync));
            }
        }

  
        /// <summary>
        /// This repository does not support the Guid listing members of the interface, so both
        /// throw at once.
        /// </summary>
        public Task<int> GetAllGuidsDontLock()
        {
            throw new NotSupportedException();
        }

        public Task<int> GetAllGuidsHasLock()
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Exposes the same mapper through its synchronous interface for callers that need Map
        /// without a Task.
        /// </summary>
        public IItemMapper<LkInfo, LkInfoBusiness> MapFromDatabaseNoneAsync => Mapper;
        public override IItemAsyncMapper<LkInfo, LkInfoBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<LkInfoBusiness, LkInfo> MapToDatabase => Mapper;


        /// <summary>
        /// The delivery, keep, delete and remove operations and the Guid-based reads all address
        /// records by Guid or by delivery data, which LkInfo does not use, so each one throws
        /// NotSupportedException.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(PacketParser.Entities.WebDelivery del, CancellationToken token,
            short tryCount = 10,
            string tranName = "")
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, string tranName)
        {
            throw new NotSupportedException();

        }


        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<LkInfoBusiness> GetAsync(Guid guid, string tranName)
        {
            throw new NotSupportedException();
        }

        public LkInfoBusiness Get(Guid guid, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<LkInfoBusiness> GetFromDatabaseAsync(Guid guid, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<IEnumerable<LkInfoBusiness>> GetAllAsync(bool? status, string tranName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Save-result callbacks are not handled here either and throw.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token,
            short tryCount, string tranName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Lists the serials of records whose ServerStatus is 0, reading just the LKSerial column
        /// instead of whole rows.
        /// </summary>
        public async Task<List<long>> GetAllNotSentAsync(string tranName)
        {
            var db = await dbContext.GetContextAsync(tranName);
            var dbcontext = (Dpt_ModelContext)db;
            using var monitor = new PacketParser.Entities.JaegerMonitor(nameof(GetAllNotSentAsync));

            try
            {
                IQueryable<long> query = dbcontext.LkInfo.Where(p => p.ServerStatus == (short)0)
                    .Select(p=>p.LKSerial);

                // No cancellation token is passed, so this query cannot be cancelled once started.
                var q = await query.ToListAsync();

             
              
                return q;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // The context is disposed here only when no transaction name was given, as in the
                // other read methods.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync(nameof(GetAllNotSentAsync));
            }
        }

        /// <summary>
        /// Copies fields between LkInfo rows and LkInfoBusiness objects in both directions. Each
        /// direction reuses the destination when one is given and creates one otherwise. A field
        /// added to either type must be added to both copy blocks.
        /// </summary>
        private class mapper :
            IItemAsyncMapper<LkInfoBusiness, LkInfo>,
            IItemAsyncMapper<LkInfo, LkInfoBusiness>,
            IItemMapper<LkInfo, LkInfoBusiness>
        {
            /// <summary>
            /// Business-to-row direction. A null source gives a null result, and the work runs
            /// synchronously inside a completed Task.
            /// </summary>
            public Task<LkInfo> MapAsync(string contextGuid, LkInfoBusiness source, LkInfo destination = null, string tranName = "", 
                CancellationToken token = new CancellationToken())
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }


                    // A supplied row has every listed field overwritten, which lets the same
                    // method update a tracked entity in place.
                    if (destination == null)
                        destination = new LkInfo();

                    destination.AccountingPackage = source.AccountingPackage;
                    destination.TypeAccounting = source.TypeAccounting;
                    destination.HozoorType = source.HozoorType;
                    destination.LKSerial = source.LKSerial;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.ExpireDate = source.ExpireDate;
                    destination.StartDate = source.StartDate;
                    destination.Description = source.Description;
                    destination.Tolid = source.Tolid;
                    destination.BarCode = source.BarCode;
                    destination.Scale = source.Scale;
                    destination.SpecialAccountingPackage = source.SpecialAccountingPackage;
                    destination.Hozor_Hoghogh = source.Hozor_Hoghogh;
                    destination.ScaleCount = source.ScaleCount;
                    destination.MaxActivationDays = source.MaxActivationDays;
                    destination.Net_Accounting = source.Net_Accounting;
                    destination.Net_Hozor = source.Net_Hozor;
                    destination.Net_Scales = source.Net_Scales;
                    destination.CallerID = source.CallerID;
                    destination.FailedDate = source.FailedDate;
                    destination.FailedDescription = source.FailedDescription;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DisableActivationCodeDate = source.DisableActivationCodeDate;
                    // Unlike the reverse mapping, this direction sets no change status on the row.
                    destination.SpecialFacilities = source.SpecialFacilities;



                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Wraps the synchronous Map so that one implementation serves both the async and the
            /// sync interfaces.
            /// </summary>
            public Task<LkInfoBusiness> MapAsync(string contextGuid, LkInfo source, LkInfoBusiness destination = null, string tranName = "",
                CancellationToken token = new CancellationToken())
            {
                return Task.FromResult(Map(contextGuid, source, destination, tranName));
            }

            /// <summary>
            /// Row-to-business direction. New business objects are created with the given context
            /// Guid; contextGuid, tranName and token are not otherwise used.
            /// </summary>
            public LkInfoBusiness Map(string contextGuid, LkInfo source, LkInfoBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new LkInfoBusiness(contextGuid);

                    destination.AccountingPackage = source.AccountingPackage;
                    destination.TypeAccounting = source.TypeAccounting;
                    destination.HozoorType = source.HozoorType;
                    destination.LKSerial = source.LKSerial;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.ExpireDate = source.ExpireDate;
                    destination.StartDate = source.StartDate;
                    destination.Description = source.Description;
                    destination.Tolid = source.Tolid;
                    destination.BarCode = source.BarCode;
                    destination.Scale = source.Scale;
                    destination.SpecialAccountingPackage = source.SpecialAccountingPackage;
                    destination.Hozor_Hoghogh = source.Hozor_Hoghogh;
                    destination.ScaleCount = source.ScaleCount;
                    destination.MaxActivationDays = source.MaxActivationDays;
                    destination.Net_Accounting = source.Net_Accounting;
                    destination.Net_Hozor = source.Net_Hozor;
                    destination.Net_Scales = source.Net_Scales;
                    destination.CallerID = source.CallerID;
                    destination.FailedDate = source.FailedDate;
                    destination.FailedDescription = source.FailedDescription;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    // Freshly loaded records are marked NotChanged, so they read as unchanged until
                    // edited.
                    destination.ChangeStatus = PacketParser.Entities.EntityChangeSt.NotChanged;
                    destination.DisableActivationCodeDate = source.DisableActivationCodeDate;
                    destination.SpecialFacilities = source.SpecialFacilities;

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// Both list forms hand the work to MapperUtilities, passing this mapper for each
            /// element along with the literal 20; the token is not passed on.
            /// </summary>
            public Task<List<LkInfo>> MapListAsync(string contextGuid, IEnumerable<LkInfoBusiness> source, List<LkInfo> destination = null, string tranName = "", 
                CancellationToken token = new CancellationToken())
            {
               return  MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<LkInfoBusiness>> MapListAsync(string contextGuid, IEnumerable<LkInfo> source, List<LkInfoBusiness> destination = null, 
                string tranName = "", CancellationToken token = new CancellationToken())
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }

    }
}
