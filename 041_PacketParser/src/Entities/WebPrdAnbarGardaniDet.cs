/*
 * A line-item data holder that WebPrdAnbarGardani carries in its DetList. It records product and
 * Dpt ids, a MasterGuid, Kasr and Ezafe quantities, a unit price and an optional real amount.
 * Status starts as true.
 */
using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    /// <summary>
    /// The quantities are double while UnitPrice is decimal, so C# needs an explicit conversion to
    /// combine them, for example (decimal)QtKasr * UnitPrice.
    /// </summary>
    public class WebPrdAnbarGardaniDet : IPrdAnbarGardaniDet, IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        /// <summary>
        /// Nullable, so "no value" can be told apart from a real amount of zero.
        /// </summary>
        public decimal? QtRealAmount { get; set; }


        /// <summary>
        /// 
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;

        /// <summary>
        /// 
        /// </summary>
        public Guid Guid { get; set; }


        /// <summary>
        /// 
        /// </summary>
        public DateTime Modified { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public Guid MasterGuid { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public Guid PrdGuid { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public Guid DptGuid { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public double QtKasr { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public double QtEzafe { get; set; }

        /// <summary>
        /// قميت واحد
        /// 
        /// </summary>
        public decimal UnitPrice { get; set; }

        /// <summary>
        /// Read-only. This class declares no setter and no initializer for it.
        /// </summary>
        public decimal KasrSum
        {
            get;
        }

        /// <summary>
        /// Read-only in the same way as KasrSum.
        /// </summary>
        public decimal EzafeSum
        {
            get;
        }

    }
}
