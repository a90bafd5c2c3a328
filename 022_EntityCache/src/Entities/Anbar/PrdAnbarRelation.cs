/*
 * Maps one product–anbar pair to a SQLite row; the two Guids form both the string key and a unique
 * composite index, so the same pair cannot be stored twice.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;

namespace EntityCache.Entities.Anbar
{
    public class PrdAnbarRelation : IPrdAnbarRelation
    {

        #region Properties

        /// <summary>
        /// The getter always rebuilds the key from PrdGuid then AnbarGuid in default Guid format.
        /// For example, two 36-character Guids give a 72-character key, and changing either Guid
        /// changes the key.
        /// </summary>
        [SQLite.PrimaryKey]
        public string Pk
        {
            get
            {
                return String.Format("{0}{1}", PrdGuid, AnbarGuid);
            }
            set
            {
                _pk = value;
            }
        }
        [SQLite.Indexed("ix_PrdAnbarRelation", 1, Unique = true)]
        public Guid PrdGuid { get; set; }
        [SQLite.Indexed("ix_PrdAnbarRelation", 2, Unique = true)]
        public Guid AnbarGuid { get; set; }
        public decimal Amount { get; set; }//cache only
        public decimal Min { get; set; }
        public DateTime Modified { get; set; }

        private string _pk = "";

        #endregion Properties
    }
}
