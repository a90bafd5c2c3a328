/*
 * Applies the shared index save logic to the IxProductNameAndCodeField table, so saves replace an
 * entity's rows in that table. Both mapper properties return the one
 * IxProductNameAndCodeFieldsMapper instance.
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
	public class IxProductNameAndCodeFieldPersistenceRepository : IxPersistenceRepository<IxProductNameAndCodeField>, IIxProductNameAndCodeFieldRepository
	{
		public IxProductNameAndCodeFieldPersistenceRepository(SQLite.SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
		{
		}

        /// <summary>
        /// Inserted unchanged into the delete and insert statements, so it must match the actual
        /// table.
        /// </summary>
        protected override string TableName => "IxProductNameAndCodeField";
        protected override IItemAsyncMapper<IndexEntityBusiness, IxProductNameAndCodeField> MapperToDatabase => IxProductNameAndCodeFieldsMapper.Instance;
        protected override IItemAsyncMapper<IndexEntityBusiness, IndexEntityBusiness> MapperT_to_T => IxProductNameAndCodeFieldsMapper.Instance;
        
    }
}
