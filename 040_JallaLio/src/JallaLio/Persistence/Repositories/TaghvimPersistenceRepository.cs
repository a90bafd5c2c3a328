/*
 * Saves and reads Taghvim rows through a Global_ModelContext, using a nested mapper that converts
 * between Entities.Taghvim and TaghvimBusiness in both directions. SaveAsync maps one business
 * object to an entity and passes it, with its Guid and DateM, to AddOrUpdateAsync. It records the
 * outcome in a ReturnedSaveFuncInfo instead of throwing. SaveRangeAsync calls SaveAsync once per
 * item, in order, and gathers all results. GetAllAsync filters rows by an optional inclusive DateM
 * range and maps them back. Saving requires a non-empty tranName, while a read without one
 * disposes its context when it finishes.
 */
using EntityCache.Attendance.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;

namespace JallaLio.Persistence.Repositories
{
    internal class TaghvimPersistenceRepository : PersistenceRepository<TaghvimBusiness, Entities.Taghvim>, ITaghvimRepository
    {


        public TaghvimPersistenceRepository(ContextHolder context) : base(context)
        {
        }

            /// <summary>
            /// One shared instance serves both MapFromDatabase and MapToDatabase; Dispose sets it
            /// to null.
            /// </summary>
            private mapper Mapper { get; set; } = new mapper();
        /// <summary>
        /// tranName is checked before the try block, so a missing name throws ArgumentNullException
        /// to the caller. Failures during context lookup, mapping or AddOrUpdateAsync are logged
        /// and added to ret instead. This method never disposes the context, since it always runs
        /// under a named transaction.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(TaghvimBusiness taghvim, short tryCount, CancellationToken token, string tranName="")
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();

            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            try
            {

                var context = await dbContext.GetContextAsync(tranName, 60000);
                var global_Model = (Global_ModelContext)context;
                var persianCalendar = await MapToDatabase.MapAsync(ContextGuid,taghvim,tranName: tranName,token: token);
                ret.AddReturnedValue(await global_Model.AddOrUpdateAsync(persianCalendar, taghvim.Guid, taghvim.DateM));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Items are saved one after another, each awaited before the next starts, and every
        /// SaveAsync result is added to ret. The tranName check here guarantees the nested
        /// SaveAsync calls pass their own check. The catch covers failures outside those calls,
        /// such as enumerating the sequence.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TaghvimBusiness> lstTaghvim, short tryCount, CancellationToken token, string tranName="")
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();

            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            try
            {
                // The comparison with true is false for both a null and an empty sequence, so
                // either case returns an empty ret.
                if (lstTaghvim?.Any() == true)
                {
                    foreach (var taghvim in lstTaghvim)
                        ret.AddReturnedValue(await SaveAsync(taghvim, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// d1 and d2 are inclusive bounds on DateM, and either may be null to leave that side open.
        /// For example, with only d2 set, every row dated up to and including d2 is returned.
        /// </summary>
        public async Task<IEnumerable<TaghvimBusiness>> GetAllAsync(DateTime? d1, DateTime? d2, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName, 60000);
            var global_Model = (Global_ModelContext)context;
            try
            {
                IQueryable<Entities.Taghvim> que = global_Model.Taghvim;
                if (d1 != null) que = que?.Where(q => q.DateM >= d1);
                if (d2 != null) que = que?.Where(q => q.DateM <= d2);
                // Any() runs its own query before ToListAsync fetches the rows. When nothing
                // matches, the method returns null rather than an empty list.
                if (que == null || !que.Any()) return null;
                return await MapFromDatabase.MapListAsync(ContextGuid, await que?.ToListAsync(token), tranName:tranName, token: token);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // As in the save path, the context is disposed only when no tranName was supplied.
                if (string.IsNullOrEmpty(tranName)) await global_Model.DisposeAsync();
            }
        }
        public override IItemAsyncMapper<Entities.Taghvim, TaghvimBusiness> MapFromDatabase { get => Mapper; }
        public override IItemAsyncMapper<TaghvimBusiness, Entities.Taghvim> MapToDatabase { get => Mapper; }
        public override bool HasStatus { get => false; }

        public override bool HasModified { get => false; }
        public override IItemMapper<Entities.Taghvim,TaghvimBusiness> MapFromDatabaseNoneAsync { get => throw new NotImplementedException(); }

        private bool _isDisposed;
        /// <summary>
        /// The flag is set first, so a second call returns immediately even if base.Dispose threw
        /// the first time; such an exception is logged, not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                {
                    Mapper = null;
                    base.Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public class mapper : IItemAsyncMapper<TaghvimBusiness, Entities.Taghvim>, IItemAsyncMapper<Entities.Taghvim, TaghvimBusiness>
        {
            /// <summary>
            /// Copies DateM, Description, Guid, Modified, Monasebat and STRasmi. A passed
            /// destination is updated in place, a new entity is created otherwise, and a null
            /// source yields null.
            /// </summary>
            public Task<Entities.Taghvim> MapAsync(string contextGuid, TaghvimBusiness source, Entities.Taghvim destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new Entities.Taghvim();

                    destination.DateM = source.DateM;
                    destination.Description = source.Description;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Monasebat = source.Monasebat;
                    destination.STRasmi = source.STRasmi;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");

                    throw;
                }
                return Task.FromResult(destination);

            }

            /// <summary>
            /// Copies the same six fields in reverse. contextGuid reaches the result only through
            /// the constructor of a new TaghvimBusiness; a reused destination is not given it.
            /// </summary>
            public Task<TaghvimBusiness> MapAsync(string contextGuid, Entities.Taghvim source, TaghvimBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??=new TaghvimBusiness(contextGuid);

                    destination.DateM = source.DateM;
                    destination.Description = source.Description;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Monasebat = source.Monasebat;
                    destination.STRasmi = source.STRasmi;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");

                    throw;
                }
                return Task.FromResult(destination);

            }

            /// <summary>
            /// Both list overloads hand the work to MapperUtilities.MapListAsync and pass this
            /// mapper to convert each element.
            /// </summary>
            public Task<List<Entities.Taghvim>> MapListAsync(string contextGuid, IEnumerable<TaghvimBusiness> source, List<Entities.Taghvim> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<TaghvimBusiness, Entities.Taghvim>(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<TaghvimBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Taghvim> source, List<TaghvimBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<Entities.Taghvim, TaghvimBusiness>(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
