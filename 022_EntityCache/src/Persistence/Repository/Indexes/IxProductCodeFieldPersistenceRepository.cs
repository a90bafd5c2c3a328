/*
 * Binds the shared index save logic to the IxProductCodeField table. Saves through this repository
 * replace an entity's index rows there, and both mapper slots return the same
 * IxProductCodeFieldMapper instance.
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
	public class IxProductCodeFieldPersistenceRepository : IxPersistenceRepository<IxProductCodeField>, IIxProductCodeFieldRepository
	{
		public IxProductCodeFieldPersistenceRepository(SQLite.SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
		{
		}

        /// <summary>
        /// Used verbatim in the delete and insert SQL, so it must match the real table name.
        /// </summary>
        protected override string TableName => "IxProductCodeField";
        protected override IItemAsyncMapper<IndexEntityBusiness, IxProductCodeField> MapperToDatabase => IxProductCodeFieldMapper.Instance;

        protected override IItemAsyncMapper<IndexEntityBusiness, IndexEntityBusiness> MapperT_to_T => IxProductCodeFieldMapper.Instance;
        
    }
}
