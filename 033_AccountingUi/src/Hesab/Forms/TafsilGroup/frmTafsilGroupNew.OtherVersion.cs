/*
 * Edits one TafsilGroupBusiness that the caller passes in and keeps: its name, code range, Related
 * or Floating type, and the Moein account roles shown in the text boxes. The constructor keeps a
 * mapped copy in _originalObject. The picker and delete handlers then write straight into
 * _currentObject, UpdateUiAsync copies the object back onto the controls on the UI thread, and
 * SaveDataAsync checks the boxes and saves through SaveAsync. The FormClosed handler runs Dispose,
 * which maps the copy back unless DialogResult is OK. lstMoeinguid is shared: SaveDataAsync
 * refills it for a Floating group, and UpdateUiAsync and the Related save read its first entry.
 */
#region using

using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Mapping.BusinessMappers.Core;
using FormCustom;
using FormCustom.CurrencyTextBox;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ServerStatusForClient = PacketParser.Entities.ServerStatusForClient;
using Utilities = PacketParser.Utilities;

#endregion

namespace AccountingUi.Hesab.Forms.TafsilGroup
{

    public partial class frmTafsilGroupNew : AccountingBaseForm
    {
        #region Fields

        /// <summary>
        /// This is the caller's own instance, not a copy. Every handler edits it directly, so the
        /// caller sees the changes even on cancel, until Dispose maps _originalObject back onto it.
        /// </summary>
        private TafsilGroupBusiness _currentObject;
        /// <summary>
        /// Filled only by the mapping in the constructor. Only Dispose reads it, copying it back
        /// when the form closes without OK.
        /// </summary>
        private TafsilGroupBusiness _originalObject;
        /// <summary>
        /// Belongs to the radio-button refreshes. Each CheckedChanged handler cancels the current
        /// source and stores a new 60000 ms one. Dispose cancels it, disposes it and sets it to
        /// null. LoadDataAsync uses its own local source instead.
        /// </summary>
        private CancellationTokenSource _updateUiToken;
        /// <summary>
        /// Set at the very start of Dispose and never reset. Once closing has begun, it stops
        /// UpdateUiAsync and makes repeat Dispose calls return at once.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Ledger accounts passed to SaveAsync. The first entry is also used as the related
        /// account.
        /// </summary>
        private List<Guid> lstMoeinguid = new List<Guid>();
        #endregion

        #region Controls

