/*
 * Copies backup log records property by property between BackupLogBusiness and the PacketParser
 * WebBackupLog entity, in three directions: business to entity, business to business, and entity
 * to business. Each single-item MapAsync does its work synchronously and hands back an already
 * completed task. Each MapListAsync passes the mapper itself to MapperUtilities.MapListAsync as
 * the IItemAsyncMapper for the type pair in its own signature. The class has no state besides the
 * shared Instance, so one object can serve every caller. Any exception raised while copying is
 * logged through Serilog and rethrown.
 */
using EntityCache.Business;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Upload
{
    /// <summary>
    /// Because the class implements three IItemAsyncMapper pairings, one object can be handed on
    /// for any direction, and the compiler picks the interface from the argument types at each
    /// call.
    /// </summary>
    public class BackupLogMapper : IItemAsyncMapper<BackupLogBusiness, PacketParser.Entities.WebBackupLog>,
        IItemAsyncMapper<BackupLogBusiness, BackupLogBusiness>,
        IItemAsyncMapper<PacketParser.Entities.WebBackupLog, BackupLogBusiness>
    {
        /// <summary>
        /// Created once when the type is initialised; the private setter means only this class
        /// could replace it.
        /// </summary>
        public static BackupLogMapper Instance { get; private set; } = new BackupLogMapper();

        /// <summary>
        /// Business to entity. contextGuid, tranName and token are not read, since WebBackupLog has
        /// no context property to stamp.
        /// </summary>
        public Task<PacketParser.Entities.WebBackupLog> MapAsync(string contextGuid, BackupLogBusiness source, PacketParser.Entities.WebBackupLog destination = default, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result even when a destination was passed in; that
                // destination object is left as it was.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A supplied destination is overwritten in place and that same instance is
                // returned, so callers can refresh an entity they already hold; otherwise a fresh
                // entity is created.
                if (destination == null)
                {
                    destination = new PacketParser.Entities.WebBackupLog();
                }

                // Fourteen properties are copied one to one. A property added to both types must
                // also be added to the other two MapAsync overloads, or it keeps its old or
                // default value there.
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
            catch (Exception ex)
            {
                // Logs through Serilog's static Log, then a bare throw keeps the original stack
                // trace for the caller.
                Log.Error(ex, "");
                throw;
            }

            return System.Threading.Tasks.Task.FromResult(destination);
        }

        /// <summary>
        /// The token is not forwarded to MapperUtilities, so cancelling it does not stop list
        /// mapping started here.
        /// </summary>
        public Task<List<PacketParser.Entities.WebBackupLog>> MapListAsync(string contextGuid, IEnumerable<BackupLogBusiness> source, List<PacketParser.Entities.WebBackupLog> destination = default, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Business to business, for cloning one BackupLogBusiness or refreshing an existing one
        /// from another.
        /// </summary>
        public Task<BackupLogBusiness> MapAsync(string contextGuid, BackupLogBusiness source, BackupLogBusiness destination = default, string tranName = "", System.Threading.CancellationToken token = default)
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
                    destination = new BackupLogBusiness(contextGuid);
                }
                // ContextGuid is reassigned even on a supplied destination, so the result carries
                // the caller's context: mapping into an object built with context "B" while
                // passing "A" returns that same object with ContextGuid "A".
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
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return System.Threading.Tasks.Task.FromResult(destination);
        }

        public Task<List<BackupLogBusiness>> MapListAsync(string contextGuid, IEnumerable<BackupLogBusiness> source, List<BackupLogBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Entity to business. The new object gets contextGuid through its constructor and again on
        /// the next assignment, because the entity carries none.
        /// </summary>
        public Task<BackupLogBusiness> MapAsync(string contextGuid, PacketParser.Entities.WebBackupLog source, BackupLogBusiness destination = default, string tranName = "", System.Threading.CancellationToken token = default)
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
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return System.Threading.Tasks.Task.FromResult(destination);
        }

        /// <summary>
        /// Same delegation as the other list overloads; here `this` serves as the
        /// entity-to-business mapper.
        /// </summary>
        public Task<List<BackupLogBusiness>> MapListAsync(string contextGuid, IEnumerable<PacketParser.Entities.WebBackupLog> source, List<BackupLogBusiness> destination = default, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
