/*
 * Decides whether the current cashier's user may delete, update, print or report this order, by
 * switching on FactorType to pick one section of that user's access settings. Each check pairs a
 * general permission with a "Self" permission that counts only when the order's UserAccGuid equals
 * the cashier's Guid. Delete and update also consult the section's per-status entry for this
 * order's StatusId, and the sell update adds a date rule. Document types without a case fall
 * through to true. Any exception, including a failed cashier or user lookup, is logged and turns
 * into false, so errors deny rather than grant.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class OrderBusiness : BaseSanadBusiness<OrderBusiness>, IOrder
    {
        /// <summary>
        /// Resolves the current cashier for this order's ContextGuid, then the cashier's user, and
        /// answers from that user's UserAccess for the section matching FactorType.
        /// </summary>
        public async Task<bool> CanDeleteAsync(CancellationToken token = default)
        {
            // Declared with using, so the monitor is disposed when the method exits on every path,
            // including early returns from the switch and the catch.
            using var jaeger = new JaegerMonitor();
            try
            {

                // If this returns null, reading cashier.Guid throws and the catch turns the result
                // into false.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token: token);
                Guid UserGuid = cashier.Guid;
                var user = await cashier.GetUserAsync(token: token);

                switch (FactorType)
                {
                    case Document.SellFactor:
                        {
                            // SingleOrDefault throws when more than one entry has this StatusId,
                            // and that exception also ends in false. No matching entry gives null.
                            var StatusCanEdit = user.UserAccess.Sell.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                            // A missing status entry places no restriction; only an entry with
                            // Delete false blocks deletion.
                            bool CanDeleteStatus = StatusCanEdit == null || StatusCanEdit.Delete;
                            // Sell_Delete allows deleting any sell factor, while Sell_Delete_Self
                            // allows it only for the cashier's own orders. Example: Sell_Delete
                            // false, Sell_Delete_Self true, UserAccGuid equal to cashier.Guid, and
                            // a status entry with Delete true gives true; if that entry had Delete
                            // false the result would be false.
                            return (user.UserAccess.Sell.Sell_Delete || (user.UserAccess.Sell.Sell_Delete_Self && this.UserAccGuid == cashier.Guid)) && CanDeleteStatus;
                        }
                    case Document.BuyFactor:
                        {
                            var StatusCanEdit = user.UserAccess.Buy.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                            bool CanDeleteStatus = StatusCanEdit == null || StatusCanEdit.Delete;
                            return (user.UserAccess.Buy.Buy_Delete || (user.UserAccess.Buy.Buy_Delete_Self && this.UserAccGuid == UserGuid)) && CanDeleteStatus;
                        }
                    case Document.BackBuyFactor:
                        {
                            var StatusCanEdit = user.UserAccess.BackBuy.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                            bool CanDeleteStatus = StatusCanEdit == null || StatusCanEdit.Delete;
                            return (user.UserAccess.BackBuy.BackBuy_Delete || (user.UserAccess.BackBuy.BackBuy_Delete_Self && this.UserAccGuid == UserGuid)) && CanDeleteStatus;
                        }
                    case Document.BackSellFactor:
                        {
                            var StatusCanEdit = user.UserAccess.BackSell.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                            bool CanDeleteStatus = StatusCanEdit == null || StatusCanEdit.Delete;
                            return (user.UserAccess.BackSell.BackSell_Delete || (user.UserAccess.BackSell.BackSell_Delete_Self && this.UserAccGuid == UserGuid)) && CanDeleteStatus;
                        }
                    case Document.Zayeat:
                        {
                            var StatusCanEdit = user.UserAccess.Zayeat.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                            bool CanDeleteStatus = StatusCanEdit == null || StatusCanEdit.Delete;
                            return (user.UserAccess.Zayeat.Zayeat_Delete || (user.UserAccess.Zayeat.Zayeat_Delete_Self && this.UserAccGuid == UserGuid)) && CanDeleteStatus;
                        }
                    case Document.PreFactor:
                        {
                            // PreFactor reads the PishFacotr section, whose flags are named
                            // PishFactor_Delete and PishFactor_Delete_Self.
                            var StatusCanEdit = user.UserAccess.PishFacotr.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                            bool CanDeleteStatus = StatusCanEdit == null || StatusCanEdit.Delete;
                            return (user.UserAccess.PishFacotr.PishFactor_Delete || (user.UserAccess.PishFacotr.PishFactor_Delete_Self && this.UserAccGuid == UserGuid)) && CanDeleteStatus;
                        }
                    case Document.PreBuyFactor:
                        {
                            var StatusCanEdit = user.UserAccess.PreBuy.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                            bool CanDeleteStatus = StatusCanEdit == null || StatusCanEdit.Delete;
                            return (user.UserAccess.PreBuy.PreBuy_Delete || (user.UserAccess.PreBuy.PreBuy_Delete_Self && this.UserAccGuid == UserGuid)) && CanDeleteStatus;
                        }
                    case Document.RefuseSellFactor:
                        {
                            // RefuseSellFactor reads the AmaniSadere section, and
                            // RefuseBackSellFactor below reads AmaniVarede.
                            var StatusCanEdit = user.UserAccess.AmaniSadere.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                            bool CanDeleteStatus = StatusCanEdit == null || StatusCanEdit.Delete;
                            return (user.UserAccess.AmaniSadere.AmaniSadere_Delete || (user.UserAccess.AmaniSadere.AmaniSadere_Delete_Self && this.UserAccGuid == UserGuid)) && CanDeleteStatus;
                        }
                    case Document.RefuseBackSellFactor:
                        {
                            var StatusCanEdit = user.UserAccess.AmaniVarede.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                            bool CanDeleteStatus = StatusCanEdit == null || StatusCanEdit.Delete;
                            return (user.UserAccess.AmaniVarede.AmaniVarede_Delete || (user.UserAccess.AmaniVarede.AmaniVarede_Delete_Self && this.UserAccGuid == UserGuid)) && CanDeleteStatus;
                        }
                    default:
                        break;
                }
                // Reached only through the default case, so any FactorType not listed above is
                // deletable without a permission check.
                return true;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Logged with an empty message template; the exception carries the detail.
                return false;
            }
            finally
            {

            }
        }
        /// <summary>
        /// Same shape as CanDeleteAsync, but tests the Update flags and each status entry's Edit
        /// flag. tranName is passed to the user lookup so that read can run inside the caller's
        /// transaction.
        /// </summary>
        public async Task<bool> CanUpdateAsync(CancellationToken token = default, string tranName = "")
        {
            using var jaeger = new JaegerMonitor();
            try
            {

                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token: token);
                Guid UserGuid = cashier.Guid;
                var user = cashier == null ? null : await cashier.GetUserAsync(token: token, tranName: tranName);
                switch (FactorType)
                {
                    case Document.SellFactor:
                        {
                            var StatusCanEdit = user.UserAccess.Sell.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                            bool CanEditStatus = StatusCanEdit == null || StatusCanEdit.Edit;
                            // Only sell factors carry the date rule: without Sell_Update_NODate,
                            // the order's GetDate() must fall on today's date. Example: an order
                            // dated yesterday and Sell_Update_NODate false makes CanNoDate false,
                            // so the result is false even with Sell_Update true.
                            bool CanNoDate = (user.UserAccess.Sell.Sell_Update_NODate || (GetDate().Date == DateTime.Now.Date));
                            // All three conditions must hold: an update permission (general or
                            // own-order), an editable status, and the date rule.
                            return (user.UserAccess.Sell.Sell_Update || (user.UserAccess.Sell.Sell_Update_Self && this.UserAccGuid == UserGuid)) && CanEditStatus && CanNoDate;
                        }
                    case Document.BuyFactor:
                        {
                            var StatusCanEdit = user.UserAccess.Buy.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                            bool CanEditStatus = StatusCanEdit == null || StatusCanEdit.Edit;
                            // Buy factors and every case after this have no date rule; only
                            // permission and status decide.
                            return (user.UserAccess.Buy.Buy_Update || (user.UserAccess.Buy.Buy_Update_Self && this.UserAccGuid == UserGuid)) && CanEditStatus;
                        }
                    case Document.BackBuyFactor:
                        {
                            var StatusCanEdit = user.UserAccess.BackBuy.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                            bool CanEditStatus = StatusCanEdit == null || StatusCanEdit.Edit;
                            return (user.UserAccess.BackBuy.BackBuy_Update || (user.UserAccess.BackBuy.BackBuy_Update_Self && this.UserAccGuid == UserGuid)) && CanEditStatus;
                        }
                    case Document.BackSellFactor:
                        {
                            var StatusCanEdit = user.UserAccess.BackSell.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                            bool CanEditStatus = StatusCanEdit == null || StatusCanEdit.Edit;
                            return (user.UserAccess.BackSell.BackSell_Update || (user.UserAccess.BackSell.BackSell_Update_Self && this.UserAccGuid == UserGuid)) && CanEditStatus;
                        }
                    case Document.Zayeat:
                        {
                            var StatusCanEdit = user.UserAccess.Zayeat.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                            bool CanEditStatus = StatusCanEdit == null || StatusCanEdit.Edit;
                            return (user.UserAccess.Zayeat.Zayeat_Update || (user.UserAccess.Zayeat.Zayeat_Update_Self && this.UserAccGuid == UserGuid)) && CanEditStatus;
                        }
                    case Document.PreFactor:
                        {
                            var StatusCanEdit = user.UserAccess.PishFacotr.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                            bool CanEditStatus = StatusCanEdit == null || StatusCanEdit.Edit;
                            return (user.UserAccess.PishFacotr.PishFactor_Update || (user.UserAccess.PishFacotr.PishFactor_Update_Self && this.UserAccGuid == UserGuid)) && CanEditStatus;
                        }
                    case Document.PreBuyFactor:
                        {
                            var StatusCanEdit = user.UserAccess.PreBuy.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                            bool CanEditStatus = StatusCanEdit == null || StatusCanEdit.Edit;
                            return (user.UserAccess.PreBuy.PreBuy_Update || (user.UserAccess.PreBuy.PreBuy_Update_Self && this.UserAccGuid == UserGuid)) && CanEditStatus;
                        }
                    case Document.RefuseSellFactor:
                        {
                            var StatusCanEdit = user.UserAccess.AmaniSadere.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                            bool CanEditStatus = StatusCanEdit == null || StatusCanEdit.Edit;
                            return (user.UserAccess.AmaniSadere.AmaniSadere_Update || (user.UserAccess.AmaniSadere.AmaniSadere_Update_Self && this.UserAccGuid == UserGuid)) && CanEditStatus;
                        }
                    case Document.RefuseBackSellFactor:
                        {
                            var StatusCanEdit = user.UserAccess.AmaniVarede.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                            bool CanEditStatus = StatusCanEdit == null || StatusCanEdit.Edit;
                            return ( user.UserAccess.AmaniVarede.AmaniVarede_Update || ( user.UserAccess.AmaniVarede.AmaniVarede_Update_Self && this.UserAccGuid == UserGuid )) && CanEditStatus;
                        }
                    default:
                        break;
                }
                // As with deletion, unlisted document types are updatable by default.
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
            finally
            {

            }
        }
        /// <summary>
        /// Checks print permission for five document types only; PreFactor, PreBuyFactor and both
        /// refuse types reach the default case and are printable. No status entry is consulted
        /// here.
        /// </summary>
        public async Task<bool> CanPrintAsync(CancellationToken token = default)
        {
            using var jaeger = new JaegerMonitor();
            // Progress marker written into the error log so a failure can be placed: 0 means the
            // cashier lookup failed, 1 the user lookup, 2 the Guid read, 3 the switch, and 4 to 8
            // the case that was running.
            var line = 0;
            try
            {

                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token: token);
                line = 1;
                // If the cashier is null, this call throws with the marker already at 1, so the
                // log shows #Line_1.
                var user = await cashier.GetUserAsync(token: token);
                line = 2;
                Guid UserGuid = cashier.Guid;
                line = 3;
                switch (FactorType)
                {
                    case Document.SellFactor:
                        {
                            line = 4;
                            // Sell_Print allows printing any sell factor; Sell_Print_Self allows
                            // only orders whose UserAccGuid is the cashier's Guid.
                            if (user.UserAccess.Sell.Sell_Print || (user.UserAccess.Sell.Sell_Print_Self && this.UserAccGuid == UserGuid))
                                return true;
                            else
                                return false;
                        }
                    case Document.BuyFactor:
                        {
                            line = 5;
                            if (user.UserAccess.Buy.Buy_Print || (user.UserAccess.Buy.Buy_Print_Self && this.UserAccGuid == UserGuid))
                                return true;
                            else
                                return false;
                        }
                    case Document.BackBuyFactor:
                        {
                            line = 6;
                            if (user.UserAccess.BackBuy.BackBuy_Print || (user.UserAccess.BackBuy.BackBuy_Print_Self && this.UserAccGuid == UserGuid))
                                return true;
                            else
                                return false;
                        }
                    case Document.BackSellFactor:
                        {
                            line = 7;
                            if (user.UserAccess.BackSell.BackSell_Print || (user.UserAccess.BackSell.BackSell_Print_Self && this.UserAccGuid == UserGuid))
                                return true;
                            else
                                return false;
                        }
                    case Document.Zayeat:
                        {
                            line = 8;
                            if (user.UserAccess.Zayeat.Zayeat_Print || (user.UserAccess.Zayeat.Zayeat_Print_Self && this.UserAccGuid == UserGuid))
                                return true;
                            else
                                return false;
                        }
                    default:
                        break;
                }
                // Reached only through the default case.
                return true;
            }
            catch (Exception ex)
            {
                // Appends the progress marker, for example #Line_5 when the exception arose while
                // evaluating the BuyFactor case.
                Log.Error(ex, $"#Line_{line}");
                return false;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Resolves the current cashier and hands it to the overload below; the token is used only
        /// for that lookup.
        /// </summary>
        public async Task<bool> CanReportAsync(CancellationToken token = default)
        {
            using var jaeger = new JaegerMonitor();
            try
            {

                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token: token);
                // The overload has its own try/catch, so its failures already come back as false;
                // this catch handles a failed cashier lookup.
                return await CanReportAsync(cashier);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
            finally
            {

            }
        }
        /// <summary>
        /// Lets a caller that already holds a cashier check several orders without looking the
        /// cashier up again for each one.
        /// </summary>
        public async Task<bool> CanReportAsync(CashierBusiness cashier)
        {
            using var jaeger = new JaegerMonitor();
            try
            {
                Guid UserGuid = cashier.Guid;
                // Returns the access sections directly, so the checks below read user.Sell rather
                // than user.UserAccess.Sell as the other methods do.
                var user = await cashier.GetUserAccessAsync();
                switch (FactorType)
                {
                    case Document.SellFactor:
                        {
                            // Report flags are named with ReportSelf, without the underscore used
                            // by the Delete_Self, Update_Self and Print_Self flags.
                            if (user.Sell.Sell_Report || (user.Sell.Sell_ReportSelf && this.UserAccGuid == UserGuid))
                                return true;
                            else
                                return false;
                        }
                    case Document.BuyFactor:
                        {                         
                            if (user.Buy.Buy_Report || (user.Buy.Buy_ReportSelf && this.UserAccGuid == UserGuid))
                                return true;
                            else
                                return false;
                        }
                    case Document.BackBuyFactor:
                        {                         
                            if (user.BackBuy.BackBuy_Report || (user.BackBuy.BackBuy_ReportSelf && this.UserAccGuid == UserGuid))
                                return true;
                            else
                                return false;
                        }
                    case Document.BackSellFactor:
                        {                          
                            if (user.BackSell.BackSell_Report || (user.BackSell.BackSell_ReportSelf && this.UserAccGuid == UserGuid))
                                return true;
                            else
                                return false;
                        }
                    case Document.Zayeat:
                        {                          
                            if (user.Zayeat.Zayeat_Report || (user.Zayeat.Zayeat_ReportSelf && this.UserAccGuid == UserGuid))
                                return true;
                            else
                                return false;
                        }
                    default:
                        break;
                }
                // Covers the same five document types as printing; every other type is reportable
                // by default.
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // A null cashier argument throws at the Guid read and ends here as false.
                return false;
            }
            finally
            {

            }
        }
    }
}
