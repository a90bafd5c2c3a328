/*
 * Opens the turnover report for one detail account identified by TafsilGuid. The constructor only
 * stores its arguments, and ShowGardeshAsync does the work. That method loads the account and
 * checks that the user may view its turnover. If MoeinGuidList is non-empty and
 * AccountBusiness.GetAllAsync returns more than one entry for the account, it opens
 * frmMoeinTafsil. Otherwise it opens FRMRPTGardeshPerson and copies that form's HasChangedInSanad
 * flag. Failures come back inside a ReturnedSaveFuncInfo instead of being thrown.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using FormCustom;
using FormCustom.Cache;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using static PacketParser.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Report.Customers
{
    public class clsGardeshManager
    {
        public string ContextGuid { get; private set; }
        public Guid TafsilGuid { get; private set; }
        public DateTime? DateFrom { get; private set; }
        public DateTime? DateTo { get; private set; }
        public IMenuAccess Access { get; private set; }
        public List<Guid> MoeinGuidList { get; private set; }
        public short? Count { get; private set; }
        /// <summary>
        /// Set only on the FRMRPTGardeshPerson path, so it stays false after an early return, the
        /// frmMoeinTafsil path or an exception.
        /// </summary>
        public bool HasChangedInSanad { get; private set; }

        /// <summary>
        /// مدیر رفتن به گردش حساب تفصیلی یا تجمیعی آن تفصیلی
        /// </summary>
        public clsGardeshManager(string contextGuid, Guid tafsilGuid, IMenuAccess access, DateTime? dateFrom = null,
                                 DateTime? dateTo = null, List<Guid> moeinGuidList = null, short? count = null)
        {
            ContextGuid = contextGuid;
            TafsilGuid = tafsilGuid;
            DateFrom = dateFrom;
            DateTo = dateTo;
            Access = access;
            MoeinGuidList = moeinGuidList;
            Count = count;
        }

        public async Task<ReturnedSaveFuncInfo> ShowGardeshAsync(CacheBaseForm owner, CancellationToken token = new CancellationToken())
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                // An empty account id returns the fresh result with no error added, and no form is
                // shown.
                if (TafsilGuid == Guid.Empty)
                    return res;

                TafsilBusiness tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, TafsilGuid, "", token);

                if (tafsil is null)
                    return await res.AddErrorAsync(GetTranslate("حساب تفصیلی موردنظر شناسایی نشد"));

                if (!await tafsil.CanShowTurnoverAsync(EnSystem.Accounting, token))
                    return await res.AddErrorAsync(GetTranslate("کاربر گرامی، شما مجوز مشاهده گردش این حساب را ندارید"));

                // Only the list's emptiness matters here, since its entries are never read. A null
                // or empty list goes straight to the person report.
                if (MoeinGuidList?.Any() == true)
                {
                    IEnumerable<AccountTableViewModel> moeinList = await AccountBusiness.GetAllAsync(ContextGuid, TafsilGuid, false, true, "", token);

                    // The picker form opens only for two or more entries. One entry or none falls
                    // through to the person report.
                    if (moeinList != null && moeinList.Any() && moeinList?.Count() > 1)
                    {
                        frmMoeinTafsil frmS = new frmMoeinTafsil(ContextGuid, TafsilGuid, false, Access, DateFrom, DateTo, Count);
                        FormCustom.Utilities.CheckVisibility(owner);
                        await frmS.ShowAsync(owner);
                        return res;
                    }
                }

                FRMRPTGardeshPerson frm = new FRMRPTGardeshPerson(ContextGuid, Access, tafsil, DateFrom, DateTo, true, Count);
                FormCustom.Utilities.CheckVisibility(owner);
                await frm.ShowAsync(owner);
                // Read only after the awaited ShowAsync returns.
                HasChangedInSanad = frm.HasChangedInSanad;
                return res;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is recorded on the result instead of being rethrown, and execution
                // falls through to the final return.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                // Any other exception is logged and attached to the result, which is then
                // returned.
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }
    }
}
