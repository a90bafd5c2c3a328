/*
 * A customer title stored in SQLite under its Guid primary key. It holds only a Name and a Status
 * flag, plus the serialized text and the delivery fields that IDeliverableEntity requires.
 * FromString parses JSON into any type the caller names, running Json.FromJson inside a
 * JaegerMonitor scope and logging any exception through WebErrorLog before rethrowing it. Status
 * has no initializer, so a new instance starts false.
 */
using System;
using PacketParser;
using PacketParser.Entities;
using SQLite;

namespace EntityCache.Entities
{
    public class CustomerTitle : Serializable<ICusTitle>, ICusTitle, PacketParser.Entities.Interfaces.IDeliverableEntity, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        public string Name { get; set; }

        public bool Status { get; set; }

        #region Implementation of IHasGuid

        [PrimaryKey]
        public Guid Guid { get; set; }

        #endregion

        #region Implementation of IHasModified

        public DateTime Modified { get; set; }

        #endregion

        #region Overrides of Serializable<CustomerTitle>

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

        /// <summary>
        /// This method never touches the instance, so calling it on any CustomerTitle gives the
        /// same outcome for the same data and T.
        /// </summary>
        public T FromString<T>(string data)
        {
	        using (new JaegerMonitor("FromString", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Entities\\CustomerTitle.cs", 60000))
	        {
		        try
		        {
			        return Json.FromJson<T>(data, "FromString", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Entities\\CustomerTitle.cs", 31);
		        }
		        catch (Exception e)
		        {
			        WebErrorLog.ErrorLogInstance.StartLog(e,"", "FromString", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Entities\\CustomerTitle.cs", 35);
			        // A bare throw keeps the original exception and its stack trace, so logging
			        // does not hide the failure from the caller.
			        throw;
		        }
	        }
        }
    }
}
