/*
 * A customer group stored in SQLite under its Guid primary key, built on the Serializable base and
 * tracked through IDeliverableEntity's ServerStatus and Delivery* members. FromString parses JSON
 * text into any type the caller asks for by calling Json.FromJson inside a using block around a
 * JaegerMonitor. On failure the exception is passed to WebErrorLog and then rethrown. The group
 * also holds MoeinDefaultGuid and TafsilGroupGuid. Status has no initializer, so a new instance
 * starts with Status false.
 */
using System;
using PacketParser;
using  PacketParser.Entities;
using SQLite;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Entities
{
    public class CustomerGroup : Serializable<ICusGroup>, ICusGroup, IDeliverableEntity, IHasJustGuid
    {
        /// <summary>
        /// T is chosen by the caller and need not be CustomerGroup. The method reads no field of
        /// this object, so its result depends only on data and T.
        /// </summary>
        public T FromString<T>(string data)
        {
            // The using block disposes the monitor on every exit path, including the rethrow
            // below, so the monitored scope ends even when parsing fails.
            using (new JaegerMonitor("FromString", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Entities\\CustomerGroup.cs", 60000))
            {
                try
                {
                    return Json.FromJson<T>(data, "FromString", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Entities\\CustomerGroup.cs", 46);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e,"", "FromString", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Entities\\CustomerGroup.cs", 50);
                    // A bare throw rethrows after logging without resetting the stack trace, so
                    // the caller receives the same exception that Json.FromJson raised.
                    throw;
                }
            }
        }
        public string Description { get; set; }
        public string Name { get; set; }
        public bool Special { get; set; }
        public bool Status { get; set; }

        public Guid MoeinDefaultGuid { get; set; }
        public Guid TafsilGroupGuid { get; set; }
		#region Implementation of IHasGuid

		[PrimaryKey]
		public Guid Guid { get; set; }

        #endregion

        #region Implementation of IHasModified

        public DateTime Modified { get; set; }
		#endregion

		#region Overrides of Serializable<CustomerGroup>

		public string SerializedData { get; set; }

		#endregion

		#region Implementation of IDeliverableEntity



		#region ServerStatus
		//در صورت ارسال موفقیت آمیز پیام مقدارش مساوی 1 میشه در غیر این صورت 0
		//این فیلد فقط در سمت سرور مقدار دهی می شه
		public ServerStatusForClient ServerStatus { get; set; }
		#endregion .
		#region DeliveryDate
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

		public string HostRefrenced { get; set; }
		#endregion
	}
}
