/*
 * Directs the shared delete-then-insert index logic at the IxProductT2Field table. Both mapper
 * properties hand back the single IxProductT2FieldsMapper instance.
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
	public class IxProductT2FieldPersistenceRepository : IxPersistenceRepository<IxProductT2Field>, IIxProductT2FieldRepository
	{
		public IxProductT2FieldPersistenceRepository(SQLite.SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
		{
		}

        /// <summary>
        /// Goes verbatim into the SQL text, so it must match the real table's name.
        /// </summary>
        protected override string TableName => "IxProductT2Field";
        protected override IItemAsyncMapper<IndexEntityBusiness, IxProductT2Field> MapperToDatabase => IxProductT2FieldsMapper.Instance;

        protected override IItemAsyncMapper<IndexEntityBusiness, IndexEntityBusiness> MapperT_to_T => IxProductT2FieldsMapper.Instance;

    }
}
