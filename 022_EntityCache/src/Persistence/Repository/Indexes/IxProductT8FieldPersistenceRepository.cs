/*
 * Directs the shared delete-then-insert index logic at the IxProductT8Field table. Both mapper
 * properties hand back the single IxProductT8FieldsMapper instance.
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
	public class IxProductT8FieldPersistenceRepository : IxPersistenceRepository<IxProductT8Field>, IIxProductT8FieldRepository
	{
		public IxProductT8FieldPersistenceRepository(SQLite.SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
		{
		}

        /// <summary>
        /// Goes verbatim into the SQL text, so it must match the real table's name.
        /// </summary>
        protected override string TableName => "IxProductT8Field";
        protected override IItemAsyncMapper<IndexEntityBusiness, IxProductT8Field> MapperToDatabase => IxProductT8FieldsMapper.Instance;

        protected override IItemAsyncMapper<IndexEntityBusiness, IndexEntityBusiness> MapperT_to_T => IxProductT8FieldsMapper.Instance;

    }
}
