/*
 * A customer card record exposed through ICusCard and serialized through its Serializable base; it
 * holds values only, with Status starting true.
 */
using Entities.Interfaces;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// A customer's card (membership/discount card) with its number, password and validity dates.
    /// </summary>
    public class WebCusCard : Serializable<WebCusCard>, ICusCard
    {
        public Guid CusGuid { get; set; }
        public string CardName { get; set; }
        public string CardNO { get; set; }
        public string STDesc { get; set; }
        public string STName { get; set; }
        public string CusCode { get; set; }
        public string CusName { get; set; }
        public string Pass { get; set; }
        public DateTime DateStart { get; set; }
        public DateTime DateExpire { get; set; }
        public string Description { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        /// <summary>
        /// CardNo and CardNO are separate properties with separate storage, so setting one leaves
        /// the other unchanged.
        /// </summary>
        public string CardNo { get; set; }
    }
}
