/*
 * Holds the details of an event: its guid, device number, line number, device serial and whether
 * it came over TCP, stamped with the time of construction. It inherits serialization from
 * Serializable.
 */
using PacketParser.BusinessLayer;
using System;

namespace PacketParser.Entities.CRM
{
    public class AnswerEventArgument : Entities.Serializable<AnswerEventArgument>  
    {

        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public short LineNumber { get; set; }
        public short DeviceNumber { get; set; }
        public string DeviceSerial { get; set; }
        public bool IsTcpEvent { get; set; }

        public AnswerEventArgument() { }

        public AnswerEventArgument(Guid eventGuid, short deviceNumber, short lineNumber, bool isTcpEvent, string deviceSeial)
        {
            // Any exception during assignment is logged, not thrown, so construction always
            // returns an object.
            try
            {
                this.Guid = eventGuid;
                this.DeviceNumber = deviceNumber;
                this.LineNumber = lineNumber;
                this.IsTcpEvent = isTcpEvent;
                this.DeviceSerial = deviceSeial;
                // Local time, not UTC, taken when the object is built.
                this.DateM = DateTime.Now;
            }
            catch(Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
