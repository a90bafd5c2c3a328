/*
 * Loads an order into the invoice form, prints it, and refreshes its payment and reception
 * summaries. LoadDataAsync first awaits the data it needs: the cashier, the payment and reception
 * sums, and the local settings. It then waits for the window handle and posts one delegate to the
 * UI thread, which runs its local phases in a fixed order: InboxPhase fills the controls,
 * WireCIfTXT attaches change tracking to the control snapshot InboxPhase took, OnChangeTypePish
 * turns a pre-invoice into a new sales order when asked, and SetLastEventEnhance adds status
 * buttons, the print footer, report choice and message-tag tools. The method awaits
 * loadInvokeFinished, which the posted delegate completes in a finally block. BtnPrint_ClickAsync
 * maps the factor type to a report type before printing, the two refresh methods rewrite the
 * treasury button, total and per-instrument labels, and each method wraps its body in a catch that
 * logs through Serilog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal;
using BehComponents.DataTableSearchLibrary;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Packets.OrComing;
using ServiceHost.Forms;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using System.Collections.Concurrent;
using AccountingUi.ChangeFaktorSt;
using Accounting.business;
using PacketParser.AccountingEntity;
using Microsoft.Data.SqlClient;
using PacketParser.Packets.OrComing.Account;
using PacketParser.Settings.Accounting;
using PayamakUi.GetDataFromServer;
using Serilog;

namespace AccountingUi.factor
{
    public partial class FRM_Factor : PayamakUi.MessageSenderCacheBaseForm
    {
        /// <summary>
        /// Loads _order into the form. changePishFactorToOrder asks for the loaded pre-invoice to
        /// become a new sales order after the controls are filled. IsDisposed and the token are
        /// checked before each stage, and an early return leaves the form partly filled without
        /// logging anything. Otherwise the method returns only after the posted UI delegate has
        /// finished.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token, bool changePishFactorToOrder)
        {
            // Declared with using var, so it is disposed when the method exits, after the posted
            // UI work has been awaited; its span covers the whole load.
            using var jaegerMonitor = new JaegerMonitor();
            int line = 0;
            try
            {
                #region FireAndForget

                // The discarded Task.Run starts the telephone preload and the scheduler setting
                // fetch on the thread pool alongside the load. Neither is awaited, and an
                // exception from them does not reach the catch at the end of this method.
                _ = Task.Run(async () =>
                {
                    await Telephone.PreloadAsync(ContextGuid);
                    await SchedulerSettingBusiness.GetSettingAsync(ContextGuid);
                });

                #endregion

                // The same guard is repeated before each stage: a disposed form or a cancelled
                // token ends the load quietly.
                if(IsDisposed || token.IsCancellationRequested) return;

                line = 1;
                var currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var cache = ClsCache.GetCache(ContextGuid);

                // Both sums are awaited here, before the UI handoff. They are written to
                // TXT_Pardakht and TXT_Reception only at the start of the posted delegate.
                var pardakhtSum = await _order.PardakhtSumAsync();

                line = 10;
                var receptionSum = await _order.ReceptionSumAsync();

                var id2 = await _order.GetId2Async();
                var contextGuid = ContextGuid;
                var system = this.system;
                var sanadNo = await _order.GetSanadNumberAsync();
                var sanadSt = await SanadBusiness.GetSanadStBySanadNoAsync(contextGuid, system, sanadNo);

                string cashierName;
                // For an edited order the name belongs to the cashier that owns it (UserAccGuid).
                // Otherwise the current cashier is used and is also shown on LBLUserFactor. A null
                // lookup gives an empty string, and the name later fills
                // NAME_ACTYEAR_TYPE_CONTENTS in the JSON layout.
                if (_order.ChangeStatus == EntityChangeSt.Edited)
                {
                    cashierName =  (await CashierBusiness.GetAsync(ContextGuid, _order.UserAccGuid))?.Name??"";
                }
                else
                {
                    LBLUserFactor.Text = cashierName  =  (await CashierBusiness.GetCurrentCashierAsync(ContextGuid))?.Name??"";
                }
                
                line = 20;
                
                // Inside InboxPhase this setting drives the bill-of-landing combo (BillOfLanding)
                // and the header type (FactorHeaderType).
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid );

                // UI را آماده کن
                base.IsFormContentsChanged = false;
                // Each load gets a new TaskCompletionSource. The posted delegate completes it and
                // the await near the end of the method waits on it, which is how this async method
                // learns that the UI work is done.
                loadInvokeFinished = new TaskCompletionSource<bool>();

                /****************start ui inbox*******************/

                if(IsDisposed || token.IsCancellationRequested) return;

                line = 25;
                // BeginInvoke needs a window handle, so the load polls every 100 ms until one
                // exists. It leaves if the form is disposed or the token is cancelled while
                // waiting.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if(IsDisposed || token.IsCancellationRequested) return;
                }

                // InboxPhase fills this and WireCIfTXT reads it. It stays null if InboxPhase
                // returns before its first step.
                HashSet<Control> saveFirstControl = null;


                // Runs on the UI thread and copies the order into the controls section by section.
                // An early return on disposal or cancellation skips the remaining sections, but
                // the later phases are still called. The tax label CONSDarsadTakhiff shows TaxRate
                // times 100 with no decimals when that product is whole, and the raw product
                // otherwise.
                void InboxPhase()
                {
                    // Clearing LoadedFromServer keeps SetLastEventEnhance from adding the status
                    // buttons, since every one of them requires LoadedFromServer to be true.
                    if (changePishFactorToOrder)
                        _order.LoadedFromServer = false;

                    // --- 0) کش‌ها و گزینه‌های کنترل مبدأ
                    if(IsDisposed || token.IsCancellationRequested) return;
                    // The snapshot holds every descendant control plus the form itself. Controls
                    // added later, such as the footer, the tab panel and the SMS buttons of
                    // SetLastEventEnhance, are not in it, so WireCIfTXT wires only controls that
                    // exist at this point.
                    if (saveFirstControl == null || saveFirstControl.Count == 0)
                    {
                        saveFirstControl = new HashSet<Control>(this.GetAllChildren().Append(this));
                    }

                    // --- 1) اختصاص مقادیر اولیه با حداقل EnumItems و پیش‌محاسبه ایندکس
                    var custTypes = EnCustomerTypeUtils.CustomerTypeValues();
                    // The customer type list is built once. Only when the combo is empty or its
                    // first item is null is it cleared and refilled, in the order
                    // CustomerTypeValues returns, with each node captioned by Description().
                    if (CB_CustomerType.Items.Count == 0 || CB_CustomerType.Items[0] is null)
                    {
                        // پاکسازی و افزودن یک‌باره واقعی
                        CB_CustomerType.ClearItems();
                        var items = new DataTreeValueNode[custTypes.Length];
                        for (int i = 0; i < custTypes.Length; i++)
                            items[i] = new DataTreeValueNode(custTypes[i], custTypes[i].Description());
                        CB_CustomerType.Items.AddRange(items);
                    }
                    // تنظیم انتخاب با مقدار پیش‌محاسبه
                    _custTypeIndexMap ??= CreateEnumIndexMap<EnCustomerType>();
                    // _custTypeIndexMap is built lazily and kept in a field. The mapped index is
                    // applied only when it falls inside the current item count; a mapped index of
                    // 4 on a combo with 3 items, for example, leaves the selection unchanged.
                    if (_custTypeIndexMap.TryGetValue(_order.CustomerType, out int ctIdx) && ctIdx >= 0 && ctIdx < CB_CustomerType.Items.Count)
                    {
                        CB_CustomerType.SelectedIndex = ctIdx;
                    }

                    // Refreshes the address-type combo of the address control when there is one.
                    if ((UcAddress)address != null)
                        ((UcAddress)address).ucCmbAddressType1.ForceRefresh();

                    // Unlike the customer type list, the price list is cleared and rebuilt on
                    // every load. It gets one node per EnUnitPrice value, captioned by the
                    // unit-price name from the application settings, and BeginUpdate and EndUpdate
                    // bracket the additions.
                    EnUnitPrice[] unitPrices = Enum.GetValues(typeof(EnUnitPrice)).Cast<EnUnitPrice>().ToArray();
                    CB_Price.ClearItems();
                    CB_Price.BeginUpdate();
                    CB_Price.Items.AddRange(
                        unitPrices.Select(up => new DataTreeValueNode(up,
                            ApplicationSettingsFactory.GetApplicationSettings().UnitPriceSettings.UnitPriceName(up)))
                            .ToArray());
                    CB_Price.EndUpdate();

                    // --- 2) عملیات JSON
                    AppendMessageSender(" لطفا منتظر بمانید فرم در حال باز شدن است");

                    if(IsDisposed || token.IsCancellationRequested) return;
                    // The header is filled in one of two ways. Without JsonData the fields come
                    // from the attached customer, and LBLFactorName is written only when empty, so
                    // an existing name is kept. With JsonData, an anonymous object of order values
                    // is passed through JSON and applied to the form by DataLayoutBuilder.
                    if (string.IsNullOrEmpty(_order.JsonData))
                    {
                        LBLID2.Text = _order.DocumentId.ToString();
                        if (_order.Moshtarian != null)
                        {
                            CustomerGuid = _order.Moshtarian.MoshtarianGuid;
                            if (LBLFactorName.Text == "") LBLFactorName.Text = _order.Moshtarian.MoshtarianName;
                            TXT_Address.Text = _order.Moshtarian.Address;
                            TXT_MobileNumber.Text = _order.Moshtarian.MobileNumber;
                            TXTTellNo.Text = _order.Moshtarian.TellNo;
                        }
                    }
                    else
                    {
                        // lastPayment comes from the localSetting field, not from the setting
                        // awaited above. A null setting or a null LastPayment gives a new default
                        // LastPayment.
                        var lastPayment = localSetting?.LastPayment is { } lp
                            ? lp
                            : new LastPayment();

                        // The JSON keys are the member names exactly as written here, both the
                        // renamed ones (OrderGuid, NAME_ACTYEAR_TYPE_CONTENTS, GharardadGuid,
                        // ShomareFactorKhord) and the inferred ones. Renaming any of them changes
                        // the key DataLayoutBuilder receives.
                        var values = new
                        {
                            _order.ExpireDate,
                            _order.ShamsiDate,
                            _order.GharardadDate,
                            _order.ShakhesId,
                            _order.DocumentId,
                            OrderGuid = DocumentGuid,
                            _order.UserAccGuid,
                            NAME_ACTYEAR_TYPE_CONTENTS = cashierName,
                            _order.MoshtarianId,
                            _order.CustomerType,
                            CustomerGuid,
                            _order.GharardadNumber,
                            GharardadGuid = _order.AQ_LawSuit_Guid,
                            ShomareFactorKhord = _order.SHOMAREFACTORKHORD,
                            _order.FactorNumber,
                            _order.AghsatDate,
                            _order.ReceptionAghsatNumber,
                            _order.ReceptionAghsatDate,
                            _order.ReceptionAghsatSum,
                            lastPayment
                        };

                        // Calling DeserializeObject without a type parses the JSON object into a
                        // Newtonsoft JObject. That JObject, not the anonymous object, is what
                        // reaches SetDataLayout.
                        var serialized = JsonConvert.SerializeObject(values);
                        var deserialized = JsonConvert.DeserializeObject(serialized);

                        // The layout is applied only when EnumerableExtensions.IsNull reports the
                        // parsed value as non-null.
                        if (!EnumerableExtensions.IsNull(deserialized)) DataLayoutBuilder.SetDataLayout(this, deserialized);
                    }

                    // With a customer attached, the tafsil selector switches to the
                    // miscellaneous-customer mode only when it has no such name yet and the
                    // customer carries a Moshtarian_MotefareghehGuid. Both description boxes are
                    // then filled, one from the customer and one from the order.
                    if (_order.Moshtarian != null)
                    {
                        if(IsDisposed || token.IsCancellationRequested) return;
                        if (ucTafsilSelecteor.TafsilMotefaregheName == "" && _order.Moshtarian.Moshtarian_MotefareghehGuid != null)
                        {
                            ucTafsilSelecteor.CustomerMotefareghe = true;
                        }
                        txt_desc1.Text = _order.Moshtarian.Moshtarian_Desc;
                        txt_desc2.Text = _order.SanadDesc;
                    }

                    // Takes a byte snapshot of the customer as loaded, or null when the order has
                    // no customer.
                    LastMoshtarianEs = _order.Moshtarian?.ToByteArray();

                    if(IsDisposed || token.IsCancellationRequested) return;
                    // The SMS checkbox mirrors whether the order has an OrderSms. Without one,
                    // both the box and its text are cleared, so values from an earlier load do not
                    // remain.
                    if (_order.OrderSms != null)
                    {
                        CHKSendSms.Checked = true;
                        TXTSendSms.Text = _order.OrderSms.Matn;
                    }
                    else
                    {
                        CHKSendSms.Checked = false;
                        TXTSendSms.Text = "";
                    }

                    // A null or empty Soud_Description clears the charge description box.
                    if (_order.Soud_Description != null && _order.Soud_Description.Length > 0)
                        TXTChargDesc.Text = _order.Soud_Description;
                    else
                        TXTChargDesc.Text = "";

                    // --- 3) نماد/درصد تخفیف
                    CONSDarsadTakhiff.Text =
                        ApplicationSettingsFactory.GetApplicationSettings().TaxRate * 100 % 1 == 0
                            ? $"{ApplicationSettingsFactory.GetApplicationSettings().TaxRate * 100:f0} %"
                            : $"{ApplicationSettingsFactory.GetApplicationSettings().TaxRate * 100} %";

                    // --- 4) مرجوعی
                    if (_order.Status == EnOrderSt.MarjooyiEslah_SodoorOrder ||
                        _order.Status == EnOrderSt.Marjooyi_SodoorOrder || _order.IsMarjooyiWithoutFactor == true)
                    {
                        // Return orders get three back types: both Marjooyi statuses and a return
                        // without invoice. For a return without invoice the combo is also
                        // disabled. The same array backs both _bindingSources.CB_BackType, through
                        // an ArraySegment, and the combo items, and the order's BackType picks the
                        // selection.
                        var items = new DataTreeValueNode[]
                        {
                            new("بازگشت کالا برای ارسال مجدد", BackTypeEn.Resend),
                            new("ترمیم و برگشت", BackTypeEn.Repair),
                            new("تعویض کالا", BackTypeEn.Replacement)
                        };

                        if (_order.IsMarjooyiWithoutFactor == true) CB_BackType.Enabled = false;

                        _bindingSources.CB_BackType = new ArraySegment<DataTreeValueNode>(items);
                        CB_BackType.ClearItems();
                        CB_BackType.Items.AddRange(items);
                        CB_BackType.SetSelectItem(_order.BackType);
                    }

                    // --- 5) وضعیت‌ها
                    LBLID2.SetEnabled();
                    // groupP_Parvande is shown only when the order has a ProblemReport.
                    BTN_JastoJooParvande.SetEnabled();
                    groupP_Parvande.Visible = _order.ProblemReport != null;
                    CMB_HedaerfoterType.Enabled = true;

                    // --- 6) حساب کاربری مشتری
                    {
                        // _accountName is reset on each load. It is set only when TempMoshtarian
                        // exists and the status is one of the sales or purchase orders or their
                        // returns. Each of these four statuses passes its own AccountSanadType
                        // description to GetMostaghelAccountName, and every other status leaves
                        // the name null.
                        var moshtari = _order.TempMoshtarian;
                        _accountName = null;

                        if (moshtari is not null)
                        {
                            switch (_order.Status)
                            {
                                case EnOrderSt.Sales_Order:
                                    _accountName = AccountBusiness.GetMostaghelAccountName(
                                        _order, AccountSanadType.Sale.GetDescriptionOfEnum());
                                    break;

                                case EnOrderSt.Backof_Sales_Order:
                                    _accountName = AccountBusiness.GetMostaghelAccountName(
                                        _order, AccountSanadType.SaleBack.GetDescriptionOfEnum());
                                    break;

                                case EnOrderSt.Purchase_Order:
                                    _accountName = AccountBusiness.GetMostaghelAccountName(
                                        _order, AccountSanadType.Buy.GetDescriptionOfEnum());
                                    break;

                                case EnOrderSt.Backof_Purchase_Order:
                                    _accountName = AccountBusiness.GetMostaghelAccountName(
                                        _order, AccountSanadType.BuyBack.GetDescriptionOfEnum());
                                    break;
                            }
                        }

                        // When the cache holds an account list for this customer, the combo is
                        // filled from it and _accountName is not applied. Otherwise the selection
                        // is made by name: _accountName first, else the Sale description if
                        // DefaultAccountNames contains it, else the first AccKols name. Any
                        // exception in this lookup selects index 0 instead.
                        if (moshtari is not null && cache.CustomerAccounts.TryGetValue(moshtari.MoshtarianGuid, out List<Guid> accountList))
                        {
                            CmbAccount_ForRefoosh.FillCombo(accountList);
                        }
                        else
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(_accountName))
                                    CmbAccount_ForRefoosh.SetSelectItemByName(_accountName);
                                else
                                    CmbAccount_ForRefoosh.SetSelectItemByName(
                                        cache.DefaultAccountNames.FirstOrDefault(x =>
                                            x == AccountSanadType.Sale.GetDescriptionOfEnum())
                                        ?? cache.AccKols[0].Name);
                            }
                            catch
                            {
                                CmbAccount_ForRefoosh.SetSelectItemByIndex(0);
                            }
                        }

                        // The account combo ends up enabled on every path.
                        CmbAccount_ForRefoosh.Enabled = true;
                    }
                    // --- 7) انتخاب زبان فاکتور
                    var eb = EnLanguageFactor.Fa;
                    // The invoice language defaults to Fa. It is replaced only when OnPrint yields
                    // a byte value, which is cast to EnLanguageFactor.
                    var onPrint = _order.OnPrint as byte?;
                    if (onPrint != null)
                        eb = (EnLanguageFactor)onPrint;

                    CB_LanForP.SetSelectItem(eb);

                    // Without a currency the price control works in rials at rate 1; with one it
                    // uses the order's CurrencyRate.
                    iF_PriceCtrl1.Price = _order.Currency == null
                        ? (EnPriceUnit.Rial, 1)
                        : (EnPriceUnit.Currency, _order.CurrencyRate);

                    // --- 8) پنل کارت و کنترل‌ها
                    if (layout == null)
                    {
                        // Without a layout, the order panel is initialized and shown inside a
                        // pause scope on panelOrderItems. With a layout, the card initializer
                        // binds to it instead.
                        using (new ControlTools.ControlPauseScope(panelOrderItems))
                        {
                            uc_BigPanelOrder1.initializing();
                            panelOrderItems.Visible = true;
                        }
                    }
                    else
                    {
                        bigPanel.CardInitializer.BindModel(layout);
                    }

                    // --- 9) انتخاب شعبه/انبار
                    CB_Shobe.SetSelectItem(_order.ShobeGuid ?? Guid.Empty);
                    // A missing branch or warehouse GUID is passed as Guid.Empty.
                    CB_Anbar.SetSelectItem(_order.AnbarGuid ?? Guid.Empty);

                    // --- 10) تنظیمات نمایش
                    if (_order.IsTempOrder == true && (CmbAnbar_ForCharges.Items.Count == 0 ||
                                                       CmbAnbar_ForCharges.SelectedIndex < 0))
                    {
                        // For a temp order whose charges combo is empty or has no selection, the
                        // node whose ValueMember equals the warehouse GUID text is selected, and
                        // the combo is shown but locked. A null AnbarGuid gives an empty string
                        // from Nullable ToString, so no node matches and null is passed to
                        // SetSelectItem.
                        var node =
                            CmbAnbar_ForCharges.Items.FirstOrDefault(x => x.ValueMember == _order.AnbarGuid.ToString());
                        CmbAnbar_ForCharges.SetSelectItem(node);
                        CmbAnbar_ForCharges.Enabled = false;
                        LBLBIL.Visible = true;
                        CmbAnbar_ForCharges.Visible = true;
                    }
                    else
                    {
                        // In every other case the charges combo and its label are hidden.
                        CmbAnbar_ForCharges.Enabled = true;
                        LBLBIL.Visible = false;
                        CmbAnbar_ForCharges.Visible = false;
                    }

                    var settingValues = setting;
                    // A missing BillOfLanding setting counts as false and disables the charges
                    // combo after either branch above.
                    bool visible = settingValues.BillOfLanding ?? false;
                    if (visible == false)
                        CmbAnbar_ForCharges.Enabled = false;

                    // With no bill-of-landing options, every related checkbox, text box and date
                    // is cleared. Otherwise each checkbox shows whether its EnBillOfLandingOption
                    // is in the order's set.
                    if (_order.BilOfLanding == null)
                    {
                        ll_BillOfLanding.Checked =
                            kharidDarKhfVaredKon_lbl.Checked =
                                containValue_lbl.Checked = moeenBargh_lbl.Checked = false;

                        ll_plomb.Text = "";
                        ll_junctionPort.Text = "";
                        ll_destinationPort.Text = "";
                        ll_address.Text = "";
                        bilOfLandingDateUCDate.Value = null;
                        date_Andazegiri.Value = null;
                        date_Andazegiri.Text = "";
                    }
                    else
                    {
                        ll_BillOfLanding.Checked =
                            _order.BilOfLanding.Value.Contains(EnBillOfLandingOption.BilOfLanding);

                        kharidDarKhfVaredKon_lbl.Checked =
                            _order.BilOfLanding.Value.Contains(EnBillOfLandingOption.Kharid_KFvared_Konandeh);

                        containValue_lbl.Checked =
                            _order.BilOfLanding.Value.Contains(EnBillOfLandingOption.Contain);

                        moeenBargh_lbl.Checked =
                            _order.BilOfLanding.Value.Contains(EnBillOfLandingOption.MokhatebBargh);

                        try
                        {
                            // Any failure in casting or converting Andazegiri is swallowed and
                            // leaves the measurement date as it was. On success the control gets
                            // both the DateTime and its Farsi date-time text.
                            double andazegiri = (double)_order.Andazegiri;
                            date_Andazegiri.Value = DateTimeX.ConvertToDateTime(andazegiri);
                            date_Andazegiri.Text =
                                DateTimeX.FarsiDate(DateTimeX.ConvertToDateTime(andazegiri), FarsiDateType.TarikhTime);
                        }
                        catch { }

                        // Each text field below takes the order value when it is non-empty and is
                        // cleared otherwise, so nothing from a previous order is left behind.
                        if (!string.IsNullOrEmpty(_order.Sband))
                            ll_plomb.Text = _order.Sband;
                        else
                            ll_plomb.Text = "";

                        if (!string.IsNullOrEmpty(_order.BandargahCode))
                            ll_junctionPort.Text = _order.BandargahCode;
                        else
                            ll_junctionPort.Text = "";

                        if (!string.IsNullOrEmpty(_order.MaghsadCode))
                            ll_destinationPort.Text = _order.MaghsadCode;
                        else
                            ll_destinationPort.Text = "";

                        if (!string.IsNullOrEmpty(_order.DaryafAdress))
                            ll_address.Text = _order.DaryafAdress;
                        else
                            ll_address.Text = "";

                        try
                        {
                            // As with the measurement date, a failed cast or conversion of
                            // BilOfLandingDate leaves the date control unchanged.
                            double bilOfLandingDate = (double)_order.BilOfLandingDate;
                            bilOfLandingDateUCDate.Value = DateTimeX.ConvertToDateTime(bilOfLandingDate);
                        }
                        catch { }

                        TXT_NumberOfPackage_ForBilOfLanding.Value = (double)_order.NumberOfPackage;
                    }

                    // --- 11) فرمت شماره فاکتور
                    {
                        // The factor number format is read from the user's registry preferences
                        // under this key only once per form, guarded by _isSetFormatFactorNumber.
                        // Later loads reuse lastType.
                        const string prefKey = "tb_Kala_cb_PuresantType";
                        if (!_isSetFormatFactorNumber)
                        {
                            lastType = (EnFormatFactorNumberType)UserPreferencesRegistry.LoadUserPreferencesDWORD(prefKey);
                            _isSetFormatFactorNumber = true;
                        }

                        CB_PuresantType.SetSelectItem(lastType);
                    }

                    // The sefareshi type combo is set to item 1, and the header type to the saved
                    // FactorHeaderType, or 0 when there is none. NUMNUMBEROFORDER is shown only
                    // for Besanad_Factor.
                    CMB_TypeFaktorSefareshi.SetSelectItem(1);
                    CMB_HedaerfoterType.SetSelectItem(setting.FactorHeaderType ?? 0);
                    NUMNUMBEROFORDER.Visible = _order.Status == EnOrderSt.Besanad_Factor;

                    TxtDesc.Text = _order.Desc;
                    textSeyriAz.Text = _order.SeyriAzFaktor;
                    tx_ToAdress.Text = _order.ToAdress;
                    tx_ForOnvan.Text = _order.ForOnvan;
                    tx_FromAddress.Text = _order.FromAddress;

                    // --- 12) تگ SMS برای موارد ویژه
                    if (_order.Status == EnOrderSt.Besanad_Factor && _order.Fk_LetterPrint_Guid != null)
                    {
                        // Besanad invoices with a letter print get the SMS tag box. When
                        // LetterPrintTag is true, its text is loaded. Any tag text found in the
                        // SMS body is then replaced with a space so that it does not appear twice.
                        TXtTagSms.Visible = true;
                        LBLtag.Visible = true;
                        TXtTagSms.Enabled = true;

                        if ((bool?)_order.LetterPrintTag ?? false)
                            TXtTagSms.Text = _order.LetterPrintText;

                        if (TXtTagSms.Text.Length > 0)
                            TXTSendSms.Text = TXTSendSms.Text.Replace(TXtTagSms.Text, " ");

                        // The box stays editable only when it is empty and LetterPrintTag is true,
                        // which after the copy above means LetterPrintText was empty. Any text in
                        // the box, or an empty box without the tag, disables it.
                        if (TXtTagSms.Text.Length <= 0 && _order.LetterPrintTag == true)
                            TXtTagSms.Enabled = true;
                        else if (TXtTagSms.Text.Length <= 0)
                            TXtTagSms.Enabled = false;
                        else
                            TXtTagSms.Enabled = false;
                        tx_Meghdar.Visible = false;
                        LBLnumberFactorPayman.Visible = false;
                    }
                    else if (_order.Status == EnOrderSt.Gerdeshgari_Factor)
                    {
                        // Tourism invoices show the contract number fields, hide the tag box and
                        // get a fixed title.
                        LBLnumberFactorPayman.Visible = true;
                        tx_Meghdar.Visible = true;
                        TXtTagSms.Visible = false;
                        LBLtag.Visible = false;
                        TXtTagSms.Enabled = false;
                        LblTitle.Text = "فاکتور گردشگری";
                    }
                    else
                    {
                        TXtTagSms.Visible = false;
                        LBLtag.Visible = false;
                        TXtTagSms.Enabled = false;
                        tx_Meghdar.Visible = false;
                        LBLnumberFactorPayman.Visible = false;
                        // For OrderSefareshi the title takes the text of the sefareshi type combo,
                        // which was set to item 1 above. Every other status uses its enum
                        // description.
                        if (_order.Status == EnOrderSt.OrderSefareshi)
                            LblTitle.Text = CMB_TypeFaktorSefareshi.Text;
                        else
                            LblTitle.Text = _order.Status.GetDescriptionOfEnum();
                    }
                }


                // This wires change tracking onto the snapshot's TXTControls. It proceeds only
                // with a handle and a snapshot present. The wiring itself is then posted through
                // BeginInvoke.
                void WireCIfTXT()
                {
                    if (IsDisposed || token.IsCancellationRequested ||
                        !(IsHandleCreated && saveFirstControl is not null)) return;

                    var firsts = new List<Control>();
                    // Skips disposed controls, controls that are not TXTControl, and TXTControls
                    // whose ChangedValue registrations already include an FRM_Factor. This keeps a
                    // repeated wiring from adding the form twice.
                    foreach (var control in saveFirstControl)
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                        if (control.IsDisposed || control is not TXTControl txtControl ||
                            txtControl.GetEvent(nameof(TXTControl.ChangedValue)).Any(m => m is FRM_Factor)) continue;
                        firsts.Add(control);
                    }

                    if(IsDisposed || token.IsCancellationRequested) return;
                    if (firsts.Count <= 0) return;

                    // Because the wiring is posted, each control is checked for disposal again
                    // when the action runs. Assigning ChangedValue replaces any delegate already
                    // there with one that marks both the order and the form as changed, and
                    // SetEvent also registers the form's TXTChangedValue.
                    BeginInvoke(new Action(() =>
                    {
                        foreach (var control in firsts)
                        {
                            if (control.IsDisposed) continue;
                            if (control is not TXTControl txtControl) continue;

                            txtControl.ChangedValue = ctrl =>
                            {
                                if (ctrl.IsDisposed) return;
                                _order.IsChanged = true;
                                IsFormContentsChanged = true;
                            };

                            txtControl.SetEvent(nameof(TXTControl.ChangedValue), arg => { this.TXTChangedValue(arg); });
                        }
                    }));
                }

                // Converts the loaded pre-invoice into a new sales order. The original is cloned
                // into _backUpOrder before any field changes. The order is then detached from its
                // temp order, document and customer, both temp lists are emptied, and the ID label
                // gets placeholder text, which overwrites the ID InboxPhase showed because this
                // runs after it.
                void OnChangeTypePish()
                {
                    if(IsDisposed || token.IsCancellationRequested) return;
                    if (changePishFactorToOrder)
                    {
                        _backUpOrder = _order.GetClone();
                        _order.Status = EnOrderSt.Sales_Order;
                        _order.ChangeStatus = EntityChangeSt.New;
                        _order.IsTempOrder = null;
                        _order.AQ_TempOrder_Guid = Guid.Empty;
                        _order.Fk_TempOrder = (int?)null;
                        _order.MoshtarianName = null;
                        _order.Document = null;
                        _order.Fk_Moshtarian = null;
                        clsOrder_TempInfo.Items.Clear();
                        clsTempOrder_Payment.Items.Clear();

                        LBLID2.Text = "جدید";
                    }
                }

                // Adds the tools that depend on the fully loaded order: the status-change buttons,
                // the print footer, the report type, the temporary discount panel and the SMS tag
                // helpers.
                void SetLastEventEnhance()
                {
                    if(IsDisposed || token.IsCancellationRequested) return;
                    #region بازرخوانی رویداد های فاکتور

                    #region اضافه کردن دکمه های تغییر وضیت فاکتور

                    // The general status button needs all of the following: an order loaded from
                    // the server, the ShowChangeFactorStatusControl setting, no conversion in
                    // progress, one of four sales or purchase statuses, no temp-order documents,
                    // and Payman edit mode. When this block's conditions and a later block's
                    // conditions both hold, dockSite8 receives more than one button.
                    if (_order.LoadedFromServer == true &&
                        ApplicationSettingsFactory.GetApplicationSettings().ShowChangeFactorStatusControl == true
                        && changePishFactorToOrder == false &&
                        _order.Status.In(EnOrderSt.Sales_Order, EnOrderSt.Backof_Sales_Order,
                            EnOrderSt.Purchase_Order,
                            EnOrderSt.Backof_Purchase_Order)
                        && _order.TempOrder_DocTypeCount <= 0
                        && CMB_EditModeFaktor.SelectedItem is DataTreeValueNode { Value: CorrectionMode.Payman }
                        )
                    {
                        // The button's context menu is built with empty read and write activity
                        // GUIDs and with AutoLoadData off. The items below are added to it.
                        var btn = new SmartButton()
                        {
                            Dock = DockStyle.Right,
                            Width = 40,
                            Text = "تغییر وضعیت...",
                            ContextMenu = new EntityContextMenu<CashierBusiness>(ContextGuid, _order.UserAccGuid)
                            {
                                ReadActivityOfGuid = Guid.Empty,
                                WriteActivityOfGuid = Guid.Empty,

                                AutoLoadData = false
                            }
                        };
                        btn.ContextMenu.AddMenuItem(new ToolStripMenuItem("تبدیل فاکتور فروش به سفارش",
                                ModernIcons_20_n.order, (sender, args) =>
                                {
                                    // The amount passed is Sum minus both cash discount fields,
                                    // with each null read as 0. For example, Sum 1,000,000,
                                    // Sood_CashDiscount 50,000 and Tkhfif_CashDiscount 20,000 pass
                                    // 930,000.
                                    ChangeFaktorStatusHelper.OrderStatusTransformingSales(ContextGuid,
                                        new List<FRM_Factor>() { this },
                                        (_order.Sum ?? 0m) - (_order.Sood_CashDiscount ?? 0m) -
                                        (_order.Tkhfif_CashDiscount ?? 0m), this.Tafsil2Guid, 10);
                                }))
                            .AddMenuItem(new ToolStripMenuItem("تبدیل فاکتور فروش به قرارداد فروش", ModernIcons_20_n.price_tag,
                                (sender, args) =>
                                {
                                    // LoadedFromServer is read again at click time. The button is
                                    // only created while the flag is true, so this call runs only
                                    // if the flag has been cleared after loading.
                                    if (_order.LoadedFromServer == false)
                                    {
                                        ChangeFaktorStatusHelper.OrderStatusTransformerSalesToFaktorSales(
                                            new List<FRM_Factor>() { this }, this.Tafsil2Guid);
                                    }
                                }))
                            .AddMenuItem()
                            .AddMenuItem(new ToolStripMenuItem("تبدیل فاکتور خرید به سفارش خرید",
                                ModernIcons_20_n.order, (sender, args) =>
                                {
                                    ChangeFaktorStatusHelper.OrderStatusTransformingPurchase(ContextGuid,
                                        new List<FRM_Factor>() { this },
                                        (_order.Sum ?? 0m) - (_order.Sood_CashDiscount ?? 0m) -
                                        (_order.Tkhfif_CashDiscount ?? 0m), this.Tafsil2Guid, 10);
                                }))
                            .AddMenuItem(new ToolStripMenuItem("تبدیل فاکتور خرید به قرارداد خرید",
                                ModernIcons_20_n.price_tag, (sender, args) =>
                                {
                                    if (_order.LoadedFromServer == false)
                                    {
                                        ChangeFaktorStatusHelper.OrderStatusTransformerPurchaseToFaktorPurchase(
                                            new List<FRM_Factor>() { this }, this.Tafsil2Guid);
                                    }
                                }))
                            ;

                        // Each block that builds a button shows the dock container, adds dockSite8
                        // to its children, places the button in it, and docks the site to the
                        // bottom at 26 pixels high.
                        dockContainer1.Visible = true;
                        dockContainer1.Children.Add(dockSite8);
                        dockSite8.Visible = true;
                        dockSite8.Controls.Add(btn);
                        dockSite8.Dock = DockStyle.Bottom;
                        dockSite8.Height = 26;
                    }

                    #endregion

                    #region تبدیل پیش فاکتور فروش به سفارش فروش

                    // This button is offered to sales orders and their returns when the
                    // IsPishFactor setting is false. It uses the same server, conversion,
                    // temp-document and Payman checks as above, and its menu converts the order to
                    // a sales invoice or removes it.
                    if (_order.LoadedFromServer == true &&
                        ApplicationSettingsFactory.GetApplicationSettings().IsPishFactor == false
                        && changePishFactorToOrder == false &&
                        _order.Status.In(EnOrderSt.Sales_Order, EnOrderSt.Backof_Sales_Order)
                        && _order.TempOrder_DocTypeCount <= 0
                        && CMB_EditModeFaktor.SelectedItem is DataTreeValueNode { Value: CorrectionMode.Payman }
                        )
                    {
                        var btn = new SmartButton()
                        {
                            Dock = DockStyle.Right,
                            Width = 40,
                            Text = "تغییر وضعیت...",
                            ContextMenu = new EntityContextMenu<CashierBusiness>(ContextGuid, _order.UserAccGuid)
                            {
                                ReadActivityOfGuid = Guid.Empty,
                                WriteActivityOfGuid = Guid.Empty,
                                AutoLoadData = false
                            }
                        };
                        btn.ContextMenu.AddMenuItem(new ToolStripMenuItem("تبدیل به فاکتور فروش",
                                ModernIcons_20_n.change_call, (sender, args) =>
                                {
                                    ChangeFaktorStatusHelper.OrderStatusTransformerOrderSalesToFaktorSales(
                                        new List<FRM_Factor>() { this }, this.Tafsil2Guid);
                                }))
                            .AddMenuItem(new ToolStripMenuItem("حذف سفارش فروش", ModernIcons_20_n.cancel,
                                (sender, args) =>
                                {
                                    // Uses the same net amount as the conversion above: Sum less
                                    // both cash discounts, with nulls read as 0.
                                    ChangeFaktorStatusHelper.OrderSalesHarfShavad(ContextGuid,
                                        new List<FRM_Factor>() { this },
                                        (_order.Sum ?? 0m) - (_order.Sood_CashDiscount ?? 0m) -
                                        (_order.Tkhfif_CashDiscount ?? 0m), this.Tafsil2Guid, 10);
                                }))
                            ;

                        dockContainer1.Visible = true;
                        dockContainer1.Children.Add(dockSite8);
                        dockSite8.Visible = true;
                        dockSite8.Controls.Add(btn);
                        dockSite8.Dock = DockStyle.Bottom;
                        dockSite8.Height = 26;
                    }

                    #endregion

                    #region تبدیل پیش فاکتور خرید به سفارش خرید

                    // The purchase counterpart of the block above, for purchase orders and their
                    // returns.
                    if (_order.LoadedFromServer == true &&
                        ApplicationSettingsFactory.GetApplicationSettings().IsPishFactor == false
                        && changePishFactorToOrder == false &&
                        _order.Status.In(EnOrderSt.Purchase_Order, EnOrderSt.Backof_Purchase_Order)
                        && _order.TempOrder_DocTypeCount <= 0
                        && CMB_EditModeFaktor.SelectedItem is DataTreeValueNode { Value: CorrectionMode.Payman }
                        )
                    {
                        var btn = new SmartButton()
                        {
                            Dock = DockStyle.Right,
                            Width = 40,
                            Text = "تغییر وضعیت...",
                            ContextMenu = new EntityContextMenu<CashierBusiness>(ContextGuid, _order.UserAccGuid)
                            {
                                ReadActivityOfGuid = Guid.Empty,
                                WriteActivityOfGuid = Guid.Empty,
                                AutoLoadData = false
                            }
                        };
                        btn.ContextMenu.AddMenuItem(new ToolStripMenuItem("تبدیل به فاکتور خرید",
                                ModernIcons_20_n.change_call, (sender, args) =>
                                {
                                    ChangeFaktorStatusHelper.OrderStatusTransformerOrderPurchaseToFaktorPurchase(
                                        new List<FRM_Factor>() { this }, this.Tafsil2Guid);
                                }))
                            .AddMenuItem(new ToolStripMenuItem("حذف سفارش خرید", ModernIcons_20_n.cancel,
                                (sender, args) =>
                                {
                                    ChangeFaktorStatusHelper.OrderPurchaseHarfShavad(ContextGuid,
                                        new List<FRM_Factor>() { this },
                                        (_order.Sum ?? 0m) - (_order.Sood_CashDiscount ?? 0m) -
                                        (_order.Tkhfif_CashDiscount ?? 0m), this.Tafsil2Guid, 10);
                                }))
                            ;

                        dockContainer1.Visible = true;
                        dockContainer1.Children.Add(dockSite8);
                        dockSite8.Visible = true;
                        dockSite8.Controls.Add(btn);
                        dockSite8.Dock = DockStyle.Bottom;
                        dockSite8.Height = 26;
                    }

                    #endregion

                    #region اضافه کردن دکمه ثبت در چاپ

                    // Find searches pnBottom and all its descendants for a control with this name.
                    // The footer is built only when none is found.
                    if (pnBottom.Controls.Find("btn_FactorPrecostom", true).FirstOrDefault() == null)
                    {
                        // The first combo takes the precustom factor descriptions from the
                        // accounting settings, keeps the entries whose cashier value matches
                        // UserAccGuid, and serializes them back to JSON. The second combo carries
                        // the predefined save-print descriptions joined together, or null when
                        // AdditionalDesc03 already equals one of them after trimming, along with
                        // AdditionalDesc03 itself.
                        List<FooterCombo> footerCombos = new()
                        {
                            new(
                                (EntityCache.ClsCache.GetCache(ContextGuid).AccountingSetting?.PrecustomFactorts
                                    ?.PrecustomFactorDescription).ParseToStruct()
                                .Where(x => x.cashier.value.Equals(UserAccGuid.ToString())).ToJson()),
                            new(
                                ApplicationSettingsFactory.GetApplicationSettings()
                                    .FactorMelliSavePrintPredefineDescriptions.Any(x =>
                                        x.Trim().Equals(getExtraField("AdditionalDesc03")?.ToString()?.DefaultIfEmpty("")
                                            .Trim()))
                                    ? null
                                    : ApplicationSettingsFactory.GetApplicationSettings()
                                        .FactorMelliSavePrintPredefineDescriptions.Join(x => "_x0D_\n" + x, "_"),
                                getExtraField("AdditionalDesc03")?.ToString())
                        };
                        var p = footerCombo(footerCombos);
                        // _isLoaded is set only in this branch, when the footer panel is created
                        // and added to splitContainer4.Panel2.
                        _isLoaded = true;
                        splitContainer4.Panel2.Controls.Add(p);
                    }

                    #endregion

                    #region افزودن رخداد اسم گزارش

                    // Asks SelectReportPrinter for a report, passing a category chosen from the
                    // status and a default report GUID. A null result leaves _Print unchanged. A
                    // _4V_SellBuyDataTable switches _Print to the 4V report with its three refresh
                    // data names and a longer Stimulsoft request timeout. Any other result has an
                    // empty value replaced by the default GUID and is then cast to StiType.
                    // Exceptions are logged, not rethrown.
                    void reloadRprtName()
                    {
                        try
                        {
                            // Sales, Besanad, purchase, purchase-return and sefareshi orders all
                            // map to Sales_Factor; only a sales return maps to
                            // Backof_Sales_Factor, and every other status to Other. The default
                            // GUID comes from the order code's tag shenase when it has one.
                            // Otherwise it comes from the default report for the status category,
                            // with sefareshi counted as Sales_Factor and Guid.Empty when there is
                            // none.
                            var gg = SelectReportPrinter.SelectReportDialogShow(EnReportType.Print, null, true,
                                _order.Status switch
                                {
                                    EnOrderSt.Sales_Order => EnStimulsoftReportCategory.Sales_Factor,
                                    EnOrderSt.Besanad_Factor => EnStimulsoftReportCategory.Sales_Factor,
                                    EnOrderSt.Backof_Sales_Order => EnStimulsoftReportCategory.Backof_Sales_Factor,
                                    EnOrderSt.Purchase_Order => EnStimulsoftReportCategory.Sales_Factor,
                                    EnOrderSt.Backof_Purchase_Order => EnStimulsoftReportCategory.Sales_Factor,
                                    EnOrderSt.OrderSefareshi => EnStimulsoftReportCategory.Sales_Factor,
                                    _ => EnStimulsoftReportCategory.Other
                                },
                                _order.OrderCode.TagShenaseIsNotNullOrEmpty()
                                    ? (AccountBusiness.GetFTByTagShenase(_order.OrderCode, null)?.GtfGuid?.ToString())
                                    : (AccountBusiness
                                           .GetDefaultTafsil2OfReport(_order.Status == EnOrderSt.OrderSefareshi
                                               ? (short)EnStimulsoftReportCategory.Sales_Factor
                                               : (short)_order.Status.ToStimulsoftReportCategory())?.GtfGuid ??
                                       Guid.Empty).ToString(), ContextGuid);

                            if (gg == null)
                            {
                                return;
                            }
                            else if (gg.GetType() == typeof(V6ReportsDataSet._4V_SellBuyDataTable))
                            {
                                this._Print.StiType = StiType._4V_SellBuyReport;
                                this._Print.RefreshDataName =
                                    new string[] { "ToGrdKala", "ToGrdKala_Item", "Sefareshat4V" };
                                Stimulsoft.Report.Dictionary.StiOptions.Dictionary.RequestFromUserTimeout = 300000;
                            }
                            else
                            {
                                if (gg is null or "")
                                    gg = AccountBusiness
                                        .GetDefaultTafsil2OfReport(
                                            _order.Status == EnOrderSt.OrderSefareshi
                                                ? (short)EnStimulsoftReportCategory.Sales_Factor
                                                : (short)_order.Status.ToStimulsoftReportCategory())?.GtfGuid ??
                                        Guid.Empty;
                                this._Print.StiType = (StiType)gg;
                            }
                        }
                        catch (Exception e)
                        {
                            Logger.LogEntry(LogEntryType.Error, e.Message + Environment.NewLine + e.StackTrace);
                        }
                    }

                    reloadRprtName();

                    #endregion

                    #region تخفیف موقت

                    try
                    {
                        // The temporary-discount panel replaces pnWhitout when three conditions
                        // hold: the order is not Besanad_Factor, SmsForOrder is not true, and at
                        // least one card has a TXTTakhfif above 0 on a row that is neither Sood
                        // nor Tkhfif. Any exception leaves both panels as they were.
                        if (_order.Status != EnOrderSt.Besanad_Factor && _order.SmsForOrder != true
                            && BigPanel.Panel.Children.OfType<FactorCardx>().Count(x =>
                                x.TXTTakhfif.Value > 0 && x.OrderRowType != EnOrderRowType.Sood &&
                                x.OrderRowType != EnOrderRowType.Tkhfif) > 0)
                        {
                            pnTakhfifMovaghat.Visible = true;
                            pnWhitout.Visible = false;
                        }
                        else
                        {
                            pnTakhfifMovaghat.Visible = false;
                            pnWhitout.Visible = true;
                        }
                    }
                    catch
                    {
                    }

                    #endregion

                    #region تگ پی ام

                    #region تگ پی ام به تفکیک سطر ها

                    // Per-row message tags run only when the order has received messages. Their
                    // PDU IDs go to the verification control, which is attached to the order and
                    // hosted in a scrolling panel on tabPage2, and tabPage2 is added to
                    // tabControl1 here.
                    if (_order._readReceivedMessage.Count > 0)
                    {
                        if (_order._readReceivedMessage.Count > 0)
                            messageVerificationFactorControl2.PdusIds =
                                _order._readReceivedMessage.Select(x => x.PDU_ID)
                                    .ToArray();

                        messageVerificationFactorControl2.AttachTo(_order);
                        var ppanel = new ScrollableStackPanel()
                        {
                            AutoScroll = true
                        };
                        ppanel.Controls.Add(messageVerificationFactorControl2);
                        ppanel.AutoSize = true;
                        ppanel.SetScrollbar(ctrlScroll1);
                        tabControl1.TabPages.Add(tabPage2);
                        tabPage2.Controls.Add(ppanel);


                        // Each message either belongs to a card, matched by Fk_OrderRow, or goes
                        // to the guarantee and reward branch below.
                        _order._readReceivedMessage.ForEach(t =>
                        {
                            var matns = t.GenerateTagFrmFactorMatn();

                            // fn opens the payment-message dialog on the SMS text with the given
                            // text removed. On OK it sets the SMS text to the dialog result
                            // followed by this message's tag text matns and returns Yes; otherwise
                            // it returns No.
                            Func<string, DialogResult> fn = matn =>
                            {
                                var dl = new mdlPayMessage(TXTSendSms.Text.Replace(matn, string.Empty));
                                if (dl.ShowDialog() == DialogResult.OK)
                                {
                                    TXTSendSms.Text = dl.Matn + matns;
                                    return DialogResult.Yes;
                                }

                                return DialogResult.No;
                            };

                            var parentx = bigPanel.Panel.Children.OfType<FactorCardx>()
                                .FirstOrDefault(x => x.OrderRow.OrderRow_Guid == t.Fk_OrderRow);

                            if (parentx != null)
                            {
                                // Builds one payment message for the given date and amount and
                                // passes the first result to fn.
                                void pardakhtMessage(int DateEsfar, int sum)
                                {
                                    var msg = arghamRpt.rptServic
                                        .GenerateFactorMessageForPardakht(DateEsfar, new long[] { sum })[0];
                                    fn(msg);
                                }

                                // Passes each free-shipping message to fn in turn, and each one
                                // opens its own dialog.
                                void freeShipping()
                                {
                                    var msgs = arghamRpt.rptServic.GenerateFactorMessageForFreeShping();
                                    foreach (var msg in msgs)
                                    {
                                        fn(msg);
                                    }
                                }

                                // Looks up the order row by ID, builds a fixed SMS text that
                                // includes the row's Kala_ForMessage name, and opens the send
                                // dialog for the order's customer. Any result other than OK shows
                                // a failure message. The row is used without a null check, so a
                                // caller must confirm it exists first, as the call below does.
                                void sendMessageApi(long selectedrow)
                                {
                                    var q = _order.OrderRow
                                        .FirstOrDefault(p => p.ID == selectedrow);

                                    mdlSendSms mdl11 = new mdlSendSms(
                                        $@"با سلام در ارتباط با ارائه خدمات وبسایت به شما مشتری گرامی
ارائه خددمات نرم افزار و طراحی سایت برای شما مشتری گرامی میباشدن و هزینه مربوطه،{q.Kala_ForMessage.Name}  میباشد. خوشحال می شویم می توانید هزینه مربوطه را پرداخت نمایید یا در صورت تمایل بیشتر کارگزار محترم با شماره تلفن 02100000000 در ارتباط باشند.
با تشکر شرکت نمونه",
                                        new GetVariable()
                                        {
                                            CustomerGuid = _order.MoshtarianGuid.ToString(),
                                        },
                                        false, null, true);
                                    if (mdl11.ShowDialog() != DialogResult.OK)
                                    {
                                        MessageBox.Show("عملیات ثبت ناموفق بود");
                                    }
                                }

                                // Both parsers read the message text with the same callbacks.
                                // labeles lists the tariff labels, and selectedrow is non-empty
                                // when the text names a row to message.
                                var labeles = OrderRowTarefePardakhtGenerator
                                    .ParseFrmFactorMatnMessages(t.Matn, pardakhtMessage);
                                string selectedrow = OrderRowTarefePardakhtGenerator
                                    .ParseFrmFactorMatnWithSendingMessage(t.Matn, pardakhtMessage,
                                        freeShipping);
                                long? sum = null;
                                // When a row is named, the card's tariff is selected and
                                // TarefeRialNaghdi_Sell becomes the amount used to pick a label.
                                if (selectedrow.IsNotNullOrEmpty())
                                {
                                    sum = parentx.OrderRow.TarefeRialNaghdi_Sell;
                                    parentx.TarefeFaktor.IsSelected = true;
                                }

                                foreach (string label in labeles)
                                {
                                    // Each pass assigns the same full label array. The amount
                                    // becomes a percentage through long integer division: 250
                                    // gives s = 250 / 100 + 1 = 3 and per = -(100 - 300) = 200.
                                    // The first label whose amount text contains that percentage
                                    // is then selected, and with no amount the selection is
                                    // cleared.
                                    parentx.TarefeFaktor.ItemsSource = labeles.ToArray();
                                    if (sum != null)
                                    {
                                        var s = sum.Value / 100 + 1;
                                        var per = (-1 * (100 - s * 100));
                                        parentx.TarefeFaktor.SelectedItem =
                                            labeles.FirstOrDefault(x => x.Contains($"مبلغ {per}%) "));
                                    }
                                    else
                                    {
                                        parentx.TarefeFaktor.SelectedItem = null;
                                    }
                                }

                                // selectedrow is converted with Convert.ToInt32, which throws on
                                // non-numeric text. The message is sent only when a row with that
                                // ID exists.
                                if (selectedrow.IsNotNullOrEmpty())
                                {
                                    var q = _order.OrderRow
                                        .FirstOrDefault(p => p.ID == Convert.ToInt32(selectedrow));
                                    if (q is not null)
                                    {
                                        sendMessageApi(Convert.ToInt32(selectedrow));
                                    }
                                }
                            }
                            else
                            {
                                #region گارانتی

                                // Without a matching card, guarantee-card and reward-point
                                // messages open the send dialog. Its text is the message text plus
                                // the factor order tag and a new letter-print tag with a fresh
                                // GUID, and any result other than OK shows a failure message.
                                // Other message types are ignored here.
                                switch (t.OrderRowMessageType)
                                {
                                    case EnOrderRowMessageType.GuaranteeIdCart:
                                    case EnOrderRowMessageType.RewardPointRequest:
                                        var mdl = new mdlSendSms(
                                            t.Matn + new arghamRpt().Factor_Sefaresh +
                                            new LetterPrintTag() { LetterPrintTag_Guid = Guid.NewGuid() }.ToString(),
                                            new GetVariable()
                                            {
                                                CustomerGuid = _order.MoshtarianGuid
                                                    .ToString(),
                                            }, viewTag: false, fileName: "", useTag: true);
                                        if (mdl.ShowDialog() != DialogResult.OK)
                                        {
                                            MessageBox.Show("عملیات ثبت ناموفق بود");
                                        }

                                        break;
                                }

                                #endregion
                            }
                        });


                        if (_order._readReceivedMessage.Count > 0)
                        {
                            // The summary label groups the messages by SMS status and by send day,
                            // since Date drops the time. It shows what AnalizeSmsResults returns
                            // for those groups.
                            labelX1.Height = 30;
                            labelX1.ForeColor = Color.Blue;
                            labelX1.TextAlignment = StringAlignment.Center;
                            labelX1.FormatFlags = StringFormatFlags.FitBlackBox;
                            labelX1.TextDrawing =
                                eTextDrawing.GDI;
                            labelX1.MultiLine = false;
                            var results = _order._readReceivedMessage.GroupBy(x =>
                                new { x.SmsStatus, x.SendDateTime.Date });
                            labelX1.Text =
                                PacketParser.Utilities.AnalizeSmsResults(ContextGuid,
                                    results.Select(x =>
                                        new PacketParser.Utilities.AnalizeSmsResultInformation(x)));
                        }
                        else
                        {
                            labelX1.Text = "";
                        }
                    }

                    #endregion

                    #region تگ پی ام کلی فاکتور

                    // These helpers look for tokens written as a space followed by an
                    // arghamRpt.rptServic field value in square brackets. The leading space is
                    // part of the match.
                    if (TXTSendSms.Text.IndexOf($" [{arghamRpt.rptServic.Factor_OnvannameToHoza}]") >= 0
                        || TXTSendSms.Text.IndexOf($" [{arghamRpt.rptServic.Factor_Comp_Form_Code}]") >= 0
                        || TXTSendSms.Text.IndexOf($" [{arghamRpt.rptServic.Factor_Macro_tahvil_type}]") >= 0
                       ) //مشخصات
                    {
                        // Every run of SetLastEventEnhance that finds a token adds another such
                        // button to pnlBtnSms.
                        Button btnHozeh = new Button() { Text = "افزودن اطلاعات حوزه پیام", Dock = DockStyle.Left };
                        // Unlike the per-row fn, this one appends its own argument, the collected
                        // field names, after the dialog text.
                        Func<string, DialogResult> fn = matn =>
                        {
                            var dl = new mdlPayMessage(TXTSendSms.Text.Replace(matn, string.Empty));
                            if (dl.ShowDialog() == DialogResult.OK)
                            {
                                TXTSendSms.Text = dl.Matn + matn;
                                return DialogResult.Yes;
                            }

                            return DialogResult.No;
                        };

                        pnlBtnSms.Controls.Add(btnHozeh);
                        btnHozeh.Click += (sender, args) =>
                        {
                            // Collects the names of the tokens present, one per line. With the
                            // first and third tokens present, for example, txt becomes those two
                            // names separated by CRLF. Each found token is replaced by a single
                            // space before the dialog opens, so the dialog sees the text without
                            // them.
                            string txt = "";
                            if (TXTSendSms.Text.IndexOf($" [{arghamRpt.rptServic.Factor_OnvannameToHoza}]") >= 0)
                            {
                                if (txt.IsNotNullOrEmpty())
                                    txt += "\r\n";
                                txt += arghamRpt.rptServic.Factor_OnvannameToHoza;
                                TXTSendSms.Text = TXTSendSms.Text
                                    .Replace($" [{arghamRpt.rptServic.Factor_OnvannameToHoza}]", " ");
                            }

                            if (TXTSendSms.Text.IndexOf($" [{arghamRpt.rptServic.Factor_Comp_Form_Code}]") >= 0)
                            {
                                if (txt.IsNotNullOrEmpty())
                                    txt += "\r\n";
                                txt += arghamRpt.rptServic.Factor_Comp_Form_Code;
                                TXTSendSms.Text = TXTSendSms.Text
                                    .Replace($" [{arghamRpt.rptServic.Factor_Comp_Form_Code}]", " ");
                            }

                            if (TXTSendSms.Text.IndexOf($" [{arghamRpt.rptServic.Factor_Macro_tahvil_type}]") >= 0)
                            {
                                if (txt.IsNotNullOrEmpty())
                                    txt += "\r\n";
                                txt += arghamRpt.rptServic.Factor_Macro_tahvil_type;
                                TXTSendSms.Text = TXTSendSms.Text
                                    .Replace($" [{arghamRpt.rptServic.Factor_Macro_tahvil_type}]", " ");
                            }

                            fn(txt);
                        };
                    }

                    // The referral phone helper needs both the token and a miscellaneous-customer
                    // GUID, and the click handler checks both again. If either check fails at
                    // click time, fn is called with an empty string.
                    if (TXTSendSms.Text.IndexOf($" [{arghamRpt.rptServic.Factor_Bas_MobileNumber}]") >= 0
                        && _order.Moshtarian?.Moshtarian_MotefareghehGuid != null)
                    {
                        Button btn_basnamad = new Button() { Text = "افزودن شماره تماس ارجاع", Dock = DockStyle.Left };
                        Func<string, DialogResult> fn = matn =>
                        {
                            var dl = new mdlPayMessage(TXTSendSms.Text.Replace(matn, string.Empty));
                            if (dl.ShowDialog() == DialogResult.OK)
                            {
                                TXTSendSms.Text = dl.Matn + matn;
                                return DialogResult.Yes;
                            }

                            return DialogResult.No;
                        };

                        pnlBtnSms.Controls.Add(btn_basnamad);
                        btn_basnamad.Click += (sender, args) =>
                        {
                            string txt = "";

                            if (TXTSendSms.Text.IndexOf($" [{arghamRpt.rptServic.Factor_Bas_MobileNumber}]") >= 0
                                && _order.Moshtarian?.Moshtarian_MotefareghehGuid != null)
                            {
                                if (txt.IsNotNullOrEmpty())
                                    txt += "\r\n";
                                txt += arghamRpt.rptServic.Factor_Bas_MobileNumber;
                                TXTSendSms.Text = TXTSendSms.Text
                                    .Replace($" [{arghamRpt.rptServic.Factor_Bas_MobileNumber}]", " ");
                            }

                            fn(txt);
                        };
                    }

                    #endregion

                    #endregion

                    #endregion
                }

                // --- 13) اجرای فازها
                BeginInvoke(new Func<Task>(async () =>
                {
                    try
                    {
                        // The order of these calls matters. The sums are written first. InboxPhase
                        // then fills the controls and takes the snapshot WireCIfTXT needs. The
                        // conversion runs after the loaded ID is shown so that it can overwrite
                        // it. SetLastEventEnhance runs last because its checks read the state the
                        // earlier phases leave.
                        TXT_Pardakht.Value = pardakhtSum;
                        TXT_Reception.Value = receptionSum;

                        InboxPhase();

                        // Neither preload is awaited here.
                        FrmFactorLoading.PreloadFrmFactorPrintAsync();
                        FrmPaymentOption.Preload();

                        WireCIfTXT();

                        if (changePishFactorToOrder == true)
                            OnChangeTypePish();

                        SetLastEventEnhance();
                    }
                    finally
                    {
                        // Completing in finally releases the awaiting method even when a phase
                        // throws. Such an exception belongs to the posted delegate and does not
                        // reach the catch of LoadDataAsync. TrySetResult does not throw if the
                        // source was already completed.
                        loadInvokeFinished.TrySetResult(true);
                    }
                }));

                // Resumes only after the posted delegate has reached its finally.
                await loadInvokeFinished.Task;

                if(IsDisposed || token.IsCancellationRequested) return;
            }
            catch (Exception ex)
            {
                // A failure before or during the await is logged with an empty message template
                // and swallowed, so callers see a completed task.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Prints the order with a report type chosen from FactorType, passing format and
        /// isDesignMode on to PrintAsync. An unmapped type throws an ArgumentException with a
        /// translated message. The catch below logs it, so nothing is printed and the caller sees
        /// no error.
        /// </summary>
        private async Task BtnPrint_ClickAsync(StiExportFormat? format = null, bool isDesignMode = false)
        {
            try
            {
                StiType? stiType = null;
                // Nine Document values map to a report type; any other value leaves stiType null.
                switch (_order.FactorType)
                {
                    case Document.Sales_Factor:
                        stiType = StiType.Sales_FactorReport;
                        break;
                    case Document.Sales_Order:
                        stiType = StiType.Sales_OrderReport;
                        break;
                    case Document.Backof_Sales_Order:
                        stiType = StiType.BackofSales_OrderReport;
                        break;
                    case Document.Backof_Sales_Faktor:
                        stiType = StiType.BackofSales_FactorReport;
                        break;
                    case Document.Kharid_Faktor:
                        stiType = StiType.Kharid_FactorReport;
                        break;
                    case Document.Backof_kharid_Order:
                        stiType = StiType.KharidBackof_OrderReport;
                        break;
                    case Document.Backof_Kharid_Faktor:
                        stiType = StiType.KharidBackof_FactorReport;
                        break;
                    case Document.KharidSefareshi_Faktor:
                        stiType = StiType.KharidSefareshi_FactorReport;
                        break;
                    case Document.Gerdeshgari_Faktor:
                        stiType = StiType.GardeshgariLandi_Eng_FactorReport;
                        break;
                }

                if (stiType == null)
                {
                    throw new ArgumentException(
                        $"برای چاپ فاکتور {_order.FactorType.GetDescription()} تصمیم گیری نشده است".GetTranslate());
                }

                // The miscellaneous-customer name is printed only when the selector is in that
                // mode and actually holds a name.
                bool isCustomerMotefareghe =
                    this.ucTafsilSelecteor.CustomerMotefareghe
                    && !string.IsNullOrEmpty(this.ucTafsilSelecteor.TafsilMotefaregheName);

                // If the form has been disposed by now, printing is skipped.
                if (IsDisposed) return;

                await clsOrder.PrintAsync(new OrderPrintConfig()
                {
                    ContextGuid = this.ContextGuid,
                    Format = format,
                    IsCustomerMotefareghe = isCustomerMotefareghe,
                    IsDesignMode = isDesignMode,
                    Name = this.ucTafsilSelecteor.TafsilMotefaregheName,
                    Order = this._order,
                    Owner = this,
                    Print = this._Print,
                    Type = stiType.Value,
                });
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Refreshes the payment side: the button caption, the total and the instrument labels. A
        /// null payment counts as sum 0 and shows the issue caption, while a positive sum shows the
        /// edit caption. RefreshSumAsync gets its own token, which cancels after 60 seconds. Each
        /// label shows "  -" when its count is 0; otherwise its description method is called, which
        /// can only happen when pard is non-null.
        /// </summary>
        private async Task RefreshPardakhtAsync()
        {
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                if (_order == null) return;
                var pard = await _order.GetPardakhtAsync(this.system);
                if ((pard?.Sum ?? 0) <= 0)
                    this.BTN_AddKhazane.Text = "صدور پرداخت(F8)".GetTranslate();
                else
                    this.BTN_AddKhazane.Text = "ویرایش پرداخت(F8)".GetTranslate();
                this.TXTPard_RecSum.Value = pard?.Sum ?? 0;
                CancellationToken token = new CancellationTokenSource(60000).Token;

                await this.RefreshSumAsync(token);
                this.LblChekM.Text = (pard?.CheckMCount ?? 0) == 0 ? "  -" : pard.CheckMDesc();
                this.LBLCheckSH.Text = (pard?.CheckShCount ?? 0) == 0 ? "  -" : pard.CheckShDesc();
                this.LBLNaghd.Text = (pard?.NaghdCount ?? 0) == 0 ? "  -" : pard.NaghdDesc();
                this.LBLHavale.Text = (pard?.BankCount ?? 0) == 0 ? "  -" : pard.BankDesc();
                var LBLKhazaneSum = this.LBLKhazaneSum;
                // The total in words comes from a second PardakhtSumAsync call, not from pard.Sum,
                // and is followed by the currency suffix.
                LBLKhazaneSum.Text = (await this._order.PardakhtSumAsync(this.system))
                .AdadToHoroof() + " ریال";
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// The reception counterpart of RefreshPardakhtAsync, which also checks the token and
        /// IsDisposed between awaits. The caption depends on a separate ReceptionSumAsync call,
        /// while TXTPard_RecSum shows reception.Sum. The LblChekM label is not touched here.
        /// </summary>
        private async Task RefreshReceptionAsync(CancellationToken token)
        {
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                if (_order == null) return;
                var reception = await _order.GetReceptionAsync(this.system, isBargasht: false);
                if (IsDisposed || token.IsCancellationRequested) return;
                if ((await this._order.ReceptionSumAsync(this.system)) <= 0)
                {
                    this.BTN_AddKhazane.Text = "صدور دریافت(F8)".GetTranslate();
                }
                else
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    this.BTN_AddKhazane.Text = "ویرایش دریافت(F8)".GetTranslate();
                }

                this.TXTPard_RecSum.Value = reception?.Sum ?? 0;
                // The scheduler refresh runs on the thread pool with the same token and is not
                // awaited.
                System.Threading.Tasks.Task.Run(() =>
                    SchedulerRegistrationRefreshMSG(token));
                if (IsDisposed || token.IsCancellationRequested) return;
                this.LBLCheckSH.Text = (reception?.CountCheck ?? 0) == 0 ? "  -" : reception.CheckDesc;
                this.LBLNaghd.Text = (reception?.CountNaghd ?? 0) == 0 ? "  -" : reception.NaghdDesc;
                this.LBLHavale.Text = (reception?.CountBank ?? 0) == 0 ? "  -" : reception.BankDesc;
                var LBLKhazaneSum = this.LBLKhazaneSum;
                // Uses the same suffix as the payment side, but here it is passed through
                // GetTranslate.
                LBLKhazaneSum.Text = (await this._order.ReceptionSumAsync(this.system))
                    .AdadToHoroof() + " ریال".GetTranslate();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
