/*
 * Converts backup settings rows between the SQLite table and their business objects, copying the
 * id, username, password and the startup, zip and remember-me values. One private mapper handles
 * both directions and is returned by MapFromDatabase and MapToDatabase. Dispose marks the
 * repository disposed and nulls that mapper, so it belongs at the end of the repository's use.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;

namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// Entities are retrieved out of website database and need to be converted to the appropriate data models.
    /// </summary>
    public class BackupSettingPersistenceRepository : PersistenceNoGuidRepository<BackupSettingsBusiness, BackupSettings>, IBackupSettingRepository
    {
        /// <summary>
        /// A single instance acts as both mapper directions until Dispose replaces it with null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public BackupSettingPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        public bool IsDisposed { get; private set; }

        /// <inheritdoc  cref="BaseBusiness.Dispose()"/>
        public override void Dispose()
        {
            try
            {
                // A second Dispose returns here; the flag is set before base.Dispose, so a
                // throwing base call is not repeated.
                if (this.IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Disposal errors are logged rather than rethrown.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Both mapper properties hand out the same object, and overload resolution on the source
        /// type picks the direction.
        /// </summary>
        public override IItemAsyncMapper<BackupSettings, BackupSettingsBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<BackupSettingsBusiness, BackupSettings> MapToDatabase => Mapper;

        #region Mapper

        private class mapper : IItemAsyncMapper<BackupSettingsBusiness, BackupSettings>, IItemAsyncMapper<BackupSettings, BackupSettingsBusiness>
        {
            public async Task<BackupSettings> MapAsync(string contextGuid, BackupSettingsBusiness source, BackupSettings destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // A null source yields null regardless of the destination argument.
                if (source == null) return destination = null;
                try
                {
                    // A passed-in destination is overwritten in place and returned; otherwise a
                    // new row is created.
                    destination = destination ?? new BackupSettings();

                    destination.Id = source.Id;
                    destination.Username = source.Username;
                    destination.Password = source.Password;
                    destination.Startup = source.Startup;
                    destination.Zip = source.Zip;
                    destination.RememberMe = source.RememberMe;

                }
                catch (Exception ex)
                {
                    // On a failed copy the error is logged and the partly filled destination is
                    // returned.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            public async Task<BackupSettingsBusiness> MapAsync(string contextGuid, BackupSettings source, BackupSettingsBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                if (source == null) return destination = null;
                try
                {
                    destination = destination ?? new BackupSettingsBusiness(contextGuid);

                    // The context is stamped on every call, so a reused business object takes on
                    // the caller's context.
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
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            /// <summary>
            /// List conversion runs each element through this mapper by way of MapperUtilities.
            /// </summary>
            public Task<List<BackupSettings>> MapListAsync(string contextGuid, IEnumerable<BackupSettingsBusiness> source, List<BackupSettings> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            public Task<List<BackupSettingsBusiness>> MapListAsync(string contextGuid, IEnumerable<BackupSettings> source, List<BackupSettingsBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        #endregion
    }
}
