using System;
using PacketParser;
using PacketParser.Entities;
using SQLite;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Entities
{
    /// <summary>
    /// <para> مربوط به تیکت </para>

    /// </summary>
    public class Desc : Serializable<IDesc>,IDesc, IDeliverableEntity
    {
        /// <summary>
        /// Parses data into T; errors are logged and then rethrown unchanged.
        /// </summary>
        public T FromString<T>(string data)
        {
            using (new JaegerMonitor("FromString", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Entities\\Desc.cs", 60000))
            {
                try
                {
                    return Json.FromJson<T>(data, "FromString", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Entities\\Desc.cs", 28);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e,"", "FromString", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Entities\\Desc.cs", 32);
                    // Plain throw keeps the original stack.
                    throw;
                }
            }
        }

        /// <summary>
        /// Primary key for ticket notes.
        /// </summary>
        [PrimaryKey]
        public Guid Guid { get; set; }

        #region Modified

        public DateTime Modified { get; set; }

        #endregion

        #region Section

        /// <summary>
        /// Section of the note.
        /// </summary>
        public DescSection Section { get; set; }

        #endregion

        #region Description

        public string Description { get; set; }

        #endregion
        #region SerializedData

        public string SerializedData { get; set; }

        #endregion



		/// <summary>
		/// <para>
		/// نوع مبدا
		/// </para>
		/// </summary>
		public TicketTargetEnum SourceType { get; set; }

		/// <summary>
		/// <para>
		/// مبدا
		/// </para>
		/// </summary>
		public string Source { get; set; }

		/// <summary>
		/// <para>
		/// نوع مقصد
		/// </para>
		/// </summary>
		public TicketTargetEnum DestinationType { get; set; }
		
		/// <summary>
		/// <para>
		/// مقصد
		/// </para>
		/// </summary>
		public string Destination { get; set; }

		#region ServerStatus
		//در صورت ارسال موفقیت آمیز پیام مقدارش مساوی 1 میشه در غیر این صورت 0
		//این فیلد فقط در سمت سرور مقدار دهی می شه
		[Indexed]
		public ServerStatusForClient ServerStatus { get; set; }
		#endregion .
		#region DeliveryDate
		/// <summary>
		/// Null until delivered.
		/// </summary>
		public DateTime? DeliveryDate { get; set; } = null;
		#endregion .
		#region DeliveryId
		public int DeliveryId { get; set; }
		#endregion .
		#region DeliveryMessage
		public string DeliveryMessage { get; set; }
		#endregion .
		#region DeliveryShortMessage
		public string DeliveryShortMessage { get; set; }
		#endregion .

		/// <summary>
		/// The spelling is the column and JSON name.
		/// </summary>
		public string HostRefrenced { get; set; }

		#region Status
		/// <summary>
		/// New notes start active.
		/// </summary>
		public bool Status { get; set; } = true;
		#endregion
	}
}
