/*
 * Maps an Adv_DepartmentCategory row that files a department, by DepartmentGuid, under up to three
 * category levels of at most 50 characters each; Status starts as true on new instances.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;

namespace JallaLio.Entities.Advertise
{
    [Table("Adv_DepartmentCategory")]
    public class DepartmentCategory : IDepartmentCategory
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid DepartmentGuid { get; set; }
        /// <summary>
        /// None of the three levels is [Required], so a lower level can be left null.
        /// </summary>
        [MaxLength(50)]
        public string FirstLevel { get; set; }
        [MaxLength(50)]
        public string SecondLevel { get; set; }
        [MaxLength(50)]
        public string ThirdLevel { get; set; }
        public bool Status { get; set; } = true;
    }
}
