/*
 * Reads reception check rows through Entity Framework contexts taken from the shared context
 * holder, and turns them into business objects with a nested mapper that works in both directions.
 * Each method asks dbContext for a context by transaction name. When that name is null or empty,
 * the method owns the context and disposes it in its finally block. Otherwise the context stays
 * open for the caller's transaction. Most failures are logged and end in a null result, or an
 * empty string for the next number. The same mapper instance backs both mapping properties until
 * Dispose clears it.
 */
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Details;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;



namespace JallaLio.Persistence.Repositories.Accounting.Details
{
    internal class ReceptionCheckPersistenceRepository : PersistenceMasterRepository<ReceptionCheckBusiness, ReceptionCheck>, IReceptionCheckRepository
    {
        /// <summary>
        /// One instance serves both mapping directions, since the nested class implements both
        /// interfaces; Dispose sets it to null.
        /// </summary>
        mapper Mapper { get; set; } = new mapper();
        public ReceptionCheckPersistenceRepository(string ConnectionString, ContextHolder db) : base(ConnectionString, db)
        {
        }
        /// <summary>
        /// Runs the stored procedure, reads column 0 of its first row as a long, and adds
        /// checkCount plus one. For example, a value of 40 with checkCount 3 gives "44". No row
        /// gives "1". localValue is 0 before the call, 1 while the reader is open and 2 once
        /// reading is done, and the catch puts it in the log text.
        /// </summary>
        public async Task<string> NextPoshtNomreAsync(int checkCount, string tranName)
        {
            int localValue = 0;
            var db = await dbContext.GetContextAsync(tranName, nameof(NextPoshtNomreAsync));
            string ret = "";
            try
            {
                localValue = 1;
                // The procedure gets no parameters; passing tranName lets it run inside the
                // caller's transaction when there is one.
                using (var dr = await db.ExecuteReaderAsync("sp_acc_ReceptionCheck_MaxPoshNomre", null, tranName, default)!)
                {
                    if (await dr.ReadAsync())
                    {
                        // If the column holds anything other than a boxed long, such as DBNull,
                        // the cast throws; the catch logs it and the method returns the empty
                        // string set above.
                        ret = ((Int64)dr[0] + checkCount + 1).ToString();
                    }
                    else
                    {
                        ret = "1";
                    }
                    localValue = 2;
                }
            }
            catch (Exception exc)
            {
                _ = WebErrorLog.Instance.StartLog(exc, $@"The Error Line iS Line : {localValue}");
            }
            finally
            {
                // Only a context obtained without a transaction name is owned here, so only that
                // one is disposed.
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync();
                }
            }
            return ret;
        }
        /// <summary>
        /// A blank or whitespace search adds no filter. Otherwise a row matches when any of Number,
        /// BankName, HesabNum or Description contains the text, and Status narrows the result
        /// further. Unlike the other methods, cancellation is rethrown rather than logged.
        /// </summary>
        public async Task<IEnumerable<ReceptionCheckBusiness>> GetAllAsync(string? search, CancellationToken token, ENUMCheck? Status = null, string tranName = "")
        {
            using JaegerMonitor monitor = new("GetAllAsync");
            var db = await dbContext.GetContextAsync(tranName, nameof(GetAllAsync));
            Acc_ModelContext c = (Acc_ModelContext)db;
            try
            {
                // Matching rows are loaded into memory before mapping.
                IQueryable<ReceptionCheck> query = c.ReceptionCheck;
                if (!string.IsNullOrWhiteSpace(search))
                {
                    query = query.Where(q => q.Number.Contains(search) || q.BankName.Contains(search) || q.HesabNum.Contains(search) || q.Description.Contains(search));
                }
                if (Status != null)
                {
                    // The enum is cast to int? so it can be compared with the nullable integer
                    // column inside the query.
                    query = query.Where(q => q.Status == (int?)Status);
                }
                return await MapFromDatabase.MapListAsync(ContextGuid, query?.ToList());
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception exc)
            {
                _ = WebErrorLog.ErrorLogInstance.StartLog(exc);
                return null;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Returns the first row whose Guid matches, mapped with this repository's ContextGuid, or
        /// null when no row matches or an error is logged.
        /// </summary>
        public async Task<ReceptionCheckBusiness?> GetAsync(Guid guid, string tranName)
        {
            var db = await dbContext.GetContextAsync(tranName, nameof(GetAsync));
            Acc_ModelContext c = (Acc_ModelContext)db;
            using JaegerMonitor monitor = new("GetAsync");
            try
            {
                var account = c.ReceptionCheck.FirstOrDefault(p => p.Guid == guid);
                return account != null ? await MapFromDatabase.MapAsync(ContextGuid, account) : null;
            }
            catch (Exception exc)
            {
                _ = WebErrorLog.ErrorLogInstance.StartLog(exc);
                return null;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync();
                }
            }
        }


        

        /// <summary>
        /// Filters by status only. The query itself is handed to the mapper, so it is enumerated
        /// during MapListAsync. This still runs before the finally block can dispose the context,
        /// because that call is awaited first.
        /// </summary>
        public async Task<IEnumerable<ReceptionCheckBusiness>> GetAllAsync(ENUMCheck? status, string tranName)
        {
            try
            {
                var tetetet = await dbContext.GetContextAsync(tranName, nameof(GetAllAsync));
                Acc_ModelContext c = (Acc_ModelContext)tetetet;
                using JaegerMonitor monitor = new("GetAllAsync");
                try
                {
                    IQueryable<ReceptionCheck> query = c.ReceptionCheck;
                    if (status != null)
                    {
                        query = query.Where(q => q.Status == (int?)status);
                    }
                    return query != null ? await MapFromDatabase.MapListAsync(ContextGuid, query) : null;
                }
                catch (Exception exc)
                {
                    _ = WebErrorLog.ErrorLogInstance.StartLog(exc);
                    return null;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await tetetet.DisposeAsync();
                    }
                }
            }
            finally { }
        }


