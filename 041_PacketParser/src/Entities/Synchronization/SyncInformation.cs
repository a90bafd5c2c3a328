/*
 * Keeps one station's sync progress for each entity part: the time it is synced up to, the start
 * time of a running sync and a flag asking for a full resend. The object lives as JSON text, which
 * FromString reads and ToString writes. MapAsync copies one object into another through a property
 * list built once by reflection, and MapListAsync hands whole lists to the shared list mapper with
 * this class as the mapper.
 */
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    /// <summary>
    /// Per entity part, the time up to which a station has been synced (the part name), the time a
    /// running sync started (…_Syncing) and whether the part must be sent again from the start
    /// (…Reset). ServerGenerationTime tells two copies apart: the later one wins.
    /// </summary>
    public class SyncInformation : IItemAsyncMapper<SyncInformation, SyncInformation>
    {
        /// <summary>
        /// Set from the local clock when the object is built, so an object made fresh by FromString
        /// carries its creation time. MapAsync copies it along with every other property, so a copy
        /// keeps the source's time.
        /// </summary>
        public DateTime ServerGenerationTime { get; set; } = DateTime.Now;

        #region Synced up to

        /// <summary>
        /// Each time stays at DateTime.MinValue until a sync sets it.
        /// </summary>
        public DateTime ProductGroup { get; set; }
        public DateTime ProductVahed { get; set; }
        public DateTime Depot { get; set; }
        public DateTime CustomerGroup { get; set; }
        public DateTime CustomerTitle { get; set; }
        public DateTime Setting { get; set; }
        public DateTime User { get; set; }
        public DateTime FileInfo { get; set; }
        public DateTime Delivery { get; set; }
        public DateTime News { get; set; }
        public DateTime HyperLink { get; set; }
        public DateTime ContactUs { get; set; }
        public DateTime Order { get; set; }
        public DateTime Reception { get; set; }
        public DateTime Pardakht { get; set; }
        public DateTime Visit { get; set; }
        public DateTime Product { get; set; }
        public DateTime Customer { get; set; }
        public DateTime HesabTree { get; set; }
        public DateTime AghsatAshkhas { get; set; }
        public DateTime AghsatShakhsi { get; set; }
        public DateTime TafsilLevel { get; set; }
        public DateTime CallingLog { get; set; }
        public DateTime Desc { get; set; }
        public DateTime Kol { get; set; }
        public DateTime Moein { get; set; }
        public DateTime Tafsil { get; set; }
        public DateTime Ticket { get; set; }
        public DateTime TicketDet { get; set; }
        public DateTime TicketPart { get; set; }
        public DateTime ProductAttribute { get; set; }
        public DateTime LastPrice { get; set; }
        public DateTime ViewCheckM { get; set; }
        public DateTime ViewCheckSh { get; set; }

        #endregion

        #region Reset flags

        /// <summary>
        /// These flags do not pair one for one with the times above: TicketStatusReset,
        /// PrdAnbarGardaniReset and IntroductionMethodReset have no time of their own, and parts
        /// such as Setting, User and Order have no flag.
        /// </summary>
        public bool CusGroupReset { get; set; }
        public bool PrdGroupReset { get; set; }
        public bool CustomerReset { get; set; }
        public bool ProductReset { get; set; }
        public bool PrdVahedReset { get; set; }
        public bool DepotReset { get; set; }
        public bool CusTitleReset { get; set; }
        public bool HesabTreeReset { get; set; }
        public bool TicketReset { get; set; }
        public bool TicketDetReset { get; set; }
        public bool TicketPartReset { get; set; }
        public bool TicketStatusReset { get; set; }
        public bool DescReset { get; set; }
        public bool VisitReset { get; set; }
        public bool AghsatAshkhasReset { get; set; }
        public bool AghsatShakhsiReset { get; set; }
        public bool CallingLogReset { get; set; }
        public bool KolReset { get; set; }
        public bool MoeinReset { get; set; }
        public bool TafsilReset { get; set; }
        public bool TafsilLevelReset { get; set; }
        public bool ProductAttributeReset { get; set; }
        public bool PrdAnbarGardaniReset { get; set; }
        public bool ViewCheckMReset { get; set; }
        public bool IntroductionMethodReset { get; set; }
        public bool ViewCheckShReset { get; set; }

        #endregion

        #region Running syncs

        /// <summary>
        /// Only Order, Pardakht, Customer, Product and Reception have an _isSyncing flag beside
        /// their start time; the other parts keep the start time alone.
        /// </summary>
        public bool Order_isSyncing { get; set; }
        public DateTime Order_Syncing { get; set; }
        public bool Pardakht_isSyncing { get; set; }
        public DateTime Pardakht_Syncing { get; set; }
        public bool Customer_isSyncing { get; set; }
        public DateTime Customer_Syncing { get; set; }
        public bool Product_isSyncing { get; set; }
        public DateTime Product_Syncing { get; set; }
        public bool Reception_isSyncing { get; set; }
        public DateTime Reception_Syncing { get; set; }
        public DateTime Setting_Syncing { get; set; }
        public DateTime User_Syncing { get; set; }
        public DateTime HesabTree_Syncing { get; set; }
        public DateTime CustomerGroup_Syncing { get; set; }
        public DateTime CustomerTitle_Syncing { get; set; }
        public DateTime Visit_Syncing { get; set; }
        public DateTime ProductVahed_Syncing { get; set; }
        public DateTime ProductGroup_Syncing { get; set; }
        public DateTime Depot_Syncing { get; set; }
        public DateTime Ticket_Syncing { get; set; }
        public DateTime TicketDet_Syncing { get; set; }
        public DateTime TicketPart_Syncing { get; set; }
        public DateTime TicketStatus_Syncing { get; set; }
        public DateTime Desc_Syncing { get; set; }
        public DateTime AghsatAshkhas_Syncing { get; set; }
        public DateTime AghsatShakhsi_Syncing { get; set; }
        public DateTime TafsilLevel_Syncing { get; set; }

        #endregion

        /// <summary>
        /// Built once for the type. It holds every public instance property that has both a getter
        /// and a setter and takes no index, which is all of the properties above,
        /// ServerGenerationTime included. A property added later with get and set is copied by
        /// MapAsync with no other change.
        /// </summary>
        private static readonly PropertyInfo[] CopiedProperties = typeof(SyncInformation)
            .GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
            .ToArray();

        /// <summary>
        /// Reads the JSON kept in the SyncInfo column; empty text gives a fresh object, so every
        /// part counts as never synced.
        /// </summary>
        public static SyncInformation FromString(string data)
        {
            // Null, empty and whitespace-only text all end here, before the JSON reader is called.
            if (string.IsNullOrWhiteSpace(data))
                return new SyncInformation();
            // When the reader gives null, a fresh object is returned instead, so this method does
            // not return null.
            return Json.FromJson<SyncInformation>(data) ?? new SyncInformation();
        }

        public override string ToString()
        {
            // Uses the same Json helper that FromString reads with.
            return Json.ToStringJson(this);
        }

        /// <summary>
        /// Copies every value of <paramref name="source"/> into <paramref name="destination"/>
        /// (a new object when none is given). A null source gives null.
        /// </summary>
        public Task<SyncInformation> MapAsync(string contextGuid, SyncInformation source, SyncInformation destination = null, string tranName = "", CancellationToken token = default)
        {
            // A destination that was passed in is left as it is when the source is null.
            if (source == null)
                return Task.FromResult<SyncInformation>(null);
            // A destination that is passed in is filled in place and returned, so the caller's
            // object and the result are the same instance.
            destination ??= new SyncInformation();
            // Every property here is a DateTime or a bool, which are value types, so the copy
            // shares no state with the source.
            foreach (var property in CopiedProperties)
                property.SetValue(destination, property.GetValue(source));
            return Task.FromResult(destination);
        }

        public Task<List<SyncInformation>> MapListAsync(string contextGuid, IEnumerable<SyncInformation> source, List<SyncInformation> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Passes the list to the shared MapListAsync extension, with this object as the mapper
            // for the items.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
    }
}
