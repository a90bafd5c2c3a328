/*
 * Entity Framework mapping for a numbered, dated TozieList header with driver name, phone numbers,
 * car number and description. The header is owned by a cashier and holds TozieListDetail rows, and
 * Modified is clamped on assignment.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Accounting.TozieList;
using System;
using System.Collections.Generic;

namespace JallaLio.Entities.Accounting.TozieLists
{
    [Table("Acc_TozieList")]
    public class TozieList : ITozieList
    {
        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified
        {
            get => _modified; set
            {
                DateTime modified;
                // Values earlier than twenty years before the current local time are replaced by
                // that limit, so a default DateTime.MinValue is stored as now minus twenty years.
                if (value < DateTime.Now.AddYears(-20))
                    modified = DateTime.Now.AddYears(-20);
                else
                    modified = value;
                _modified = modified;
            }
        }


        public int Number { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// DriverName is the only required text field; the other text columns may be NULL but are
        /// capped in length.
        /// </summary>
        [Required, MaxLength(250)]
        public string DriverName { get; set; }
        [MaxLength(250)]
        public string DriverMobile1 { get; set; }

        [MaxLength(250)]
        public string DriverMobile2 { get; set; }
        [MaxLength(250)]
        public string CarNumber { get; set; }
        [MaxLength(500)]
        public string Description { get; set; }

        public Guid CashierGuid { get; set; }


        [NotMapped]
        public bool Status { get; set; }

        public ICollection<TozieListDetail> DetailList { get; set; }
        public  Cashier CashierItem { get; set; }

        public string MetaData { get; set; }
    }
}
