/*
 * Copies backup settings between BackupSettingsBusiness and the PacketParser WebBackupSetting
 * entity in three directions: business to entity, business to business, and entity to business.
 * Id, Username, Password, Startup, Zip and RememberMe are copied as they are. Password is passed
 * through with no transformation in any direction. Business results are stamped with the caller's
 * contextGuid. Single mappings finish synchronously and return a completed task. List overloads
 * delegate to MapperUtilities.MapListAsync with this mapper. Errors are logged with Serilog and
 * rethrown.
 */
using EntityCache.Business;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Upload
{
    public class BackupSettingMapper : IItemAsyncMapper<BackupSettingsBusiness, PacketParser.Entities.WebBackupSetting>,
        IItemAsyncMapper<BackupSettingsBusiness, BackupSettingsBusiness>,
        IItemAsyncMapper<PacketParser.Entities.WebBackupSetting, BackupSettingsBusiness>
    {
        /// <summary>
        /// Shared instance set at type initialisation; only this class can reassign it.
        /// </summary>
        public static BackupSettingMapper Instance { get; private set; } = new BackupSettingMapper();

        /// <summary>
        /// Business to entity; contextGuid, tranName and token play no part in the copy.
        /// </summary>
        public Task<PacketParser.Entities.WebBackupSetting> MapAsync(string contextGuid, BackupSettingsBusiness source, PacketParser.Entities.WebBackupSetting destination = default, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                // A null source yields null without touching any destination passed in.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A new entity is made only when none is supplied; otherwise the given one is
                // overwritten and returned.
                if (destination == null)
                {
                    destination = new PacketParser.Entities.WebBackupSetting();
                }

                // Six properties copied directly; a new setting must be added to all three
                // MapAsync overloads to survive every direction.
                destination.Id = source.Id;
                destination.Username = source.Username;
                destination.Password = source.Password;
                destination.Startup = source.Startup;
                destination.Zip = source.Zip;
                destination.RememberMe = source.RememberMe;
            }
            catch (Exception ex)
            {
                // Rethrowing with a bare throw keeps the stack trace after logging.
                Log.Error(ex, "");
                throw;
            }

            return System.Threading.Tasks.Task.FromResult(destination);
        }

        /// <summary>
        /// Cancellation is not forwarded; only source, context, mapper and tranName reach the
        /// helper.
        /// </summary>
        public Task<List<PacketParser.Entities.WebBackupSetting>> MapListAsync(string contextGuid, IEnumerable<BackupSettingsBusiness> source, List<PacketParser.Entities.WebBackupSetting> destination = default, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Business to business copy, e.g. for refreshing a held settings object from another.
        /// </summary>
        public Task<BackupSettingsBusiness> MapAsync(string contextGuid, BackupSettingsBusiness source, BackupSettingsBusiness destination = default, string tranName = "", System.Threading.CancellationToken token = default)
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
                    destination = new BackupSettingsBusiness(contextGuid);
                }
                // Runs for both new and supplied destinations, so the result always carries
                // contextGuid.
                destination.ContextGuid = contextGuid;

                destination.Id = source.Id;
                destination.Username = source.Username;
                destination.Password = source.Password;
                destination.Startup = source.Startup;
                destination.Zip = source.Zip;
                destination.RememberMe = source.RememberMe;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return System.Threading.Tasks.Task.FromResult(destination);
        }

        /// <summary>
        /// The null default here behaves the same as default in the sibling overloads.
        /// </summary>
        public Task<List<BackupSettingsBusiness>> MapListAsync(string contextGuid, IEnumerable<BackupSettingsBusiness> source, List<BackupSettingsBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Entity to business; the business object is created with contextGuid, since the entity
        /// has none.
        /// </summary>
        public Task<BackupSettingsBusiness> MapAsync(string contextGuid, PacketParser.Entities.WebBackupSetting source, BackupSettingsBusiness destination = default, string tranName = "", System.Threading.CancellationToken token = default)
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
                    destination = new BackupSettingsBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                destination.Id = source.Id;
                destination.Username = source.Username;
                destination.Password = source.Password;
                destination.Startup = source.Startup;
                destination.Zip = source.Zip;
                destination.RememberMe = source.RememberMe;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return System.Threading.Tasks.Task.FromResult(destination);
        }

        /// <summary>
        /// List form of the entity-to-business mapping, again without passing the token.
        /// </summary>
        public Task<List<BackupSettingsBusiness>> MapListAsync(string contextGuid, IEnumerable<PacketParser.Entities.WebBackupSetting> source, List<BackupSettingsBusiness> destination = default, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
