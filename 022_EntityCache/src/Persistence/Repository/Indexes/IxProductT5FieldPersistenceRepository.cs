/*
 * Directs the shared delete-then-insert index logic at the IxProductT5Field table. Both mapper
 * properties hand back the single IxProductT5FieldsMapper instance.
 */
using EntityCache.Core.Repository.Indexes;
using EntityCache.Business;
using EntityCache.Entities;
using EntityCache.Entities.Indexes;
using EntityCache.Mapping.BusinessMappers.Indexes;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace EntityCache.Persistence.Repository.Indexes
{
	public class IxProductT5FieldPersistenceRepository : IxPersistenceRepository<IxProductT5Field>, IIxProductT5FieldRepository
	{
		public IxProductT5FieldPersistenceRepository(SQLite.SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
		{
		}

        /// <summary>
        /// Goes verbatim into the SQL text, so it must match the real table's name.
        /// </summary>
        protected override string TableName => "IxProductT5Field";
        protected override IItemAsyncMapper<IndexEntityBusiness, IxProductT5Field> MapperToDatabase => IxProductT5FieldsMapper.Instance;

        protected override IItemAsyncMapper<IndexEntityBusiness, IndexEntityBusiness> MapperT_to_T => IxProductT5FieldsMapper.Instance;

    }
}
