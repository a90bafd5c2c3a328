/*
 * Reads Taghvim rows from SQLite, optionally limited to a range of DateM, and returns them as
 * TaghvimBusiness objects tied to the repository's Context.Guid. Both mapping properties throw
 * NotImplementedException, so any base-class path that reaches them fails.
 */
using EntityCache.Attendance.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    internal class TaghvimPersistenceRepository : PersistenceRepository<TaghvimBusiness,Taghvim>, ITaghvimRepository
    {
        public override bool HasStatus => false;
        public override bool HasModified => false;

        public TaghvimPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {
        }

        public override IItemAsyncMapper<Taghvim, TaghvimBusiness> MapFromDatabase => throw new NotImplementedException();

        public override IItemAsyncMapper<TaghvimBusiness, Taghvim> MapToDatabase => throw new NotImplementedException();

        /// <summary>
        /// Days between the bounds (a null bound is open), mapped by hand since this repository
        /// has no mapper.
        /// </summary>
        public async Task<IEnumerable<TaghvimBusiness>> GetAllAsync(DateTime? d1, DateTime? d2, CancellationToken token, string tranName = "")
        {
            try
            {
                var query = AsyncConnection.Table<Taghvim>();
                // Both bounds are inclusive: with d1 and d2 set, a row is kept when d1 <= DateM <=
                // d2. The values are copied into locals, so each predicate compares against a
                // plain DateTime.
                if (d1.HasValue) { var from = d1.Value; query = query.Where(q => q.DateM >= from); }
                if (d2.HasValue) { var to = d2.Value; query = query.Where(q => q.DateM <= to); }
                // The filters run in SQLite; the conversion to business objects happens in memory
                // afterwards.
                var rows = await query.ToListAsync();
                return rows.Select(q => new TaghvimBusiness(Context.Guid)
                {
                    Guid = q.Guid, DateM = q.DateM, Monasebat = q.Monasebat, Description = q.Description,
                    STRasmi = q.STRasmi, Modified = q.Modified, Status = q.Status
                }).ToList();
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                // Any failure, including one during the conversion, is logged and reported as null
                // rather than an empty list. The token is not used.
                return null;
            }
        }
    }
}
