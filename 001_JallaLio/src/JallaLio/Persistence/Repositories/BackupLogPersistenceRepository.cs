/*
 * Stores and loads backup log records through an Entity Framework context obtained by transaction
 * name. It converts between the BackupLogBusiness objects callers use and the BackupLog rows held
 * in Global_ModelContext. All conversion goes through the nested mapper, which serves as both
 * MapFromDatabase and MapToDatabase and copies each field one by one. GetAsync looks a record up
 * by file id and CRC. SaveAsync and SaveRangeAsync map business items to rows and pass them to
 * AddOrUpdateAsync, and both require a transaction name, while a read without one disposes its own
 * context afterwards. Dispose clears the mapper, so mapping through this repository stops working
 * once it has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using JallaLio.Entities;
using JallaLio.Model;
using JallaLio.Entities.Uploader;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Builds on the no-guid persistence base, which supplies dbContext, ContextGuid and the
    /// two-argument RemoveAllAsync used below.
    /// </summary>
    internal class BackupLogPersistenceRepository : PersistenceNoGuidRepository<BackupLogBusiness, BackupLog>, IBackupLogRepository, INoGuidRepository<BackupLogBusiness>
    {
        /// <summary>
        /// One mapper instance serves both mapping directions; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public BackupLogPersistenceRepository(ContextHolder context) : base(context)
        {

        }
        /// <summary>
        /// Returns the first row whose FileId and TotalCrc both match, mapped to a business object.
        /// It returns null when nothing matches, because the mapper turns a null row into null. For
        /// example, fileId F with crc 42 finds only a row stored with that same pair.
        /// </summary>
        public async Task<BackupLogBusiness> GetAsync(Guid fileId, long crc, CancellationToken token, string tranName)
        {
            // With a transaction name, this is that transaction's context; with a null or empty
            // name, it is a standalone context that the finally block disposes.
            var DbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Global_ModelContext db = (Global_ModelContext)DbContext;
            using var jrp = new JaegerMonitor();
            try
            {
                var data = await db.BackUpLog.FirstOrDefaultAsync(f => f.FileId == fileId && f.TotalCrc == crc, token).ConfigureAwait(false);

                return await MapFromDatabase.MapAsync(ContextGuid, data, null, tranName, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception x)
            {
                // An error whose message reports a user cancellation or a closed connection is
                // rethrown as OperationCanceledException so callers handle it like cancellation;
                // any other error is logged and rethrown unchanged.
                if (x.Message.Contains("Operation cancelled by user.") || x.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(x);
                throw;
            }
            finally
            {
                // Only a context obtained without a transaction name is disposed here; a
                // transaction's context stays open for later calls under the same name.
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        public bool IsDisposed { get; private set; } = false;
        /// <summary>
        /// Only the first call does any work, because the IsDisposed flag makes later calls return
        /// early; exceptions from the base dispose are logged, not propagated.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                // From here on, MapFromDatabase and MapToDatabase return null.
                Mapper = null;


                base.Dispose();
            }
            catch (Exception x)
            {
                WebErrorLog.Instance.StartLog(x);
            }
        }

        /// <summary>
        /// Forwards to the RemoveAllAsync overload that takes only the token and the transaction
        /// name.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAllAsync(int tryCount, CancellationToken token, string tranName) => RemoveAllAsync(token, tranName);
        /// <summary>
        /// A null or empty transaction name throws before any database work, so every write goes
        /// into an open transaction's context rather than a standalone one.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(BackupLogBusiness item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using var jrp = new JaegerMonitor();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                var DbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var data = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);

                // The outcome of AddOrUpdateAsync for this row, keyed by data.Id, is added to the
                // returned info.
                ret.AddReturnedValue(await DbContext.AddOrUpdateAsync(data, data.Id).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception x)
            {
                if (x.Message.Contains("Operation cancelled by user.") || x.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(x);
                throw;
            }
            return ret;
        }
        /// <summary>
        /// Same transaction-name rule as SaveAsync. Once inside the try, though, every exception,
        /// cancellation included, is logged and added to the returned info rather than thrown, so
        /// callers have to inspect the result.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<BackupLogBusiness> items, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using var jrp = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var DbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                // This cast assumes the transaction's context is a Global_ModelContext; any other
                // context type ends up in the catch as a recorded error.
                var dbcontext = (Global_ModelContext)DbContext;

                // A null items sequence is passed on to the list mapper as null.
                var list = await Mapper.MapListAsync(ContextGuid, items?.ToList(), null, tranName, token).ConfigureAwait(false);

                // Rows are written one call at a time in list order; if one fails, the rows before
                // it have already been handed to the context.
                foreach (var data in list)
                {
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(data, data.Id).ConfigureAwait(false));
                }
            }
            catch (Exception x)
            {
                WebErrorLog.Instance.StartLog(x);
                ret.AddReturnedValue(x);
            }

            return ret;
        }

        /// <summary>
        /// Both directions resolve to the same mapper instance held in Mapper.
        /// </summary>
        public override IItemAsyncMapper<BackupLog, BackupLogBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<BackupLogBusiness, BackupLog> MapToDatabase => Mapper;
        /// <summary>
        /// Holds no state of its own; each method copies fields between the row and business
        /// shapes.
        /// </summary>
        private class mapper : IItemAsyncMapper<BackupLogBusiness, BackupLog>, IItemAsyncMapper<BackupLog, BackupLogBusiness>
        {
            /// <summary>
            /// Business to row. A null source yields null, a supplied destination is overwritten in
            /// place, and otherwise a new BackupLog is created. A field is carried only if it is
            /// assigned below.
            /// </summary>
            public Task<BackupLog> MapAsync(string contextGuid, BackupLogBusiness source, BackupLog destination = null, string tranName = "", CancellationToken token = default)
            {
                using var jrp = new JaegerMonitor();
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination is null)
                    {
                        destination = new BackupLog();
                    }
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
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception x)
                {
                    if (x.Message.Contains("Operation cancelled by user.") || x.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(x);
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// Row to business, with the same null and destination rules as the opposite direction.
            /// </summary>
            public Task<BackupLogBusiness> MapAsync(string contextGuid, BackupLog source, BackupLogBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var jrp = new JaegerMonitor();
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination is null)
                    {
                        // The new object gets contextGuid at construction, and the next line sets
                        // it again so that a supplied destination is also tagged with this
                        // context.
                        destination = new BackupLogBusiness(contextGuid);
                    }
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
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception x)
                {
                    if (x.Message.Contains("Operation cancelled by user.") || x.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(x);
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// List mapping goes through MapperUtilities, with this mapper as the converter for
            /// each item.
            /// </summary>
            public Task<List<BackupLog>> MapListAsync(string contextGuid, IEnumerable<BackupLogBusiness> source, List<BackupLog> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            public Task<List<BackupLogBusiness>> MapListAsync(string contextGuid, IEnumerable<BackupLog> source, List<BackupLogBusiness> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
