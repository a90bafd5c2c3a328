/*
 * Builds, for one user, a list of per-document-type status access entries for the status report.
 * ListInfo pairs each document type with a SanadStatusAccessManager built from that user's access
 * settings for the type and the status records of the same type. It wraps each manager's
 * ListAccess in a clsSanadStatusAccess, which also holds the type and a display name. The list
 * order is fixed by the sequence of Add calls, not by the order the managers are built.
 */
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.Access.SanadStatusAccess;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AccountingUi.SanadStatusReport.Classes
{
    /// <summary>
    /// One row of the report: a document type together with the status access entries the user has
    /// for it.
    /// </summary>
    public class clsSanadStatusAccess
    {
        public string PersianName { get; set; }
        /// <summary>
        /// Holds the manager's ListAccess sequence as passed in; the constructor stores the
        /// reference without copying or checking it.
        /// </summary>
        public IEnumerable<BaseSanadStatusAccess> Info { get; private set; }
        public Document AsType { get; private set; }
        /// <summary>
        /// AsType is assigned before PersianName because the display name is read from the stored
        /// property, so swapping the last two steps would pass the enum's default value to
        /// GetDisplay.
        /// </summary>
        public clsSanadStatusAccess(Document asType, IEnumerable<BaseSanadStatusAccess> access)
        {
            Info = access;
            AsType = asType;
            PersianName = Utilities.GetDisplay(AsType);
        }
        /// <summary>
        /// Returns 15 entries, one per manager, or null if any step throws; callers must handle the
        /// null result.
        /// </summary>
        public static List<clsSanadStatusAccess> ListInfo(UserAccBusiness _user, IEnumerable<EntityCache.Business.Report.SanadStatusReportBusiness> _allStatus)
        {
            try
            {
                // The null-conditional means a null _allStatus gives each manager a null sequence
                // instead of throwing here. A null _user or missing access section throws instead,
                // which the catch below turns into a null result. Where is deferred, so each
                // filter runs only when its sequence is enumerated.
                SanadStatusAccessManager<ReceptionSanadStatusAccess> reception = new SanadStatusAccessManager<ReceptionSanadStatusAccess>(_user.UserAccess.Reception.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.Reception));
                SanadStatusAccessManager<PardakhtSanadStatusAccess> pardakht = new SanadStatusAccessManager<PardakhtSanadStatusAccess>(_user.UserAccess.Pardakht.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.Pardakht));
                SanadStatusAccessManager<OrderSellSanadStatusAccess> orderSell = new SanadStatusAccessManager<OrderSellSanadStatusAccess>(_user.UserAccess.Sell.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.OrderSell));

                
                SanadStatusAccessManager<OrderBuySanadStatusAccess> orderBuy = new SanadStatusAccessManager<OrderBuySanadStatusAccess>(_user.UserAccess.Buy.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.OrderBuy));
                SanadStatusAccessManager<OrderBackSellSanadStatusAccess> backSell = new SanadStatusAccessManager<OrderBackSellSanadStatusAccess>(_user.UserAccess.BackSell.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.OrderBackSell));
                SanadStatusAccessManager<OrderBackBuySanadStatusAccess> backBuy = new SanadStatusAccessManager<OrderBackBuySanadStatusAccess>(_user.UserAccess.BackBuy.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.OrderBackBuy));
                // The PishFacotr access section is paired with statuses of type PishFactorPos, and
                // the entry below is added under PishFactorPos as well.
                SanadStatusAccessManager<OrderPreSellSanadStatusAccess> pishFactorSell = new SanadStatusAccessManager<OrderPreSellSanadStatusAccess>(_user.UserAccess.PishFacotr.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.PishFactorPos));
                // This type is matched by the integer value 206, and the same value is cast back
                // to Document when the entry is added.
                SanadStatusAccessManager<OrderPreBuySanadStatusAccess> prebuy = new SanadStatusAccessManager<OrderPreBuySanadStatusAccess>(_user.UserAccess.PreBuy.SanadStatusAccess, _allStatus?.Where(q => (int)q.AsType == 206));
                SanadStatusAccessManager<OrderZayeatSanadStatusAccess> orderZayeat = new SanadStatusAccessManager<OrderZayeatSanadStatusAccess>(_user.UserAccess.Zayeat.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.OrderZayeat));
                SanadStatusAccessManager<OrderAmaniVorodSanadStatusAccess> orderAmaniVorod = new SanadStatusAccessManager<OrderAmaniVorodSanadStatusAccess>(_user.UserAccess.AmaniVarede.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.AmaniEntry));
                SanadStatusAccessManager<OrderAmaniKhorojSanadStatusAccess> orderAmaniKhoroj = new SanadStatusAccessManager<OrderAmaniKhorojSanadStatusAccess>(_user.UserAccess.AmaniSadere.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.AmaniOut));
                SanadStatusAccessManager<ManualSanadSanadStatusAccess> manualSanad = new SanadStatusAccessManager<ManualSanadSanadStatusAccess>(_user.UserAccess.ManualSanad.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.ManualSanad));

                
                SanadStatusAccessManager<ChequeSanadSanadStatusAccess> cheqe = new SanadStatusAccessManager<ChequeSanadSanadStatusAccess>(_user.UserAccess.Check.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.Cheque));
                SanadStatusAccessManager<AnbarGardaniSanadStatusAccess> anbarGardani = new SanadStatusAccessManager<AnbarGardaniSanadStatusAccess>(_user.UserAccess.AnbarGardani.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.AnbarGardani));
                // Matched by the integer value 203, paired with the (Document)203 entry added
                // below.
                SanadStatusAccessManager<ResidSanadStatusAccess> residSanad = new SanadStatusAccessManager<ResidSanadStatusAccess>(_user.UserAccess.Resid.SanadStatusAccess, _allStatus?.Where(q => (int)q.AsType == 203));


                // Each entry's type must match the filter used for its manager; adding under a
                // different type would label one type's statuses as another's.
                List<clsSanadStatusAccess> ac = new List<clsSanadStatusAccess>();
                ac.Add(new clsSanadStatusAccess(Document.Reception, reception.ListAccess));
                ac.Add(new clsSanadStatusAccess(Document.Pardakht, pardakht.ListAccess));
                ac.Add(new clsSanadStatusAccess(Document.OrderSell, orderSell.ListAccess));
                ac.Add(new clsSanadStatusAccess(Document.OrderBuy, orderBuy.ListAccess));
                ac.Add(new clsSanadStatusAccess(Document.OrderBackSell, backSell.ListAccess));
                ac.Add(new clsSanadStatusAccess(Document.OrderBackBuy, backBuy.ListAccess));
                ac.Add(new clsSanadStatusAccess(Document.OrderZayeat, orderZayeat.ListAccess));
                // AmaniOut is added before AmaniEntry even though the managers were built the
                // other way round, so the list order comes only from these calls.
                ac.Add(new clsSanadStatusAccess(Document.AmaniOut, orderAmaniKhoroj.ListAccess));
                ac.Add(new clsSanadStatusAccess(Document.AmaniEntry, orderAmaniVorod.ListAccess));
                ac.Add(new clsSanadStatusAccess(Document.PishFactorPos, pishFactorSell.ListAccess));
                ac.Add(new clsSanadStatusAccess((Document)206, prebuy.ListAccess));
                ac.Add(new clsSanadStatusAccess(Document.ManualSanad, manualSanad.ListAccess));
                ac.Add(new clsSanadStatusAccess(Document.AnbarGardani, anbarGardani.ListAccess));
                ac.Add(new clsSanadStatusAccess((Document)203, residSanad.ListAccess));
                ac.Add(new clsSanadStatusAccess(Document.Cheque, cheqe.ListAccess));
                return ac;

            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message template, so the log record
                // carries only the exception details.
                Log.Error(ex, "");
                // Swallows the failure and returns null rather than a partial list.
                return null;
            }
        }
    }

}
