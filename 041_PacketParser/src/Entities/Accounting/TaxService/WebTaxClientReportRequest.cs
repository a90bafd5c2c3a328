/*
 * Holds one tax client request with its response and adds read-only display helpers: enum display
 * texts, calendar-converted date strings and the processing time between insert and response. The
 * date and time helpers carry JsonIgnore, so Newtonsoft skips them, while the two enum display
 * texts are still written out.
 */
using Newtonsoft.Json;

using System;

namespace PacketParser.Entities.Accounting.TaxService
{
    public class WebTaxClientReportRequest
    {
        public short DepId { get; set; }
        public int UserId { get; set; }
        public string TaxClinetId { get; set; }
        public string SenderId { get; set; }
        public EntityPart RequestType { get; set; }
        public string RequestBody { get; set; }
        public Guid? OrderGuid { get; set; }
        public ServerStatusForClient ResponseSt { get; set; }
        public string ResponseBody { get; set; }
        public DateTime InsertTime { get; set; }
        public DateTime? ResponseDate { get; set; }
        public DateTime Modified { get; set; }

        public string RequestTypeDisplay
        {
            get
            {
                return this.RequestType.GetDisplay();
            }
        }
        public string ResponseStDisplay
        {
            get
            {
                return ResponseSt.GetDisplay();
            }
        }

        [JsonIgnore]
        public string ResponseDateSh
        {
            get
            {
                // With ResponseDate null, the ?. yields null and the string ends at the dash with
                // no time part.
                return Calendar.MiladiToCalture(ResponseDate) + "-" + ResponseDate?.ToString("HH:mm:ss");
            }
        }
        [JsonIgnore]
        public string InsertTimeSh
        {
            get
            {
                return Calendar.MiladiToCalture(InsertTime) + "-" + InsertTime.ToString("HH:mm:ss");
            }
        }
        /// <summary>
        /// Requires ResponseDate to be set, because .Value throws InvalidOperationException on
        /// null. Only the times of day are compared: inserted 10:00:05 and answered 10:02:10 give
        /// 00:02:05.
        /// </summary>
        [JsonIgnore]
        public TimeSpan ProccessTime => this.ResponseDate.Value.TimeOfDay - this.InsertTime.TimeOfDay;
        [JsonIgnore]
        public string ProccessTimeForDisplay
        {
            get
            {
                // The parts are not zero-padded, so 00:02:05 shows as 0:2:5.
                return $"{this.ProccessTime.Hours}:{this.ProccessTime.Minutes}:{this.ProccessTime.Seconds}";
            }
        }
    }
}
