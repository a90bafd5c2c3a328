/*
 * Hands out Naghz records one per read, each read choosing the row with the lowest Count and
 * raising that Count. GetAsync stages the increment on the context, and it saves and disposes that
 * context itself only when no transaction name is given. The nested mapper copies Guid, Modified,
 * Message, Count and Status between the Naghz entity and NaghzBusiness. One mapper instance backs
 * both mapping properties until Dispose clears it.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Tools;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

#endregion

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class NaghzPersistenceRepository: PersistenceRepository<NaghzBusiness, Naghz>, INaghzRepository{
        /// <summary>
        /// One mapper instance serves both directions; after Dispose it is null, so MapFromDatabase
        /// and MapToDatabase return null as well.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public NaghzPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Both overrides return true, and Naghz carries the Status and Modified values that the
        /// mapper copies in each direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        
        #region GetAsync

        /// <summary>
        /// Returns the row with the smallest Count after raising that Count by one, so repeated
        /// calls spread use across rows. For example, counts 3, 1, 5 return the second row, which
        /// becomes 2; the next call returns it again and it becomes 3. After that two rows tie at
        /// 3, and OrderBy alone does not decide which of them comes first. An empty table returns
        /// null and saves nothing.
        /// </summary>
        public async Task<NaghzBusiness> GetAsync(CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();

            // The context is fetched before the try so the finally can dispose it.
            var dbcontext = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var m = await dbcontext.Naghz.OrderBy(q => q.Count).FirstOrDefaultAsync(token);
                if (m == null)
                    return null;
                m.Count += 1;
                // Update stages the new count; without a transaction it is saved here, otherwise
                // only if the caller's transaction commits.
                dbcontext.Update(m);
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.SaveChangesAsync(token);
                // The mapping reads the tracked entity after the increment, so the returned Count
                // is the new value.
                return await MapFromDatabase.MapAsync(ContextGuid, m, null, tranName, token);
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown, and the finally still disposes a context
                // that was opened without a transaction.
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // A context opened without a transaction is disposed here, after its count was
                // saved.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }
        #endregion
        /// <summary>
        /// Set on the first Dispose call so that later calls return at once.
        /// </summary>
        public bool IsDisposed { get; private set; }
        #region Dispose
        /// <summary>
        /// Clears the mapper and disposes the base repository. Any exception is logged rather than
        /// thrown.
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
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        #endregion
        #region Mapper

        public override IItemAsyncMapper<Naghz, NaghzBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<NaghzBusiness, Naghz> MapToDatabase => Mapper;

        /// <summary>
        /// Maps a null source to null in both directions, and otherwise fills the passed
        /// destination in place or creates a new one.
        /// </summary>
        private class mapper : IItemAsyncMapper<NaghzBusiness, Naghz>, IItemAsyncMapper<Naghz, NaghzBusiness>
        {
            public Task<Naghz> MapAsync(string contextGuid, NaghzBusiness source,
                Naghz destination = default, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new Naghz();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Message = source.Message;
                    destination.Count = source.Count;
                    destination.Status = source.Status;

                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }

                return Task.FromResult(destination);
            }


            public Task<NaghzBusiness> MapAsync(string contextGuid, Naghz source,
                NaghzBusiness destination = default, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new NaghzBusiness(contextGuid);
                    // ContextGuid is overwritten on a passed destination too, so the result always
                    // carries the caller's context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Message = source.Message;
                    destination.Count = source.Count;
                    destination.Status = source.Status;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }

                return Task.FromResult(destination);
            }


            /// <summary>
            /// List mapping runs each element through this mapper by way of MapperUtilities.
            /// </summary>
            public Task<List<Naghz>> MapListAsync(string contextGuid, IEnumerable<NaghzBusiness> source,
                List<Naghz> destination = default, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<NaghzBusiness>> MapListAsync(string contextGuid, IEnumerable<Naghz> source,
                List<NaghzBusiness> destination = default, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        #endregion
    }
}
