using EntityCache.Attendance.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;

namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// Calendar day repository with no mapper of its own.
    /// </summary>
    internal class TaghvimPersistenceRepository : PersistenceRepository<TaghvimBusiness,Taghvim>, ITaghvimRepository
    {
        public override bool HasStatus => false;
        public override bool HasModified => false;

        public TaghvimPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {
        }

        /// <summary>
        /// Both mapping properties throw when read, so any base operation that maps records fails
        /// here.
        /// </summary>
        public override IItemAsyncMapper<Taghvim, TaghvimBusiness> MapFromDatabase => throw new NotImplementedException();

        public override IItemAsyncMapper<TaghvimBusiness, Taghvim> MapToDatabase => throw new NotImplementedException();
    }
}
