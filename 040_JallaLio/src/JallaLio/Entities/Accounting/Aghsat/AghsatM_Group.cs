/*
 * Maps a row of Acc_AghsatM_Group, keyed by Guid, whose AghsatAshkhas collection holds the AghsatM
 * rows that refer to it through their Groups property.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Accounting.Aghsat;

namespace JallaLio.Entities.Accounting.Aghsat
{
    [Table("Acc_AghsatM_Group")]
    public class AghsatM_Group : IAghsatM_Group
    {
        [Key]
        public Guid Guid { get; set; }
        public decimal Sum { get; set; }
        public int Count { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Status is not stored, and with no initializer or setter it always reads false.
        /// </summary>
        [NotMapped]
        public bool Status { get; }
        public string MetaData { get; set; }
        public ICollection<AghsatM> AghsatAshkhas { get; set; }
    }
}
