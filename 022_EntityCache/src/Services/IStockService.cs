namespace EntityCache.Services
{
	/// <summary>
	/// The stock service a stock report panel (033 SimpleStuffReceiptIssue3) holds; the panel calls no member of it.
	/// </summary>
	public interface IStockService
	{
	}
}
