/*
 * Lets the generic persistence base class load and save backup schedules by supplying a two-way
 * mapper between BackupScheduleBusiness objects and BackupSchedule entities. The repository adds
 * no queries of its own: MapFromDatabase and MapToDatabase both expose the single nested mapper,
 * HasStatus and HasModified are overridden to true, and Dispose clears the mapper once.
 */
using JallaLio.Entities.Uploader;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Mapping;
using EntityCache.Core.Repository;
using EntityCache.QueryBuilder;
using EntityCache.QueryBuilder.Enums;
using EntityCache.Tools.Enums;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.QueryEntity;
using PacketParser.Tools;
using Serilog;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal class BackupSchedulePersistenceRepository : PersistenceRepository<BackupScheduleBusiness, BackupSchedule>, IBackupScheduleRepository
    {

        /// <summary>
        /// Shared by both mapping properties; set to null on Dispose, after which both properties
        /// return null.
        /// </summary>
        mapper Mapper { get; set; } = new mapper();

        public BackupSchedulePersistenceRepository(ContextHolder db) : base(db)
        {
           
        }
       
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Both flags are constant true for every instance of this repository.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        

        /// <summary>
        /// Idempotent through IsDisposed, which is set before base.Dispose so a second call exits
        /// early; any exception is logged and not rethrown.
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

        public override IItemAsyncMapper<BackupSchedule, BackupScheduleBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<BackupScheduleBusiness, BackupSchedule> MapToDatabase => Mapper;

        /// <summary>
        /// Copies eight fields one to one in each direction. A null source yields null, a supplied
        /// destination is updated in place and keeps any field not listed, and the synchronous
        /// result is wrapped in a completed task.
        /// </summary>
        class mapper : IItemAsyncMapper<BackupScheduleBusiness, BackupSchedule>, IItemAsyncMapper<BackupSchedule, BackupScheduleBusiness>
        {
            public Task<BackupSchedule> MapAsync(string contextGuid, BackupScheduleBusiness source, BackupSchedule destination = default, string tranName = "", CancellationToken token = default)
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
                        destination = new BackupSchedule();
                    // Schedules carry a Guid instead of the numeric Id used by the backup log
                    // mapper; this list must match the reverse method or a field is lost on the
                    // round trip.
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Title = source.Title;
                    destination.ConnectionString = source.ConnectionString;
                    destination.BackupType = source.BackupType;
                    destination.Houre = source.Houre;
                    destination.CreateDate = source.CreateDate;
                    destination.BackupPath = source.BackupPath;

                }
                catch (System.Exception ex)
                {
                    // Logged, then rethrown unchanged to the caller.
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);

            }
            public Task<BackupScheduleBusiness> MapAsync(string contextGuid, BackupSchedule source, BackupScheduleBusiness destination = default, string tranName = "", CancellationToken token = default)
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
                        destination = new BackupScheduleBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Title = source.Title;
                    destination.ConnectionString = source.ConnectionString;
                    destination.BackupType = source.BackupType;
                    destination.Houre = source.Houre;
                    destination.CreateDate = source.CreateDate;
                    destination.BackupPath = source.BackupPath;

                }
                catch (System.Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<List<BackupSchedule>> MapListAsync(string contextGuid, IEnumerable<BackupScheduleBusiness> source,
                List<BackupSchedule> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Each element is mapped by handing this mapper to the MapListAsync extension.
                return source.MapListAsync(contextGuid, this, destination, tranName: tranName);
            }

            public Task<List<BackupScheduleBusiness>> MapListAsync(string contextGuid, IEnumerable<BackupSchedule> source,
                List<BackupScheduleBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName: tranName);
            }
        }

      
    }
}
