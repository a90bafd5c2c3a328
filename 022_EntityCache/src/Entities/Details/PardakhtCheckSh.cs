/*
 * Stores one detail row under a master with dates, amounts and Moein/Tafsil Guids; its own Int16
 * Status is a stored column.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;
using System;

namespace EntityCache.Entities.Details
{
    public class PardakhtCheckSh : IPardakhtCheckSh, IHasMasterGuid
    {
        #region IParCheckShDet Members
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public DateTime DateSaresid { get; set; }
        public String Description { get; set; }
        public String Number { get; set; }
        public Decimal Price { get; set; }
        public Int16 Status { get; set; }
        public Guid BankMoeinGuid { get; set; }
        public Guid BankTafsilGuid { get; set; }
        [Indexed]
        public Guid MasterGuid { get; set; }
        public DateTime PardakhtDate { get; set; }
        public Boolean Aval2re { get; set; }
	    public Guid? A2re_MoeinGuid { get; set; }
	    public Guid? A2re_TafsilGuid { get; set; }

        #endregion
        public ServerStatusForClient ServerStatus { get; set; }

        [Ignore]
        public string ShortDescription { get; set; }

        /// <summary>
        /// The explicit IHasStatus.Status is separate from the Int16 Status column and always
        /// returns false. Code that reads through that interface never gets true for this row,
        /// whatever the stored Status holds.
        /// </summary>
        [Ignore]
        bool IHasStatus.Status => false;
    }
}
