/*
 * Represents one journal line summarised at the top account level, with the account code and name,
 * debit, credit, document number, date and type. Instances are loaded through the static method
 * from the repository that is cached for the given context.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.DataLayerModels.Intrfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business.Accounting
{
    public class SanadDetRoznameKolBusiness : IHasContext
    {
        public string KolName { get; set; }

        public long CodeKol { get; set; }

        public decimal Debit { get; set; }

        public decimal Credit { get; set; }

        public int SanadNo { get; set; }

        public DateTime DateM { get; set; }

        /// <summary>
        /// Shamsi form of DateM, recomputed on each read.
        /// </summary>
        public string Datesh
        {
            get
            {
                return Calendar.MiladiToShamsi(DateM);
            }
        }

        public string ContextGuid { get; set; }
        public SanadType SanadType { get; set; }

        public SanadDetRoznameKolBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Looks up the cache for contextGuid through ClsCache.GetCache and passes the date range,
        /// tranName and token to the repository's query. It returns that task directly without
        /// awaiting it.
        /// </summary>
        public static Task<List<SanadDetRoznameKolBusiness>> GetAllRoznameKolSanadDetAsync(string contextGuid, DateTime date1, DateTime date2, string tranName, CancellationToken token)
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISanad.GetAllSanadDetRoznameKolAsync(date1, date2, tranName, token);
        }
    }
}
