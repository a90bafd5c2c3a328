/*
 * Maps one application setting row in Acc_ApllicationSetting, keyed by its required Name, with a
 * required string val and a Modified time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities
{
    [Table("Acc_ApllicationSetting")]
    public class ApllicationSettings
    {
        [Key]
        [Required]
        public string Name { get; set; }
        [Required]
        public string val { get; set; }

        public DateTime Modified { get; set; }
    }
}
