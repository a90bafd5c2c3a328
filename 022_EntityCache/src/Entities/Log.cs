/*
 * Internal log row keyed by Guid. Its SerializedData column has a unique index, so two entries
 * with identical serialized text cannot both be stored. New entries start with Status true.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;

namespace EntityCache.Entities
{
	internal class Log : Serializable<ILog>, ILog
	{
		[PrimaryKey]
		public System.Guid Guid { get; set; }

		public System.DateTime Modified { get; set; }

		public System.DateTime DateM { get; set; }

		public string Message { get; set; }

		public string UserDescription { get; set; }

		public bool Status { get; set; } = true;

		public LogPartEnum LogPart { get; set; }

		[Indexed(Unique = true)]
		public string SerializedData { get; set; }
		/// <summary>
		/// Parses data as JSON into T. On failure the exception is logged and rethrown with its
		/// original stack trace, so callers still see it.
		/// </summary>
		public T FromString<T>(string data)
		{
			using (var jaeger = new JaegerMonitor()) {
			try
					{
					return Json.FromJson<T>(data);
				}
				catch (System.Exception e)
				{

                    WebErrorLog.ErrorLogInstance.StartLog(e);
					throw;
				}
			}

		}
	}
}
