/*
 * Describes a gift with its title, description, type, metadata and product detail rows.
 */
using PacketParser.Entities.Interfaces.Accounting.Gift;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    public class WebGift : IGift
    {
        public Guid Guid { get; set; }
        public bool Status { get; set; }
        public DateTime Modified { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// IGift names this member Titel. The explicit implementation maps it onto Title, so both
        /// names read and write one value.
        /// </summary>
        string IGift.Titel { get => Title; set => Title = value; }
        public string Discription { get; set; }
        public EnTypeChose Type { get; set; }
        public MetaData.GiftMetaData MetaData { get; set; }
        public List<WebGiftDetail> DetailList { get; set; }
    }
}
