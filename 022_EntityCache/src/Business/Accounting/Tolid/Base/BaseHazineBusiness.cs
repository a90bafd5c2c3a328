/*
 * Base for a cost row of a production document, tying a price and a HazineType to a Moein account
 * and an optional Tafsil account. Only the Guids are stored. Moein and Tafsil, with their codes
 * and names, are fetched from the cache by ContextGuid on each read and are left out of JSON.
 */
using System;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using static PacketParser.Utilities;

namespace EntityCache.Business.Accounting.Tolid.Base
{
    public abstract class BaseHazineBusiness : Serializable<BaseHazineBusiness>, IHasContext, IHasJustGuid, IBaseHazineBusiness
    {
        /// <summary>
        /// Each new row starts with a fresh Guid and the current time.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();

        public DateTime Modified { get; set; } = DateTime.Now;

        public bool Status { get; } = true;

        public BaseHazineBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public string ContextGuid { get; set; }

        public Guid MasterGuid { get; set; }

        public Guid MoeinGuid { get; set; }

        [JsonIgnore]
        public long MoeinCode => Moein?.Code ?? 0;

        [JsonIgnore]
        public string MoeinName => Moein?.Name;

        public Guid? TafsilGuid { get; set; }


        [JsonIgnore]
        public long TafsilCode => Tafsil?.Code ?? 0;

        [JsonIgnore]
        public string TafsilName => Tafsil?.Name;

        public decimal Price { get; set; }

        public string Description { get; set; }

        public HazineType Type { get; set; }
        public string TypeName => Type.GetDisplay();

        [JsonIgnore]
        public MoeinBusiness Moein => MoeinBusiness.Get(ContextGuid, MoeinGuid);


        [JsonIgnore]
        public TafsilBusiness Tafsil => TafsilGuid is null ? null : TafsilBusiness.Get(ContextGuid, TafsilGuid.Value);

        /// <summary>
        /// Sets the row's Moein account; Moein is read from the cache on first use.
        /// </summary>
        public System.Threading.Tasks.Task SetMoeinGuidAsync(EnSystem system, Guid moeinGuid, string tranName, System.Threading.CancellationToken token)
        {
            MoeinGuid = moeinGuid;
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Sets the row's Tafsil account; Guid.Empty means the row has none.
        /// </summary>
        public System.Threading.Tasks.Task SetTafsilGuidAsync(EnSystem system, Guid tafsilGuid, string tranName, System.Threading.CancellationToken token)
        {
            // Guid.Empty is stored as null, so a row cleared with Guid.Empty never looks up a
            // Tafsil.
            TafsilGuid = tafsilGuid == Guid.Empty ? null : tafsilGuid;
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
