/*
 * Points the shared index replacement logic at the IxProductDescField table. Both the row mapper
 * and the business-to-business mapper resolve to the single IxProductDescFieldsMapper instance.
 */
using EntityCache.Business;
using EntityCache.Core.Repository.Indexes;
using EntityCache.Entities;
using EntityCache.Entities.Indexes;
using EntityCache.Mapping.BusinessMappers.Indexes;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace EntityCache.Persistence.Repository.Indexes
{
	public class IxProductDescFieldPersistenceRepository : IxPersistenceRepository<IxProductDescField>, IIxProductDescFieldRepository
	{
		public IxProductDescFieldPersistenceRepository(SQLite.SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
		{
		}

        /// <summary>
        /// Concatenated into the SQL as is, so it must equal the real table's name.
        /// </summary>
        protected override string TableName => "IxProductDescField";

        protected override IItemAsyncMapper<IndexEntityBusiness, IxProductDescField> MapperToDatabase => IxProductDescFieldsMapper.Instance;

        protected override IItemAsyncMapper<IndexEntityBusiness, IndexEntityBusiness> MapperT_to_T => IxProductDescFieldsMapper.Instance;
        
    }
}
