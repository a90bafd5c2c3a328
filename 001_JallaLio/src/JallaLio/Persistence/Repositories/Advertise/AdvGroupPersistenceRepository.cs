/*
 * Reads advertising groups from the Adv_ModelContext database and converts them between the
 * AdvGroup table entity and the AdvGroupBusiness object used by the cache layer. Each query method
 * gets a context from the inherited dbContext holder by tranName, runs one LINQ query, and passes
 * the rows through the nested mapper. Each query method also logs and rethrows any failure, and
 * disposes the context only when no tranName was given. Groups form a tree through ParentGuid, so
 * a group can be fetched by its Guid or name, or all children of a parent can be listed. One
 * mapper instance serves both mapping directions and is released in Dispose.
 */
using JallaLio.Entities;
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using EntityCache.Business.Advertise;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Advertise
{
    internal class AdvGroupPersistenceRepository : PersistenceRepository<EntityCache.Business.Advertise.AdvGroupBusiness, JallaLio.Entities.Advertise.AdvGroup>, EntityCache.Core.Repository.Advertise.IAdvGroupRepository
    {
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// A single instance is exposed through both MapFromDatabase and MapToDatabase; Dispose
        /// sets it to null, after which both properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public AdvGroupPersistenceRepository(ContextHolder db) : base(db)
        {

        }
        /// <summary>
        /// Returns true when the name is free for the group identified by guid: the query looks for
        /// any other group (different Guid) already using that exact name. Example: if group X is
        /// named "Cars", checking "Cars" with X's guid gives true (a group keeping its own name),
        /// while checking it with any other guid gives false. Unlike GetAsync, the name is not
        /// trimmed here, and case sensitivity follows the database comparison.
        /// </summary>
        public async Task<bool> CheckNameAsync(string name, Guid guid, string tranName)
        {
            var _context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var _data = _context.AdvGroup.FirstOrDefault(p => p.GroupName == name && p.Guid != guid);
                    return _data == null;
                }
                catch (Exception ex)
                {
                    // Logs the failure and discards the logger's return value, then "throw;"
                    // rethrows so the caller sees the original exception and stack trace.
                    _ = WebErrorLog.Instance.StartLog(ex, "");
                    throw;
                }
                finally
                {
                    // Only a call made without a tranName disposes the context here; with a
                    // tranName this method leaves the context open.
                    if (string.IsNullOrEmpty(tranName))
                        await _context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Despite the parameter name, this matches on the group's own Guid, so passing a child's
        /// ParentGuid returns that parent group. When no row matches, the mapper turns the null
        /// entity into a null result.
        /// </summary>
        public async Task<AdvGroupBusiness?> GetAsyncByParent(Guid parentGuid, string tranName)
        {
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var _group = context.AdvGroup.FirstOrDefault(p => p.Guid == parentGuid);
                    return await MapFromDatabase.MapAsync(ContextGuid, _group);
                }
                catch (Exception ex)
                {
                    _ = WebErrorLog.Instance.StartLog(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Returns only the direct children of parentGuid (rows whose ParentGuid equals it), loaded
        /// with ToList before mapping.
        /// </summary>
        public async Task<List<AdvGroupBusiness>?> GetAllAsync(Guid parentGuid, string tranName)
        {
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var _group = context.AdvGroup.Where(p => p.ParentGuid == parentGuid)?.ToList();
                    return await MapFromDatabase.MapListAsync(ContextGuid, _group);
                }
                catch (Exception ex)
                {
                    _ = WebErrorLog.Instance.StartLog(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        public async Task<AdvGroupBusiness?> GetAsync(string name, string tranName)
        {
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // Only the argument is trimmed: "  Cars " finds a stored "Cars" but not a
                    // stored " Cars". With duplicate names the first match wins, and no ordering
                    // fixes which row that is.
                    var _group = context.AdvGroup.FirstOrDefault(p => p.GroupName == name.Trim());
                    return await MapFromDatabase.MapAsync(ContextGuid, _group);
                }
                catch (Exception ex)
                {
                    _ = WebErrorLog.Instance.StartLog(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                // The guard makes repeated Dispose calls no-ops, so base.Dispose runs at most
                // once.
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;

                base.Dispose();

            }
            catch (Exception ex)
            {
                _ = WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }

        }
        public override PacketParser.Mapping.IItemAsyncMapper<JallaLio.Entities.Advertise.AdvGroup, EntityCache.Business.Advertise.AdvGroupBusiness> MapFromDatabase => Mapper;
        public override PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.Advertise.AdvGroupBusiness, JallaLio.Entities.Advertise.AdvGroup> MapToDatabase => Mapper;
        /// <summary>
        /// Copies the five shared fields Guid, Modified, GroupName, Status and ParentGuid in both
        /// directions. A null source yields null even when a destination was supplied; otherwise a
        /// supplied destination is filled in place.
        /// </summary>
        private class mapper : PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.Advertise.AdvGroupBusiness, JallaLio.Entities.Advertise.AdvGroup>, PacketParser.Mapping.IItemAsyncMapper<JallaLio.Entities.Advertise.AdvGroup, EntityCache.Business.Advertise.AdvGroupBusiness>
        {
            public Task<AdvGroup?> MapAsync(string contextGuid, EntityCache.Business.Advertise.AdvGroupBusiness? source, AdvGroup? destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new AdvGroup();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.GroupName = source.GroupName;
                    destination.Status = source.Status;
                    destination.ParentGuid = source.ParentGuid;
                }
                catch (Exception ex)
                {
                    _ = WebErrorLog.Instance.StartLog(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<EntityCache.Business.Advertise.AdvGroupBusiness?> MapAsync(string contextGuid, AdvGroup? source, EntityCache.Business.Advertise.AdvGroupBusiness? destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new EntityCache.Business.Advertise.AdvGroupBusiness(contextGuid);
                    // ContextGuid is set even on a supplied destination, so a reused business
                    // object is retagged with the calling context; the entity-bound mapping copies
                    // no ContextGuid.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.GroupName = source.GroupName;
                    destination.Status = source.Status;
                    destination.ParentGuid = source.ParentGuid;
                }
                catch (Exception ex)
                {
                    _ = WebErrorLog.Instance.StartLog(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<List<AdvGroup>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Business.Advertise.AdvGroupBusiness>? source, List<AdvGroup>? destination = null, string tranName = "", CancellationToken token = default)
            {
                // List mapping is delegated to MapperUtilities, with this mapper as the per-item
                // converter.
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            public Task<List<AdvGroupBusiness>?> MapListAsync(string contextGuid, IEnumerable<AdvGroup>? source, List<AdvGroupBusiness>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
