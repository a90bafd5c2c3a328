using PacketParser.Entities;
using System.Collections.Generic;

namespace PacketParser.BusinessLayer.Models.Ticket
{
    public class TicketDetailSaveConfig
    {
        public EnSystem System { get; set; }
        /// <summary>
        /// The master ticket and both file lists are marked nullable. Callers may leave them unset.
        /// </summary>
        public ITicket? MasterTicket { get; set; }
        public ITicketDet TicketDetail { get; set; }
        public IEnumerable<IFileInfo>? AddedFiles { get; set; }
        public IEnumerable<IFileInfo>? RemovedFiles { get; set; }

        /// <summary>
        /// برای دستیار فکت
        /// </summary>
        public bool SendToServer { get; set; }
        /// <summary>
        /// برای دستیار فکت
        /// </summary>
        public bool AwaitForSendToServer { get; set; }
        /// <summary>
        /// برای دستیار فکت
        /// </summary>
        public Priority PriorityOfSendToServer { get; set; }
        /// <summary>
        /// برای دستیار فکت
        /// </summary>
        public int Timeout { get; set; }
        /// <summary>
        /// برای دستیار فکت
        /// </summary>
        public bool AwaitOnSemaphore { get; set; } = true;
        /// <summary>
        /// Credentials default to empty strings rather than null.
        /// </summary>
        public string CustomerUserName { get; set; } = "";
        public string CustomerPassword { get; set; } = "";
    }  
}
