/*
 * Turns rows read from a spreadsheet into accounting voucher lines and saves them, one voucher per
 * voucher number and date. Each Excel_Sanad object carries one row's amounts, description, date,
 * voucher number and account codes. ManageAggregatedSanadAsync groups the rows and checks every
 * group against stored vouchers before saving anything. It then loads or creates each voucher,
 * calls MapAsync on each row to append a detail line, and saves the voucher. Problems are reported
 * through the returned ReturnedSaveFuncInfo rather than thrown.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Sanad;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.Calendar;

namespace AccountingUi.SanadUi.Excel
{
    public class Excel_Sanad
    {

        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public string Desc { get; set; } = "";
        public DateTime Date { get; set; }
        public int SanadNo { get; set; }
        public string SanadDescription { get; set; }
        /// <summary>
        /// Account codes kept as text; MapAsync parses them to numbers to look up the matching
        /// moein and tafsil records.
        /// </summary>
        public string CodeMoein { get; set; } = "";
        public string CodeTafsil { get; set; } = "";

        /// <summary>
        /// Appends this row to master as a new detail line, copying debit, credit and description.
        /// Each call takes master.NextOrdinal(), so lines are numbered in the order they are
        /// mapped.
        /// </summary>
        public async Task MapAsync(string contextGuid,SanadBusiness master)
        {
            // Checked before anything is built or looked up.
            if (master == null) throw new NullReferenceException(nameof(master));
            try
            {
                var detail = new Sanad_DetBusiness(contextGuid, EnSystem.AccDoc, master.Guid,
                            Document.Sanad, master.NextOrdinal())
                {
                    AsGuid = master.Guid,
                    AsType = Document.Sanad,
                    Guid = Guid.NewGuid(),
                    ContextGuid = contextGuid,
                    Credit = this.Credit,
                    Debit = this.Debit,
                    Modified = DateTime.Now,
                    RowDesc = this.Desc,
                    Status = true
                };

                var moein = await MoeinBusiness.GetAsync(contextGuid, CodeMoein.ParseToLong());
                var tafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.AccDoc, CodeTafsil.ParseToLong());
                // A code with no matching record leaves the line with Guid.Empty instead of
                // failing here.
                await detail.SetMoeinGuidAsync(moein?.Guid??Guid.Empty);
                await detail.SetTafsilGuidAsync(tafsil?.Guid ?? Guid.Empty);
                await master.AddToListSanadAsync(detail);
            }
            catch (Exception ex)
            {
                // Logged and rethrown. In ManageAggregatedSanadAsync the rethrow ends processing
                // of all remaining rows.
                Serilog.Log.Error(ex, "");
                throw ;
            }

           
        }

        public static async Task<ReturnedSaveFuncInfo> ManageAggregatedSanadAsync(string contextGuid, List<Excel_Sanad> sanadList, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list returns an error at once, without any database lookup.
                if (sanadList?.Any() != true)
                    return res.AddError($"داده ای جهت پردازش وجود ندارد");
                // Rows are grouped by both number and date, so one number with two dates forms two
                // groups, and each is checked against the same stored voucher or, for a new
                // number, refused.
                var aggregatedSanad = sanadList.GroupBy(q => new
                {
                    q.SanadNo,
                    q.Date,
                });
                foreach (var item in aggregatedSanad)
                {
                    //گروه دار سند
                    var groupDetail = item.Select(q => q).ToList();
                    if (groupDetail?.Any() != true)
                        res.AddError($"برای سند شماره {item.Key.SanadNo} اقلامی ثبت نشده است", "", "ManageAggregatedSanadAsync");

                    var inSanad = await SanadBusiness.GetAsync(contextGuid, item.Key.SanadNo, token);
                    if (inSanad != null)
                    {
                        // A permanent (Daemi) voucher is refused. Both checks can add an error for
                        // the same group.
                        if (inSanad.SanadSt == SanadSt.Daemi)
                            res.AddError($"سندشماره {inSanad.SanadNo} دائمی می باشد و امکان تغییر وجود ندارد");
                        if (inSanad.DateSh != MiladiToShamsi(item.Key.Date))
                            res.AddError($"تاریخ سند شماره {inSanad.SanadNo} {inSanad.DateSh} می باشد و قابل تجمیع با تاریخ {MiladiToShamsi(item.Key.Date)} نمی باشد");
                    }
                    else if (aggregatedSanad.Any(q => q.Key.SanadNo == item.Key.SanadNo && q.Key.Date != item.Key.Date))
                        res.AddError($"سند شماره {item.Key.SanadNo} با تاریخ های متفاوت در فایل وجود دارد و قابل تجمیع نمی باشد");
                }

                // Every group is validated before any save, so a single bad group means no voucher
                // is saved at all.
                if (res.HasError) return res;

                foreach (var item in aggregatedSanad)
                {
                    var detList = item.Select(q => q).ToList();
                    // The voucher is loaded again here. When it is missing, a new temporary
                    // voucher is created with the group's date and the first row's voucher
                    // description.
                    var existSanad= await SanadBusiness.GetAsync(contextGuid, item.Key.SanadNo, token);
                    if (existSanad == null)
                    {
                        existSanad = new SanadBusiness(contextGuid)
                        {
                            ChangeStatus = EntityChangeSt.New,
                            ContextGuid = contextGuid,
                            DateM = item.Key.Date,
                            Description = detList.First().SanadDescription,
                            Guid = Guid.NewGuid(),
                            SanadNo = item.Key.SanadNo,
                            SanadSt = SanadSt.Temp,
                            UserGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid)
                        };
                    }

                    // For example, three rows with voucher number 5 and the same date form one
                    // group and become three detail lines, added in file order.
                    foreach (var det in detList)
                    {
                        await det.MapAsync(contextGuid, existSanad);
                    }

                    List<ViewSanadDetailCoverBusiness> cover =await existSanad.GetSanadCoverListAsync(EnSystem.AccDoc);

                    // Each group is saved on its own, and its result is merged into res.
                    res.AddReturnedValue(await existSanad.SaveAsync(EnSystem.AccDoc, token, false, true,
                        cover: cover,batchGuidFiles:new Tuple<Document, Guid>(Document.Sanad,existSanad.Guid)));
                }
            }
            catch (Exception e)
            {
                // An exception stops the loop. Vouchers saved for earlier groups stay saved, while
                // the error is added to the result.
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            return res;
        }
    }
}
