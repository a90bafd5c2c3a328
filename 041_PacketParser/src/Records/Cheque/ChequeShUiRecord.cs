/*
 * Holds the validated input for one cheque, with eight fields marked Required and an optional list
 * of used numbers that may stay null.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using PacketParser.Entities;

namespace PacketParser.Records.Cheque
{
    public record ChequeShUiRecord
    {
        public List<string> UsedNumberList { get; set; }

        /// <summary>
        /// Price is nullable so that a missing value stays null and fails the Required check; a
        /// plain decimal would default to 0 and pass.
        /// </summary>
        [Required]
        public decimal? Price { get; set; }

        [Required]
        public string PoshtNomre { get; set; }

        [Required]
        public string Serial { get; set; }

        [Required]
        public string BankName { get; set; }

        [Required]
        public string AccountNumber { get; set; }

        [Required]
        public string SayadiName { get; set; }

        [Required]
        public string SayadiIdentity { get; set; }

        [Required]
        public string SayadiNationalCode { get; set; }
    }
}
