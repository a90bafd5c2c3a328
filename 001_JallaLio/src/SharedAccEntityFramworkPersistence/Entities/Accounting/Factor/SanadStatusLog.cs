/*
 * Database row for the Acc_SanadStatusLog table that records one status change as an old and a new
 * integer status. Each row also carries an optional cashier, a DateM timestamp and an Ordinal.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Factor;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Factor
{

    [Table("Acc_SanadStatusLog")]
    public class SanadStatusLog : ISanadStatusLog
    {
        #region Base Properties
        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
        #endregion

        /// <summary>
        /// Nullable, so a row can exist without a cashier.
        /// </summary>
        public Guid? CashierGuid { get; set; }
        public int OldStatus { get; set; }
        public int NewStatus { get; set; }
        public DateTime DateM { get; set; }
        public int Ordinal { get; set; }

        /// <summary>
        /// Not mapped, so it is not stored and any value set here is lost once the row is saved and
        /// reloaded.
        /// </summary>
        [NotMapped] public bool Status { get; set; }
        public DateTime Modified { get => _modified;
            // A value earlier than twenty years before now is raised to exactly that bound; for
            // example default(DateTime), year 1, is stored as now minus twenty years.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value; }

        public JallaLio.Entities.Accounting.Cashier Cashier { get; set; }
        public SanadStatusReport                                    SanadStatusReportOld { get; set; }
        public SanadStatusReport                                    SanadStatusReportNew { get; set; }
    }
}
