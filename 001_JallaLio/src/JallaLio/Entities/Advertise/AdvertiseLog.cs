using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;

namespace JallaLio.Entities.Advertise
{
    /// <summary>
    /// One ad posted by a sim card (Adv_AdvertiseLog): what was posted, where and at what price,
    /// its address on the site, the visitors it was sent for and the site's status code.
    /// Columns from AdvertiseLogPersistanceRepository's mapper; the sub-categories and the image
    /// paths are not stored.
    /// </summary>
    [Table("Adv_AdvertiseLog")]
    public class AdvertiseLog : IAdvertiseLog
    {
        [Key]
        [Required]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public long SimCardNumber { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public decimal Price { get; set; }
        public string Category { get; set; }
        public string URL { get; set; }
        public string IP { get; set; }
        public string UpdateDesc { get; set; }
        public int VisitCount { get; set; }
        public string DateSh { get; set; }
        public DateTime DateM { get; set; }
        public string Adv { get; set; }
        public Guid? MasterVisitorGuid { get; set; }
        public Guid? SlaveVisitorGuid { get; set; }
        public AdvStatusCode StatusCode { get; set; }
        public AdvertiseType AdvType { get; set; }
        public DateTime? LastUpdate { get; set; }

        [NotMapped]
        public string SubCategory1 { get; set; }
        [NotMapped]
        public string SubCategory2 { get; set; }
        [NotMapped]
        public List<string> ImagesPathList { get; set; }
    }
}
