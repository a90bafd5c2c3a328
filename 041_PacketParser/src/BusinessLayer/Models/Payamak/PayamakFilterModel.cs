/*
 * Filter for SMS records by date range, delivery status, text and two mobile strings, all of them
 * optional.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.BusinessLayer.Models.Payamak
{
    public class PayamakFilterModel
    {
        public DateTime? DateM1 { get; set; }
        public DateTime? DateM2 { get; set; }

        public DeliveryStatus? Status { get; set; }
        public string Text { get; set; }
        public string MobF { get; set; }
        public string MobG { get; set; }

        /// <summary>
        /// Every argument is optional: the dates and status default to null, and the text fields to
        /// empty strings. The parameters share the property names, so this. selects the property.
        /// </summary>
        public PayamakFilterModel(DateTime? DateM1 = null, DateTime? DateM2 = null, DeliveryStatus? Status = null, string Text = "", string MobF = "", string MobG = "")
        {
            this.DateM1 = DateM1;
            this.DateM2 = DateM2;
            this.Status = Status;
            this.Text = Text;
            this.MobF = MobF;
            this.MobG = MobG;
        }
    }
}
