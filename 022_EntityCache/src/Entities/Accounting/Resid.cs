/*
 * Stores one Guid-keyed record with its dates, prices, product details, linked Guids and free-text
 * fields. Progress is held in State, a ResidState. The bool Status starts true and is set apart
 * from State. Up to four Nasab links and four Service links sit in numbered fields rather than
 * child rows.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using SQLite;
using System;

namespace EntityCache.Entities.Accounting
{
    public class Resid : IResid
    {
        [PrimaryKey]
        public Guid Guid { get; set; }

        public DateTime Modified { get; set; }
        /// <summary>
        /// ID2 is a long number kept beside the Guid key. The Guid alone is the SQLite primary key.
        /// </summary>
        public long ID2 { get; set; }
        public DateTime DateM { get; set; }
        public string Description { get; set; }
        public DateTime Date1 { get; set; }
        public DateTime Date2 { get; set; }
        public int I1 { get; set; }
        public int I2 { get; set; }
        public Guid? GuidVahed { get; set; }
        public string T1 { get; set; }
        public string T2 { get; set; }
        public string T3 { get; set; }
        public string T4 { get; set; }
        public string T5 { get; set; }
        public ResidState State { get; set; }
        public decimal Price { get; set; }
        public decimal Qt { get; set; }
        public decimal Beyane { get; set; }
        public decimal Mandeh { get; set; }
        public Guid? PrdGuid { get; set; }
        public string PrdModel { get; set; }
        public string PrdColor { get; set; }
        public string PrdSerial { get; set; }
        public Guid? TafsilGuid { get; set; }
        public string Problems { get; set; }
        public string Darkhast { get; set; }
        public Guid? Nasab1Guid { get; set; }
        public Guid? Nasab2Guid { get; set; }
        public Guid? Nasab3Guid { get; set; }
        public Guid? Nasab4Guid { get; set; }
        /// <summary>
        /// The four Service slots line up by number: ServiceNGuid, ServiceNPrice and
        /// ServiceNPercent with the same N belong together. On a new instance an unused slot holds
        /// a null Guid, 0 price and 0f percent.
        /// </summary>
        public Guid? Service1Guid { get; set; }
        public Guid? Service2Guid { get; set; }
        public Guid? Service3Guid { get; set; }
        public Guid? Service4Guid { get; set; }
        public decimal Service1Price { get; set; }
        public decimal Service2Price { get; set; }
        public decimal Service3Price { get; set; }
        public decimal Service4Price { get; set; }
        public float Service1Percent { get; set; }
        public float Service2Percent { get; set; }
        public float Service3Percent { get; set; }
        public float Service4Percent { get; set; }
        public Guid? FactorGuid { get; set; }
        public Guid? ReceptionGuid { get; set; }
        public bool Status { get; set; } = true;
    }
}