        /// <summary>
        /// Disposed in Dispose only when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.PanelEx pnlPublicInfo;
        internal TextBoxFa TXTMaxCode;
        private TextBox TXTName;
        internal TextBoxFa TXTMinCode;
        internal Label labelX5;
        internal Label labelX1;
        internal Label labelX3;
        /// <summary>
        /// Its Checked state decides Type in rbRelatedTafsilLevel_CheckedChanged, and UpdateUiAsync
        /// also sets it from Type.
        /// </summary>
        private RadioButton rbRelatedTafsilLevel;
        private RadioButton rbFloatingTafsilLevel;
        private UcButtons btnMoeinSearch;
        internal Label label3;
        /// <summary>
        /// Shows the name looked up in UpdateUiAsync: either the stored related account or the
        /// account for the first entry of lstMoeinguid.
        /// </summary>
        private TextBox txtRelatedMoeinName;
        /// <summary>
        /// Visible and enabled only while Type is Floating. UpdateUiAsync switches both flags
        /// together.
        /// </summary>
        private DevComponents.DotNetBar.PanelEx pnlFloatingTafsilGroup;
        internal DevComponents.DotNetBar.SuperTabControl TabControl1;
        internal DevComponents.DotNetBar.SuperTabControlPanel SuperTabControlPanel3;
        internal DevComponents.DotNetBar.PanelEx PanelEx3;
        /// <summary>
        /// The eight visitor boxes on this tab pair by number with a property:
        /// txtMoein_VisitorSell1 to 4 with MoeinBazaryabSell1 to 4, and txtMoein_VisitorBSell1 to 4
        /// with MoeinBazaryabBackSell1 to 4. Each box has its own picker and delete button.
        /// </summary>
        internal TextBox txtMoein_VisitorSell1;
        internal Button btnMoein_VisitorBSell4_Delete;
        internal Button btnMoein_VisitorSell1_Delete;
        internal Button btnMoein_VisitorBSell3_Delete;
        internal Button btnMoein_VisitorBSell1_Delete;
        internal Label label2;
        internal Button btnMoein_VisitorBSell2_Delete;
        internal TextBox txtMoein_VisitorSell2;
        internal Button btnMoein_VisitorSell4_Delete;
        internal Label label12;
        internal Label label13;
        internal Label label14;
        internal TextBox txtMoein_VisitorBSell4;
        internal TextBox txtMoein_VisitorBSell2;
        internal Button btnMoein_VisitorSell3_Delete;
        internal TextBox txtMoein_VisitorBSell1;
        internal Label label15;
        internal Label label16;
        internal TextBox txtMoein_VisitorBSell3;
        internal Label label17;
        internal Button btnMoein_VisitorSell2_Delete;
        internal TextBox txtMoein_VisitorSell4;
        internal TextBox txtMoein_VisitorSell3;
        internal Label label18;
        internal DevComponents.DotNetBar.SuperTabItem ST3;
        internal DevComponents.DotNetBar.SuperTabControlPanel SuperTabControlPanel2;
        internal DevComponents.DotNetBar.PanelEx PanelEx2;
        /// <summary>
        /// The role boxes on this tab are written three ways: by their picker, by their delete
        /// button, and by every UpdateUiAsync refresh, which overwrites them from _currentObject.
        /// </summary>
        internal TextBox TXTMoein_Sell;
        internal Button BTNMoein_AmaniDigaran_Delete;
        internal Button BTNMoein_Sell_Delete;
        internal Button BTNMoein_AmaniMa_Delete;
        internal Button BTNMoein_Pardakht_Delete;
        internal Label Label4;
        internal Button BTNMoein_Delete;
        internal Button BTNMoein_Reception_Delete;
        internal TextBox TXTMoein_Buy;
        internal Label label1;
        internal TextBox TXTMoein;
        internal Button BTNMoein_BackBuy_Delete;
        internal Label Label8;
        internal Label Label11;
        internal Label Label5;
        internal TextBox TXTMoein_AmaniDigaranNazdMa;
        internal TextBox TXTMoein_Reception;
        internal Button BTNMoein_BackSell_Delete;
        internal TextBox TXTMoein_Pardakht;
        internal Label Label10;
        internal Label Label9;
        internal TextBox TXTMoein_AmaniMaNazdDigaran;
        internal Label Label7;
        internal Button BTNMoein_Buy_Delete;
        internal TextBox TXTMoein_BBuy;
        internal TextBox TXTMoein_BSell;
        internal Label Label6;
        internal DevComponents.DotNetBar.SuperTabItem TP2;
        private UcButtons BTNMoein_Sell;
        private UcButtons BTNMoein_Buy;
        private UcButtons BTNMoein_BSell;
        private UcButtons BTNMoein_BBuy;
        private UcButtons BTNMoein_Pardakht;
        private UcButtons BTNMoein_Reception;
        private UcButtons BTNMoein_AmaniMaNazdDigaran;
        private UcButtons BTNMoein_AmaniDigaranNazdMa;
        /// <summary>
        /// Picks the main account, which is stored through SetMoeinGuid rather than a plain
        /// property.
        /// </summary>
        private UcButtons BTNMoein;
        private UcButtons btnMoein_VisitorSell1;
        private UcButtons btnMoein_VisitorSell2;
        private UcButtons btnMoein_VisitorSell3;
        private UcButtons btnMoein_VisitorSell4;
        private UcButtons btnMoein_VisitorBSell1;
        private UcButtons btnMoein_VisitorBSell2;
        private UcButtons btnMoein_VisitorBSell3;
        private UcButtons btnMoein_VisitorBSell4;
        /// <summary>
        /// Pressing F5 in frmTafsilGroupNew_KeyDown raises this button's click.
        /// </summary>
        private UcButtons btn_sabt;
        /// <summary>
        /// Pressing Escape raises this button's click, which sets Cancel and closes the form.
        /// </summary>
        private UcButtons btn_cancel;
        #endregion

        #region Properties      

        /// <summary>
        /// Also true once our own Dispose has begun, even if base disposal has not finished or
        /// threw.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        #endregion

        #region Ctor

