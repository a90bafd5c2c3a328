/*
 * Directs the shared delete-then-insert index logic at the IxProductT4Field table. Both mapper
 * properties hand back the single IxProductT4FieldsMapper instance.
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
	public class IxProductT4FieldPersistenceRepository : IxPersistenceRepository<IxProductT4Field>, IIxProductT4FieldRepository
	{
		public IxProductT4FieldPersistenceRepository(SQLite.SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
		{
		}

        /// <summary>
        /// Goes verbatim into the SQL text, so it must match the real table's name.
        /// </summary>
        protected override string TableName => "IxProductT4Field";
        protected override IItemAsyncMapper<IndexEntityBusiness, IxProductT4Field> MapperToDatabase => IxProductT4FieldsMapper.Instance;
        protected override IItemAsyncMapper<IndexEntityBusiness, IndexEntityBusiness> MapperT_to_T => IxProductT4FieldsMapper.Instance;

    }
}
