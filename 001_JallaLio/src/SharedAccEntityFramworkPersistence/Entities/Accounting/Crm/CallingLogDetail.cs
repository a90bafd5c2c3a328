/*
 * Maps one row of Acc_CallingLogDetail, keyed by the string Uuid. The row holds caller and callee
 * numbers and names, pick-up and hang-up times, a ring count and a notification status, and it
 * navigates to a Cashier and to a CallingLog master.
 */
using JallaLio.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Crm;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Crm
{
    [Table("Acc_CallingLogDetail")]
    public class CallingLogDetail : ICallingLogDetail
    {
        /// <summary>
        /// Backing store for Modified; until the setter runs it holds DateTime.MinValue.
        /// </summary>
        [NotMapped]
        private DateTime _modified;

        public Guid? CashierGuid { get; set; }
        public DateTime? PickUpDateM { get; set; }
        public DateTime? HangUpDateM { get; set; }
        public DateTime DateInsert { get; set; }
        public DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                // Clamps any value older than twenty years before now: setting DateTime.MinValue
                // stores the current time minus twenty years, while any later value is kept as is.
                DateTime val = ((value < DateTime.Now.AddYears(-20)) ? DateTime.Now.AddYears(-20) : value);
                _modified = val;
            }
        }
        public EnumNotification Status { get; set; }


        /// <summary>
        /// The key is a string of at most 150 characters rather than a Guid.
        /// </summary>
        [Key, MaxLength(150)]
        public string Uuid { get; set; }

        [MaxLength(150)]
        public string LinkedId { get; set; }

        [MaxLength(15)]
        public string CallFrom_Number { get; set; }

        [MaxLength(500)]
        public string CallFrom_Name { get; set; }

        [MaxLength(15)]
        public string CallTo_Number { get; set; }

        [MaxLength(500)]
        public string CallTo_Name { get; set; }
        public string Description { get; set; }
        public short Rings { get; set; }
        public int Version { get; set; }


        #region Navigation

        public Cashier Cashier { get; set; }
        public JallaLio.Entities.Accounting.Crm.CallingLog Master { get; set; }
        #endregion
    }
}
