using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using PacketParser.Entities.Interfaces.Accounting.Crm;
using System;

namespace JallaLio.Entities.Accounting.Crm
{
    /// <summary>
    /// Maps to the Acc_CallingLine table. One row is a phone line, identified by the computer it
    /// runs on, its device number and its line number.
    /// </summary>
    [Table("Acc_CallingLine")]
    public class CallingLine : ICallingLine, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        [MaxLength(200)]
        public string ComputerName { get; set; }
        /// <summary>
        /// شماره دستگاه یا شماره تله فون که در یک دستگاه خط های متعددی وجود دارد
        /// </summary>
        public short DeviceNumber { get; set; }
        /// <summary>
        /// شماره یک خط تماس در یک دستگاه که ممکن است دارای چند خط تماس مجزا باشد
        /// </summary>
        public short LineNumber { get; set; }
        /// <summary>
        /// At most 15 characters. Longer numbers fail validation or are cut off by the column.
        /// </summary>
        [MaxLength(15)]
        [Required]
        public string Number { get; set; }//External Number for call
        public bool IsCo { get; set; }
        /// <summary>
        /// Null when the line is not assigned to a cashier.
        /// </summary>
        public Guid? CashierGuid { get; set; }
        Guid ICallingLine.CashierGuid { get => CashierGuid ?? Guid.Empty; set => CashierGuid = value; }
        public bool Status { get; set; }

        public string MetaData { get; set; }

        #region Navigation
        public Cashier Cashier { get; set; }

        #endregion
    }
}
