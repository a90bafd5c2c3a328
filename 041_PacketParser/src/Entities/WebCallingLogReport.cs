using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// فقط برای خواندن تاریخچه
    /// به صورت کمپکت و فیلد های مورد نیاز گرفته شده
    /// </summary>
    public class WebCallingLogReport
    {
        public string CallToName { get; set; }
        /// <summary>
        /// گوید تماس در سمت آستریسک
        /// </summary>
        public string Uuid { get; set; }
        /// <summary>
        /// Read-only history row built for display, so it holds already formatted values such as
        /// Time and NumberForDisplay.
        /// </summary>
        public Guid Guid { get; set; }
        public string CallerIdNumber { get; set; }

        public string NumberForDisplay { get; set; }

        public string DialedNumber { get; set; }

        public string Time { get; set; }

        public Guid? TicketGuid { get; set; }

        /// <summary>
        /// Plain number rather than a TimeSpan; its unit is set by whoever fills the report.
        /// </summary>
        public double WaitingTime { get; set; }
        public EnumNotification Status { get; set; }
        public bool IsIncoming { get; set; }

        public bool IsCompleteCall { get; set; }

        /// <summary>
        /// Null when the call was never picked up.
        /// </summary>
        public TimeSpan? PickUpTime { get; set; }

        public TimeSpan? HangUpTime { get; set; }

        public long CalcedNumber { get; set; }

        public string StatusName { get; set; }

        public EnConversation StatusConversation { get; set; }

        public byte[] SourceImage { get; set; }

        /// <summary>
        /// لیست صندوقدار هایی که مکالمه داشتند
        /// </summary>
        public List<Guid?> CashierList { get; set; }

        public DateTime DateM { get; set; }
    }
}
