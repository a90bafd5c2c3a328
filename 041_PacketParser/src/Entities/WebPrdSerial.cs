using Newtonsoft.Json;
using System;
using System.ComponentModel;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities
{
    public partial class WebPrdSerial : IPrdSerial, IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        /// <summary>
        /// A separate property from PrdGuid; assigning one never changes the other.
        /// </summary>
        public Guid ProductGuid { get; set; }
        /// <summary>
        /// ServerStatus and the delivery properties that follow mirror the same-named fields on
        /// WebPrdAnbarGardani, but here they have no comments or defaults.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        /// <summary>
        /// Nullable, so an unset delivery date is distinct from DateTime.MinValue.
        /// </summary>
        public DateTime? DeliveryDate { get; set; }
        /// <summary>
        /// A plain int, so an unset value reads as 0.
        /// </summary>
        public int DeliveryId { get; set; }
        /// <summary>
        /// Both message properties start as null until assigned.
        /// </summary>
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        /// <summary>
        /// A plain bool that starts false; nothing in this class sets it.
        /// </summary>
        public bool IsTransfer { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null until assigned. Callers must create the list before
        /// adding WebPrdSerialDetail items.
        /// </summary>
        public System.Collections.Generic.List<WebPrdSerialDetail> DetList { get; set; }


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
        public Guid PrdGuid { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public Document DetailType { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public Guid DetailGuid { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public Guid RefrencedGuid { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public Guid OrderGuid { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public string Serial { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public string GarrantyCode { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public bool Sms { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public string SmsMob { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public bool IsKhoroj { get; set; }

    }
}
