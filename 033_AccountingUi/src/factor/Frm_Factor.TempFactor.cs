/*
 * Keeps a factor form's temporary copy of the order in step with the form and prepares the form
 * for input. Temporary factor records are removed through SaveTempBusiness, keyed by the form's
 * ContextGuid and the current order. The remaining methods copy text fields into _order, paint the
 * main containers with ColorSet, and put focus on the item grid. Each method returns early when
 * the form is disposed or its token is cancelled, and logs exceptions rather than rethrowing them.
 */
using AccountingDataAccess;
using AccountingUi.Bazaryab.Forms;
using AccountingUi.Factor;
using AccountingUi.Factor.Sell;
using AccountingUi.factor.UC;
using AccountingUi.FmCustomer;
using AccountingUi.Sanad;
using AccountingUi.Sanad.Accounting;
using AccountingUi.Sanad.Accounting.Admin.Codes;
using ban.Tools;
using EntityCache;
using EntityCache.ApplicationStartup;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Customers;
using EntityCache.Business.Global;
using EntityCache.Business.Helpers.ProductName;
using EntityCache.Business.Helpers.TafsilName;
using EntityCache.Business.Placing;
using EntityCache.Business.Products;
using EntityCache.Business.SanadFactory.Accounting;
using EntityCache.Business.Tools;
using EntityCache.QueryHelper;
using EntityCache.Repository;
using EntityCache.Repository.SeekContract.Sanad;
using FormCustom;
using TorrivikPayamak.CommonForms;
using NPAccounting.Identity;
using PacketParser.Business;
using PacketParser.Business.Structs;
using PacketParser.BusinessLayer;
using PacketParser.Connection;
using PacketParser.Connection.Packets;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Placing;
using PacketParser.Entities.Products;
using PacketParser.Help;
using PacketParser.Help.Tools;
using PacketParser.Interface;
using PacketParser.Pattern;
using PacketParser.Pattern.LongTask;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using PayamakUi;
using PayamakUi.Tools.UI;
using PosUI;
using PrintV6;
using ServiceHost.BaseInformation;
using ServiceHost.OrderManagement;
using ServiceHost.OrderManagement.Orderings;
using ServiceHost.ProjMgr;
using Shared.Application.Dto.BaseInformation;
using Shared.Application.Services;
using Shared.Application.Services.OrderManagement.OrderingService.Queries.GetOrders;
using Shared.Helper;
using Shared.Helper.Utilities;
using Shared.Helper.Utilities.Value;
using Shared.Statemachine.Order.OrderingsFactor;
using Shared.Statemachine.Workflow.WaitForOrderings;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace AccountingUi.factor
{
    public partial class Frm_Factor : MessageSenderCacheBaseForm
    {

        /// <summary>
        /// Removes the temporary records for this form context and the current order's Guid and
        /// FactorType, and passes the save result back so the caller can check whether removal
        /// succeeded.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> RemoveTempFactorAsync()
        {
            return await SaveTempBusiness.RemoveRangeAsync(ContextGuid, _order.Guid, _order.FactorType);
        }
        #region SaveTempAsync

        private void SaveTempAsync(CancellationToken token)
        {
            try
            {
                // Nothing is copied once the form is disposed, the token is cancelled, or the
                // order is already saved, so a late call cannot change an order that has been
                // saved.
                if (IsDisposed || token.IsCancellationRequested || _orderHasBeenSaved)
                {
                    return;
                }
                // Only the description and the seller's factor number are copied from their text
                // boxes into _order; other order fields are left unchanged here.
                _order.Description = TXTDescription.Text;
                _order.SellerFactorNo = Txt_SellerFactorNO.Text;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so a failed copy does not stop the caller.
                ex.StartLog("");
            }
        }
        #endregion
        #region SetColorFrmFactor
        /// <summary>
        /// Applies ColorSet to the form and its main group boxes, tab pages and panels;
        /// cancellation is checked only once, before any color is set.
        /// </summary>
        private async Task SetColorFrmFactorAsync(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }
                BackColor = ColorSet;
                Gb_Info.BackColor = ColorSet;
                TabControl1.BackColor = ColorSet;
                GBRec_Pard.BackColor = ColorSet;
                flowLayoutPanel1.BackColor = ColorSet;
                grpOperation.BackColor = ColorSet;
                tpOrder.BackColor = ColorSet;
                tpSanad.BackColor = ColorSet;
            }
            catch (Exception ex)
            {
                ex.StartLog("");
            }
        }

        #endregion
        #region LoadDataAsync

        /// <summary>
        /// Focuses the item grid so keyboard entry starts there.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token, bool changePishFactorToOrder)
        {
            try
            {
                  if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                DGrid.Focus();
                // With ViewPRDForm off, clicking the add-row button in code leaves a new empty row
                // ready for typing; with it on, no row is added.
                if (!setting.Factors.ViewPRDForm)
                {
                    BTNAddNewRow.PerformClick();
                }

            }
            catch (Exception ex)
            {
                // Errors while focusing or adding the row are logged and do not reach the caller.
                ex.StartLog("");
            }

         }

        #endregion
    }
}
