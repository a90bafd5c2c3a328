/*
 * Configures the invoice form's controls for the current order once the order is loaded: the
 * window title, tooltips, and which panels and buttons are visible or enabled for each document
 * type. The async method reads the shared `_order`, `user` and context fields, and awaits several
 * permission checks on the order. It then fills in the accounting-voucher control's defaults.
 * Whether it succeeds, fails or returns early, it completes `designFinished` so that waiting code
 * can continue. It then starts a background license-expiry check that may offer a full backup.
 */
using AccountingDal;
using AccountingDal.AnbarGardani;
using AccountingUi.AccBank.ServiceVosolHendler;
using AccountingUi.Hesab_Specify;
using AccountingUi.Hesab_Specify.UI.UC;
using AccountingUi.NewFile;
using AccountingUi.NewFile.Vezarat.Factor_V1;
using AccountingUi.NewFile.Vezarat.Factor_V2;
using AccountingUi.Properties;
using AccountingUi.SanadStatusReport;
using AccountingUi.Service;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.DetailPrice;
using EntityCache.Business.Accounting.Note;
using EntityCache.Catalog;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using PacketParser.Entities;
using PacketParser.Entities.UserAccessEntities;
using PacketParser.MyAttributes;
using PacketParser.Utilities;
using PayamakUi;
using Serilog;
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Advertisement;
using DevComponents.DotNetBar;
using EntityCache.Business.Orders.DetailOrders.DetailOrder.Description;
using EntityCache.Business.TableRelationShip;
using EntityCache.Business.TableRelationShip.OrderDetailRelation;
using EntityCache.ClientEntity;
using PacketParser.Entities.SettingEntities;
using PacketParser.Utilities.MapMetaData;
using static EntityCache.Business.Accounting.LocalBank.VosoolBusiness;
using AccountingUi.KashMoney;
using AccountingUi.Khazane;
using BackUpDLL;

