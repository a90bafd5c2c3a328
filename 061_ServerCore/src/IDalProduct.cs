/*
 * Stores and queries WebProduct rows. Writes are a batch save tagged with hashId and ENSource,
 * plus updates to one product's sku and to barcode relations. Reads list a department's products,
 * products under a master product Guid, a partition, a search with filter and orderBy
 * dictionaries, or matches by code, sku, name or int id; Count gives the total. Some overloads
 * take int depId and others short; a short argument widens to int. GetPartitionsAsync returns int
 * partitions here, and GetAsync by Guid returns IProduct, while GetAsync by id returns WebProduct.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
	public interface IDalProduct
	{
		Task<List<SaveResponse>> SaveAsync(short depId, long hashId, IEnumerable<WebProduct> lst, ENSource source, CancellationToken token);

		/// <summary>
		/// The token defaults, so GetAllAsync(depId) on its own lists a department's products.
		/// </summary>
		Task<List<WebProduct>> GetAllAsync(int depId, CancellationToken cancellationToken = default);

		Task<List<WebProduct>> GetAllAsync(int depId, Guid masterProductGuid, CancellationToken cancellationToken);

		Task<int> Count(short depId, CancellationToken cancellationToken);

		Task<List<WebProduct>> GetAllAsync(short depId, long hashId, int partition, CancellationToken cancellationToken);

		Task<List<int>> GetPartitionsAsync(short depId, long hashId, CancellationToken cancellationToken);

		/// <summary>
		/// Filters by a ProductReadEventArgs request; depId and token are both nullable here.
		/// </summary>
		Task<List<WebProduct>> GetAllAsync(ProductReadEventArgs request, short? depId, Guid? token);

		Task<List<WebProduct>> GetVarationsAsync(short depid, Guid guid);
		/// <summary>The variations in the synchronous form the shop sync's WooProduct calls.</summary>
		List<WebProduct> GetVarations(short depId, Guid guid) => GetVarationsAsync(depId, guid).GetAwaiter().GetResult();

		Task<IProduct> GetAsync(short depId, Guid guid);

		Task<List<WebProduct>> GetAllByCodeAsync(short depId, string code);

		Task<WebProduct> GetBySkuAsync(short depId, string sku);

		Task<WebProduct> GetAsync(short depId, int id);

		Task<List<WebProduct>> SearchAsync(int depId, CancellationToken cancellationToken, Dictionary<string, string> filters, Dictionary<string, string> orderBy);

		Task<List<WebProduct>> GetAllAsync(short depId, string name);

		Task UpdateSkuAsync(short depId, Guid prdGuid, string prdSku, bool force);

		/// <summary>
		/// Takes no arguments, so no department or product narrows its work.
		/// </summary>
		Task UpdateBarcodeRelationsAsync();
	}
}
