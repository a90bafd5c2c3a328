/*
 * Three helpers of the product main form. One builds a multi-line text of a product's technical
 * details. One loads the product-group list, either the top level or one parent's children, and
 * hands it to the UI thread for display. One enables or disables context-menu items from the
 * activation level and the current user's access. Each helper catches every exception and logs it
 * with Serilog, so a failure never reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using FormCustom;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Microsoft.Data.SqlClient;
using PayamakUi;
using Stimulsoft.Report;
using Task = System.Threading.Tasks.Task;
using TaskStatus = System.Threading.Tasks.TaskStatus;
using JALLEDEX;
using EntityCache;
using Serilog;
using Softgroup.NetCalculator;
using AccountingUi.Products.Excel;
using EntityCache.Business;
using PacketParser;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Selection;
using PacketParser.Settings.Accounting;
using AccountingUi.Products.Product;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.Product
{
    public partial class FrmProductMain : AccountingBaseForm
    {
        /// <summary>
        /// Loads the product, its first group relation, that group's technical titles and the local
        /// settings. It returns one "Title:Value\r\n" line for each of the eight technical slots
        /// that is enabled in settings and has a non-empty value, always in slot order 1 to 8. It
        /// returns an empty string when the product or its group relation is missing. On an
        /// exception the error is logged and the text built so far is returned.
        /// </summary>
        private async System.Threading.Tasks.Task<string> sabtsazihamardif(Guid guid, CancellationToken token)
        {
            string Result = "";
            try
            {
                var prd = await EntityCache.Business.ProductBusiness.GetAsync(this.ContextGuid, guid, default);
                if (prd is null)
                    return Result;
                prd.order = this._orderBusiness;
                var prdInfo = await prd.GetPrdGroupRelationAsync(token);
                // Only the first group relation counts. If the product belongs to several groups,
                // the later ones never affect the titles.
                var prdInf = prdInfo is not null ? prdInfo.FirstOrDefault() : null;

                if (prdInf is null)
                    return Result;

                var setting = await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(this.ContextGuid);
                string T1 = null, T2 = null, T3 = null, T4 = null, T5 = null, T6 = null, T7 = null, t8 = null;

                // The technical entries are filtered by the form's current system value.
                var technicalInfo = await prd.GetPrdTechnicalListAsync(system);
                PrdGroupBusiness prdGroup = await PrdGroupBusiness.GetAsync(ContextGuid, prdInf.GroupGuid, token: token);

                // A missing entry or a null list gives "". SingleOrDefault throws if two entries
                // share one technical type; the outer catch then logs it and the result stays
                // empty.
                T1 = technicalInfo?.SingleOrDefault(q => q.TechnicalType == (int)FieldType.TechnicalSubInfo1)?.Name ?? "";
                T2 = technicalInfo?.SingleOrDefault(q => q.TechnicalType == (int)FieldType.TechnicalSubInfo2)?.Name ?? "";
                T3 = technicalInfo?.SingleOrDefault(q => q.TechnicalType == (int)FieldType.TechnicalSubInfo3)?.Name ?? "";
                T4 = technicalInfo?.SingleOrDefault(q => q.TechnicalType == (int)FieldType.TechnicalSubInfo4)?.Name ?? "";
                T5 = technicalInfo?.SingleOrDefault(q => q.TechnicalType == (int)FieldType.TechnicalSubInfo5)?.Name ?? "";
                T6 = technicalInfo?.SingleOrDefault(q => q.TechnicalType == (int)FieldType.TechnicalSubInfo6)?.Name ?? "";
                T7 = technicalInfo?.SingleOrDefault(q => q.TechnicalType == (int)FieldType.TechnicalSubInfo7)?.Name ?? "";
                t8 = technicalInfo?.SingleOrDefault(q => q.TechnicalType == (int)FieldType.TechnicalSubInfo8)?.Name ?? "";
                // The title is the group's own title when that is non-empty, otherwise the
                // settings name, otherwise "". For example, an empty group title with a settings
                // name of "Color" yields "Color". The ?? applies only to the settings branch.
                string T1Name = !string.IsNullOrEmpty(prdGroup?.TechInfo?.TechnicalInfo1Title) ? prdGroup?.TechInfo.TechnicalInfo1Title! : setting.Products.TechnicalInfo1Name ?? "";
                string T2Name = !string.IsNullOrEmpty(prdGroup?.TechInfo?.TechnicalInfo2Title) ? prdGroup?.TechInfo.TechnicalInfo2Title! : setting.Products.TechnicalInfo2Name ?? "";
                string T3Name = !string.IsNullOrEmpty(prdGroup?.TechInfo?.TechnicalInfo3Title) ? prdGroup?.TechInfo.TechnicalInfo3Title! : setting.Products.TechnicalInfo3Name ?? "";
                string T4Name = !string.IsNullOrEmpty(prdGroup?.TechInfo?.TechnicalInfo4Title) ? prdGroup?.TechInfo.TechnicalInfo4Title! : setting.Products.TechnicalInfo4Name ?? "";
                string T5Name = !string.IsNullOrEmpty(prdGroup?.TechInfo?.TechnicalInfo5Title) ? prdGroup?.TechInfo.TechnicalInfo5Title! : setting.Products.TechnicalInfo5Name ?? "";
                string T6Name = !string.IsNullOrEmpty(prdGroup?.TechInfo?.TechnicalInfo6Title) ? prdGroup?.TechInfo.TechnicalInfo6Title! : setting.Products.TechnicalInfo6Name ?? "";
                string T7Name = !string.IsNullOrEmpty(prdGroup?.TechInfo?.TechnicalInfo7Title) ? prdGroup?.TechInfo.TechnicalInfo7Title! : setting.Products.TechnicalInfo7Name ?? "";
                string T8Name = !string.IsNullOrEmpty(prdGroup?.TechInfo?.TechnicalInfo8Title) ? prdGroup?.TechInfo.TechnicalInfo8Title! : setting.Products.TechnicalInfo8Name ?? "";

                // With T1Enable true, T1Name "Size" and T1 "42", this appends "Size:42\r\n". A
                // disabled slot or an empty value adds nothing. The final line keeps its trailing
                // CRLF.
                if (setting.Products.T1Enable && T1 != "")
                    Result = Result + T1Name + ":" + T1 + "\r\n";

                if (setting.Products.T2Enable && T2 != "")
                    Result = Result + T2Name + ":" + T2 + "\r\n";

                if (setting.Products.T3Enable && T3 != "")
                    Result = Result + T3Name + ":" + T3 + "\r\n";

                if (setting.Products.T4Enable && T4 != "")
                    Result = Result + T4Name + ":" + T4 + "\r\n";

                if (setting.Products.T5Enable && T5 != "")
                    Result = Result + T5Name + ":" + T5 + "\r\n";

                if (setting.Products.T6Enable && T6 != "")
                    Result = Result + T6Name + ":" + T6 + "\r\n";

                if (setting.Products.T7Enable && T7 != "")
                    Result = Result + T7Name + ":" + T7 + "\r\n";

                if (setting.Products.T8Enable && t8 != "")
                    Result = Result + T8Name + ":" + t8 + "\r\n";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Result;
        }
        /// <summary>
        /// Fills LstGroup and then asks the UI thread to bind it through SetDataSource.
        /// Cancellation or disposal is checked before the work, after the work, and while waiting
        /// for the window handle. If either is seen, the method quits without touching the UI.
        /// </summary>
        private async Task loadgroup(CancellationToken token, Guid parent)
        {
            try
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // An empty parent or the ReturnGuid sentinel, the Guid given to the return entry
                // below, shows all groups for the form's system and product type. Picking the
                // return entry therefore goes back to the top-level list.
                if (parent == Guid.Empty || parent.Equals(this.ReturnGuid))
                {
                    this.LstGroup = (await PrdGroupBusiness.GetAllAsync(ContextGuid, new PacketParser.Filters.ProductGroupFilter { System = this.system, Type = this._prdType }, token)).ToList();
                }

                else
                {
                    this.LstGroup = new List<PrdGroupBusiness>();
                    if (parent != Guid.Empty)
                    {
                        // A child list always starts with a synthetic return entry whose name is
                        // translated and whose Guid is ReturnGuid. This entry is what leads back
                        // to the top level.
                        var prdGp = new PrdGroupBusiness(ContextGuid) { Name = Utilities.GetTranslate("[بازگشت]"), Guid = ReturnGuid };
                        this.LstGroup.Add(prdGp);
                        // If the parent group cannot be found, the list holds only the return
                        // entry.
                        PrdGroupBusiness select = await PrdGroupBusiness.GetAsync(ContextGuid, parent, default);
                        if (select != null)
                        {
                            var group = await select.GetPrdGroupBusinessesAsync();
                            if (group != null)
                                this.LstGroup.AddRange(group);
                        }
                    }
                }
                // Names longer than 22 characters get two leading spaces and are cut to 20
                // characters, so 18 original characters remain. A 25-character name becomes "  "
                // plus its first 18 characters, while 21- and 22-character names stay unchanged.
                // The Name property of the listed objects is changed in place.
                for (int i = 0, loopTo = this.LstGroup.Count - 1; i <= loopTo; i++)
                {
                    if (this.LstGroup[i]?.Name.Length > 22)
                        this.LstGroup[i].Name = ("  " + this.LstGroup[i].Name).Substring(0, 20);
                }
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // BeginInvoke needs a window handle, so this polls every 100 ms until the handle
                // exists, quitting if the form is disposed or the token is cancelled.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                // The data source is set asynchronously on the UI thread, and loadgroup returns
                // without waiting for the binding.
                this.BeginInvoke(new Action(SetDataSource));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// First sets menu items from the activation level, then narrows them by the current
        /// cashier's user access. The access checks only disable items, never enable them. Levels
        /// other than the three handled ones leave the level-based states as they were.
        /// </summary>
        private async Task GetPermissionAsync()
        {
            try
            {
                ReturnedSaveFuncInfoWithValue<Level_Accounting> levels = await JALLEDEX.CheckActivation.CheckActivation_Accounting(EntityCache.ClsCache.GetCache(ContextGuid).Source, ContextGuid, this);

                // Demo mode disables all six items and returns early, so the user-access checks
                // are skipped.
                if (levels.value == Level_Accounting.DemoMode) //نسخه دمو
                {
                    this.CMPrice_Increase.Enabled = false;
                    this.CMPrice_Auto.Enabled = false;
                    this.CMCode_Recod_NoCode.Enabled = false;
                    this.CMCode_RenewAll.Enabled = false;
                    this.CMExcel_Add.Enabled = false;
                    this.CMRowDiscount.Enabled = false;
                    return;
                }

                // Store enables the price and code items but keeps Excel add and row discount off,
                // while SmallRepair enables all six.
                if (levels.value == Level_Accounting.Store)
                {
                    this.CMPrice_Increase.Enabled = true;
                    this.CMPrice_Auto.Enabled = true;
                    this.CMCode_Recod_NoCode.Enabled = true;
                    this.CMCode_RenewAll.Enabled = true;
                    this.CMExcel_Add.Enabled = false;
                    this.CMRowDiscount.Enabled = false;

                }
                else if (levels.value == Level_Accounting.SmallRepair)
                {
                    this.CMPrice_Increase.Enabled = true;
                    this.CMPrice_Auto.Enabled = true;
                    this.CMCode_Recod_NoCode.Enabled = true;
                    this.CMCode_RenewAll.Enabled = true;
                    this.CMExcel_Add.Enabled = true;
                    this.CMRowDiscount.Enabled = true;
                }
                // An exception from here on is logged, and the states already set by the level
                // checks remain.
                var cashier = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var userAccInfo = await cashier.GetUserAsync();
                // Access that is null or false counts as no permission, which disables both price
                // items.
                if (userAccInfo?.UserAccess?.Product?.Product_SabtPrice != true)
                {
                    this.CMPrice_Increase.Enabled = false;
                    this.CMPrice_Auto.Enabled = false;
                }
                // Without the code permission, both code-renewal items are disabled, even when the
                // activation level enabled them.
                if (userAccInfo?.UserAccess?.Product?.Product_BazsaziCode != true)
                {
                    this.CMCode_Recod_NoCode.Enabled = false;
                    this.CMCode_RenewAll.Enabled = false;
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
