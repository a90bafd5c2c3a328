/*
 * Maps the Adv_Visitor table to an entity: a visitor with a name, phone, department, master and
 * slave counts and an agent flag, plus the collections of its cities and owners.
 */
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
    /// A visitor (field agent) that sends ads (Adv_Visitor); its cities and owners hang on it
    /// (Adv_ModelContext.OnModelCreating). Columns from VisitorPersistanceRepository's mapper.
    /// </summary>
    [Table("Adv_Visitor")]
    public class Visitor : IVisitor
    {
        [Key]
        [Required]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public short MasterCount { get; set; }
        public short SlaveCount { get; set; }
        public bool IsAgent { get; set; }
        public string AdvReplacement { get; set; }
        public string FullName { get; set; }
        /// <summary>
        /// Status is a stored column here, unlike the NotMapped Status of City and
        /// ContentBlackList, and it has no initializer, so a new instance starts as false.
        /// </summary>
        public bool Status { get; set; }
        public string Enable_Status { get; set; }
        public string Phone { get; set; }
        public Guid DepartmentGuid { get; set; }
        public ICollection<VisitorCity> VisitorCities { get; set; }
        public ICollection<Owner> Owners { get; set; }
    }
}