        /// <summary>
        /// Matches Number exactly rather than by substring, with an optional status filter on top.
        /// </summary>
        public async Task<IEnumerable<ReceptionCheckBusiness>> GetAllAsync(string Number, ENUMCheck? status, string tranName)
        {
            try
            {
                using JaegerMonitor monitor = new("GetAllAsync");
                var tetetet = await dbContext.GetContextAsync(tranName, nameof(GetAllAsync));
                Acc_ModelContext c = (Acc_ModelContext)tetetet;
                try
                {
                    var query = c.ReceptionCheck?.Where(q => q.Number == Number);
                    if (status != null)
                    {
                        query = query?.Where(q => q.Status == (int?)status);
                    }
                    return query != null ? await MapFromDatabase.MapListAsync(ContextGuid, query) : null;
                }
                catch (Exception exc)
                {
                    _ = WebErrorLog.ErrorLogInstance.StartLog(exc);
                    return null;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await tetetet.DisposeAsync();
                    }
                }
            }
            finally { }
        }

        public async Task<bool> CheckA2reIsEnteghaliAsync(Guid guid, string tranName)
        {
            using JaegerMonitor monitor = new("CheckA2reIsEnteghaliAsync");
            return false;
        }

        /// <summary>
        /// Each criterion that is null is ignored, and a PoshtNomreh of zero or below is ignored
        /// too. For example, number "A1", bankName null, PoshtNomreh 0 and Status null returns
        /// every row with Number "A1". An empty string is not null, so it only matches empty
        /// values.
        /// </summary>
        public async Task<List<ReceptionCheckBusiness>> GetAllAsync(string number, string bankName, long? PoshtNomreh, ENUMCheck? Status, string tranName)
        {
            try
            {
                var tetetet = await dbContext.GetContextAsync(tranName, nameof(GetAllAsync));
                Acc_ModelContext c = (Acc_ModelContext)tetetet;
                using JaegerMonitor monitor = new("GetAllAsync");
                try
                {

                    // ToList runs the query here, while the context is certainly still open, so
                    // the mapper works on rows already in memory.
                    var query = c.ReceptionCheck?.Where(p => (number == null || p.Number == number) && (bankName == null || p.BankName == bankName) && (PoshtNomreh == null || PoshtNomreh <= 0 || p.PoshtNomreh == PoshtNomreh) && (Status == null || p.Status == (int?)Status)).ToList();
                    return await MapFromDatabase.MapListAsync(ContextGuid, query);
                }
                catch (Exception exc)
                {
                    _ = WebErrorLog.ErrorLogInstance.StartLog(exc);
                    return null;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await tetetet.DisposeAsync();
                    }
                }
            }
            finally { }
        }

        #region Dispose
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// The flag makes a second call return at once, so base.Dispose runs only once. After this,
        /// MapFromDatabase and MapToDatabase return null. Exceptions are logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception exc)
            {
                _ = WebErrorLog.ErrorLogInstance.StartLog(exc);
            }
        }
        #endregion Dispose

        /// <summary>
        /// Both directions return the same object; the argument types choose which MapAsync
        /// overload runs.
        /// </summary>
        public override IItemAsyncMapper<ReceptionCheck, ReceptionCheckBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<ReceptionCheckBusiness, ReceptionCheck> MapToDatabase => Mapper;

        /// <summary>
        /// Copies the same list of fields in each direction, so a field added to the entity must be
        /// added to both MapAsync methods.
        /// </summary>
        private class mapper : IItemAsyncMapper<ReceptionCheckBusiness, ReceptionCheck>, IItemAsyncMapper<ReceptionCheck, ReceptionCheckBusiness>
        {
            /// <summary>
            /// Maps a business object to an entity. If a destination is passed it is filled in
            /// place, so an entity the context already tracks can be updated without creating a new
            /// one.
            /// </summary>
            public async Task<ReceptionCheck> MapAsync(string contextGuid, ReceptionCheckBusiness source, ReceptionCheck destination = null, string tranName = "")
            {
                using JaegerMonitor monitor = new("MapAsync");
                try
                {

                    // A null source returns null even when a destination was passed in.
                    if (source is null)
                    {
                        destination = null;
                        return destination;
                    }
                    destination ??= new ReceptionCheck();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.BankName = source.BankName;
                    destination.Date = source.Date;
                    destination.Status = source.Status;
                    destination.MasterGuid = source.MasterGuid;
                    destination.A2re_PardazandeTafsilGuid = source.A2re_PardazandeTafsilGuid;
                    destination.A2re_PardazandeMoeinGuid = source.A2re_PardazandeMoeinGuid;
                    destination.A2re_ReceptionDate = source.A2re_ReceptionDate;
                    destination.Aval2re = source.Aval2re;
                    destination.Description = source.Description;
                    destination.HesabNum = source.HesabNum;
                    destination.Number = source.Number;
                    destination.Personal = source.Personal;
                    destination.PoshtNomreh = source.PoshtNomreh;
                    destination.Price = source.Price;
                    destination.ServerStatus = source.ServerStatus;
                }
                catch (Exception exc)
                {
                    // An exception during copying is logged, and the partly filled destination is
                    // still returned.
                    _ = WebErrorLog.ErrorLogInstance.StartLog(exc);
                }
                return destination;
            }
            /// <summary>
            /// Maps an entity back to a business object that is tied to the given context GUID.
            /// </summary>
            public async Task<ReceptionCheckBusiness> MapAsync(string contextGuid, ReceptionCheck source, ReceptionCheckBusiness destination = null, string tranName = "")
            {
                using JaegerMonitor monitor = new("MapAsync");
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return destination;
                    }
                    // The constructor takes contextGuid, but it is also set on the next line so
                    // that a destination passed in by the caller is moved to the current context.
                    destination ??= new ReceptionCheckBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.BankName = source.BankName;
                    destination.Date = source.Date;
                    destination.Status = source.Status;
                    destination.MasterGuid = source.MasterGuid;
                    destination.A2re_PardazandeTafsilGuid = source.A2re_PardazandeTafsilGuid;
                    destination.A2re_PardazandeMoeinGuid = source.A2re_PardazandeMoeinGuid;
                    destination.A2re_ReceptionDate = source.A2re_ReceptionDate;
                    destination.Aval2re = source.Aval2re;
                    destination.Description = source.Description;
                    destination.HesabNum = source.HesabNum;
                    destination.Number = source.Number;
                    destination.Personal = source.Personal;
                    destination.PoshtNomreh = source.PoshtNomreh;
                    destination.Price = source.Price;
                    destination.ServerStatus = source.ServerStatus;
                }
                catch (Exception exc)
                {
                    _ = WebErrorLog.ErrorLogInstance.StartLog(exc);
                }
                return destination;
            }
            public Task<List<ReceptionCheck>> MapListAsync(string contextGuid, IEnumerable<ReceptionCheckBusiness> source, List<ReceptionCheck> destination = null, string tranName = "")
            {
                // The shared helper takes source before contextGuid, the reverse of this method's
                // parameter order; this mapper is passed as the item mapper.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            public Task<List<ReceptionCheckBusiness>> MapListAsync(string contextGuid, IEnumerable<ReceptionCheck> source, List<ReceptionCheckBusiness> destination = null, string tranName = "")
            {
                // Same delegation for the entity-to-business direction; the argument types pick
                // the matching overload of the helper.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
