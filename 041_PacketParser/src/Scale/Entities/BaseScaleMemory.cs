/*
 * Records which product a numbered scale memory holds, with the name, price and weighed flag
 * currently on it and whether it has been saved.
 */
using PacketParser.Scale.Entities.Interfaces;
using System;

namespace PacketParser.Scale.Entities
{
    public class BaseScaleMemory : IScaleMemory
    {
        #region Properties

        public string ContextGuid { get; set; }

        public string CurrentName { get; set; }

        public decimal CurrentPrice { get; set; }

        public bool CurrentVazni { get; set; }

        /// <summary>
        /// True only when ScaleId is positive and PrdGuid is not Guid.Empty; the other properties
        /// play no part.
        /// </summary>
        public bool Exists
        {
            get
            {
                if ((ScaleId > 0) && PrdGuid != Guid.Empty) return true;
                return false;
            }
        }

        public DateTime DateM { get; set; }

        public bool IsSaved { get; set; }

        public int MemoryNumber { get; set; }

        public Guid PrdGuid { get; set; }

        public int ScaleId { get; set; }

        #endregion Properties
    }
}
