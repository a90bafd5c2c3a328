/*
 * Builds, for one user, a list that pairs each document type with the statuses that user may
 * access for it. ListInfo takes the user's status-access settings for each document kind and the
 * full set of status records. It filters the records by document type and hands each pair to a
 * SanadStatusAccessManager. Each manager's ListAccess is then wrapped in a clsSanadStatusAccess
 * together with its Document value and display name. Any exception raised along the way is logged,
 * and null is returned instead of a list.
 */
namespace AccountingUi.SanadStatusReport.Classes
{
    using EntityCache.Business.Accounting;
    using EntityCache.Business.Report;
    using PacketParser;
    using PacketParser.Access.SanadStatusAccess;
    using PacketParser.BusinessLayer.Models;
    using PacketParser.Entities;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// One row of the result: a Document value, its display name and the access entries computed
    /// for it.
    /// </summary>
    public class clsSanadStatusAccess
    {
        /// <summary>
        /// AsType and Info can only be set here, since their setters are private; PersianName stays
        /// publicly settable after construction.
        /// </summary>
        public clsSanadStatusAccess(Document asType, IEnumerable<BaseSanadStatusAccess> access)
        {
            Info = access;
            AsType = asType;
            // AsType must already be assigned, because GetDisplay reads the property rather than
            // the parameter.
            PersianName = Utilities.GetDisplay(AsType);
        }

        public string PersianName { get; set; }

        /// <summary>
        /// The sequence is stored by reference as passed in, so it is whatever the manager's
        /// ListAccess returned.
        /// </summary>
        public IEnumerable<BaseSanadStatusAccess> Info { get; private set; }

        public Document AsType { get; private set; }

