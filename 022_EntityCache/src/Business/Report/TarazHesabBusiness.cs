using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Report
{
    /// <summary>
    /// تراز حساب: one row of the trial balance at the level of Type (kol, moein or tafsil), with the
    /// debit and credit before the period (SD), within it (DD) and at its end (ED).
    /// </summary>
    public class TarazHesabBusiness : IHasContext
    {
        public TarazHesabBusiness(string contextGuid, TarazType type)
        {
            ContextGuid = contextGuid;
            Type = type;
        }

        public string ContextGuid { get; set; }
        public TarazType Type { get; set; }

        public Guid KolGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid TafsilGuid { get; set; }
        public int KolCode { get; set; }
        public long MoeinCode { get; set; }
        public long TafsilCode { get; set; }
        public string KolName { get; set; }
        public string MoeinName { get; set; }
        public string TafsilName { get; set; }

        public decimal SD_Debit { get; set; }
        public decimal SD_Credit { get; set; }
        public decimal DD_Debit { get; set; }
        public decimal DD_Credtit { get; set; }
        public decimal ED_Debit { get; set; }
        public decimal ED_Credit { get; set; }
        public bool IsHead { get; set; }

        public static Task<List<TarazHesabBusiness>> GetAllAsync(string contextGuid, TarazHesabFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Reports.GetAllTarazHesabAsync(token, filter, tranName);
        }
    }
}
