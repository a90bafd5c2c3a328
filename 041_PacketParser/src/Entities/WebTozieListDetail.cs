/*
 * Holds one entry of a distribution list as plain data, with no logic of its own; AsType, a
 * Document value, tells what kind of record AsGuid keys.
 */
using PacketParser.Entities.Interfaces.Accounting.TozieList;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// One document of a distribution list.
    /// </summary>
    public class WebTozieListDetail : Serializable<WebTozieListDetail>, ITozieListDetail
    {
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        public Guid MasterGuid { get; set; }
    }
}
