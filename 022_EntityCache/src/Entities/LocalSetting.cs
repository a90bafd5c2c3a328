/*
 * Stores string settings under Key, the primary key, so each key holds exactly one Value.
 */
using PacketParser.Entities;
namespace EntityCache.Entities
{
	public class LocalSetting : Serializable<LocalSetting>
	{
		[SQLite.PrimaryKey]
		public string Key { get; set; }

		public string Value { get; set; }
	}
}
