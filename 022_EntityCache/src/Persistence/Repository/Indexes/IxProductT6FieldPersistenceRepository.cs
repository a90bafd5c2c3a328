/*
 * Directs the shared delete-then-insert index logic at the IxProductT6Field table. Both mapper
 * properties hand back the single IxProductT6FieldsMapper instance.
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
	public class IxProductT6FieldPersistenceRepository : IxPersistenceRepository<IxProductT6Field>, IIxProductT6FieldRepository
	{
		public IxProductT6FieldPersistenceRepository(SQLite.SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
		{
		}

        /// <summary>
        /// Goes verbatim into the SQL text, so it must match the real table's name.
        /// </summary>
        protected override string TableName => "IxProductT6Field";
        protected override IItemAsyncMapper<IndexEntityBusiness, IxProductT6Field> MapperToDatabase => IxProductT6FieldsMapper.Instance;

        protected override IItemAsyncMapper<IndexEntityBusiness, IndexEntityBusiness> MapperT_to_T => IxProductT6FieldsMapper.Instance;

    }
}
