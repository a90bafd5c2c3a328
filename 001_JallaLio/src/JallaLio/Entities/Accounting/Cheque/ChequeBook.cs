/*
 * Persistence entity for one cheque book in Acc_ChequeBook, keyed by Guid and holding a required
 * serial number, a bank identifier and an issued flag. Its Modified setter clamps very old
 * timestamps.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Entities.Interfaces.Accounting.Cheque;

namespace JallaLio.Entities.Accounting.Cheque
{
    [Table("Acc_ChequeBook")]
    public class ChequeBook : IChequeBook
    {
        [Key]
        public Guid Guid { get; set; }
        /// <summary>
        /// Starts at the construction time, so an instance that is never assigned a value still
        /// reports a recent timestamp.
        /// </summary>
        [NotMapped] private DateTime _modified = DateTime.Now;

        public DateTime Modified
        {
            get => _modified;
            set
            {
                // Any value earlier than 20 years before now is replaced by that bound. For
                // example, assigning DateTime.MinValue stores the current time minus 20 years.
                var result = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = result;
            }
        }

        [NotMapped] public bool Status { get; }
        [Required]
        public string SerialNumber { get; set; }
        public string MetaData { get; set; }
        public Guid BankGuid { get; set; }
        public bool IsSaderShode { get; set; }
        public Tafsil Tafsil { get; set; }
    }
}