        /// <summary>
        /// tafsilGroup is edited in place. Every picker and delete button writes straight into it
        /// before saving, which is why the constructor and Dispose map it to and from
        /// _originalObject.
        /// </summary>
        public frmTafsilGroupNew(string contextGuid, TafsilGroupBusiness tafsilGroup) : base(contextGuid)
        {
            // The throw sits outside the try below, so a null group reaches the caller as an
            // exception instead of being logged, and no controls are created.
            if (tafsilGroup == null)
                throw new NullReferenceException("please create TafsilGroupBusiness before call ctor.");

            // Any failure from here on is only logged. The constructor still returns, so the
            // caller can receive a form whose setup did not finish.
            try
            {
                InitializeComponent();

                // Only the reference is stored, which is why later edits land on the caller's
                // instance.
                _currentObject = tafsilGroup;

                try
                {
                    // Created in the same context, so the mapping has a target of the same type to
                    // copy into.
                    _originalObject = new TafsilGroupBusiness(ContextGuid);
                    // Maps the passed object onto _originalObject to keep a snapshot for rollback.
                    // The call is not awaited, so the try/catch here only sees exceptions thrown
                    // before its first await.
                    TafsilGroupMapper.Instance.MapAsync(ContextGuid, _currentObject, _originalObject);

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        #endregion

        #region Functions

        /// <summary>
        /// The UI refresh is limited to 60000 ms through uiWaitToken. Both switch branches
        /// currently do the same thing.
        /// </summary>
        private async Task LoadDataAsync()
        {
            try
            {
                // The source is local and cancels itself after 60000 ms. Unlike the refreshes
                // started by the radio handlers, no other code can cancel this one early.
                using var uiWaitCancellation = new CancellationTokenSource(60000);
                var uiWaitToken = uiWaitCancellation.Token;


                Task loadUiTask = null;
                switch (_currentObject.ChangeStatus)
                {
                    case EntityChangeSt.New:
                        loadUiTask = UpdateUiAsync(uiWaitToken);
                        break;
                    default:
                        loadUiTask = UpdateUiAsync(uiWaitToken);
                        break;
                }


                // Awaited inside the using scope, so the token source is disposed only after
                // UpdateUiAsync has finished with its token.
                await loadUiTask;

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }


        /// <summary>
        /// Refreshes every control from _currentObject. It polls every 100 ms until the window
        /// handle exists, because BeginInvoke needs a handle. It gives up quietly if the token is
        /// cancelled or the form is disposed first.
        /// </summary>
        private async Task UpdateUiAsync(CancellationToken token)
        {
            try
            {

                // The loop body runs at least once, so each refresh waits at least 100 ms even
                // when the handle already exists. With no handle, it keeps polling in 100 ms
                // steps.
                do
                {
                    // IsDisposed here is this form's own property. It turns true as soon as
                    // Dispose starts, so a refresh stops even before base disposal finishes.
                    if (token.IsCancellationRequested || IsDisposed)
                    {
                        return;
                    }

                    // Checks cancellation or disposal first, so a form that never gets a handle
                    // stops waiting when the token expires (60000 ms in the callers) and does not
                    // poll forever.
                    await Task.Delay(100);
                } while (!this.IsHandleCreated);

                // Stays null unless the Related branch below finds the stored account.
                MoeinBusiness moein = null;
                // The stored related ledger account is read only for an unchanged Related group.
                // Otherwise the name comes from the first entry of lstMoeinguid, which is empty
                // until a floating save fills it. With no entries it looks up Guid.Empty.
                if (_currentObject.Type == EnTafsilGroupType.Related &&
                   _currentObject.ChangeStatus == EntityChangeSt.Unedit)
                {
                    var MoeinGuid = await _currentObject.GetMoeinGuidAsync();
                    moein =
                        await MoeinBusiness.GetAsync(ContextGuid, MoeinGuid);
                }

                // Also reached when the Related lookup returns null, so a missing stored account
                // falls back to the first lstMoeinguid entry.
                if (moein == null)
                    moein =
                        await MoeinBusiness.GetAsync(ContextGuid, lstMoeinguid?.FirstOrDefault() ?? Guid.Empty);

                // Checked again after the awaits, because the form may have closed while the
                // lookups ran.
                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }

                // The controls are set through BeginInvoke so this works even when the await
                // resumes off the UI thread.
                this.BeginInvoke(new Action(() =>
                {

                    // The delegate captures moein. A null result shows an empty box rather than
                    // the previous name.
                    txtRelatedMoeinName.Text = moein?.Name ?? "";


                    var type = _currentObject.Type;
                    var changeStatus = _currentObject.ChangeStatus;

                    // The floating settings panel is shown and enabled only for Floating. Related
                    // hides it, so its default ledger accounts cannot be edited while the group is
                    // tied to one account.
                    switch (type)
                    {
                        // A Type that matches neither case leaves the radios and the panel as they
                        // were.
                        case EnTafsilGroupType.Floating:
                            {
                                // Setting Checked on a radio that is not yet checked raises the
                                // CheckedChanged handlers, which set Type to this same value and
                                // start another refresh. When the radio already matches, no event
                                // is raised, so the chain ends there.
                                rbFloatingTafsilLevel.Checked = true;
                                pnlFloatingTafsilGroup.Enabled = true;
                                pnlFloatingTafsilGroup.Visible = true;
                                break;
                            }
                        case EnTafsilGroupType.Related:
                            {
                                // Works the same way as the Floating case: the Related handler
                                // sets Type to Related, so the value does not change.
                                rbRelatedTafsilLevel.Checked = true;
                                pnlFloatingTafsilGroup.Enabled = false;
                                pnlFloatingTafsilGroup.Visible = false;
                                break;
                            }
                    }


                    // The boxes are refilled from the object on each refresh, so any text the user
                    // typed but did not save is replaced.
                    TXTName.Text = _currentObject.Name;
                    // A code of 0 shows as "0", which SaveDataAsync rejects: with codeMin 0, the
                    // check codeMin <= 0 adds an error.
                    TXTMinCode.Text = _currentObject.CodeMin.ToString();
                    TXTMaxCode.Text = _currentObject.CodeMax.ToString();

                    // The main account name comes from the MoeinName property, while the roles use
                    // getter methods. A null name gives an empty box, since a TextBox treats null
                    // Text as empty.
                    TXTMoein.Text = _currentObject.MoeinName;
                    TXTMoein_Sell.Text = _currentObject.GetMoeinSellName();
                    TXTMoein_Buy.Text = _currentObject.GetMoeinBuyName();
                    TXTMoein_BSell.Text = _currentObject.GetMoeinBackSellName();
                    TXTMoein_BBuy.Text = _currentObject.GetMoeinBackBuyName();
                    TXTMoein_Reception.Text = _currentObject.GetMoeinReceptionName();
                    TXTMoein_Pardakht.Text = _currentObject.GetMoeinPardakhtName();
                    TXTMoein_AmaniMaNazdDigaran.Text = _currentObject.GetMoeinAmaniMaNazdDigaranName();
                    TXTMoein_AmaniDigaranNazdMa.Text = _currentObject.GetMoeinAmaniDigaranNazdMaName();
                    // Each visitor box takes the getter with the same number; for example,
                    // txtMoein_VisitorBSell3 is filled from GetMoeinBazaryabBackSell3Name.
                    txtMoein_VisitorSell1.Text = _currentObject.GetMoeinBazaryabSell1Name();
                    txtMoein_VisitorSell2.Text = _currentObject.GetMoeinBazaryabSell2Name();
                    txtMoein_VisitorSell3.Text = _currentObject.GetMoeinBazaryabSell3Name();
                    txtMoein_VisitorSell4.Text = _currentObject.GetMoeinBazaryabSell4Name();
                    txtMoein_VisitorBSell1.Text = _currentObject.GetMoeinBazaryabBackSell1Name();
                    txtMoein_VisitorBSell2.Text = _currentObject.GetMoeinBazaryabBackSell2Name();
                    txtMoein_VisitorBSell3.Text = _currentObject.GetMoeinBazaryabBackSell3Name();
                    txtMoein_VisitorBSell4.Text = _currentObject.GetMoeinBazaryabBackSell4Name();

                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs at most once: _isDisposed makes repeat calls return at once, including the call
        /// made from FormClosed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Every step, base.Dispose included, is inside this try, so Dispose only logs failures
            // and never throws to its caller.
            try
            {
                if (_isDisposed)
                    return;

                // Set before any work, so if a later step throws, the form still counts as
                // disposed and the next call returns at the guard.
                _isDisposed = true;

                // Cancel and dispose CTS
                _updateUiToken?.Cancel();
                _updateUiToken?.Dispose();
                // Set to null after disposal, so the ?. calls above and the Cancel in the radio
                // handlers find no source rather than a disposed one.
                _updateUiToken = null;

                // Any close other than OK (Cancel, Escape, the window's close box) copies
                // _originalObject back onto _currentObject. This rolls back the edits made
                // straight onto the object the caller passed in. The call is not awaited, so the
                // rollback may still be running after the form is gone.
                if (DialogResult != DialogResult.OK)
                {
                    // This inner try keeps a mapping failure from skipping the container and base
                    // disposal below.
                    try
                    {
                        TafsilGroupMapper.Instance.MapAsync(ContextGuid, _originalObject, _currentObject);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }

                // With disposing false, only the rollback and base.Dispose run; the designer
                // container is left alone.
                if (disposing)
                {
                    components?.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Error messages are collected in res, and saving does not go ahead after them. The caller
        /// is expected to read res before treating the save as done.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveDataAsync()
        {
            // Created before the try, so every path, including an exception, returns this same
            // object.
            var res = new ReturnedSaveFuncInfo();

            try
            {
                // Trimmed first, so a name made only of spaces fails the empty check below, and
                // any other name is saved without its outer spaces.
                var name = TXTName.Text.Trim();
                long codeMin = 0;
                long codeMax = 0;

                // Empty boxes leave the bound at 0. Utilities.ParseToLong is given 0 as its
                // fallback, and either way the range check below rejects the value.
                if (TXTMinCode.Text != "")
                {
                    codeMin = Utilities.ParseToLong(TXTMinCode.Text, 0);
                }

                if (TXTMaxCode.Text != "")
                {
                    codeMax = Utilities.ParseToLong(TXTMaxCode.Text, 0);
                }


                if (string.IsNullOrEmpty(name))
                {
                    // Both messages pass through Utilities.GetTranslate before they are stored in
                    // res.
                    res.AddError(EnSystem.Accounting,
                                       Utilities.GetTranslate("وارد کردن نام حساب الزامی است"));
                }

                // The range must be positive and strictly increasing: for example 1000..1999 is
                // accepted, while 1000..1000, 0..50 and 2000..1000 are all rejected.
                if (codeMin <= 0 || codeMax <= 0 || codeMin >= codeMax)
                {
                    res.AddError(Utilities.GetTranslate("مقادیر بازه گروه تفصیلی نامعتبر است"));
                }

                // Both checks run before this return, so a blank name and a bad range come back as
                // two errors in one result, and _currentObject is left untouched.
                if (res.HasError)
                    return res;

                // A new group gets its Guid here, before the floating branch below looks up
                // relations by that Guid.
                if (_currentObject.Guid == Guid.Empty)
                    _currentObject.Guid = Guid.NewGuid();

                // The checked values reach the caller's object only after both checks pass.
                _currentObject.Name = name;
                _currentObject.CodeMin = codeMin;
                _currentObject.CodeMax = codeMax;
                // Each save that gets this far resets Checked to false and Status to true,
                // whatever they held before.
                _currentObject.Checked = false;
                _currentObject.Status = true;


                // Also set on every save that passes the checks.
                _currentObject.ServerStatus = ServerStatusForClient.Unedit;


                if (_currentObject.Type == EnTafsilGroupType.Related)
                {
                    // A null list and an empty list both give Guid.Empty here, through ?. and
                    // FirstOrDefault.
                    var moeinGuid = lstMoeinguid?.FirstOrDefault() ?? Guid.Empty;

                    // With no ledger account picked, the existing relation is left as it is
                    // instead of being cleared.
                    if (moeinGuid != Guid.Empty)
                    {
                        _currentObject.SetRelatedMoeinGuid(moeinGuid);

                    }

                }
                else
                {


                    // A floating group keeps its current ledger-account links. These are reloaded
                    // from the stored relations and handed to SaveAsync along with the group.
                    var tafsilGroupGuid = _currentObject.Guid;

                    // The result replaces lstMoeinguid outright, and whatever the list held before
                    // is dropped.
                    var moeinTafsilGroupRelationList =
                        await MoeinTafsilGroupRelationsBusiness.GetAllAsync(ContextGuid, null, tafsilGroupGuid);
                    // If GetAllAsync returns null, lstMoeinguid becomes null. UpdateUiAsync and
                    // the Related branch allow for that with ?. and ?? Guid.Empty.
                    lstMoeinguid =
                        moeinTafsilGroupRelationList?.Select(q => q.MoeinGuid)
                            .ToList();

                }



                // The save's own result is merged into res, so the caller checks one object for
                // check errors, save results and exceptions.
                res.AddReturnedValue(
                    await _currentObject.SaveAsync(EnSystem.Accounting, true, lstMoeinguid));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Exceptions are returned inside res, not thrown, so callers always get a result
                // object back.
                res.AddReturnedValue(ex, "");
            }

            return res;
        }

        #endregion

        #region Events
        /// <summary>
        /// Also reached from Escape through frmTafsilGroupNew_KeyDown.
        /// </summary>
        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            // Cancel is set before Close, so Dispose restores the original values.
            DialogResult = DialogResult.Cancel;
            // Close raises FormClosed, whose handler calls Dispose(true), where the Cancel result
            // starts the rollback.
            Close();
        }

        /// <summary>
        /// F5 saves and Escape cancels, through the same click handlers as the buttons.
        /// </summary>
        private void frmTafsilGroupNew_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // Keys other than F5 and Escape fall through untouched, and Handled is not set for
                // any key.
                switch (e.KeyCode)
                {
                    case System.Windows.Forms.Keys.F5:
                        {
                            btn_sabt.PerformClick();
                            break;
                        }
                    case System.Windows.Forms.Keys.Escape:
                        {
                            btn_cancel.PerformClick();
                            break;
                        }


                }

            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Every picker passes the group's Guid to Functions.ChangeMoeinGuid. A null result means
        /// nothing was chosen, and the current value is kept.
        /// </summary>
        private async void BTNMoein_OnClick(object sender, EventArgs e)
        {

            try
            {
                // For a new group the Guid passed here is still empty, because SaveDataAsync
                // assigns one only when saving.
                var res =
                   await Functions.ChangeMoeinGuid(ParentForm, _currentObject.Guid);

                if (res != null)
                {
                    // The name is fetched before the object changes, so if this lookup throws,
                    // both the object and the box keep their old values.
                    var text = await res.MoeinNameGetAsync();

                    // The main account goes through SetMoeinGuid, while the other defaults are set
                    // as plain properties. Clearing it (BTNMoein_Delete_Click) uses
                    // SetMoeinGuid(Guid.Empty) in the same way.
                    _currentObject.SetMoeinGuid(res.MoeinGuid);
                    TXTMoein.Text = text;

                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Writes MoeinSellGuid, which UpdateUiAsync later shows through GetMoeinSellName. Unlike
        /// the main picker, it overwrites the value even when one was already set, and it touches
        /// no other role.
        /// </summary>
        private async void BTNMoein_Sell_OnClick(object sender, EventArgs e)
        {
            try
            {
                var res = await Functions.ChangeMoeinGuid(ParentForm, _currentObject.Guid);

                if (res != null)
                {
                    var text = await res.MoeinNameGetAsync();

                    _currentObject.MoeinSellGuid = res.MoeinGuid;
                    TXTMoein_Sell.Text = text;

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Writes MoeinBuyGuid. A null result from the picker leaves both it and TXTMoein_Buy as
        /// they were.
        /// </summary>
        private async void BTNMoein_Buy_OnClick(object sender, EventArgs e)
        {

            try
            {
                var res =
                  await Functions.ChangeMoeinGuid(ParentForm, _currentObject.Guid);

                if (res != null)
                {
                    var text = await res.MoeinNameGetAsync();

                    _currentObject.MoeinBuyGuid = res.MoeinGuid;
                    TXTMoein_Buy.Text = text;

                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Handles the back-sell role: MoeinBackSellGuid and TXTMoein_BSell, which
        /// BTNMoein_BackSell_Delete_Click clears.
        /// </summary>
        private async void BTNMoein_BSell_OnClick(object sender, EventArgs e)
        {

            try
            {
                var res =
                  await Functions.ChangeMoeinGuid(ParentForm, _currentObject.Guid);

                if (res != null)
                {
                    string text = await res.MoeinNameGetAsync();

                    _currentObject.MoeinBackSellGuid = res.MoeinGuid;
                    TXTMoein_BSell.Text = text;

                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Handles the back-buy role: MoeinBackBuyGuid and TXTMoein_BBuy, which
        /// BTNMoein_BackBuy_Delete_Click clears.
        /// </summary>
        private async void BTNMoein_BBuy_OnClick(object sender, EventArgs e)
        {

            try
            {
                var res =
                 await Functions.ChangeMoeinGuid(ParentForm, _currentObject.Guid);

                if (res != null)
                {
                    string text = await res.MoeinNameGetAsync();

                    _currentObject.MoeinBackBuyGuid = res.MoeinGuid;
                    TXTMoein_BBuy.Text = text;

                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Writes MoeinReceptionGuid, which UpdateUiAsync reads back through GetMoeinReceptionName.
        /// </summary>
        private async void BTNMoein_Reception_OnClick(object sender, EventArgs e)
        {

            try
            {
                var res =
                 await Functions.ChangeMoeinGuid(ParentForm, _currentObject.Guid);

                if (res != null)
                {
                    string text = await res.MoeinNameGetAsync();

                    _currentObject.MoeinReceptionGuid = res.MoeinGuid;
                    TXTMoein_Reception.Text = text;

                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Writes MoeinPardakhtGuid, which UpdateUiAsync reads back through GetMoeinPardakhtName.
        /// </summary>
        private async void BTNMoein_Pardakht_OnClick(object sender, EventArgs e)
        {

            try
            {
                var res =
                   await Functions.ChangeMoeinGuid(ParentForm, _currentObject.Guid);

                if (res != null)
                {
                    string text = await res.MoeinNameGetAsync();

                    _currentObject.MoeinPardakhtGuid = res.MoeinGuid;
                    TXTMoein_Pardakht.Text = text;

                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Pairs MoeinAmaniMaNazdDigaranGuid with TXTMoein_AmaniMaNazdDigaran. Its delete handler
        /// is BTNMoein_AmaniMa_Delete_Click.
        /// </summary>
        private async void BTNMoein_AmaniMaNazdDigaran_OnClick(object sender, EventArgs e)
        {

            try
            {
                var res =
                   await Functions.ChangeMoeinGuid(ParentForm, _currentObject.Guid);

                if (res != null)
                {
                    string text = await res.MoeinNameGetAsync();

                    _currentObject.MoeinAmaniMaNazdDigaranGuid = res.MoeinGuid;
                    TXTMoein_AmaniMaNazdDigaran.Text = text;

                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Pairs MoeinAmaniDigaranNazdMaGuid with TXTMoein_AmaniDigaranNazdMa. Its delete handler
        /// is BTNMoein_AmaniDigaran_Delete_Click.
        /// </summary>
        private async void BTNMoein_AmaniDigaranNazdMa_OnClick(object sender, EventArgs e)
        {

            try
            {
                var res =
                  await Functions.ChangeMoeinGuid(ParentForm, _currentObject.Guid);

                if (res != null)
                {
                    string text = await res.MoeinNameGetAsync();

                    _currentObject.MoeinAmaniDigaranNazdMaGuid = res.MoeinGuid;
                    TXTMoein_AmaniDigaranNazdMa.Text = text;

                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Guid.Empty is the value this form uses for "no account chosen". Each delete button
        /// writes it and blanks the matching text box.
        /// </summary>
        private void BTNMoein_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                // Uses SetMoeinGuid like the picker, not a plain property, so the main account is
                // cleared by the same route it is set.
                _currentObject.SetMoeinGuid(Guid.Empty);
                TXTMoein.Text = "";

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Clears only the sell role; the main account and the other roles keep their values.
        /// </summary>
        private void BTNMoein_Sell_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinSellGuid = Guid.Empty;
                TXTMoein_Sell.Text = "";

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNMoein_Buy_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBuyGuid = Guid.Empty;
                TXTMoein_Buy.Text = "";

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The button is named BackSell while the box is TXTMoein_BSell; both belong to
        /// MoeinBackSellGuid.
        /// </summary>
        private void BTNMoein_BackSell_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBackSellGuid = Guid.Empty;
                TXTMoein_BSell.Text = "";

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNMoein_BackBuy_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBackBuyGuid = Guid.Empty;
                TXTMoein_BBuy.Text = "";

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNMoein_Reception_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinReceptionGuid = Guid.Empty;
                TXTMoein_Reception.Text = "";

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNMoein_Pardakht_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinPardakhtGuid = Guid.Empty;
                TXTMoein_Pardakht.Text = "";

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Clears MoeinAmaniMaNazdDigaranGuid, which is shown in TXTMoein_AmaniMaNazdDigaran.
        /// </summary>
        private void BTNMoein_AmaniMa_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinAmaniMaNazdDigaranGuid = Guid.Empty;
                TXTMoein_AmaniMaNazdDigaran.Text = "";

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNMoein_AmaniDigaran_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinAmaniDigaranNazdMaGuid = Guid.Empty;
                TXTMoein_AmaniDigaranNazdMa.Text = "";

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Each visitor delete handler clears one numbered property and blanks the box with the
        /// same number.
        /// </summary>
        private void btnMoein_VisitorSell1_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBazaryabSell1 = Guid.Empty;
                txtMoein_VisitorSell1.Text = "";

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btnMoein_VisitorSell2_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBazaryabSell2 = Guid.Empty;
                txtMoein_VisitorSell2.Text = "";

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btnMoein_VisitorSell3_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBazaryabSell3 = Guid.Empty;
                txtMoein_VisitorSell3.Text = "";

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btnMoein_VisitorSell4_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBazaryabSell4 = Guid.Empty;
                txtMoein_VisitorSell4.Text = "";

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The back-sell visitor slots clear MoeinBazaryabBackSell1 to 4 in the same way.
        /// </summary>
        private void btnMoein_VisitorBSell1_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBazaryabBackSell1 = Guid.Empty;
                txtMoein_VisitorBSell1.Text = "";

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btnMoein_VisitorBSell2_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBazaryabBackSell2 = Guid.Empty;
                txtMoein_VisitorBSell2.Text = "";

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btnMoein_VisitorBSell3_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBazaryabBackSell3 = Guid.Empty;
                txtMoein_VisitorBSell3.Text = "";

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btnMoein_VisitorBSell4_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBazaryabBackSell4 = Guid.Empty;
                txtMoein_VisitorBSell4.Text = "";

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The visitor pickers follow the same rule as the role pickers: a null result keeps the
        /// slot, and a pick overwrites only its own numbered property.
        /// </summary>
        private async void btnMoein_VisitorSell1_OnClick(object sender, EventArgs e)
        {
            try
            {
                var res =
                  await Functions.ChangeMoeinGuid(ParentForm, _currentObject.Guid);

                if (res != null)
                {
                    string text = await res.MoeinNameGetAsync();

                    _currentObject.MoeinBazaryabSell1 = res.MoeinGuid;
                    txtMoein_VisitorSell1.Text = text;

                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Writes MoeinBazaryabSell2, which UpdateUiAsync shows through GetMoeinBazaryabSell2Name.
        /// </summary>
        private async void btnMoein_VisitorSell2_OnClick(object sender, EventArgs e)
        {
            try
            {
                var res =
                  await Functions.ChangeMoeinGuid(ParentForm, _currentObject.Guid);

                if (res != null)
                {
                    string text = await res.MoeinNameGetAsync();

                    _currentObject.MoeinBazaryabSell2 = res.MoeinGuid;
                    txtMoein_VisitorSell2.Text = text;

                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnMoein_VisitorSell3_OnClick(object sender, EventArgs e)
        {
            try
            {
                var res =
                  await Functions.ChangeMoeinGuid(ParentForm, _currentObject.Guid);

                if (res != null)
                {
                    string text = await res.MoeinNameGetAsync();

                    _currentObject.MoeinBazaryabSell3 = res.MoeinGuid;
                    txtMoein_VisitorSell3.Text = text;

                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnMoein_VisitorSell4_OnClick(object sender, EventArgs e)
        {
            try
            {
                var res =
                   await Functions.ChangeMoeinGuid(ParentForm, _currentObject.Guid);

                if (res != null)
                {
                    string text = await res.MoeinNameGetAsync();

                    _currentObject.MoeinBazaryabSell4 = res.MoeinGuid;
                    txtMoein_VisitorSell4.Text = text;

                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Writes MoeinBazaryabBackSell1, which UpdateUiAsync shows through
        /// GetMoeinBazaryabBackSell1Name.
        /// </summary>
        private async void btnMoein_VisitorBSell1_OnClick(object sender, EventArgs e)
        {
            try
            {
                var res =
                   await Functions.ChangeMoeinGuid(ParentForm, _currentObject.Guid);

                if (res != null)
                {
                    string text = await res.MoeinNameGetAsync();

                    _currentObject.MoeinBazaryabBackSell1 = res.MoeinGuid;
                    txtMoein_VisitorBSell1.Text = text;

                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnMoein_VisitorBSell2_OnClick(object sender, EventArgs e)
        {
            try
            {
                var res =
                   await Functions.ChangeMoeinGuid(ParentForm, _currentObject.Guid);

                if (res != null)
                {
                    string text = await res.MoeinNameGetAsync();

                    _currentObject.MoeinBazaryabBackSell2 = res.MoeinGuid;
                    txtMoein_VisitorBSell2.Text = text;

                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnMoein_VisitorBSell3_OnClick(object sender, EventArgs e)
        {
            try
            {
                var res =
                  await Functions.ChangeMoeinGuid(ParentForm, _currentObject.Guid);

                if (res != null)
                {
                    string text = await res.MoeinNameGetAsync();

                    _currentObject.MoeinBazaryabBackSell3 = res.MoeinGuid;
                    txtMoein_VisitorBSell3.Text = text;

                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The last back-sell slot: MoeinBazaryabBackSell4 and txtMoein_VisitorBSell4.
        /// </summary>
        private async void btnMoein_VisitorBSell4_OnClick(object sender, EventArgs e)
        {

            try
            {
                var res =
                  await Functions.ChangeMoeinGuid(ParentForm, _currentObject.Guid);

                if (res != null)
                {
                    string text = await res.MoeinNameGetAsync();

                    _currentObject.MoeinBazaryabBackSell4 = res.MoeinGuid;
                    txtMoein_VisitorBSell4.Text = text;

                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Closing always runs Dispose(true) directly. The _isDisposed guard in Dispose keeps a
        /// later dispose from the framework from running the rollback twice.
        /// </summary>
        private void frmTafsilGroupNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Switching the type cancels any refresh still in flight before starting a new one, so an
        /// older refresh cannot overwrite the controls after a newer one.
        /// </summary>
        private async void rbRelatedTafsilLevel_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Cancelling stops the older refresh only at its token checks, which run before
                // and after its lookups.
                _updateUiToken?.Cancel();
                // When this source expires after 60000 ms, it also ends the handle wait in
                // UpdateUiAsync.
                _updateUiToken = new CancellationTokenSource(60000);
                var uiTokenCancellation = _updateUiToken.Token;

                // The type is set from this radio button alone. A change in either button of the
                // pair fires its own handler, and this one records the result.
                if (rbRelatedTafsilLevel.Checked)
                {
                    // Type is set before the refresh, so UpdateUiAsync picks the panel state and
                    // the name lookup for the new type.
                    _currentObject.Type = EnTafsilGroupType.Related;
                }
                else
                {
                    _currentObject.Type = EnTafsilGroupType.Floating;
                }

                await UpdateUiAsync(uiTokenCancellation);


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Only refreshes the screen. The type itself is set in
        /// rbRelatedTafsilLevel_CheckedChanged, which also fires when the pair toggles.
        /// </summary>
        private async void rbFloatingTafsilLevel_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Shares _updateUiToken with the Related handler. When the pair toggles and both
                // handlers run, whichever runs second cancels the refresh the first one started.
                _updateUiToken?.Cancel();
                _updateUiToken = new CancellationTokenSource(60000);
                var uiTokenCancellation = _updateUiToken.Token;

                await UpdateUiAsync(uiTokenCancellation);


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        #endregion
    }
}
