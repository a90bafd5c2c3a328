/*
 * Rebuilds the menu access object and the header, labels and buttons of the main form for the
 * current cashier and user. Each run of UpdateUserAccessAsync cancels the one before it through a
 * shared CancellationTokenSource field. It then checks the cache source, loads the cashier and
 * user, and picks an AccesseList implementation. For Branch the choice follows the stored Baje
 * level; for AccountingLocal it follows the activation level, polled while that level is skeleton.
 * Once the window handle exists, the UI is updated on the UI thread through Invoke. Cancellation
 * or disposal at any wait point ends the run quietly, and exceptions are logged.
 */
using AccountingDal.Access;
using AccountingDal.Access.Accounting;

using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.LkService;

using FormCustom.LockService.Class;

using WeltaTix;

using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LkService;

using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.FrmMainPartials
{
    public partial class FrmMain : FormCustom.AccountingBaseForm
    {
        public async Task UpdateUserAccessAsync()
        {
            try
            {
                // Cancelling the earlier source makes an overlapping earlier run see
                // IsCancellationRequested at its next check and return. This way only the newest
                // run applies its results.
                _updateUserAccessToken?.Cancel();
                _updateUserAccessToken = new CancellationTokenSource();

                // The token is captured locally, so this run keeps watching its own source even
                // after a later call replaces the field.
                var token = _updateUserAccessToken.Token;

                var source = ClsCache.GetCache(this.ContextGuid).Source;
                // Only AccountingLocal and Branch have menu rules here. Any other source throws,
                // the catch logs it, and Access keeps its previous value.
                if (source != ENSource.AccountingLocal && source != ENSource.Branch)
                {
                    throw new Exception(Utilities.GetTranslate("سوروس نرم افزار صحیح نیست"));
                }

                CashierBusiness? cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid, token);
                // A missing cashier, or a missing user below, becomes an exception that ends in
                // the log, so the form keeps its previous Access.
                if (cashier == null)
                {
                    throw new ArgumentException("Current Cashier is NULL");
                }
                CashierBusiness _currentuser = cashier;

                UserAccBusiness? user = await _currentuser.GetUserAsync(token);
                if (user == null)
                {
                    throw new ArgumentException("Current User is NULL");
                }

                UserAccBusiness _currentaccuser = user;



                // If the Branch settings hold a BajeLevel with no case below, _menu stays null.
                // The method then returns before touching Access or the UI.
                AccesseList _menu = null;
                // Each source branch replaces this default config, but only the AccountingLocal
                // branch sets the module flags and IsScaleEnable. Branch runs keep IsScaleEnable
                // false.
                MenuAccessConfig _config = new MenuAccessConfig();

                string headerText = "";
                if (source == ENSource.Branch)
                {
                    headerText = Utilities.GetTranslate("حسابداری شعب") + " " + Utilities.GetTranslate(TextResourceManagement.TextResource.CompanyName ?? "");

                    _config = new MenuAccessConfig()
                    {
                        UserAccess = _currentaccuser.UserAccess
                    };

                    // When no settings or no BajeSettings are stored, Level1 is used.
                    var bajeSettings = await UserInformationBusiness.GetAsync(this.ContextGuid);
                    if (bajeSettings != null && bajeSettings.BajeSettings != null)
                    {
                        switch (bajeSettings.BajeSettings.BajeLevel)
                        {
                            case BajeLevel.Level1:
                                _menu = new Baje.clsBajeLevel1(_config);
                                break;

                            case BajeLevel.Level2:
                                _menu = new Baje.clsBajeLevel2(_config);
                                break;

                            case BajeLevel.Level3:
                                _menu = new Baje.clsBajeLevel3(_config);
                                break;
                        }
                    }
                    else
                    {
                        _menu = new Baje.clsBajeLevel1(_config);
                    }



                }
                else if (source == ENSource.AccountingLocal)
                {

                    if (!headerText.Replace("ـ", "").Contains(Utilities.GetTranslate("نوین")))
                    {
                        headerText += Utilities.GetTranslate("نرم افزار جامع حسابداری") + " " + Utilities.GetTranslate(TextResourceManagement.TextResource.CompanyName ?? "");
                    }

                    // The activation check gets a new LkClientManager for this context and this
                    // form. The check runs once before the config is built so the module flags can
                    // be read from it.
                    var activationAccountingResult =
                        await
                        AccountingLkActivatorBusiness.CheckActivationAsync(this.ContextGuid,
                                                                       ENSource.AccountingLocal,
                                                                       new LkClientManager(this.ContextGuid, this),
                                                                       this,
                                                                            token);

                    // Each module flag falls back to false when the result value or that module is
                    // missing. For example, a null Barcode gives HasBarcode false.
                    _config = new MenuAccessConfig()
                    {
                        HasTolid = activationAccountingResult.value?.Tolid?.IsActive ?? false,
                        HasBarcode = activationAccountingResult.value?.Barcode?.IsActive ?? false,
                        HasAdvanceFinance = activationAccountingResult.value?.AdvanceFinance?.IsActive ?? false,
                        UserAccess = _currentaccuser.UserAccess,
                        HasCustomerClub = activationAccountingResult.value?.CustomerClub?.IsActive ?? false,
                        HasAdvanceDepot = activationAccountingResult.value?.Depot?.IsActive ?? false,
                        HasFileInfoArchive = activationAccountingResult.value?.FileInfoArchive?.IsActive ?? false,
                        IsScaleEnable = _currentuser.Settings.Sell.ScaleListenEnable
                    };


                    // While the reported level is skeleton, the check is repeated once a second.
                    // Each pass stops early if the form has been disposed or a newer call
                    // cancelled this one. The config above is not rebuilt from the later results,
                    // so only the level is taken from them.
                    while (activationAccountingResult.value.Level == Level_Accounting.skeleton)
                    {
                        await Task.Delay(1000);

                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }
                        activationAccountingResult =
                            await
                            AccountingLkActivatorBusiness.CheckActivationAsync(this.ContextGuid,
                                                                           ENSource.AccountingLocal,
                                                           new LkClientManager(this.ContextGuid, this),
                                                           this,
                                                                                token);

                    }

                    // Comprehensive uses the same clsPremiumAccess as premium; the two differ only
                    // in the header suffix. Any other level throws with the result in the message,
                    // and the catch logs it.
                    switch (activationAccountingResult.value.Level)
                    {
                        case Level_Accounting.primary:
                            headerText += Utilities.GetTranslate("- ساده ");
                            _menu = new clsPrimaryAccess(_config);
                            break;
                        case Level_Accounting.medium:
                            headerText += Utilities.GetTranslate("- متوسط ");
                            _menu = new clsMediumAccess(_config);
                            break;
                        case Level_Accounting.premium:
                            headerText += Utilities.GetTranslate("- پیشرفته ");
                            _menu = new clsPremiumAccess(_config);
                            break;
                        case Level_Accounting.Comprehensive:
                            headerText += Utilities.GetTranslate("- جامع ");
                            _menu = new clsPremiumAccess(_config);
                            break;
                        default:
                            throw new Exception($"ActivationAccountingResult: {activationAccountingResult.value}");
                    }
                }

                // Access is assigned only when a menu was chosen, this run is still current and
                // the form is alive.
                if (_menu != null && !token.IsCancellationRequested && !IsDisposed)
                {
                    this.Access = _menu;
                }
                else
                {
                    return;
                }


                // Invoke needs a window handle, so a run started before the form is shown polls
                // every 200 ms until the handle exists.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(200);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                // This check covers the case where the handle already existed and the loop body
                // never ran.
                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }

                // All control changes are marshalled to the UI thread in one block. Invoke waits
                // for the block to finish, so an exception thrown inside it reaches the catch
                // below.
                this.Invoke(new Action(() =>
                {

                    TxtusearCodeFilter.Visible = _currentaccuser.UserAccess.IsAccess(AccessEntity.rdoUsercodeFilter);
                    TxtuserName.Visible = TxtusearCodeFilter.Visible;

                    // رمزعبور تغییر کرد!
                    if (this.ReadListString.Exists(s => s.StartsWith("ChangeAccesUserPassword ")))
                    {
                        // The entry found starts with "ChangeAccesUserPassword" and a space, so
                        // Split(' ')[1] is its date part.
                        var accUserPasswordText = this.ReadListString.Find(s => s.StartsWith("ChangeAccesUserPassword "))?.Split(' ')[1];
                        // Convert.ToDateTime parses the text with the current culture. The day
                        // count compares dates only: a server date of the 10th and an entry of the
                        // 8th give 2, so the exit prompt is shown. An entry in the future gives a
                        // negative count and no prompt.
                        var dt = Convert.ToDateTime(accUserPasswordText);
                        var day = Utilities.ServerDateTime.Value.Date.Subtract(dt.Date).Days;
                        if (day >= 0)
                        {
                            if (MessageBox.Show(this,
                                Utilities.GetTranslate("رمزعبور کاربر نرم افزار پلاس تغییر کرده است\r\nشما در حال حاضر با رمزعبور قبلی در نرم افزار پلاس خود لاگین هستید\r\nآیا مایل به خروج از نرم افزار هستید؟"),
                                Utilities.GetTranslate("پیغام سیستم"),
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button2,
                                MessageBoxOptions.RightAlign) == DialogResult.Yes)
                            {
                                // Closing the form alone may not end the process, so
                                // Application.Exit follows to shut down the whole application.
                                this.Close();
                                Application.Exit();
                            }
                        }
                    }

                    this.BtnAcceptNumberForm.Visible = _currentaccuser.UserAccess.IsAccess(AccessEntity.QueueMenu);

                    // The label turns lime or red depending on whether any ReadListString entry
                    // contains the translated phrase followed by a colon.
                    if (this.ReadListString.Exists(s =>
                                s.Contains(Utilities.GetTranslate("الان هنگام ارائه") + ":")))
                    {
                        this.lbl_holdingservices.Text = Utilities.GetTranslate("سرویس هدایت پاسخگو هنگام ارائه است");

                        this.lbl_holdingservices.ForeColor = Color.Lime;
                    }
                    else
                    {
                        this.lbl_holdingservices.Text =
                            Utilities.GetTranslate("سرویس هدایت پاسخگو هنگام ارائه نیست");

                        this.lbl_holdingservices.ForeColor = Color.Red;
                    }

                    // The signal image follows IsScaleEnable, so Branch runs, where the flag stays
                    // false, always show the black image.
                    this.pictureBox2.Image = _config.IsScaleEnable ? Resources.signal2 : Resources.signalblack2;

                    this.Text = headerText;

                    // The username is added only when the email is non-empty. For example, email
                    // "a@x" and username "u" give "a@x - u", while an empty email leaves the label
                    // empty.
                    this.lblEmail.Text = _currentaccuser.Setup.Email;
                    this.lblEmail.Text +=
                String.IsNullOrEmpty(_currentaccuser.Setup.Email)
                    ? ""
                    : (" - " + _currentaccuser.Setup.Username);

                    // This appends to the label's existing text instead of replacing it. The sync
                    // state depends on an entry exactly equal to "BlockAccess", and the username
                    // is added under the same email rule as above.
                    this.lblUserName.Text += " - " +
                                            (ReadListString.Exists(s => s == "BlockAccess")
                                                 ? Utilities.GetTranslate("همگام سازی مسدود شده است")
                                                 : Utilities.GetTranslate("همگام سازی فعال است"));
                    this.lblUserName.Text +=
                        String.IsNullOrEmpty(_currentaccuser.Setup.Email)
                            ? ""
                            : (" - " + _currentaccuser.Setup.Username);

                    // Text and colour both follow IsOn: blue when on, red when off.
                    this.lblstatus.Text =
                        _currentaccuser.IsOn
                            ? Utilities.GetTranslate("همگام سازی موجودی فعال شده است")
                            : Utilities.GetTranslate("همگام سازی موجودی مسدود شده است");
                    this.lblstatus.ForeColor =
                        _currentaccuser.IsOn
                            ? Color.Blue
                            : Color.Red;


                    // The version label is reset first. The core version and a non-blank revision
                    // are shown only when ShowVersionInUi is set. The hosting compatibility
                    // version and the central and local IDs are always appended.
                    this.lblVersion.Text = "";
                    if (EntityCache.Entity.Enums.TextResourceManagement.TextResource.ShowVersionInUi)
                    {
                        this.lblVersion.Text = "  V" + CoreVersions.VersionToString();
                        string revision = Utilities.GetRevision();
                        if (revision != "" && !string.IsNullOrWhiteSpace(revision))
                        {
                            this.lblVersion.Text += "." + revision;
                        }
                    }

                    this.lblVersion.Text +=
                        Utilities.GetTranslate(
                            " / نسخه برنامه ای که هاستینگ استفاده میشود: " + _currentaccuser.LastCompatiblityVersion);


                    this.lblVersion.Text = string.Concat(this.lblVersion.Text,
                            $" ({_currentaccuser.Authentication.CentralID} - {_currentaccuser.Authentication.LocalID}");

                    this.Text = headerText;

                    this.btnIssucifiction.Visible = _currentaccuser.UserAccess.IsAccess(
                        AccessEntity.rdoIssuedInvoices);
                    this.btnIssucifictionReal.Visible = _currentaccuser.UserAccess.IsAccess(
                        AccessEntity.rdoIssuedInvoicesSingle);
                    this.BtnRepayReceivable.Visible = _currentaccuser.UserAccess.IsAccess(
                        AccessEntity.rdoMultipleReceiveFromCustomers);
                    this.BtnRepayPayable.Visible =
                        _currentaccuser.UserAccess.IsAccess(AccessEntity.rdoPayToSuppliers);
                    this.BtnRepayHavaleh.Visible =
                        _currentaccuser.UserAccess.IsAccess(AccessEntity.rdoTransferInvoices);
                    this.BtnRepaySanadReceive.Visible = _currentaccuser.UserAccess.IsAccess(
                        AccessEntity.rdoMainDocumentsReceivableSettlement);
                    this.BtnRepaySanadPayable.Visible = _currentaccuser.UserAccess.IsAccess(
                        AccessEntity.rdoMainDocumentsPayableSettlement);
                    this.BtnSetting.Visible = _currentaccuser.UserAccess.IsAccess(
                        AccessEntity.rdoGeneralSettings);
                    this.btnShowUsers.Visible =
                        _currentaccuser.UserAccess.IsAccess(AccessEntity.rdoUsers);

                    // The return-sell button shows if either the batch or the single return-sell
                    // access is granted.
                    this.btnReturnSell.Visible =
                        _currentaccuser.UserAccess.IsAccess(AccessEntity.btnReturnSell)
                        || _currentaccuser.UserAccess.IsAccess(AccessEntity.btnReturnSellSingle);
                    this.pnlsanad.btnsanad_Accounting.Visible = _currentaccuser.UserAccess.IsAccess(
                        AccessEntity.FrmSanadAccounting);


                    // This default title is replaced whenever the translated MainFormCompanyName
                    // is non-empty.
                    this.lb_version.Text = string.Concat(
                            Utilities.GetTranslate("نرم افزار حسابداری پلاس - نسخه "),
                            $" ({CoreVersions.VersionToString()})");

                    if (Utilities.GetTranslate(TextResourceManagement.TextResource.MainFormCompanyName) !=
                        "")
                    {
                        this.lb_version.Text =
                            Utilities.GetTranslate(TextResourceManagement.TextResource
                                                                                      .MainFormCompanyName);
                    }

                    // The license button is visible whenever the login button's current status is
                    // anything other than OK.
                    this.btnLoginStatus.ShowByLoginStatus();
                    this.btnLicence.Visible = this.btnLoginStatus.CurrentStatus != EnLoginResult.OK;

                }));

                _currentuser = null;
                _currentaccuser = null;
            }
            catch (Exception ex)
            {
                // This catch logs failures from the lookups, the activation checks and the Invoke
                // block alike. The method always completes without throwing to its caller.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
