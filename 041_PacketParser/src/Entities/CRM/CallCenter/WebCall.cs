/*
 * One call-center call, inbound or outbound, with customer and agent numbers, stage timestamps,
 * status, links to the customer, the department and a WebLkInfo list, plus its WebCallDetail
 * events. CreationTime is the only computed member, formatting DateCreation as hours and minutes.
 */
using System;
using System.Collections.Generic;
using PacketParser.Entities.Department;
using Serilog;

namespace PacketParser.Entities.CRM.CallCenter
{
    public class WebCall
    {
        public Guid Guid { get; set; }
        public bool IsOutboundCall { get; set; }
        public string CustomerNumber { get; set; }
        public string AgentNumber { get; set; }
        /// <summary>
        /// CustomerStartDateM and LastUpdateDateM default to local time at construction, while the
        /// other stage times are nullable and stay null until set.
        /// </summary>
        public DateTime CustomerStartDateM { get; set; } = DateTime.Now;
        public DateTime DateCreation { get; set; }
        public string CreationTime
        {
            get
            {
                try
                {
                    // Pads each part to two digits, so 9:05 becomes "09:05"; on an exception it
                    // logs through Serilog and returns an empty string.
                    var minute = DateCreation.Minute.ToString();
                    if (DateCreation.Minute < 10)
                        minute = "0" + minute;
                    var hour = DateCreation.Hour.ToString();
                    if (DateCreation.Hour < 10)
                        hour = "0" + hour;
                    return hour + ":" + minute;
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }
                return "";
            }
        }
        public DateTime? CustomerEndDateM { get; set; }
        public DateTime? AgentStartDateM { get; set; }
        public DateTime? AgentEndDateM { get; set; }
        public DateTime? QueueeStartDateM { get; set; }
        public DateTime? QueueeEndDateM { get; set; }
        public int QueueeId { get; set; }
        public EnCallCenterCallStatus Status { get; set; }
        public int Version { get; set; }
        public DateTime LastUpdateDateM { get; set; } = DateTime.Now;
        public short DepId { get; set; } = 3;
        public WebCus Customer { get; set; }
        public List<WebLkInfo> LkInfoes { get; set; }
        public WebDepartment DepInfo { get; set; }
        public List<WebCallDetail> DetailList { get; set; }
    }
}
