/*
 * Holds one evaluation document: header and accounting fields, the AnbarGardaniEzafeGuid and
 * AnbarGardaniKasrGuid references, delivery-status fields and a list of WebEvaluationDetail rows.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.Collections.Generic;
namespace PacketParser.Entities
{
    public class WebEvaluation : IEvaluation, IDeliverableEntity
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public int Id2 { get; set; }
        public DateTime DateM { get; set; }
        public int SanadNo { get; set; }
        public SanadSt SanadSt { get; set; }
        public Guid CashierGuid { get; set; }
        public string Description { get; set; }
        public Guid AnbarGardaniEzafeGuid { get; set; }
        public Guid AnbarGardaniKasrGuid { get; set; }
        /// <summary>
        /// These status and delivery fields are the same set that WebAghsatMGroup carries.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        /// <summary>
        /// Has no initializer, so the list is null until it is assigned.
        /// </summary>
        public List<WebEvaluationDetail> DetailList { get; set; }
    }
}
