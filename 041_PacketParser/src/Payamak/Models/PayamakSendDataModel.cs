/*
 * A request to send one SMS text from a sender number to many receivers. ReceiverNumbers copies
 * ReceiverNumberList into a new array.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace PacketParser.Payamak.Models
{
    public class PayamakSendDataModel
    {
        public string SenderNumber { get; set; }
        public string SmsText { get; set; }
        public Guid? RequestId { get; set; }
        public List<string> ReceiverNumberList { get; set; }

        /// <summary>
        /// Validation fails when ReceiverNumberList is null, because the getter then returns null.
        /// </summary>
        [Required]
        public string[] ReceiverNumbers
        {
            get
            {
                return ReceiverNumberList?.ToArray();
            }
        }
    }
}
