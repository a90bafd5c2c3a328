/*
 * Copies backup time records between BackupTimeBusiness and the PacketParser WebBackupTime entity
 * in three directions: business to entity, business to business, and entity to business. Five
 * properties are copied: Guid, Modified, ParentId, DayOfWeek and DateTime. ParentId is carried
 * across as a plain value, and no lookup or validation is done. Each MapAsync returns null for a
 * null source, creates a destination only when none is given, and returns a completed task. Each
 * MapListAsync passes this mapper to MapperUtilities.MapListAsync.
 */
using EntityCache.Business;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Upload
{
    public class BackupTimeMapper : IItemAsyncMapper<BackupTimeBusiness, PacketParser.Entities.WebBackupTime>,
        IItemAsyncMapper<BackupTimeBusiness, BackupTimeBusiness>,
        IItemAsyncMapper<PacketParser.Entities.WebBackupTime, BackupTimeBusiness>
    {
        /// <summary>
        /// Shared stateless instance; the private setter keeps outside code from replacing it.
        /// </summary>
        public static BackupTimeMapper Instance { get; private set; } = new BackupTimeMapper();

        /// <summary>
        /// Business to entity; none of contextGuid, tranName or token is used here.
        /// </summary>
        public Task<PacketParser.Entities.WebBackupTime> MapAsync(string contextGuid, BackupTimeBusiness source, PacketParser.Entities.WebBackupTime destination = default, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                // A null source ends the call at once with a null result, leaving any passed
                // destination unchanged.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A supplied destination is updated in place and returned, so the caller's
                // reference and the result are the same object.
                if (destination == null)
                {
                    destination = new PacketParser.Entities.WebBackupTime();
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ParentId = source.ParentId;
                destination.DayOfWeek = source.DayOfWeek;
                destination.DateTime = source.DateTime;
            }
            catch (Exception ex)
            {
                // Logged via Serilog's static Log and rethrown so the failure still reaches the
                // caller.
                Log.Error(ex, "");
                throw;
            }

            return System.Threading.Tasks.Task.FromResult(destination);
        }

        /// <summary>
        /// The token is accepted for the interface signature but not passed to the helper.
        /// </summary>
        public Task<List<PacketParser.Entities.WebBackupTime>> MapListAsync(string contextGuid, IEnumerable<BackupTimeBusiness> source, List<PacketParser.Entities.WebBackupTime> destination = default, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Business to business copy, including the caller's context.
        /// </summary>
        public Task<BackupTimeBusiness> MapAsync(string contextGuid, BackupTimeBusiness source, BackupTimeBusiness destination = default, string tranName = "", System.Threading.CancellationToken token = default)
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
                    destination = new BackupTimeBusiness(contextGuid);
                }
                // Reassigned even for a supplied destination, so a copy made for context "A" into
                // an object from "B" ends with "A".
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ParentId = source.ParentId;
                destination.DayOfWeek = source.DayOfWeek;
                destination.DateTime = source.DateTime;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return System.Threading.Tasks.Task.FromResult(destination);
        }

        /// <summary>
        /// Null and default mean the same for this list parameter.
        /// </summary>
        public Task<List<BackupTimeBusiness>> MapListAsync(string contextGuid, IEnumerable<BackupTimeBusiness> source, List<BackupTimeBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Entity to business; contextGuid is applied both at construction and explicitly
        /// afterwards.
        /// </summary>
        public Task<BackupTimeBusiness> MapAsync(string contextGuid, PacketParser.Entities.WebBackupTime source, BackupTimeBusiness destination = default, string tranName = "", System.Threading.CancellationToken token = default)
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
                    destination = new BackupTimeBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ParentId = source.ParentId;
                destination.DayOfWeek = source.DayOfWeek;
                destination.DateTime = source.DateTime;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return System.Threading.Tasks.Task.FromResult(destination);
        }

        /// <summary>
        /// List form of entity-to-business mapping, using this mapper for each item.
        /// </summary>
        public Task<List<BackupTimeBusiness>> MapListAsync(string contextGuid, IEnumerable<PacketParser.Entities.WebBackupTime> source, List<BackupTimeBusiness> destination = default, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
