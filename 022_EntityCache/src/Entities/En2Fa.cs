/*
 * A SQLite row pairing LName with FName, plus Status, Guid and Modified. It also has a FromString
 * helper that parses JSON into a caller-chosen type, logging and rethrowing any parse failure.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using SQLite;
using System;

namespace EntityCache.Entities
{
    public class En2Fa : Serializable<En2Fa>, IEn2Fa
    {
        public En2Fa()
        {
        }

        public T FromString<T>(string data)
        {
	        using (new JaegerMonitor("FromString", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Entities\\En2Fa.cs", 60000))
	        {
		        try
		        {
			        return Json.FromJson<T>(data, "FromString", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Entities\\En2Fa.cs", 24);
		        }
		        catch (Exception e)
		        {
			        WebErrorLog.ErrorLogInstance.StartLog(e,"", "FromString", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Entities\\En2Fa.cs", 28);
			        throw;
		        }
	        }
        }
		#region Implementation of IEn2Fa

		/// <summary>
		/// LName, not Guid, is the primary key, so each LName value can occupy only one row. Guid
		/// is an ordinary column in this class.
		/// </summary>
		[PrimaryKey]
		public string LName { get; set; }
		public string FName { get; set; }

		public bool Status { get; set; }

		#endregion

		#region Implementation of IHasGuid

		public Guid Guid { get; set; }

		#endregion

		#region Implementation of IHasModified

		public DateTime Modified { get; set; }

		#endregion


	}
}
