/*
 * A plain data holder for one line of a WebPrdSelected DetList. It records a product id, a
 * MasterGuid and a description, with Status starting as true.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities
{
    /// <summary>
    /// No field here refers back to a WebPrdSelected object. MasterGuid is only a Guid value that
    /// nothing in this class checks.
    /// </summary>
    public class WebPrdSelectedDetList : IPrdSelectedDetList, IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {


        /// <summary>
        /// پڪ
        /// 
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;

        /// <summary>
        /// گوئيد
        /// 
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public DateTime Modified { get; set; }

        /// <summary>
        /// ڪد کالا
        /// 
        /// </summary>
        public Guid PrdGuid { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public Guid MasterGuid { get; set; }

        /// <summary>
        /// شرح
        /// 
        /// </summary>
        public string Description { get; set; }

    }
}
