/*
 * Connects the product name-field index entity to the generic index repository by supplying its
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
    public class IxProductNameFieldPersistenceRepository : IxPersistenceRepository<IxProductNameField>, IIxProductNameFieldRepository
    {
        public IxProductNameFieldPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) :
         base(asyncConnection, context)
        {
        }

        /// <summary>
        /// Spelled the same as the IxProductNameField entity type.
        /// </summary>
        protected override string TableName => "IxProductNameField";

        /// <summary>
        /// Both mapper hooks return the same IxProductNameFieldsMapper singleton, which serves the
        /// write and business-to-business conversions.
        /// </summary>
        protected override IItemAsyncMapper<IndexEntityBusiness, IxProductNameField> MapperToDatabase
                => IxProductNameFieldsMapper.Instance;

        protected override IItemAsyncMapper<IndexEntityBusiness, IndexEntityBusiness> MapperT_to_T => IxProductNameFieldsMapper.Instance;
    }
}
