/*
 * Reads Desc rows through an Entity Framework context and turns them into DescBusiness objects,
 * and back again, with a private two-way mapper. Each query method gets a context for the given
 * transaction name, builds a filtered query, and maps the rows using ContextGuid. It disposes the
 * context itself only when no transaction name was passed. Errors are logged and rethrown. The
 * mapper sits in a property that Dispose clears, so MapFromDatabase and MapToDatabase return null
 * once the repository is disposed.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal class DescPersistenceRepository : PersistenceSyncRepository<DescBusiness, Desc>,
        IDescRepository,
        IEditableDelivery
    {
        /// <summary>
        /// One instance serves both mapping directions; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        internal DescPersistenceRepository(ContextHolder db)
            : base(db)
        {
        }

        public override bool HasStatus => true;

        public override bool HasModified => true;

        public async Task<IEnumerable<DescBusiness>> GetAllAsync(DescSection section, bool? status, CancellationToken token, string tranName)
        {
            BaseModelContext m = null;
            m = await dbContext.GetContextAsync(tranName);
            var c = (Global_ModelContext)m;
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var db = c.Desc;
                    // The enum is compared as int on both sides, and a null Desc set leaves q null
                    // so the method returns null below.
                    var q = db?.Where(x => (int)x.Section == (int)section);
                    if (status.HasValue)
                        q = q?.Where(q => q.Status == status);
                    // No matching rows gives null, not an empty sequence; Any() runs as its own
                    // query before ToListAsync fetches the rows.
                    if (q == null || !q.Any())
                        return null;
                    return await MapFromDatabase.MapListAsync(ContextGuid, await q.ToListAsync(token), tranName: tranName, token: token);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    // A context tied to a named transaction stays open for the rest of that
                    // transaction; only a context made for this call is disposed here.
                    if (string.IsNullOrEmpty(tranName))
                        await c.DisposeAsync();
                }
            }
        }

        public async Task<IEnumerable<DescBusiness>> GetAllAsync(string search, DescSection section, CancellationToken token, bool? status, string tranName)
        {
            BaseModelContext m = null;
            m = await dbContext.GetContextAsync(tranName);
            var c = (Global_ModelContext)m;
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // FixString is applied first, then SplitString splits on the listed
                    // characters. For example, "red/box" becomes "red" and "box", and a null
                    // search gives no word filters.
                    var words = search == null ? null : PacketParser.Text.FixString(search)?.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                    // Cancellation here returns null instead of throwing.
                    if (token.IsCancellationRequested)
                        return null;
                    IQueryable<Desc> q = c.Desc;
                    // Each non-empty word adds its own LIKE '%word%' condition, and these are
                    // ANDed. With "red box", Description must contain both "red" and "box", in any
                    // order.
                    foreach (var word in words ?? new List<string>())
                        if (!string.IsNullOrEmpty(word))
                            q = q.Where(p => EF.Functions.Like(p.Description, $"%{word}%"));
                    if (status != null)
                        q = q.Where(p => p.Status == status);
                    // DescSection.None means all sections here, whereas the other GetAllAsync
                    // overload filters on the section value as given.
                    if (section != DescSection.None)
                        q = q.Where(p => (int)p.Section == (int)section);
                    if (token.IsCancellationRequested)
                        return null;
                    // The query runs with the synchronous ToList, so the token does not cancel the
                    // database call. There is no Any() check, so an empty result goes to the
                    // mapper rather than returning null.
                    return await MapFromDatabase.MapListAsync(ContextGuid, q.ToList(), tranName: tranName, token: token);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await c.DisposeAsync();
                }
            }
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Calling Dispose again returns early. Exceptions from base.Dispose are logged and not
        /// rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // After this, MapFromDatabase and MapToDatabase return null.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public override IItemAsyncMapper<Desc, DescBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<DescBusiness, Desc> MapToDatabase => Mapper;

        /// <summary>
        /// Only async mapping is supported; reading this property throws.
        /// </summary>
        public override IItemMapper<Desc, DescBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();

        /// <summary>
        /// Copies the same set of fields in both directions, so a field added to one method has to
        /// be added to the other for a round trip to keep it.
        /// </summary>
        private class mapper : IItemAsyncMapper<DescBusiness, Desc>, IItemAsyncMapper<Desc, DescBusiness>
        {
            public Task<Desc> MapAsync(string contextGuid, DescBusiness source, Desc destination = null, string tranName = "", CancellationToken token = default)
            {
                using (var monitor = new JaegerMonitor())
                {
                    try
                    {
                        // A null source maps to null, whatever destination was passed.
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        // A supplied destination is updated in place, which lets an existing
                        // entity be overwritten; otherwise a new Desc is created.
                        if (destination == null)
                            destination = new Desc();
                        // Guid is copied, so the entity keeps the business object's identity.
                        destination.Guid = source.Guid;
                        destination.Status = source.Status;
                        destination.Modified = source.Modified;
                        destination.Section = source.Section;
                        destination.Description = source.Description;
                        destination.SourceType = source.SourceType;
                        destination.Source = source.Source;
                        destination.DestinationType = source.DestinationType;
                        destination.Destination = source.Destination;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        throw;
                    }
                    return Task.FromResult(destination);
                }
            }
            public Task<DescBusiness> MapAsync(string contextGuid, Desc source, DescBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (var monitor = new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        // A new DescBusiness gets the context guid through its constructor.
                        if (destination == null)
                            destination = new DescBusiness(contextGuid);
                        // Also set on a supplied destination, so a reused object is bound to the
                        // current contextGuid.
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Status = source.Status;
                        destination.Modified = source.Modified;
                        destination.Section = source.Section;
                        destination.Description = source.Description;
                        destination.SourceType = source.SourceType;
                        destination.Source = source.Source;
                        destination.DestinationType = source.DestinationType;
                        destination.Destination = source.Destination;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        throw;
                    }
                    return Task.FromResult(destination);
                }
            }

            public Task<List<Desc>> MapListAsync(string contextGuid, IEnumerable<DescBusiness> source, List<Desc> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The cast picks which of the two mapper interfaces MapperUtilities receives; the
                // token is not passed on.
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<DescBusiness, Desc>)this, destination, tranName);
            }
            public Task<List<DescBusiness>> MapListAsync(string contextGuid, IEnumerable<Desc> source, List<DescBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<Desc, DescBusiness>)this, destination, tranName);
            }
        }
    }
}
