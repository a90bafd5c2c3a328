/*
 * Declares the common base for index mappers. Both operations map an index entity onto another
 * index entity and are abstract, so each derived mapper supplies its own item and list mapping.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using EntityCache.Business;

using PacketParser.Mapping;


namespace EntityCache.Mapping.BusinessMappers.Indexes
{
	/// <summary>
	/// مورد استفاده در تمام
	/// IxMapperهای تعریف شده در برنامه می باشد
	/// </summary>
	public abstract class IxBaseMapper : IItemAsyncMapper<IndexEntityBusiness, IndexEntityBusiness>
	{
		/// <summary>
		/// Protected, so only derived mappers can construct it.
		/// </summary>
		protected IxBaseMapper()
		{ }


		#region Interfaces
		public abstract Task<IndexEntityBusiness> MapAsync(string contextGuid, IndexEntityBusiness source, IndexEntityBusiness destination = null, string tranName = "", CancellationToken token = default);

		public abstract Task<List<IndexEntityBusiness>> MapListAsync(string contextGuid, IEnumerable<IndexEntityBusiness> source, List<IndexEntityBusiness> destination = null, string tranName = "", CancellationToken token = default);
		#endregion
	}
}
