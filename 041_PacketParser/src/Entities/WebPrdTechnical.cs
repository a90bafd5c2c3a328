/*
 * A plain data holder for a technical record attached to a product. It has a code, name, short
 * TechnicalType and ProductGuid, with Status starting as true.
 */
using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel;

namespace PacketParser.Entities
{
    /// <summary>
    /// Contains only auto-properties with no validation, so any TechnicalType value, including ones
    /// with no defined meaning, is stored as given.
    /// </summary>
    public class WebPrdTechnical : IPrdTechnical, IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {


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
        public string Code { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public short TechnicalType { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public Guid ProductGuid { get; set; }

    }
}
