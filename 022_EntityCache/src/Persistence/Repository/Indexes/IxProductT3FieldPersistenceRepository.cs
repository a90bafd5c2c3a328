/*
 * Directs the shared delete-then-insert index logic at the IxProductT3Field table. Both mapper
 * properties hand back the single IxProductT3FieldsMapper instance.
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
	public class IxProductT3FieldPersistenceRepository : IxPersistenceRepository<IxProductT3Field>, IIxProductT3FieldRepository
	{
		public IxProductT3FieldPersistenceRepository(SQLite.SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
		{
		}
        /// <summary>
        /// Goes verbatim into the SQL text, so it must match the real table's name.
        /// </summary>
        protected override string TableName => "IxProductT3Field";

        protected override IItemAsyncMapper<IndexEntityBusiness, IxProductT3Field> MapperToDatabase => IxProductT3FieldsMapper.Instance;

        protected override IItemAsyncMapper<IndexEntityBusiness, IndexEntityBusiness> MapperT_to_T =>IxProductT3FieldsMapper.Instance;
	}
}
