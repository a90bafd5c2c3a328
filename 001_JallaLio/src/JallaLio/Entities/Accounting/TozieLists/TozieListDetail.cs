/*
 * Entity Framework mapping for one TozieListDetail row. It links to its TozieList header through
 * MasterGuid and MasterItem, and points at another record through the AsGuid and AsType pair.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.TozieList;

using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Accounting.TozieLists
{
    [Table("Acc_TozieListDetails")]
    public class TozieListDetail : ITozieListDetail
    {
        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public Guid MasterGuid { get; set; }
        public DateTime Modified
        {
            get => _modified; set
            {
                DateTime modified;
                // Same twenty-year floor on Modified as the header.
                if (value < DateTime.Now.AddYears(-20))
                    modified = DateTime.Now.AddYears(-20);
                else
                    modified = value;
                _modified = modified;
            }
        }
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }

        /// <summary>
        /// Unmapped, so it never reaches the database and is false on loaded rows.
        /// </summary>
        [NotMapped]
        public bool Status { get; set; }
        public TozieList MasterItem { get; set; }
        public string MetaData { get; set; }
    }
}
