using System;
using System.Text.Json.Serialization;

namespace PacketParser.Payamak.Entities
{
    /// <summary>
    /// One received message in an inbox.
    /// </summary>
    public class BaseSmsInBox
    {
        public int ID { get; set; }
        public string Message { get; set; }
        public string Number { get; set; }
        public string FixMessage { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Computed from DateM on every read and not stored.
        /// </summary>
        public string DateSH
        {
            get
            {
                return Calendar.MiladiToCalture(this.DateM);
            }
        }

        /// <summary>
        /// CustomerID, CustomerName and NetAccountId tie the message to an owner.
        /// </summary>
        public int CustomerID { get; set; }
        public string CustomerName { get; set; }
        public string RStr1 { get; set; }
        public string RStr2 { get; set; }
        public string RStr3 { get; set; }
        public string RStr4 { get; set; }
        public string RStr5 { get; set; }
        public int NetAccountId { get; set; }
        /// <summary>
        /// True: نمایش شود. False : نمایش داده نشود . 
        /// این فیلد مربوط به نمایش داده یا عدم نمایش پیامک های خوانده نشده است 
        /// جنبه تکمیلی دارد و موجب تصمیم گیری نمیشود
        /// </summary>
        public bool ST { get; set; }
    }
}
