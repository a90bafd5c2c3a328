using AccountingDal;
using AccountingDal.AnbarGardani;
using AccountingUi.Khazane;
using AccountingUi.SanadUi;
using BackUpDLL;
using CheckPrint;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using ExcelDataReader;
using Utilities = FormCustom.Utilities;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Models;
using PacketParser.Service;
using PayamakSettings;
using PayamakUi;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using CheckBox = System.Windows.Forms.CheckBox;
using Image = System.Drawing.Image;
using TextBox = System.Windows.Forms.TextBox;
using List = System.Collections.Generic.List<EntityCache.Business.OrderBusiness>;
using static EntityCache.ClsCache;
using Button = System.Windows.Forms.Button;
using ComboBox = System.Windows.Forms.ComboBox;
using Control = System.Windows.Forms.Control;
using Timer = System.Threading.Timer;
using Application = System.Windows.Forms.Application;
using Order = EntityCache.Business.OrderBusiness;

namespace AccountingUi.factor;
public partial class FRM_Factor : MessageSenderCacheBaseForm
{
    /// <summary>
    /// Runs when the form is first shown: it sets panel and button visibility and the save, delete
    /// and print rights for the order's FactorType. Any exception is only logged with the last
    /// reached step number, so the form still opens with whatever state was set up to that point.
    /// </summary>
    private async Task m_FRM_FactorShown(object sender, EventArgs e)
    {
        _isLoading = false;
        // Progress marker for the error log. It is raised as each step finishes, so the logged
        // value names the last step that was reached.
        var line = 1;

        try
        {



            var info = await FileInfoBusiness.GetCompanyLogoAsync(ContextGuid, token); // the company logo (file manager: logo/icon/banner)
            if (!string.IsNullOrEmpty(info?.FullPath)) PICBackground.Load(info.FullPath);
            pnlLogo.Visible = false;

            // Stops early if the form closed or loading was cancelled. The finally block still
            // runs.
            if (IsDisposed || token.IsCancellationRequested) return;
            PIC.Visible = LocalSettingBusiness.GetSetting(ContextGuid, default).Products.PicEnable;



            UC_SellSandogh2.LoadDataAsync(_order.FareMoeinGuid, _order.FareTafsilGuid);
            line = 8;
            // Detach before attach keeps the handler attached exactly once if this method runs
            // again.
            UC_SellSandogh2.OnFareChanged -= UC_SellSandogh2_OnFareChanged;
            UC_SellSandogh2.OnFareChanged += UC_SellSandogh2_OnFareChanged;
            line = 9;


            Text = _order.ChangeStatus == EntityChangeSt.Edited
                ? Utilities.GetTranslate($" ویرایش {Utilities.GetDisplay(_order.FactorType)} شماره {orderId}")
                : Utilities.GetTranslate($"صدور  {Utilities.GetDisplay(_order.FactorType)}");
            line = 10;
            var muenDataCollector = mnuDataCollector;
            var hasDalukh = await DataCollectorDataParser.CheckAccessAsync(ContextGuid, this);
            muenDataCollector.Enabled = hasDalukh;
            // Visitor, info, tax and coupon controls start disabled or hidden. Each document type
            // below turns back on only the ones it uses.
            LBLVisitor.Enabled = TXTVisitor.Enabled = lblVisitorTitle.Enabled = picInformation.Visible = picTax.Visible = false;
            btnCoupon.Visible = false;
            chbKardexAffective.Enabled = chbSanadAffective.Enabled = true;




            var tooltip = new ToolTip();
            tooltip.SetToolTip(picInformation, Utilities.GetTranslate("اطلاعات تکمیلی"));
            tooltip.SetToolTip(picTax, Utilities.GetTranslate("اطلاعات سامانه مودیان"));



            // Each case only changes the controls it names. Anything else keeps the defaults set
            // above.
            switch (_order.FactorType)
            {
                case Document.سفارش_فروش:
                    PnlKerayeBestankar.Visible = true;
                    btnSaveCash.Visible = true;
                    await EnableReceptionAsync();
                    TXTTasviye.Visible = true;
                    LB_Tasviye.Visible = true;
                    BTNGhest.Visible = true;
                    UC_SellSandogh2.Visible = true;
                    Lbl_UcSellSandoogh2.Visible = true;
                    btnSaveCash.Visible = true;
                    BtnSood.Enabled = user.UserAccess.Sell.Sell_CalcSood;
                    line = 11;
                    btnSaveCash.Visible = true;
                    // Cash save is allowed only when the sum of receptions is nonzero.
                    btnSaveCash.Enabled = await _order.ReceptionSumAsync(system) != 0M;
                    // Click is added with +=, not removed first, so a second run of this method
                    // would fire btnSaveCash_Click twice.
                    btnSaveCash.Click += btnSaveCash_Click;

                    chbKardexAffective.Visible = chbSanadAffective.Visible = true;

                    LBLVisitor.Enabled = TXTVisitor.Enabled = lblVisitorTitle.Enabled=true;
                    picInformation.Visible = picTax.Visible = true;
                    btnCoupon.Visible = true;
                    break;

                case Document.سفارش_خرید:
                    Dec_IncreaseVisible = false;
                    await EnablePardakhtAsync();
                    TXTHamlAndHazine.Visible = true;
                    TXTHamlAndHazine_Percent.Visible = true;
                    LBL_SellerFacorNO.Visible = true;
                    Txt_SellerFactorNO.Visible = true;
                    BtnSood.Enabled = false;
                    line = 12;
                    btnSaveCash.Visible = false;
                    BTNAddNewServiceRow.Visible = false;
                    chbKardexAffective.Visible = chbSanadAffective.Visible = true;

                    break;

                case Document.بیعانه_فروش:
                    Dec_IncreaseVisible = false;
                    await EnableReceptionAsync();
                    BtnSood.Enabled = false;
                    line = 13;
                    btnSaveCash.Visible = false;
                    chbKardexAffective.Visible = chbSanadAffective.Visible = true;

                    break;

                case Document.بیعانه_خرید:
                    await EnablePardakhtAsync();
                    UC_SellSandogh2.Visible = true;
                    BtnSood.Visible = false;
                    line = 14;
                    btnSaveCash.Visible = false;
                    chbKardexAffective.Visible = chbSanadAffective.Visible = true;
                    LBLVisitor.Enabled = TXTVisitor.Enabled = lblVisitorTitle.Enabled = true;
                    picTax.Visible = true;
                    break;

                case Document.فاکتور_فروش:
                    PnlKerayeBestankar.Visible = true;
                    UC_SellSandogh2.Visible = true;
                    Lbl_UcSellSandoogh2.Visible = true;
                    // On a pro-forma, the save-cash button becomes a "convert" button and shows
                    // only when editing an existing document.
                    btnSaveCash.Visible = _order.ChangeStatus == EntityChangeSt.Edited;
                    btnSaveCash.Enabled = _order.ChangeStatus == EntityChangeSt.Edited;
                    PnlTax.Visible = false;
                    BTN_AddKhazane.Visible = false;
                    BTNListAsnad.Visible = false;
                    PnlKeraye.Visible = true;
                    BtnSood.Visible = false;
                    btnSaveCash.Text = Utilities.GetTranslate("تبدیل به فروش");
                    btnSaveCash.Click += btnRealFactor_Click;
                    // Kardex and voucher effect are fixed for this type and cannot be toggled.
                    chbKardexAffective.Enabled = chbSanadAffective.Enabled = false;
                        line = 15;
                    break;
                


                case Document.فاکتور_خرید:
                    if (_order.ChangeStatus == EntityChangeSt.Edited)
                    {
                        btnSaveCash.Visible = true;
                        btnSaveCash.Enabled = true;
                    }
                    else
                    {
                        btnSaveCash.Visible = false;
                    }




                    PnlTax.Visible = false;
                    BTN_AddKhazane.Visible = false;
                    BTNListAsnad.Visible = false;

                    PnlKeraye.Visible = false;
                    BtnSood.Visible = false;
                    btnSaveCash.Text = Utilities.GetTranslate("تبدیل به خرید");
                    btnSaveCash.Click += btnRealFactor_Click;
                    chbKardexAffective.Enabled = chbSanadAffective.Enabled = false;
                    line = 15;
                    break;
                case Document.رسید_حسابداری:
                    PnlTax.Visible = false;
                    BTN_AddKhazane.Visible = false;
                    BTNListAsnad.Visible = false;

                    PnlDiscount.Visible = false;
                    PnlKeraye.Visible = false;
                    PnlTotalSum.Visible = false;
                    PnlFactorRem.Visible = false;
                    BtnSood.Visible = false;
                    TXTVisitor.Enabled = false;
                    btnSaveCash.Visible = false;
                    BTNAddNewServiceRow.Visible = false;
                    chbSanadAffective.Visible = chbKardexAffective.Visible = true;
                    line = 16;
                    break;


                case Document.برگشت_از_فروش:
                    if (_order.ChangeStatus == EntityChangeSt.Edited)
                    {
                        btnSaveCash.Visible = true;
                        btnSaveCash.Enabled = true;
                    }
                    else
                    {
                        btnSaveCash.Visible = false;
                    }

                    PnlTax.Visible = false;
                    BTN_AddKhazane.Visible = false;
                    BTNListAsnad.Visible = false;

                    PnlKeraye.Visible = false;
                    PnlFactorRem.Visible = false;
                    BtnSood.Visible = false;
                    btnSaveCash.Text = Utilities.GetTranslate("تبدیل به فاکتور خرید");
                    btnSaveCash.Click += btnRealFactor_Click;
                    line = 17;
                    break;
                case Document.برگشت_از_خرید:
                    if (_order.ChangeStatus == EntityChangeSt.Edited)
                    {
                        btnSaveCash.Visible = true;
                        btnSaveCash.Enabled = true;
                    }
                    else
                    {
                        btnSaveCash.Visible = false;
                    }




                    PnlTax.Visible = false;
                    PnlDiscount.Visible = false;
                    BTNListAsnad.Visible = false;
                    BTN_AddKhazane.Visible = false;
                    PnlKeraye.Visible = false;
                    PnlFactorRem.Visible = false;
                    BtnSood.Visible = false;
                    btnSaveCash.Text = Utilities.GetTranslate("تبدیل به فاکتور فروش");
                    btnSaveCash.Click += btnRealFactor_Click;
                    line = 18;
                    break;

                default:
                    btnSaveCash.Visible = false;
                    break;
            }

            // This overrides the Enabled values set in the switch: when editing it follows
            // canUpdateAsync, and for a new document it follows CanInsertAsync.
            if (_order.ChangeStatus == EntityChangeSt.Edited)
            {
                btnSaveCash.Enabled = BTNSave.Enabled = canUpdateAsync;
            }
            else
            {
                btnSaveCash.Enabled = BTNSave.Enabled = await _order.CanInsertAsync();
            }

            line = 19;
            var TSBDelete1 = TSBDelete;
            TSBDelete1.Enabled = await _order.CanDeleteAsync();

            var btnprint1 = btnprint;
            btnprint1.Enabled = await _order.CanPrintAsync();

            TXTDiscountPercent.Enabled = enableDiscount;
            TXTDiscount.Enabled = enableDiscount;
            TXTHamlAndHazine_Percent.Enabled = enableKeraye;
            TXTHamlAndHazine.Enabled = enableKeraye;
            line = 20;
            UcSanad1.IsFromOrder = true;
            var defaultDescription1 = UcSanad1;
            var display = Utilities.GetDisplay(_order.FactorType);
            var id = await _order.GetId2Async(system);
            // The linked voucher's default description is built from the document type's display
            // name and the order's second id.
            defaultDescription1.DfaultDescription = Utilities.GetTranslate($"سند متصل به {display} شماره {id}");

            // A manual voucher number can be entered only when saving is allowed and the user has
            // the aggregate manual-voucher right.
            TXTSanadNO.Enabled = BTNSave.Enabled && user.UserAccess.ManualSanad.manualSanad_AggSanad;

            line = 21;
            // The temp checkbox shows for the SELL_WINDOW2 source, or when the order is already
            // temp so that flag stays visible.
            chbIsTemp.Visible = ClsCache.GetCache(ContextGuid).Source == ENSource.SELL_WINDOW2 || _order.IsTemp;
        }
        catch (Exception exception)
        {
            Log.Error(exception, $"The Error Line Is :{line}");
        }
        finally
        {
            // Always completes designFinished, even after an error or early return, so code
            // awaiting the end of layout setup is never left waiting.
            designFinished.TrySetResult(true);
#if false // another version's start-up work: the order's XML properties (_order.Value, ParseOrderProperty, UpdateAsync) and its insert-refusal warning (GetReasonsCannotInsertAsync, PWH_Warning), which no built OrderBusiness/window holds.
            // Fire-and-forget on a pool thread: the form is not held up while the order is parsed
            // and insert checks run. Any failure in here is only logged.
            _ = Task.Run(async () =>
            {
                try
                {
                    // The short delay lets the shown handler return before this work starts.
                    await Task.Delay(50);
                    // Only a new, unsaved order (empty guid) reads its properties from XML, and it
                    // is updated only when that parse changed a value.
                    if (_order.Value.guid == Guid.Empty)
                    {
                        var fromXml = await ParseOrderProperty();
                        if (fromXml.ValueWasChanged)
                            await _order.UpdateAsync(default, true);
                    }

                    var reasonsNotAccess = await _order.GetReasonsCannotInsertAsync(CancellationToken.None);

                    // An empty reason list means inserting is allowed, and no warning is shown.
                    if (reasonsNotAccess.Count != 0)
                    {
                        var mes = string.Join(", ", reasonsNotAccess);
                        // This runs off the UI thread, so the warning is marshalled back through
                        // InvokeIfNeeded and skipped once the form is disposed.
                        if (!IsDisposed)
                            InvokeIfNeeded(() => { PWH_Warning(mes); });
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            });
#endif
        }

    }
}