namespace AccountingUi.factor
{
  public partial class FRM_Factor : MessageSenderCacheBaseForm
  {
    private async Task designFrmFactorAsync()
    {
      // Progress marker written into the error log on failure, so a logged exception shows roughly
      // which block it came from; several switch branches share values (both service-conversion
      // cases use 15).
      int line = 0;
      try
      {
        // Returning here still runs the finally block, so `designFinished` is completed and the
        // license check starts even when the form is gone or cancelled.
        if (this.IsDisposed || this.token.IsCancellationRequested)
          return;
        this.PIC.Visible = EntityCache.Business.LocalSettingBusiness.GetSetting(this.ContextGuid).Products.PicEnable;
        // The call is not awaited, so the fund control loads its fare accounts while the rest of
        // the layout continues.
        this.UC_SellSandogh2.LoadDataAsync(this._order.FareMoeinGuid, this._order.FareTafsilGuid);
        line = 8;
        // Removing the handler before adding it keeps exactly one subscription if this method runs
        // more than once on the same form.
        this.UC_SellSandogh2.OnFareChanged -= new UC_SellSandogh.OnFareChangedDelegate(this.UC_SellSandogh2_OnFareChanged);
        this.UC_SellSandogh2.OnFareChanged += new UC_SellSandogh.OnFareChangedDelegate(this.UC_SellSandogh2_OnFareChanged);
        line = 9;
        // Edited orders get a title with the document type's display name and `orderId`; new
        // orders get an issue title with only the type.
        this.Text = this._order.ChangeStatus == EntityChangeSt.Edited ? PacketParser.Utilities.GetTranslate(string.Format(" ویرایش {0} شماره {1}", (object) PacketParser.Utilities.GetDisplay(this._order.FactorType), (object) this.orderId)) : PacketParser.Utilities.GetTranslate("صدور  " + PacketParser.Utilities.GetDisplay(this._order.FactorType));
        line = 10;
        this.mnuDataCollector.Enabled = await DataCollectorDataParser.CheckAccessAsync(this.ContextGuid, this);
        // Visitor fields, info/tax icons and the coupon button start hidden or disabled, and only
        // the switch branches that need them turn them back on.
        this.LBLVisitor.Enabled = this.TXTVisitor.Enabled = this.lblVisitorTitle.Enabled = false;
        this.picInformation.Visible = this.picTax.Visible = false;
        this.btnCoupon.Visible = false;
        this.chbKardexAffective.Enabled = this.chbSanadAffective.Enabled = true;
        ToolTip toolTip = new ToolTip();
        toolTip.SetToolTip(this.picInformation, PacketParser.Utilities.GetTranslate("اطلاعات تکمیلی"));
        toolTip.SetToolTip(this.picTax, PacketParser.Utilities.GetTranslate("اطلاعات سامانه مودیان"));
        toolTip.SetToolTip(this.picCompare, PacketParser.Utilities.GetTranslate("اعلام تطبیق"));
        toolTip.SetToolTip(this.picNote, PacketParser.Utilities.GetTranslate("یادداشت"));
        // An order whose `Status` is false gets a different save-button caption, so saving acts on
        // a deactivated order.
        if (!this._order.Status)
          this.BTNSave.Text = PacketParser.Utilities.GetTranslate("بازگردانی (F5)");
        Document factorType1 = this._order.FactorType;
        // Each branch shows or hides the panels that apply to its document type. Unlisted types
        // only hide `btnSaveCash`, and later steps still set the shared permission-based states.
        switch (factorType1)
        {
          case Document.SellService:
            this.PnlKerayeBestankar.Visible = true;
            this.btnSaveCash.Visible = true;
            // `EnableReceptionAsync` and `EnablePardakhtAsync` are chosen per type (SellService
            // and Remittence versus Pay and Receive) and awaited before the dependent controls are
            // adjusted.
            await this.EnableReceptionAsync();
            this.TXTTasviye.Visible = true;
            this.LB_Tasviye.Visible = true;
            this.BTNGhest.Visible = true;
            this.UC_SellSandogh2.Visible = true;
            this.Lbl_UcSellSandoogh2.Visible = true;
            this.btnSaveCash.Visible = true;
            this.BtnSood.Enabled = this.user.UserAccess.Sell.Sell_CalcSood;
            line = 11;
            this.btnSaveCash.Visible = true;
            // Enabled only when the order's reception sum for `SellReturn` is non-zero. The final
            // enabled state of this button is still reassigned by the edit/insert check after the
            // switch.
            this.btnSaveCash.Enabled = await this._order.ReceptionSumAsync(EnSystem.SellReturn) != Decimal.Zero;
            this.btnSaveCash.Click += new EventHandler(this.btnSaveCash_Click);
            this.chbSanadAffective.Visible = this.chbKardexAffective.Visible = true;
            this.LBLVisitor.Enabled = this.TXTVisitor.Enabled = this.lblVisitorTitle.Enabled = true;
            this.picInformation.Visible = this.picTax.Visible = true;
            this.btnCoupon.Visible = true;
            break;
          case Document.Pay:
            this.Dec_IncreaseVisible = false;
            await this.EnablePardakhtAsync();
            this.TXTHamlAndHazine.Visible = true;
            this.TXTHamlAndHazine_Percent.Visible = true;
            this.LBL_SellerFacorNO.Visible = true;
            this.Txt_SellerFactorNO.Visible = true;
            this.BtnSood.Enabled = false;
            line = 12;
            this.btnSaveCash.Visible = false;
            this.BTNAddNewServiceRow.Visible = false;
            this.chbSanadAffective.Visible = this.chbKardexAffective.Visible = true;
            break;
          case Document.Remittence:
            this.Dec_IncreaseVisible = false;
            await this.EnableReceptionAsync();
            this.BtnSood.Enabled = false;
            line = 13;
            this.btnSaveCash.Visible = false;
            this.chbSanadAffective.Visible = this.chbKardexAffective.Visible = true;
            break;
          case Document.Receive:
            await this.EnablePardakhtAsync();
            this.UC_SellSandogh2.Visible = true;
            this.BtnSood.Visible = false;
            line = 14;
            this.btnSaveCash.Visible = false;
            this.chbSanadAffective.Visible = this.chbKardexAffective.Visible = true;
            this.LBLVisitor.Enabled = this.TXTVisitor.Enabled = this.lblVisitorTitle.Enabled = true;
            this.picTax.Visible = true;
            break;
          case Document.Service:
            this.PnlKerayeBestankar.Visible = true;
            this.UC_SellSandogh2.Visible = true;
            this.Lbl_UcSellSandoogh2.Visible = true;
            // For the conversion document types, the convert button appears only when editing an
            // existing order, since a new order has nothing saved to convert yet.
            if (this._order.ChangeStatus == EntityChangeSt.Edited)
              this.btnSaveCash.Enabled = this.btnSaveCash.Visible = true;
            else
              this.btnSaveCash.Visible = false;
            this.PnlTax.Visible = false;
            this.BTN_AddKhazane.Visible = false;
            this.BTNListAsnad.Visible = false;
            this.PnlKeraye.Visible = true;
            this.BtnSood.Visible = false;
            this.btnSaveCash.Text = PacketParser.Utilities.GetTranslate("تبدیل به فروش");
            // This branch and the other conversion types reuse `btnSaveCash`, relabel it, and
            // route its click to `btnRealFactor_Click` instead of the cash-save handler.
            this.btnSaveCash.Click += new EventHandler(this.btnRealFactor_Click);
            // Kardex and voucher effect can't be toggled for these document types.
            this.chbKardexAffective.Enabled = this.chbSanadAffective.Enabled = false;
            line = 15;
            break;
          case Document.EntryBuyService:
            if (this._order.ChangeStatus == EntityChangeSt.Edited)
              this.btnSaveCash.Enabled = this.btnSaveCash.Visible = true;
            else
              this.btnSaveCash.Visible = false;
            this.PnlTax.Visible = false;
            this.BTN_AddKhazane.Visible = false;
            this.BTNListAsnad.Visible = false;
            this.PnlKeraye.Visible = false;
            this.BtnSood.Visible = false;
            this.btnSaveCash.Text = PacketParser.Utilities.GetTranslate("تبدیل به خرید");
            this.btnSaveCash.Click += new EventHandler(this.btnRealFactor_Click);
            this.chbKardexAffective.Enabled = this.chbSanadAffective.Enabled = false;
            line = 15;
            break;
          case Document.Done:
            this.PnlTax.Visible = false;
            this.PnlDiscount.Visible = false;
            this.PnlTotalSum.Visible = false;
            this.BTNAddNewServiceRow.Visible = false;
            this.PnlFactorRem.Visible = false;
            this.BTN_AddKhazane.Visible = false;
            this.BTNListAsnad.Visible = false;
            this.PnlKeraye.Visible = false;
            this.BtnSood.Visible = false;
            this.TXTVisitor.Enabled = false;
            this.btnSaveCash.Visible = false;
            this.chbSanadAffective.Visible = this.chbKardexAffective.Visible = true;
            line = 16;
            break;
          case Document.SellReturn:
            if (this._order.ChangeStatus == EntityChangeSt.Edited)
              this.btnSaveCash.Enabled = this.btnSaveCash.Visible = true;
            else
              this.btnSaveCash.Visible = false;
            this.PnlTax.Visible = false;
            this.BTN_AddKhazane.Visible = false;
            this.BTNListAsnad.Visible = false;
            this.PnlKeraye.Visible = false;
            this.PnlFactorRem.Visible = false;
            this.BtnSood.Visible = false;
            this.btnSaveCash.Text = PacketParser.Utilities.GetTranslate("تبدیل به فاکتور خرید");
            this.btnSaveCash.Click += new EventHandler(this.btnRealFactor_Click);
            line = 17;
            break;
          case Document.BuyReturn:
            if (this._order.ChangeStatus == EntityChangeSt.Edited)
              this.btnSaveCash.Enabled = this.btnSaveCash.Visible = true;
            else
              this.btnSaveCash.Visible = false;
            this.PnlTax.Visible = false;
            this.PnlDiscount.Visible = false;
            this.BTNListAsnad.Visible = false;
            this.BTN_AddKhazane.Visible = false;
            this.PnlKeraye.Visible = false;
            this.PnlFactorRem.Visible = false;
            this.BtnSood.Visible = false;
            this.btnSaveCash.Text = PacketParser.Utilities.GetTranslate("تبدیل به فاکتور فروش");
            this.btnSaveCash.Click += new EventHandler(this.btnRealFactor_Click);
            line = 18;
            break;
          default:
            this.btnSaveCash.Visible = false;
            break;
        }
        // Runs after the switch, so it decides the final enabled state of both save buttons. Edits
        // use the precomputed `canUpdateAsync` flag, and new orders ask the order whether it may
        // be inserted.
        if (this._order.ChangeStatus == EntityChangeSt.Edited)
          this.btnSaveCash.Enabled = this.BTNSave.Enabled = this.canUpdateAsync;
        else
          this.btnSaveCash.Enabled = this.BTNSave.Enabled = await this._order.CanInsertAsync();
        line = 19;
        // Cancel mirrors delete, so a user who can't delete the order also can't void it.
        this.TSBDelete.Enabled = await this._order.CanDeleteAsync();
        this.BtnAbtal.Enabled = this.TSBDelete.Enabled;
        this.btnprint.Enabled = await this._order.CanPrintAsync();
        // Discount and freight inputs follow the form-level `enableDiscount` and `enableKeraye`
        // flags, not the document type.
        this.TXTDiscountPercent.Enabled = this.enableDiscount;
        this.TXTDiscount.Enabled = this.enableDiscount;
        this.TXTHamlAndHazine_Percent.Enabled = this.enableKeraye;
        this.TXTHamlAndHazine.Enabled = this.enableKeraye;
        line = 20;
        this.UcSanad1.IsFromOrder = true;
        // The default voucher description is built from the type's display name and the ID from
        // `GetId2Async` for the current `system`, so the ID lookup is awaited before the text is
        // set.
        this.UcSanad1.DfaultDescription = PacketParser.Utilities.GetTranslate($"سند متصل به {PacketParser.Utilities.GetDisplay(this._order.FactorType)} شماره {await this._order.GetId2Async(this.system)}");
        // The manual voucher-number field needs both an enabled save button and the user's manual
        // aggregate-voucher permission, so it stays locked whenever saving is not allowed.
        this.TXTSanadNO.Enabled = this.BTNSave.Enabled && this.user.UserAccess.ManualSanad.manualSanad_AggSanad;
        line = 21;
        // The temporary-order checkbox appears when the cache source is `TempOrder` or the order
        // is already temporary.
        this.chbIsTemp.Visible = EntityCache.ClsCache.GetCache(this.ContextGuid).Source == ENSource.TempOrder || this._order.IsTemp;
        // A null or empty `allNotes` gives the add-note icon, and any existing note gives the
        // pinned-note icon.
        if (this.allNotes?.Any<NoteBusiness>() ?? false)
          this.picNote.Image = (Image) Resources.pin_notes2;
        else
          this.picNote.Image = (Image) Resources.add_notes2;
      }
      catch (Exception ex)
      {
        // The exception is logged with the progress marker and not rethrown. Controls after the
        // failing step keep their designer defaults.
        Log.Error(ex, $"The Error Line Is :{line}");
      }
      finally
      {
        // `TrySetResult` completes the signal without throwing if it is already set, so callers
        // awaiting the layout are released exactly once even after an exception.
        this.designFinished.TrySetResult(true);
        // This check is fire-and-forget: it is not awaited, so the layout method finishes before
        // the license check and any backup prompt.
        Task.Run(async () =>
        {
          // Only when the license check reports expiry (taking read-only mode into account) does
          // the user get a confirmation prompt, and a full backup runs only if they accept.
          if (Settings.CheckExpireLicenseWithOutMessageWhenSaveAndExit(this.user, this.isOnlyReadMode))
          {
            if (await PacketParser.Utilities.MessageConfirmAsync(PacketParser.Utilities.GetTranslate("پشتیبان گیری از برنامه"), PacketParser.Utilities.GetTranslate("آیا لازم است از فایل برنامه پشتیبان گیری صورت گیرد؟"), MessageBoxIcon.Hand))
              await FrmBackUp.BckContinueAsync(EnBackUpMode.Fully);
          }
        });
      }
    }
  }
}
