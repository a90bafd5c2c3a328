/*
 * Reads and writes note groups through an Entity Framework context, turning database rows into
 * business objects with the nested mapper. Each query method gets its context from the holder by
 * transaction name, runs a synchronous LINQ query on the NoteGroup set, and maps the result. When
 * no transaction name is given, the context is disposed in the finally block. When a name is
 * given, the context stays open for the rest of that transaction. One mapper instance handles both
 * directions and is released on Dispose.
 */
using JallaLio.Entities.Accounting.Note;
using JallaLio.Model;
using EntityCache.Business.Accounting.Note;
using EntityCache.Core.Repository.Accounting.Note;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.NoteRepo
{
    internal class NoteGroupPerstenceRepository : PersistenceRepository<NoteGroupBusiness, NoteGroup>, INoteGroupRepository
    {
        /// <summary>
        /// One instance backs both MapFromDatabase and MapToDatabase. Dispose sets it to null, so
        /// both properties return null after disposal.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        internal NoteGroupPerstenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Both flags return true, matching the Status and Modified fields that the mapper copies
        /// in each direction.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// Looks for a different group that already uses the name by excluding the group's own
        /// guid. Saving group A under its unchanged name returns null, while renaming A to a name
        /// held by group B returns B. A null row maps to a null result.
        /// </summary>
        public virtual async Task<NoteGroupBusiness> CheckNameAsync(Guid guid, string Name, CancellationToken token, string tranName)
        {
            // A named transaction gets its shared context, and an empty name gets a fresh context
            // that the finally block disposes.
            BaseModelContext bcontext = await dbContext.GetContextAsync(tranName);
            Acc_ModelContext context = (Acc_ModelContext)bcontext;
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                // The query runs synchronously, and the token only reaches the mapping call.
                var item = context.NoteGroup.FirstOrDefault(x => x.Name == Name && x.Guid != guid);
                return await MapFromDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token);
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally{ if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync(); }
        }

        /// <summary>
        /// Counts only direct children whose ParentGuid matches, not deeper descendants. A group
        /// with no children gives 0.
        /// </summary>
        public virtual async Task<int> CountGroupChildsAsync(Guid groupGuid, CancellationToken token, string tranName)
        {
            Acc_ModelContext context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                int result = context.NoteGroup.Count(x => x.ParentGuid == groupGuid);
                return result;
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally { if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync(); }
        }

        /// <summary>
        /// Returns only the immediate children of parentGuid, mapped one by one through the list
        /// mapper.
        /// </summary>
        public virtual async Task<List<NoteGroupBusiness>> GetAllAsync(Guid parentGuid, CancellationToken token, string tranName)
        {
            BaseModelContext bcontext = await dbContext.GetContextAsync(tranName);
            var context = (Acc_ModelContext)bcontext;
            try
            {
                List<NoteGroup> result = context.NoteGroup?.Where(q => q.ParentGuid == parentGuid).ToList();
                return await MapFromDatabase.MapListAsync(ContextGuid, result, tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // The context is disposed only when it is not owned by a named transaction,
                // because the transaction still needs it.
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync();
            }
        }

        #region IDispose
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// IsDisposed is set before teardown, so a second call returns at once. Any exception
        /// during teardown is logged and swallowed rather than rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch(Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
        #region Mapper

        public override IItemAsyncMapper<NoteGroup, NoteGroupBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<NoteGroupBusiness, NoteGroup> MapToDatabase => Mapper;
        /// <summary>
        /// Accessing this property throws, so callers must use the async mappers.
        /// </summary>
        public override IItemMapper<NoteGroup, NoteGroupBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();
        /// <summary>
        /// Implements both mapping directions, and the overload is chosen by the type of the source
        /// argument.
        /// </summary>
        private class mapper : IItemAsyncMapper<NoteGroupBusiness, NoteGroup>, IItemAsyncMapper<NoteGroup, NoteGroupBusiness>
        {
            public Task<NoteGroup> MapAsync(string contextGuid, NoteGroupBusiness source, NoteGroup destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source yields a null result instead of an empty object.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // A supplied destination is updated in place, and otherwise a new row object
                    // is created.
                    if (destination == null) destination = new NoteGroup();
                    #region Map Fields
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ParentGuid = source.ParentGuid;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    #endregion
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }


            public Task<NoteGroupBusiness> MapAsync(string contextGuid, NoteGroup source, NoteGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // ContextGuid is assigned again below so that a passed-in destination also
                    // takes the current context.
                    if (destination == null) destination = new NoteGroupBusiness(contextGuid);
                    #region Map Fields
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ParentGuid = source.ParentGuid;
                    destination.Name = source.Name;
                    destination.Status = source.Status;

                    #endregion
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<List<NoteGroup>> MapListAsync(string contextGuid, IEnumerable<NoteGroupBusiness> source, List<NoteGroup> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Delegates to the list extension, which maps each item through this same mapper
                // with the given arguments.
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);

            }
            public Task<List<NoteGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<NoteGroup> source, List<NoteGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Same delegation as the other direction, producing business objects from database
                // rows.
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);

            }
        }
        #endregion
    }
}
