/*
 * Connects the product all-fields index entity to the generic index repository by giving it a
 * table name and one shared mapper.
 */
using EntityCache.Business;
using EntityCache.Core.Repository.Indexes;
using EntityCache.Entities.Indexes;
using EntityCache.Mapping.BusinessMappers.Indexes;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;

namespace EntityCache.Persistence.Repository.Indexes
{
    public class IxProductAllFielsPersistenceRepository : IxPersistenceRepository<IxProductAllFields>, IIxProductAllFieldsRepository
    {
        public IxProductAllFielsPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) :
            base(asyncConnection, context)
        {
        }

        /// <summary>
        /// Spelled the same as the IxProductAllFields entity type.
        /// </summary>
        protected override string TableName => "IxProductAllFields";

        /// <summary>
        /// Both mapper hooks return the same IxProductAllFieldMapper singleton, so no
        /// per-repository mapper is created.
        /// </summary>
        protected override IItemAsyncMapper<IndexEntityBusiness, IxProductAllFields> MapperToDatabase
            => IxProductAllFieldMapper.Instance;

        protected override IItemAsyncMapper<IndexEntityBusiness, IndexEntityBusiness> MapperT_to_T
            => IxProductAllFieldMapper.Instance;
    }
}
