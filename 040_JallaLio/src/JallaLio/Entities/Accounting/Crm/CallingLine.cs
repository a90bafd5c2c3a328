/*
 * Maps a row of Acc_CallingLine, keyed by Guid. The row ties a Number to a ComputerName,
 * DeviceNumber, LineNumber and Cashier, and Logs lists its CallingLog rows.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Accounting.Crm;

namespace JallaLio.Entities.Accounting.Crm
{
    [Table("Acc_CallingLine")]
    public class CallingLine : ICallingLine
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        [MaxLength(200)]
        public string ComputerName { get; set; }
        public short DeviceNumber { get; set; }
        public short LineNumber { get; set; }
        /// <summary>
        /// Number is required and limited to 15 characters, the same limit CallingLog uses for
        /// CallerIdNumber and DialedNumber.
        /// </summary>
        [MaxLength(15)]
        [Required]
        public string Number { get; set; }
        public bool IsCo { get; set; }
        public Guid CashierGuid { get; set; }

        public bool Status { get; set; }
        public Cashier Cashier { get; set; }
        public ICollection<CallingLog> Logs { get; set; }
        public string MetaData { get; set; }
    }
}
