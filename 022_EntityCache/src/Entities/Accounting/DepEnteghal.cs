/*
 * SQLite-net row keyed by Guid. It stores a number, two date forms (DateM as a DateTime and DateSh
 * as a string), description and vehicle and person names, two modification stamps and a
 * SerializedData string.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Entities.Accounting
{
    public class DepEnteghal : IDepEnteghal
    {

        #region Base Region

        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }

        public Guid UserGuid { get; set; }
        public int No { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// ModifiedM is a separate column from Modified; nothing in this class sets either one.
        /// </summary>
        public DateTime ModifiedM { get; set; }
        public bool Status { get; set; } = true;
        public string MashinNo { get; set; }
        public string GirandeName { get; set; }
        public string RanandehName { get; set; }

        #endregion

        /// <summary>
        /// SerializedData sits outside the base region, but it is still an ordinary stored text
        /// column.
        /// </summary>
        public string SerializedData { get; set; }
    }
}
