/*
 * Maps a row of Acc_ChequeBook, keyed by Guid, with a required SerialNumber, a BankGuid and a
 * Tafsil reference.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Entities.Interfaces.Accounting.Cheque;

namespace JallaLio.Entities.Accounting.Cheque
{
    [Table("Acc_ChequeBook")]
    public class ChequeBook : IChequeBook
    {
        [Key]
        public Guid Guid { get; set; }
        [NotMapped]
        private DateTime _modified = DateTime.Now;
        /// <summary>
        /// Modified starts at the moment the object is created and clamps earlier values. Assigning
        /// DateTime.MinValue stores now minus 20 years, and any later date is kept unchanged.
        /// </summary>
        public DateTime Modified
        {
            get => _modified;
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }
        [NotMapped]
        public bool Status { get; }
        [Required]
        public string SerialNumber { get; set; }
        public string MetaData { get; set; }
        public Guid BankGuid { get; set; }
        public bool IsSaderShode { get; set; }
        public Tafsil Tafsil { get; set; }
    }
}
