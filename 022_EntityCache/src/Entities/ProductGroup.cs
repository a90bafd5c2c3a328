/*
 * Holds one product group as a serializable, deliverable SQLite row. It carries hierarchy data
 * (Level, ParentGuid, codes), display text and delivery-tracking fields. Technical information is
 * kept as the string TechInfoData and parsed on demand by TechInfo.
 */
using PacketParser.Entities;
using SQLite;
using System;
using PacketParser.Settings.Accounting;
using PacketParser.Entities.Interfaces;
using Newtonsoft.Json;
using PacketParser;

namespace EntityCache.Entities
{
    [Serializable]
    public class ProductGroup : Serializable<IPrdGroup>, IPrdGroup, IDeliverableEntity
    {
        public int Level { get; set; }
        public string Slug { get; set; }
        public long Code { get; set; }

        public string Description { get; set; }

        public long FullCode { get; set; }

        public string HtmlFull { get; set; }

        public string HtmlQuick { get; set; }
        public string Name { get; set; }

        public string Pic { get; set; }

        public bool Special { get; set; }
       
        /// <summary>
        /// Indexed so that queries filtering groups by Status can use the index.
        /// </summary>
        [Indexed]
        public bool Status { get; set; }

        /// <summary>
        /// Parses TechInfoData afresh on every read, so repeated reads repeat the work. Any parse
        /// exception is logged and turned into null, so callers must check for null. JsonIgnore
        /// keeps this property out of JSON, where TechInfoData carries the data instead.
        /// </summary>
        [JsonIgnore]
        public PrdGroupTechnicalInformations TechInfo
        {
            get
            {
                using (new JaegerMonitor("TechInfo"))
                {
                    try
                    {
                        return PrdGroupTechnicalInformations.FromString(TechInfoData, null);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        return null;
                    }
                }
            }
        }

        public String TechInfoData { get; set; }
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid? ParentGuid { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }
    }
}
