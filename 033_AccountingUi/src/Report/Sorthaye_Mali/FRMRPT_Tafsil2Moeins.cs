/*
 * Supplies the two hooks of MoeinTafsilReportForm for the tafsil side: the accounting-system
 * tafsils to pick from and the per-moein rows of the picked one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;

namespace AccountingUi.Report.Sorthaye_Mali
{
    /// <summary>A tafsil against its moeins (تفصیلی به معین ها): the chosen tafsil's turnover on each moein between two dates.</summary>
    public class FRMRPT_Tafsil2Moeins : MoeinTafsilReportForm
    {
        /// <summary>
        /// showMoein true makes the base grid show moein code and name columns, since each row is a
        /// moein.
        /// </summary>
        public FRMRPT_Tafsil2Moeins(string contextGuid, IMenuAccess access)
            : base(contextGuid, access, "گزارش تفصیلی به معین ها", "تفصیلی", true)
        {
        }

        /// <summary>
        /// Asks for tafsils of EnSystem.Accounting with an empty TafsilFilter; each item is keyed
        /// by Guid, ordered by code and labelled "code - name".
        /// </summary>
        protected override async Task<IEnumerable<KeyValuePair<Guid, string>>> GetHesabsAsync(CancellationToken token)
            => (await TafsilBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, new TafsilFilter(), token))?
                .OrderBy(q => q.Code).Select(q => new KeyValuePair<Guid, string>(q.Guid, q.Code + " - " + q.Name));

        /// <summary>
        /// hesabGuid is the tafsil picked in the base combo box.
        /// </summary>
        protected override Task<List<MoeinTafsilReportModel>> GetRowsAsync(Guid hesabGuid, DateTime date1, DateTime date2, CancellationToken token)
            => SanadBusiness.GetTafsil2MoeinsRptAsync(ContextGuid, date1, date2, hesabGuid, token);
    }
}
