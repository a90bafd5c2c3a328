/*
 * Supplies the two hooks of MoeinTafsilReportForm for the moein side: the moeins to pick from and
 * the per-tafsil rows of the picked one.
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

namespace AccountingUi.Report.Sorthaye_Mali
{
    /// <summary>A moein against its tafsils (معین به تفصیلی ها): each tafsil's turnover on the chosen moein between two dates.</summary>
    public class FRMRPT_Moein2Tafsils : MoeinTafsilReportForm
    {
        /// <summary>
        /// showMoein false makes the base grid show tafsil code and name columns, since each row is
        /// a tafsil.
        /// </summary>
        public FRMRPT_Moein2Tafsils(string contextGuid, IMenuAccess access)
            : base(contextGuid, access, "گزارش معین به تفصیلی ها", "معین", false)
        {
        }

        /// <summary>
        /// A null moein list stays null through ?. and the base turns it into an empty choice;
        /// items are keyed by Guid, ordered by code and labelled with CodeAndName.
        /// </summary>
        protected override async Task<IEnumerable<KeyValuePair<Guid, string>>> GetHesabsAsync(CancellationToken token)
            => (await MoeinBusiness.GetAllAsync(ContextGuid, token: token))?
                .OrderBy(q => q.Code).Select(q => new KeyValuePair<Guid, string>(q.Guid, q.CodeAndName));

        /// <summary>
        /// hesabGuid is the moein picked in the base combo box.
        /// </summary>
        protected override Task<List<MoeinTafsilReportModel>> GetRowsAsync(Guid hesabGuid, DateTime date1, DateTime date2, CancellationToken token)
            => SanadBusiness.GetMoein2TafsilsRptAsync(ContextGuid, date1, date2, hesabGuid, token);
    }
}
