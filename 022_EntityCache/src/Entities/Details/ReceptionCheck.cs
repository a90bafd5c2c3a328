/*
 * Stores one detail row under a master with bank, account and check numbers, dates and a price.
 * Its ENUMCheck Status is a stored column and also drives the IHasStatus view of the row.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;
using System;

namespace EntityCache.Entities.Details
{
    public class ReceptionCheck : IReceptionCheck, IHasMasterGuid
    {
        #region IParCheckDet Members
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public String BankName { get; set; }
        public DateTime Date { get; set; }
        public String DateSh { get; set; }
        public ENUMCheck Status { get; set; }
        public String Description { get; set; }
        public String HesabNum { get; set; }
        public String Number { get; set; }
        public Boolean Personal { get; set; }
        public Int64 PoshtNomreh { get; set; }
        public Decimal Price { get; set; }
        /// <summary>
        /// Indexed so that every row of one master can be loaded by MasterGuid.
        /// </summary>
        [Indexed]
        public Guid MasterGuid { get; set; }
	    public Guid? A2re_PardazandeTafsilGuid { get; set; }
	    public Guid? A2re_PardazandeMoeinGuid { get; set; }
	    public DateTime? A2re_ReceptionDate { get; set; }
	    public Boolean Aval2re { get; set; }
         #endregion
        [Ignore]
        public string ShortDescription { get; set; }

        /// <summary>
        /// Through IHasStatus the row reports true only when Status equals ENUMCheck.vosolshode;
        /// every other enum value gives false.
        /// </summary>
        [Ignore]
        bool IHasStatus.Status => Status == ENUMCheck.vosolshode;
        public ServerStatusForClient ServerStatus { get; set; }
    }
}
