/*
 * Holds one row of a document (sanad) detail view, with its debit and credit sides, quantities,
 * prices and links to accounts, product and depot. Two static methods read rows with invalid
 * relations from the cache repository for a given context. The second method groups those rows by
 * AsType into summary models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities.Interfaces.Accounting.Sanad;
using SharedEntityCache.Core;
using Serilog;

namespace EntityCache.Business.Accounting.Sanad
{
    public class ViewSanadDetailCoverBusiness : IViewSanadDetailCover
    {
        #region properties

        public Guid Guid { get; set; }

        public Guid? DebitMoeinGuid { get; set; }

        public Guid? DebitTafsilGuid { get; set; }

        public DateTime Date { get; set; }

        public string DateSh => Calendar.MiladiToShamsi(Date);

        public Guid AsGuid { get; set; }

        public DocumentDet AsType { get; set; }

        public decimal Debit { get; set; }

        public decimal Credit { get; set; }

        public Guid? CashierGuid { get; set; }

        public int SanadNo { get; set; }

        public SanadSt SanadSt { get; set; }

        /// <summary>
        /// Derived from SanadSt on each read, so it always matches the current status.
        /// </summary>
        public string SanadStatusForDisplay => PacketParser.Utilities.GetDisplay(SanadSt);

        public int Id2 { get; set; }

        public Guid? CreditMoeinGuid { get; set; }

        public Guid? CreditTafsilGuid { get; set; }

        public decimal Qt { get; set; }

        public decimal Price { get; set; }

        public decimal Qt2 { get; set; }

        public decimal RDiscount { get; set; }

        public decimal RBazaryab { get; set; }

        public string Serial { get; set; }

        public string SanadDesc { get; set; }

        public string RDesc { get; set; }

        public Guid? ProductGuid { get; set; }

        public Guid? DepotGuid { get; set; }

        public Guid? VahedGuid { get; set; }

        public DateTime? DateMoaser { get; set; }

        public Guid? DecimalGuid { get; set; }

        public decimal DecimalQt { get; set; }

        public decimal DecimalPrice { get; set; }

        public Guid? DetailGuid { get; set; }

        public Document AsTypeDocument { get; set; }

        public string ContextGuid { get; set; }

        public Guid? TafsilGuid2 { get; set; }

        public Guid? TafsilGuid3 { get; set; }

        public Guid? TafsilGuid4 { get; set; }

        /// <summary>
        /// New instances default to the current local time and to Status true unless the caller
        /// sets these values.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        public bool Status { get; set; } = true;

        #endregion properties

        #region ctor


        public ViewSanadDetailCoverBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #endregion ctor

        #region GetInvalidRelation
        /// <summary>
        /// Chooses the repository by contextGuid and returns its task directly, with no logging or
        /// exception handling at this level.
        /// </summary>
        public static Task<IEnumerable<ViewSanadDetailCoverBusiness>> GetAllInvalidRelationsAsync(string contextGuid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ViewSanadDetailCover.GetAllInvalidRelationsAsync(token ,tranName);
        }

        /// <summary>
        /// Returns null, not an empty sequence, when nothing is found, so callers must check for
        /// null.
        /// </summary>
        public async static Task<IEnumerable<Models.Accounting.InvalidRelationModel>> GetAllInvalidRelationsModelAsync(
            string contextGuid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            try
            {
                var data = await GetAllInvalidRelationsAsync(contextGuid,token , tranName);
                if (data == null || !data.Any())
                    return null;
                // The dictionary is filled immediately, but the models are built lazily as the
                // result is enumerated. For example, 5 rows with 3 of one AsType and 2 of another
                // yield two models, with Count 3 and 2.
                return data.GroupBy(l => l.AsType).ToDictionary(g => g.Key, g => g.ToList())
                    .Select(q => new Models.Accounting.InvalidRelationModel
                    {
                        AsType = q.Key,
                        Count = q.Value.Count,
                        SanadList = q.Value.ToList()
                    });
            }
            catch (Exception exp)
            {
                // Covers failures in the fetch and in the grouping; it logs with an empty message
                // and rethrows.
                Log.Error(exp,"");
                throw;
            }
        } 
        #endregion
    }
}
