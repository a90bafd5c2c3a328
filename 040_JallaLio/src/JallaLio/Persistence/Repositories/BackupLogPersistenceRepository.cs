/*
 * Stores and loads backup log records, translating between the BackupLogBusiness objects callers
 * use and the BackupLog rows in Global_ModelContext. GetAsync looks up one row by file id and
 * checksum. SaveAsync and SaveRangeAsync map business objects to rows and upsert them through the
 * context obtained for a named transaction. The nested mapper copies fields in both directions for
 * these methods and, through MapFromDatabase and MapToDatabase, for the base class. Exceptions are
 * logged through Serilog, and Dispose clears the mapper.
 */
using JallaLio.Entities.Uploader;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.QueryBuilder;
using EntityCache.QueryBuilder.Contract.Column;
using EntityCache.QueryBuilder.Contract.Expression;
using EntityCache.QueryBuilder.Enums;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.QueryEntity;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Metadata.Ecma335;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal class BackupLogPersistenceRepository : PersistenceNoGuidRepository<BackupLogBusiness, BackupLog>, IBackupLogRepository
    {

        /// <summary>
        /// One mapper instance serves MapFromDatabase, MapToDatabase and SaveRangeAsync; Dispose
        /// sets it to null, so mapping through this repository only works before Dispose.
        /// </summary>
        mapper Mapper { get; set; } = new mapper();

       
        public BackupLogPersistenceRepository(ContextHolder context) : base(context)
        {
           
        }

       

        /// <summary>
        /// Returns the log whose FileId equals fileId and whose TotalCrc equals crc, or null when
        /// no row has both; a row with the same FileId but a different TotalCrc is not returned.
        /// With an empty tranName the context serves this call only and is disposed in finally;
        /// with a name it stays open for that transaction.
        /// </summary>
        public async Task<BackupLogBusiness> GetAsync(Guid fileId, long crc, CancellationToken token, string tranName )
        {
           
            var ContextProvider = await dbContext.GetContextAsync(tranName);
            // A failed cast throws before the try block, so that exception is neither logged nor
            // followed by the disposal in finally.
            var cx = (Global_ModelContext)ContextProvider;
           using JaegerMonitor _jaegerMonitor = new JaegerMonitor();
            try
            {
                var queryWithoutOrdering =
                    cx.BackUpLog.FirstOrDefaultAsync(f=>f.FileId==fileId&&f.TotalCrc==crc,token);

                var ret =   await queryWithoutOrdering;

                // FirstOrDefaultAsync yields null when nothing matches, and the mapper turns a
                // null row into a null business object, so not-found reaches the caller as null.
                return await MapFromDatabase.MapAsync(ContextGuid, ret, tranName: tranName, token: token);
            }
            catch (System.Exception ex)
            {
                // Logged and rethrown so callers see the original exception; finally still runs.
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await cx.DisposeAsync(nameof(GetAsync));
                }
            }

        }
      

        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Idempotent: the flag is set before base.Dispose, so a second call returns early even if
        /// the first base call threw. Exceptions are logged and swallowed.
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
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
            }

        }


        /// <summary>
        /// An empty transaction name is rejected with ArgumentNullException just like null. The
        /// item is mapped to a BackupLog, upserted by its Id, and the upsert result is added to the
        /// returned info; errors are logged and rethrown, and the context is not disposed here.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(BackupLogBusiness item, short TryCount, CancellationToken token, string tranName )
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            using JaegerMonitor _jaegerMonitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var c = await dbContext.GetContextAsync(tranName);
                var law =await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token);
                ret.AddReturnedValue(await c.AddOrUpdateAsync(law,law.Id));
                
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;

            }

            return ret;
        }




        /// <summary>
        /// Same name check as SaveAsync, but errors are not rethrown: the exception is logged and
        /// appended to the returned info, so callers must inspect the result. One upsert result is
        /// added per mapped entity in list order, and results recorded before a failure stay in the
        /// returned info.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<BackupLogBusiness> items, short tryCount, CancellationToken token, string tranName )
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            
            using JaegerMonitor _jaegerMonitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var c = await dbContext.GetContextAsync(tranName);
                var dbcontext = (Global_ModelContext)c;
               var x =await Mapper.MapListAsync(ContextGuid, items?.ToList(), tranName: tranName, token: token);
                foreach (var law in x)
                {
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(law, law.Id));
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        public override IItemAsyncMapper<BackupLog, BackupLogBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<BackupLogBusiness, BackupLog> MapToDatabase => Mapper;

        /// <summary>
        /// A null source always gives null; a supplied destination is overwritten in place,
        /// otherwise a new object is created. The work is synchronous, so results come back as
        /// completed tasks.
        /// </summary>
        class mapper : IItemAsyncMapper<BackupLogBusiness, BackupLog>, IItemAsyncMapper<BackupLog, BackupLogBusiness>
        {
            public Task<BackupLog> MapAsync(string contextGuid, BackupLogBusiness source, BackupLog destination = default, string tranName = "", CancellationToken token = default)
            {
                using JaegerMonitor _jaegerMonitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new BackupLog();
                    // The same fourteen fields are copied here and in the reverse method; a new
                    // column must be added to both or it is lost on the round trip.
                    destination.Id = source.Id;
                    destination.DPId = source.DPId;
                    destination.FileId = source.FileId;
                    destination.LastBackup = source.LastBackup;
                    destination.Status = source.Status;
                    destination.Path = source.Path;
                    destination.LastStateChange = source.LastStateChange;
                    destination.Message = source.Message;
                    destination.RetryCount = source.RetryCount;
                    destination.TotalCrc = source.TotalCrc;
                    destination.URL = source.URL;
                    destination.FileName = source.FileName;
                    destination.BackupType = source.BackupType;
                    destination.IsDelete = source.IsDelete;




                }
                catch (System.Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);

            }
            public Task<BackupLogBusiness> MapAsync(string contextGuid, BackupLog source, BackupLogBusiness destination = default, string tranName = "", CancellationToken token = default)
            {
                using JaegerMonitor _jaegerMonitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // New business objects are created with contextGuid, and ContextGuid is
                    // assigned again so a supplied destination is also bound to the caller's
                    // context.
                    if (destination == null)
                        destination = new BackupLogBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Id = source.Id;
                    destination.DPId = source.DPId;
                    destination.FileId = source.FileId;
                    destination.LastBackup = source.LastBackup;
                    destination.Status = source.Status;
                    destination.Path = source.Path;
                    destination.LastStateChange = source.LastStateChange;
                    destination.Message = source.Message;
                    destination.RetryCount = source.RetryCount;
                    destination.TotalCrc = source.TotalCrc;
                    destination.URL = source.URL;
                    destination.FileName = source.FileName;
                    destination.BackupType = source.BackupType;
                    destination.IsDelete = source.IsDelete;




                }
                catch (System.Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<List<BackupLog>> MapListAsync(string contextGuid, IEnumerable<BackupLogBusiness> source,
                List<BackupLog> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Element mapping is delegated to the MapListAsync extension, which receives this
                // mapper.
                return source.MapListAsync(contextGuid, this, destination, tranName: tranName);
            }

            public Task<List<BackupLogBusiness>> MapListAsync(string contextGuid, IEnumerable<BackupLog> source,
                List<BackupLogBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName: tranName);
            }
        }

    }
}
