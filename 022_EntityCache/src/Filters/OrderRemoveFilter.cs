/*
 * Holds four independent boolean options, each false unless set, so a new instance requests none
 * of them.
 */
namespace EntityCache.Filters
{
	public class OrderRemoveFilter
	{
		public bool IsDeleteReception { get; set; }
		public bool IsDeletePardakht { get; set; }
		public bool IsDeleteAghsat { get; set; }
		public bool IsDeleteTolid { get; set; }
	}
}
