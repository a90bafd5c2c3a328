using PacketParser.Payamak.Interfaces.Entities;
using System;

namespace PacketParser.Payamak.Entities
{
    /// <summary>
    /// Stored message template with its registration date, group and count.
    /// </summary>
    public class BaseSmsTemplate : ISmsTemplate
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public DateTime DateRegister { get; set; }
        public string GroupName { get; set; }
        /// <summary>
        /// TopSt, EndSt and Status below are marked as currently unused.
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// فعلا استفاده نمیشود 
        /// </summary>
        public int TopSt { get; set; }
        /// <summary>
        /// فعلا استفاده نمیشود
        /// </summary>
        public int EndSt { get; set; }
        /// <summary>
        /// فعلا استفاده نمیشود
        /// </summary> 
        public bool Status { get; set; }
    }
}
