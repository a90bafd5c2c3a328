using System;
using PacketParser.Entities;

namespace PacketParser.Models.NoBisunessModels.Advertise
{
    /// <summary>
    /// One row of the sent-advertisement list: the ad's text and place, where it was published
    /// and its status there.
    /// </summary>
    public class AdvertiseLogViewModel
    {
        public Guid Guid { get; set; }
        public string Title { get; set; }
        public long SimCardNumber { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string Category { get; set; }
        public string SubCategory1 { get; set; }
        public string SubCategory2 { get; set; }
        public string URL { get; set; }
        public string IP { get; set; }
        public int VisitCount { get; set; }
        public string DateSh { get; set; }
        public DateTime DateM { get; set; }
        public AdvStatusCode StatusCode { get; set; }
        public AdvertiseType AdvType { get; set; }
        public string UpdateDesc { get; set; }
    }
}