        /// <summary>
        /// Produces one entry for each of the 16 document kinds listed below, or null on failure.
        /// </summary>
        public static List<clsSanadStatusAccess> ListInfo(UserAccBusiness _user, IEnumerable<SanadStatusReportBusiness> _allStatus)
        {
            try
            {
                // Where is deferred, so each filter runs only when its manager enumerates it. If
                // _allStatus is null, the null-conditional passes null on to the manager. A null
                // _user throws here, is caught below and yields null.
                SanadStatusAccessManager<ReceptionSanadStatusAccess> reception = new SanadStatusAccessManager<ReceptionSanadStatusAccess>(_user.UserAccess.Reception.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.Reception));
                SanadStatusAccessManager<PardakhtSanadStatusAccess> pardakht = new SanadStatusAccessManager<PardakhtSanadStatusAccess>(_user.UserAccess.Pardakht.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.Pardakht));
                // Each line pairs one user-access property with one Document value, and the
                // properties' names do not always match the document name. For example, Sell feeds
                // OrderSell and PishFacotr feeds OrderPreSell, so the pairing must be kept line by
                // line when editing.
                SanadStatusAccessManager<OrderSellSanadStatusAccess> OrderSell = new SanadStatusAccessManager<OrderSellSanadStatusAccess>(_user.UserAccess.Sell.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.OrderSell));
                SanadStatusAccessManager<OrderBuySanadStatusAccess> OrderBuy = new SanadStatusAccessManager<OrderBuySanadStatusAccess>(_user.UserAccess.Buy.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.OrderBuy));
                SanadStatusAccessManager<OrderBackSellSanadStatusAccess> OrderBackSell = new SanadStatusAccessManager<OrderBackSellSanadStatusAccess>(_user.UserAccess.BackSell.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.OrderBackSell));
                SanadStatusAccessManager<OrderBackBuySanadStatusAccess> OrderBackBuy = new SanadStatusAccessManager<OrderBackBuySanadStatusAccess>(_user.UserAccess.BackBuy.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.OrderBackBuy));
                SanadStatusAccessManager<OrderPreSellSanadStatusAccess> OrderPreSell = new SanadStatusAccessManager<OrderPreSellSanadStatusAccess>(_user.UserAccess.PishFacotr.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.OrderPreSell));
                SanadStatusAccessManager<OrderPreBuySanadStatusAccess> OrderPreBuy = new SanadStatusAccessManager<OrderPreBuySanadStatusAccess>(_user.UserAccess.PreBuy.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.OrderPreBuy));
                SanadStatusAccessManager<OrderZayeatSanadStatusAccess> OrderZayeat = new SanadStatusAccessManager<OrderZayeatSanadStatusAccess>(_user.UserAccess.Zayeat.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.OrderZayeat));
                SanadStatusAccessManager<OrderAmaniVorodSanadStatusAccess> OrderAmaniVorod = new SanadStatusAccessManager<OrderAmaniVorodSanadStatusAccess>(_user.UserAccess.AmaniVarede.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.OrderAmaniVorod));
                SanadStatusAccessManager<OrderAmaniKhorojSanadStatusAccess> OrderAmaniKhoroj = new SanadStatusAccessManager<OrderAmaniKhorojSanadStatusAccess>(_user.UserAccess.AmaniSadere.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.OrderAmaniKhoroj));
                SanadStatusAccessManager<ManualSanadSanadStatusAccess> ManualSanad = new SanadStatusAccessManager<ManualSanadSanadStatusAccess>(_user.UserAccess.ManualSanad.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.ManualSanad));
                SanadStatusAccessManager<ChequeSanadSanadStatusAccess> Cheque = new SanadStatusAccessManager<ChequeSanadSanadStatusAccess>(_user.UserAccess.Check.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.Cheque));

                // Every kind follows the same pattern: the user's settings for the kind plus only
                // the status records whose AsType equals that kind.
                SanadStatusAccessManager<AnbarGardaniSanadStatusAccess> AnbarGardani = new SanadStatusAccessManager<AnbarGardaniSanadStatusAccess>(_user.UserAccess.AnbarGardani.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.AnbarGardani));

                SanadStatusAccessManager<ResidSanadStatusAccess> Resid = new SanadStatusAccessManager<ResidSanadStatusAccess>(_user.UserAccess.Resid.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.Resid));
                SanadStatusAccessManager<SarNakhSanadStatusAccess> SarNakh = new SanadStatusAccessManager<SarNakhSanadStatusAccess>(_user.UserAccess.SarNakh.SanadStatusAccess, _allStatus?.Where(q => q.AsType == Document.SarNakh));

                // The list order, not the order in which the managers were built above, is the
                // order callers receive. For example, Cheque is created before AnbarGardani but
                // appears after Resid. Adding a new document kind means adding both a manager and
                // an entry here.
                return new List<clsSanadStatusAccess>()
            {
                { new clsSanadStatusAccess(Document.Reception,reception.ListAccess) },
                { new clsSanadStatusAccess(Document.Pardakht,pardakht.ListAccess) },
                { new clsSanadStatusAccess(Document.OrderSell,OrderSell.ListAccess) },
                { new clsSanadStatusAccess(Document.OrderBuy,OrderBuy.ListAccess) },
                { new clsSanadStatusAccess(Document.OrderBackSell,OrderBackSell.ListAccess) },
                { new clsSanadStatusAccess(Document.OrderBackBuy,OrderBackBuy.ListAccess) },
                { new clsSanadStatusAccess(Document.OrderZayeat,OrderZayeat.ListAccess) },
                { new clsSanadStatusAccess(Document.OrderAmaniKhoroj,OrderAmaniKhoroj.ListAccess) },
                { new clsSanadStatusAccess(Document.OrderAmaniVorod,OrderAmaniVorod.ListAccess) },
                { new clsSanadStatusAccess(Document.OrderPreSell,OrderPreSell.ListAccess) },
                { new clsSanadStatusAccess(Document.OrderPreBuy,OrderPreBuy.ListAccess) },
                { new clsSanadStatusAccess(Document.ManualSanad,ManualSanad.ListAccess) },
                { new clsSanadStatusAccess(Document.AnbarGardani,AnbarGardani.ListAccess) },
                { new clsSanadStatusAccess(Document.Resid,Resid.ListAccess) },
                { new clsSanadStatusAccess(Document.Cheque,Cheque.ListAccess) },
                { new clsSanadStatusAccess(Document.SarNakh,SarNakh.ListAccess) }
            };
            }
            catch (Exception e)
            {
                // The error is logged with an empty message, and callers must handle the null
                // return rather than an empty list.
                Log.Error(e, "");
                return null;
            }
        }
    }
}
