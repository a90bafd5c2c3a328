using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// A loan (vam) paid to a detail account: its dates, amount, instalment plan, guarantors and profit.
    /// </summary>
    public class VamBusiness : Serializable<VamBusiness>, IVam, IHasGuid, IHasContext
    {
        public VamBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Properties
        public string ContextGuid { get; set; }
        public int Id2 { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// DateM in the Shamsi calendar; setting it changes nothing.
        /// </summary>
        public string DateSh { get => Calendar.MiladiToShamsi(DateM); set { } }
        public DateTime Date1 { get; set; }
        public DateTime Date2 { get; set; }
        public string Description { get; set; }
        public decimal Sum { get; set; }
        public float Zarib { get; set; }
        public Guid VamMoeinGuid { get; set; }
        public Guid VamTafsilGuid { get; set; }
        public Guid SepordeMoeinGuid { get; set; }
        public Guid SepordeTafsilGuid { get; set; }
        public Guid? AghsatGuid { get; set; }
        public Guid? PardakhtGuid { get; set; }
        public Guid? ZamenGuid1 { get; set; }
        public Guid? ZamenGuid2 { get; set; }
        public Guid? ZamenGuid3 { get; set; }
        public Guid? ZamenGuid4 { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        public short Average { get; set; }
        public decimal AverageSum { get; set; }
        public ENMoadel AverageType { get; set; }
        public decimal ProfitPercent { get; set; }
        /// <summary>
        /// Whether the loan was changed since it was read, for the code that decides what to save.
        /// </summary>
        public EntityChangeSt ChangeStatus { get; set; }
        #endregion

        /// <summary>
        /// Saves the loans through the cache of their context (the version-5 transfer's call); sendToServer and
        /// priority are not read here.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<VamBusiness> list, bool sendToServer, Priority priority = Priority.Normal, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            var items = list?.Where(q => q != null).ToList();
            if (items == null || items.Count == 0) return Task.FromResult(new ReturnedSaveFuncInfo());
            return ClsCache.GetCache(items[0].ContextGuid).CacheRepository.IVamRepository.SaveRangeAsync(items, tryCount, token, tranName);
        }
    }
}
