/*
 * Maps rows of the Acc_OrderAbad table, linking a document type to a detail record and a
 * referenced record by Guid, with optional shape and metadata and a collection of AbadDet items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Details;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities
{
    [Table("Acc_OrderAbad")]
    public class OrderAbad : IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasMetaData
    {
        [Key]
        public Guid Guid { get; set; }
        public Document OrderType { get; set; }
        public Guid DetailGuid { get; set; }
        public Guid RefrencedGuid { get; set; }
        public ShapeInfo ShapeInfo { get; set; }

        [NotMapped]
        private DateTime _modified;

        public DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                // Dates more than twenty years old are raised to that floor: assigning a default
                // DateTime.MinValue stores DateTime.Now.AddYears(-20), not the current time.
                _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) :  value ;
            }
        }

        /// <summary>
        /// Has no setter, so it always reads false, and NotMapped keeps it out of the table.
        /// </summary>
        [NotMapped]
        public bool Status { get; }
        public string MetaData { get; set; }

        public ICollection<AbadDet> OrderAbads { get; set; }
    }
}
