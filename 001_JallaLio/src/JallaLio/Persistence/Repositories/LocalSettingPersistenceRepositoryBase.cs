/*
 * Reads and writes key/value local settings through an EF Core context that the base repository's
 * dbContext hands out per transaction name. Lookups match a single row by Key. Writes and removals
 * require a transaction name and go through AddOrUpdateAsync or Remove on that context. Failures
 * are logged to WebErrorLog and then either rethrown or recorded in a ReturnedSaveFuncInfo. A
 * private nested mapper copies Key and Value between LocalSettingBusiness and the LocalSetting
 * entity, and one instance serves as both MapFromDatabase and MapToDatabase.
 */
using EntityCache.Business;
using EntityCache.Core.Repository;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using JallaLio.Entities;
using JallaLio.Model;
using System;
using System.Threading;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;
using PacketParser.Settings.Accounting;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Derived classes must supply the two version lookups. The settings storage and mapping are
    /// implemented here.
    /// </summary>
    public abstract class LocalSettingPersistenceRepositoryBase : PersistenceNoGuidRepository<LocalSettingBusiness, JallaLio.Entities.LocalSetting>, ILocalSettingRepository
    {
        /// <summary>
        /// Abstract and never called in this class; each derived repository decides how the version
        /// is read from the given connection.
        /// </summary>
        public abstract Task<PacketParser.Entities.Settings.VersionModel> GetCacheVersionAsync(string sqlConnection, CancellationToken token);
        public abstract Task<PacketParser.Entities.Settings.VersionModel> GetExeVersionAsync(string sqlConnection, CancellationToken token);
        /// <summary>
        /// One instance handles both mapping directions. Dispose sets it to null, so
        /// MapFromDatabase and MapToDatabase return null afterwards.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public LocalSettingPersistenceRepositoryBase(ContextHolder context) : base(context)
        {
           
        }

        /// <summary>
        /// Blocks the calling thread until GetAsync completes and returns its result or exception.
        /// </summary>
        public string Get(string name, CancellationToken token, string tranName) => GetAsync(name, token, tranName).GetAwaiter().GetResult();
        public async Task<string> GetAsync(string Name, CancellationToken token, string tranName)
        {
            // Unlike the write methods, an empty tranName is accepted here. The context is fetched
            // before the try, so if this call fails, nothing is disposed by the finally below.
            var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            using (new JaegerMonitor("GetAsync"))
            {
                try
                {
                    try
                    {
                        // SingleOrDefaultAsync returns null when no row has the key, which gives a
                        // null result, and throws if two rows share the key.
                        var item = await context.LocalSettings
                            .SingleOrDefaultAsync(x => x.Key == Name, token).ConfigureAwait(false);

                        return item?.Value;
                    }
                    catch (ThreadAbortException)
                    {

                        throw;
                    }
                    catch (OperationCanceledException)
                    {

                        throw;
                    }
                    catch (Exception ex)
                    {
                        // These two messages are turned into OperationCanceledException, so
                        // callers handle them as cancellation and they are not logged.
                        if (ex.Message.Contains("Operation cancelled by user.") ||
                            ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            {
                                throw new OperationCanceledException();
                            }
                        }

                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
                finally
                {
                    // With no transaction name, the context belongs to this call alone and is
                    // disposed here. With a name, it stays open for the rest of that transaction.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync("GetAsync").ConfigureAwait(false);
                    }
                }
            }

        }

        /// <summary>
        /// Maps the business item to an entity and upserts it by item.Key. Errors are logged and
        /// rethrown, so the caller gets the exception and the ret filled in the catch is not
        /// returned.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(LocalSettingBusiness item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using (new JaegerMonitor("SaveAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();
				try
				{
                    var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
                    // If item is null, the mapper returns a null entity rather than throwing.
                    var data = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);

                    ret.AddReturnedValue(await context.AddOrUpdateAsync(data, item.Key).ConfigureAwait(false));
                }

                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                    throw;
                }

                return ret;
            }
        }

        /// <summary>
        /// Saves items one at a time through SaveAsync and stops at the first failure. For items A,
        /// B, C where B fails, A stays applied, ret records B's error, and C is never attempted. An
        /// empty sequence returns an empty ret.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<LocalSettingBusiness> items, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using (new JaegerMonitor("SaveRangeAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();

                foreach (var item in items)
                {
                    try
                    {
                        ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation is recorded as a flag instead of propagating, so the caller
                        // sees it only through ret.
                        ret.AddErrorTokenIsCancelled();
                        break;
                    }
                    catch (Exception ex)
                    {
                        // SaveAsync has already logged this exception before rethrowing it, so it
                        // is logged a second time here.
                        WebErrorLog.Instance.StartLog(ex);
                        ret.AddReturnedValue(ex);
                        break;
                    }
                }

                return ret;
            }
        }

        public Task<ReturnedSaveFuncInfo> SaveAsync(string name, string value, short tryCount, CancellationToken token, string tranName) => SaveAsync(name, value, token, tranName);
        /// <summary>
        /// Builds the entity directly instead of using the mapper. Every exception, including
        /// cancellation, is caught and returned in ret rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(string name, string value, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using (new JaegerMonitor("SaveAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();

                // The context is fetched outside the try, so a failure here propagates to the
                // caller instead of landing in ret.
                Global_ModelContext context = (Global_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
                try
                {
                    ret.AddReturnedValue(await context.AddOrUpdateAsync(new JallaLio.Entities.LocalSetting()
                    {
                        Key = name,
                        Value = value,
                    }, name).ConfigureAwait(false));

                    // The key comparison ignores case. For this key, the stored JSON (or an empty
                    // string when no value exists) and the new JSON are parsed, and their Version
                    // values are compared.
                    if (name.ToLower() == "Acc_AbonmanSettings".ToLower())
                    {
                        var current = Json.FromJson<ActivationAbonmanSettings>(await GetAsync(name, token, tranName).ConfigureAwait(false) ?? "");
                        var newVersion = Json.FromJson<ActivationAbonmanSettings>(value);
                        // Example: stored Version 5 and new Version 3 raise ArgumentException,
                        // which the catch below logs and records in ret. This check runs after
                        // AddOrUpdateAsync.
                        if (newVersion.Version < current.Version)
                            throw new ArgumentException($"setting version is not valid!   new:{newVersion.Version}/ exists:{current.Version}");

                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        public Task<ReturnedSaveFuncInfo> RemoveAsync(string name, short tryCount, CancellationToken token, string tranName) => RemoveAsync(name, token, tranName);
        /// <summary>
        /// Removes the first row with the key from the set. A missing key is not an error and gives
        /// an empty ret. Exceptions of every kind are recorded in ret.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(string name, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using (new JaegerMonitor("RemoveAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);

                    var data = await context.LocalSettings
                        .FirstOrDefaultAsync(x => x.Key == name , token).ConfigureAwait(false);

                    if (data != null)
                        context.LocalSettings.Remove(data);
                }catch(Exception ex)
				{
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        /// <summary>
        /// Runs one query per item on the same context. Because the try wraps the whole loop, the
        /// first failure ends it, and earlier items stay removed from the set. Only
        /// ThreadAbortException is rethrown; cancellation ends up in ret.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(IEnumerable<LocalSettingBusiness> items, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using (new JaegerMonitor("RemoveRangeAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);

                    foreach (var item in items)
                    {
                        var data = await context.LocalSettings
                            .FirstOrDefaultAsync(x => x.Key == item.Key, token).ConfigureAwait(false);

                        if (data != null)
                            context.LocalSettings.Remove(data);
                    }
                }catch(ThreadAbortException)
				{
                    throw;
				}
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Safe to call twice because of the IsDisposed flag. The flag is set before base.Dispose,
        /// so a failing base dispose is logged, swallowed and not retried.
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
            catch(Exception ex)
			{
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Both properties return the same Mapper instance, because the nested class implements
        /// both mapping interfaces.
        /// </summary>
        public override IItemAsyncMapper<JallaLio.Entities.LocalSetting, LocalSettingBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<LocalSettingBusiness, JallaLio.Entities.LocalSetting> MapToDatabase => Mapper;

        /// <summary>
        /// Copies only Key and Value. The work is synchronous, and each result is returned as an
        /// already completed task.
        /// </summary>
        private class mapper : IItemAsyncMapper<LocalSettingBusiness, JallaLio.Entities.LocalSetting>,
            IItemAsyncMapper<JallaLio.Entities.LocalSetting, LocalSettingBusiness>
        {

            /// <summary>
            /// A null source yields null even when a destination is passed. A missing destination
            /// is created here; a supplied one is overwritten in place.
            /// </summary>
            public Task<JallaLio.Entities.LocalSetting> MapAsync(string contextGuid, LocalSettingBusiness source,
                JallaLio.Entities.LocalSetting destination = null, string tranName = "", CancellationToken token = default)
               
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);

                    }

                    if (destination == null)
                        destination = new JallaLio.Entities.LocalSetting();

                    destination.Key = source.Key;
                    destination.Value = source.Value;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Same message-to-cancellation mapping as in GetAsync, so closed-connection
                    // errors are not logged.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                      ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        {
                            throw new OperationCanceledException();
                        }
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);

            }

            /// <summary>
            /// Also stamps ContextGuid onto the business object, including a destination that was
            /// passed in.
            /// </summary>
            public Task<LocalSettingBusiness> MapAsync(string contextGuid, JallaLio.Entities.LocalSetting source, LocalSettingBusiness destination = null,
                string tranName = "", CancellationToken token = default)

            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);

                    }

                    if (destination == null)
                        destination = new LocalSettingBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Key = source.Key;
                    destination.Value = source.Value;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                       ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        {
                            throw new OperationCanceledException();
                        }
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);

            }

            public Task<List<JallaLio.Entities.LocalSetting>> MapListAsync(string contextGuid, IEnumerable<LocalSettingBusiness> source,
                List<JallaLio.Entities.LocalSetting> destination = null, string tranName = "", CancellationToken token = default)
               
            {
                // Delegates to the shared MapListAsync extension and passes this mapper to convert
                // each element.
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<LocalSettingBusiness>> MapListAsync(string contextGuid, IEnumerable<JallaLio.Entities.LocalSetting> source,
                List<LocalSettingBusiness> destination = null, string tranName = "", CancellationToken token = default)

            {
                // Same delegation for the reverse direction, from entities to business objects.
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

        }
    }

}
