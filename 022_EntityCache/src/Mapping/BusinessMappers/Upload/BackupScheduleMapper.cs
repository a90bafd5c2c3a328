/*
 * Copies backup schedule records between BackupScheduleBusiness and the PacketParser
 * WebBackupSchedule entity in three directions: business to entity, business to business, and
 * entity to business. Each MapAsync follows the same steps. A null source short-circuits to a null
 * result, a missing destination is created, and then seven properties are copied across. The
 * result comes back as a completed task. List overloads hand the mapper itself to
 * MapperUtilities.MapListAsync, which gets the per-item work from the matching interface
 * implementation.
 */
using EntityCache.Business;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Upload
{
    public class BackupScheduleMapper : IItemAsyncMapper<BackupScheduleBusiness, PacketParser.Entities.WebBackupSchedule>,
        IItemAsyncMapper<BackupScheduleBusiness, BackupScheduleBusiness>,
        IItemAsyncMapper<PacketParser.Entities.WebBackupSchedule, BackupScheduleBusiness>
    {
        /// <summary>
        /// Single shared instance; the mapper keeps no fields of its own that calls could disturb.
        /// </summary>
        public static BackupScheduleMapper Instance { get; private set; } = new BackupScheduleMapper();

        /// <summary>
        /// Business to entity; the context, transaction name and token arguments are ignored here.
        /// </summary>
        public Task<PacketParser.Entities.WebBackupSchedule> MapAsync(string contextGuid, BackupScheduleBusiness source, PacketParser.Entities.WebBackupSchedule destination = default, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                // Returns before any copy, so a supplied destination keeps its values and the
                // caller gets null.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // Reusing a passed destination updates it in place; the returned task wraps that
                // same reference.
                if (destination == null)
                {
                    destination = new PacketParser.Entities.WebBackupSchedule();
                }

                // Copies Guid, Modified, Title, ConnectionString, Houre, CreateDate and BackupPath
                // unchanged, with no conversion or validation.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Title = source.Title;
                destination.ConnectionString = source.ConnectionString;
                destination.Houre = source.Houre;
                destination.CreateDate = source.CreateDate;
                destination.BackupPath = source.BackupPath;
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown unchanged, so callers still see the
                // original error.
                Log.Error(ex, "");
                throw;
            }

            return System.Threading.Tasks.Task.FromResult(destination);
        }

        /// <summary>
        /// tranName is passed on but token is not, so cancellation is not observed during list
        /// mapping from here.
        /// </summary>
        public Task<List<PacketParser.Entities.WebBackupSchedule>> MapListAsync(string contextGuid, IEnumerable<BackupScheduleBusiness> source, List<PacketParser.Entities.WebBackupSchedule> destination = default, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Business to business copy of all seven properties plus the context.
        /// </summary>
        public Task<BackupScheduleBusiness> MapAsync(string contextGuid, BackupScheduleBusiness source, BackupScheduleBusiness destination = default, string tranName = "", System.Threading.CancellationToken token = default)
        {

            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new BackupScheduleBusiness(contextGuid);
                }
                // Set after creation as well, so a destination taken from another context is moved
                // to contextGuid.
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Title = source.Title;
                destination.ConnectionString = source.ConnectionString;
                destination.Houre = source.Houre;
                destination.CreateDate = source.CreateDate;
                destination.BackupPath = source.BackupPath;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return System.Threading.Tasks.Task.FromResult(destination);
        }

        /// <summary>
        /// The null default is equivalent to default for this reference-type parameter.
        /// </summary>
        public Task<List<BackupScheduleBusiness>> MapListAsync(string contextGuid, IEnumerable<BackupScheduleBusiness> source, List<BackupScheduleBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Entity to business; every result is tied to the supplied contextGuid.
        /// </summary>
        public Task<BackupScheduleBusiness> MapAsync(string contextGuid, PacketParser.Entities.WebBackupSchedule source, BackupScheduleBusiness destination = default, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new BackupScheduleBusiness(contextGuid);
                }
                // The context is assigned before the copied properties; the entity has no context
                // of its own to override it.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Title = source.Title;
                destination.ConnectionString = source.ConnectionString;
                destination.Houre = source.Houre;
                destination.CreateDate = source.CreateDate;
                destination.BackupPath = source.BackupPath;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return System.Threading.Tasks.Task.FromResult(destination);
        }

        /// <summary>
        /// Maps a sequence of entities into business objects by handing this mapper to the shared
        /// list helper.
        /// </summary>
        public Task<List<BackupScheduleBusiness>> MapListAsync(string contextGuid, IEnumerable<PacketParser.Entities.WebBackupSchedule> source, List<BackupScheduleBusiness> destination = default, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
