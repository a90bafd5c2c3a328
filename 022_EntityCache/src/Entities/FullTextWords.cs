/*
 * Maps each word to an integer Id. The unique index on Word rejects a second row with the same
 * word.
 */
using PacketParser.Entities.Interfaces;
using SQLite;

namespace EntityCache.Entities
{
	public class FullTextWords : IFullTextWord
	{
		[PrimaryKey]
		public int Id { get; set; }

		[Indexed(Unique = true)]
		public string Word { get; set; }
	}
}
