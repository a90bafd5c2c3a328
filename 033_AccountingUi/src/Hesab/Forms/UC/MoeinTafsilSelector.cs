/*
 * Holds one moein choice and one tafsil choice for a host control and keeps the control's two
 * labels showing each record's code and name. Label clicks, Alt+J and Alt+L open picker dialogs,
 * and the two pictures clear a choice. Picking a tafsil then tries to find the moein from the
 * relations of the tafsil's group, and asks the user only when that fails or leaves more than one
 * choice. SetTafsilGuid and SetMoeinGuid store the Guid, cancel the previous load's token and
 * start a background load that writes the label through BeginInvoke once the control has a window
 * handle. The fields _tafsilGuid, _moeinGuid and tafsil and the two token sources are shared by
 * all these paths.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Bardasht;
using AccountingUi.Hazine;
using AccountingUi.Hesab.Forms.Moein;
using AccountingUi.Hesab.Forms.Tafsil;
using AccountingUi.Khazane.Pardakht;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Hesab.Forms.UC
{
    /// <summary>
    /// Every lookup and form receives ContextGuid, and all UI access goes through the
    /// IMoeinTafsilUserControl given to the constructor.
    /// </summary>
    public class MoeinTafsilSelector : IHasContext
    {
        private Guid _moeinGuid;
        private Guid _tafsilGuid;
        /// <summary>
        /// Each holds the 60-second source of the latest pending load. Cancelling and replacing it
        /// makes an older, slower load drop its result instead of overwriting the label with a
        /// stale record.
        /// </summary>
        private CancellationTokenSource _moeinToken;
        private CancellationTokenSource _tafsilToken;
        /// <summary>
        /// Last tafsil loaded by SetTafsilGuidAsync. SelectTafsilAsync reads its HType to choose
        /// the next picker, so it lags a new selection until that background load finishes.
        /// </summary>
        private TafsilBusiness tafsil;
        private IMoeinTafsilUserControl _moeinTafsilUserControl;
        public string ContextGuid { get; private set; }
        public IMenuAccess Access { get; private set; }
        public Guid MoeinGuid => _moeinGuid;
        public Guid TafsilGuid => _tafsilGuid;
        public Document Type { get; set; }
        public bool CustomerMotefareghe
        {
            get => _moeinTafsilUserControl.CustomerMotefareghe;
            set => _moeinTafsilUserControl.CustomerMotefareghe = value;
        }
        /// <summary>
        /// Maps the control's dashed placeholder to an empty string, so callers get no name when
        /// none was entered.
        /// </summary>
        public string TafsilMotefaregheName
            => _moeinTafsilUserControl.TafsilMotefaregheName == "-------- --------" ? "" : _moeinTafsilUserControl.TafsilMotefaregheName;
        /// <summary>
        /// Completed by the first SetTafsilGuid that changes the value and never replaced here.
        /// After that, the check in SelectTafsilAsync lets the ledger step run.
        /// </summary>
        private TaskCompletionSource<bool> tafsilGuidHasBeenSet = new TaskCompletionSource<bool>();

        /// <summary>
        /// Wiring depends on the control type: a LinkLabel reacts to LinkClicked and a TextBox to
        /// DoubleClick. Any other type gets no open-picker handler. Exceptions are logged and
        /// swallowed, so subscriptions after a failing one are not made.
        /// </summary>
        public MoeinTafsilSelector(string contextGuid, IMoeinTafsilUserControl moeinTafsilUserControl, IMenuAccess menu)
        {
            try
            {
                ContextGuid = contextGuid;
                _moeinTafsilUserControl = moeinTafsilUserControl;
                this.Access = menu;
                if (_moeinTafsilUserControl.LblTafsil is LinkLabel)
                    (_moeinTafsilUserControl.LblTafsil as LinkLabel).LinkClicked += LblTafsil_LinkClicked;
                else if (_moeinTafsilUserControl.LblTafsil is TextBox)
                    (_moeinTafsilUserControl.LblTafsil as TextBox).DoubleClick += TxtTafsil_DoubleClick;
                if (_moeinTafsilUserControl.LblMoein is LinkLabel)
                    (_moeinTafsilUserControl.LblMoein as LinkLabel).LinkClicked += LblMoein_LinkClicked;
                else if (_moeinTafsilUserControl.LblMoein is TextBox)
                    (_moeinTafsilUserControl.LblMoein as TextBox).DoubleClick += TxtMoein_DoubleClick;

                // The pictures clear a choice instead of opening a picker: the tafsil through
                // ResetTafsil, the moein through SetMoeinGuid(Guid.Empty).
                _moeinTafsilUserControl.PicMoein.Click += PicMoein_Click;
                _moeinTafsilUserControl.PicTafsil.Click += PicTafsil_Click;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// These async void handlers await methods that log their own exceptions, so none reaches
        /// the UI thread from here.
        /// </summary>
        private async void TxtMoein_DoubleClick(object sender, EventArgs e)
        {
            await SetMoeinAsync();
        }
        private async void TxtTafsil_DoubleClick(object sender, EventArgs e)
        {
            await SelectTafsilAsync();
        }

        private void PicTafsil_Click(object sender, EventArgs e)
        {
            ResetTafsil();
        }

        private void PicMoein_Click(object sender, EventArgs e)
        {
            SetMoeinGuid(Guid.Empty);
        }

        private async void LblMoein_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            await SetMoeinAsync();
        }
        private async void LblTafsil_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            await SelectTafsilAsync();
        }
        /// <summary>
        /// Returns early when the value is unchanged, so picking the same record again raises no
        /// event and starts no reload. Example: with a record set, calling with Guid.Empty clears
        /// it, and SetTafsilGuidAsync then reopens the picker.
        /// </summary>
        public void SetTafsilGuid(Guid value)
        {
            try
            {
                if (_tafsilGuid == value)
                    return;
                _tafsilGuid = value;
                // Marks that some tafsil has been set at least once. TrySetResult makes later
                // calls harmless.
                _moeinTafsilUserControl.FireOnTafsilSelect();
                tafsilGuidHasBeenSet.TrySetResult(true);
                // Cancelling first makes a running SetTafsilGuidAsync, even one still inside the
                // picker flow it opened, return before writing the label. The new source also
                // times out after 60000 ms.
                _tafsilToken?.Cancel();
                _tafsilToken = new CancellationTokenSource(60000);
                var token = _tafsilToken.Token;
                // Runs on a thread pool thread and is not awaited, so this method returns before
                // the label changes.
                Task.Run(() => SetTafsilGuidAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// With an empty Guid the picker opens first. A pick there calls SetTafsilGuid, which
        /// cancels this token, so the next check returns and the newer load writes the label.
        /// </summary>
        private async Task SetTafsilGuidAsync(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                    return;
                if (_tafsilGuid == Guid.Empty)
                {
                    await SelectTafsilAsync();
                }
                if (token.IsCancellationRequested)
                    return;
                // The result goes into the shared tafsil field even if the token is cancelled
                // right after the load.
                tafsil = await TafsilBusiness.GetAsync(this.ContextGuid, EnSystem.Accounting, _tafsilGuid, token: token);
                if (token.IsCancellationRequested)
                    return;
                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists
                // and gives up if the control is disposed meanwhile.
                while (!_moeinTafsilUserControl.Uc.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (_moeinTafsilUserControl.Uc.IsDisposed)
                        return;
                }
                _moeinTafsilUserControl.Uc.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Checked again on the UI thread, because a newer selection may have
                        // cancelled this one while the call was queued.
                        if (token.IsCancellationRequested)
                            return;
                        // A missing record shows the placeholder instead of code and name.
                        if (tafsil == null)
                            _moeinTafsilUserControl.LblTafsil.Text = "انتخاب کنید ...";
                        else
                            _moeinTafsilUserControl.LblTafsil.Text = $"{tafsil.Code} - {tafsil.Name}";
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Opens the picker that fits the document type or the last tafsil's type, then settles the
        /// moein from the chosen tafsil. All dialogs run inside one BeginInvoke on the UI thread.
        /// The returned task completes only when that whole flow, including the moein step, has
        /// ended.
        /// </summary>
        public async Task SelectTafsilAsync()
        {
            try
            {
#pragma warning disable
                // This local 60-second token only limits the wait for a window handle and the
                // checks before the dialogs open.
                var token = new CancellationTokenSource(60000).Token;
#pragma warning restore
                while (!_moeinTafsilUserControl.Uc.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (_moeinTafsilUserControl.Uc.IsDisposed || token.IsCancellationRequested)
                        return;
                }
                if (_moeinTafsilUserControl.Uc.IsDisposed || token.IsCancellationRequested)
                    return;
                // Taken before the UI call. PRV and DRA documents can override it below.
                var tempType = tafsil?.HType ?? HesabType.None;
                var invokeTask = new TaskCompletionSource<bool>();
                // BeginInvoke runs the async lambda on the UI thread, so its awaits resume there
                // and the dialogs get an owner. invokeTask signals this method when the lambda
                // ends.
                _moeinTafsilUserControl.Uc.BeginInvoke(new Func<Task>(async () =>
                {
                    try
                    {
                        if (_moeinTafsilUserControl.Uc.IsDisposed || token.IsCancellationRequested)
                            return;
                        // For PRV the type comes from the PardakhtType dialog; cancelling it keeps
                        // the last tafsil's type. DRA always opens the customer picker.
                        if (_moeinTafsilUserControl.Type == Document.PRV)
                        {
                            var frmPardakhtType = new PardakhtType(ContextGuid);
                            if (frmPardakhtType.ShowDialog(_moeinTafsilUserControl.Uc.FindForm()) == DialogResult.OK)
                                tempType = frmPardakhtType.type;
                        }
                        else if (_moeinTafsilUserControl.Type == Document.DRA)
                        {
                            tempType = HesabType.Customers;
                        }
                        // Example: after a tafsil of type Hazine, in a document that is neither
                        // PRV nor DRA, FRMHazineMain opens. HesabType.None falls through to the
                        // general FRMTafsil_Main list.
                        switch (tempType)
                        {
                            case HesabType.Customers:
                                AccountingUi.Customers.Customers.FrmCustomerMainNew fmr = new Customers.Customers.FrmCustomerMainNew(this.ContextGuid, this.Access, true);
                                fmr.Show(_moeinTafsilUserControl.Uc);
                                // The customer form is shown without ShowDialog, so its result
                                // arrives through DialogResultTask.
                                if (await fmr.DialogResultTask.Task == DialogResult.OK)
                                    this.SetTafsilGuid(fmr.SelectedGuid);
                                break;

                            case HesabType.Bardasht:
                                FRMBardashtMain mfrm = new FRMBardashtMain(this.ContextGuid, true, this.Access);
                                if (mfrm.ShowDialog(_moeinTafsilUserControl.Uc) == DialogResult.OK)
                                    this.SetTafsilGuid(mfrm.SelectedGuid);
                                break;

                            case HesabType.Hazine:
                                FRMHazineMain hfrm = new FRMHazineMain(this.ContextGuid, this.Access, true);
                                if (hfrm.ShowDialog(_moeinTafsilUserControl.Uc) == DialogResult.OK)
                                    this.SetTafsilGuid(hfrm.SelectedGuid);
                                break;

                            default:
                                // Passes the current moein to the general list, or null instead of
                                // Guid.Empty when none is chosen.
                                Guid? moeinGuid = null;
                                if (this.MoeinGuid != Guid.Empty)
                                    moeinGuid = this.MoeinGuid;
                                FRMTafsil_Main ftfrm = new FRMTafsil_Main(ContextGuid, Access, "", moeinGuid, EnMoeinTafsilRelationLevel.None);
                                if (ftfrm.ShowDialog(_moeinTafsilUserControl.Uc) == DialogResult.OK)
                                    SetTafsilGuid(ftfrm.SelectedGuid);
                                break;
                        }
                        // The moein step is skipped until a tafsil has been set at least once.
                        // After that it runs even when this dialog was cancelled, using whatever
                        // _tafsilGuid holds.
                        if (!tafsilGuidHasBeenSet.Task.IsCompleted)
                            return;
                        // Pauses 200 ms, then reloads the tafsil by _tafsilGuid, which
                        // SetTafsilGuid has just updated.
                        await Task.Delay(200);
                        var tafsilBus = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, _tafsilGuid);
                        if (tafsilBus == null)
                            return;
                        // The number of moein relations of the tafsil's group picks the branch:
                        // none, exactly one, or several.
                        var moeinTafsilGroups = await MoeinTafsilGroupRelationsBusiness.GetAllAsync(ContextGuid, null, tafsilBus?.TafsilGroupGuid);
                        // No relation: a Related group supplies its own moein; any other group
                        // gets the full FRMKolMoein picker.
                        if (moeinTafsilGroups == null || moeinTafsilGroups.Count() == 0)
                        {
                            var tafsilGroup = await TafsilGroupBusiness.GetAsync(ContextGuid, tafsilBus?.TafsilGroupGuid ?? Guid.Empty, EnSystem.Accounting);
                            if (tafsilGroup != null && tafsilGroup.Type == EnTafsilGroupType.Related)
                            {
                                var g = await tafsilGroup.GetMoeinGuidAsync();
                                SetMoeinGuid(g);
                            }
                            else
                            {
                                FRMKolMoein fkm = new FRMKolMoein(this.ContextGuid, true);
                                _moeinTafsilUserControl.Uc.CheckVisibility();
                                if (fkm.ShowDialog(_moeinTafsilUserControl.Uc) == DialogResult.OK)
                                    SetMoeinGuid(fkm.SelectedMoeinGuid);
                            }
                        }
                        else if (moeinTafsilGroups.Count() == 1)
                        {
                            // Exactly one relation: the moein is taken from the group without
                            // asking, and SetMoeinGuid receives the Guid of the loaded moein
                            // record.
                            var tafsilGroup = await TafsilGroupBusiness.GetAsync(ContextGuid, tafsilBus?.TafsilGroupGuid ?? Guid.Empty, EnSystem.Accounting);
                            if (tafsilGroup != null)
                            {
                                var g = await tafsilGroup.GetMoeinGuidAsync();
                                var moein = await MoeinBusiness.GetAsync(ContextGuid, g, "");
                                SetMoeinGuid(moein.Guid);
                            }
                        }
                        else
                        {
                            // Several relations: FRMMoein_Main is built from the tafsil so the
                            // user chooses among them.
                            FRMMoein_Main fmm = new FRMMoein_Main(ContextGuid, tafsilBus);
                            _moeinTafsilUserControl.Uc.CheckVisibility();
                            if (fmm.ShowDialog(_moeinTafsilUserControl.Uc) == DialogResult.OK)
                                SetMoeinGuid(fmm.SelectedGuid);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                    finally
                    {
                        // Runs on every exit, including early returns and errors, so the host
                        // hears that the flow ended and the awaiting caller is released.
                        _moeinTafsilUserControl.FireOnClosed();
                        invokeTask.TrySetResult(true);
                    }
                }));
                // Waits for the queued UI flow to finish, not only for BeginInvoke to post it.
                await invokeTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Unlike SetTafsilGuid there is no equality check, so every call cancels the previous
        /// moein load and reloads the label, even for the same Guid.
        /// </summary>
        public void SetMoeinGuid(Guid value)
        {
            try
            {
                _moeinGuid = value;
                _moeinToken?.Cancel();
                _moeinToken = new CancellationTokenSource(60000);
                var token = _moeinToken.Token;
                Task.Run(() => SetMoeinGuidAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Raises OnMoeinSelect on whatever thread calls it, before waiting for a handle. An empty
        /// Guid writes only the placeholder.
        /// </summary>
        private async Task SetMoeinGuidAsync(CancellationToken token)
        {
            try
            {
                _moeinTafsilUserControl.FireOnMoeinSelect();
                // Polls every 100 ms for a window handle because BeginInvoke needs one.
                while (!_moeinTafsilUserControl.Uc.IsHandleCreated)
                    await Task.Delay(100);
                if (token.IsCancellationRequested)
                    return;
                if (_moeinGuid == Guid.Empty)
                {
                    _moeinTafsilUserControl.Uc.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            if (token.IsCancellationRequested)
                                return;
                            _moeinTafsilUserControl.LblMoein.Text = "انتخاب کنید ...";
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    }));
                    return;
                }
                // Loads off the UI thread. The label is written later on the UI thread, and only
                // if this token is still live.
                MoeinBusiness moein = await MoeinBusiness.GetAsync(ContextGuid, _moeinGuid, "", token);
                if (token.IsCancellationRequested)
                    return;
                _moeinTafsilUserControl.Uc.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (token.IsCancellationRequested)
                            return;
                        if (moein == null)
                            _moeinTafsilUserControl.LblMoein.Text = "انتخاب کنید ...";
                        else
                            _moeinTafsilUserControl.LblMoein.Text = $"{moein.Code} - {moein.Name}";
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sets the placeholder at once, because SetTafsilGuidAsync writes the label only after its
        /// async work. If the tafsil was already empty, SetTafsilGuid returns early and only the
        /// placeholder changes.
        /// </summary>
        private void ResetTafsil()
        {
            try
            {
                _moeinTafsilUserControl.LblTafsil.Text = "انتخاب کنید ...";
                SetTafsilGuid(Guid.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Picks the moein directly. With a tafsil set, the relation count of its group decides as
        /// in SelectTafsilAsync; with none set, the full FRMKolMoein picker opens. Most paths write
        /// _moeinGuid and await SetMoeinGuidAsync with the token taken here instead of calling
        /// SetMoeinGuid.
        /// </summary>
        private async Task SetMoeinAsync()
        {
            try
            {
                // Takes over the moein token first, so a background load started earlier cannot
                // overwrite what this method shows.
                _moeinToken?.Cancel();
                _moeinToken = new CancellationTokenSource(60000);
                CancellationToken token = _moeinToken.Token;
                if (_tafsilGuid != Guid.Empty)
                {
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, _tafsilGuid);
                    var moeinTafsilRels = await MoeinTafsilGroupRelationsBusiness.GetAllAsync(ContextGuid, null, tafsil?.TafsilGroupGuid);
                    // A null list makes both lifted comparisons false, so it reaches the last
                    // branch together with an empty list.
                    if (moeinTafsilRels?.Count() == 1)
                    {
                        var tafsilGroup = await TafsilGroupBusiness.GetAsync(ContextGuid, tafsil?.TafsilGroupGuid ?? Guid.Empty, EnSystem.Accounting);
                        var g = await tafsilGroup.GetMoeinGuidAsync();
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, g, "");
                        var tt = moein;
                        // Written straight into the field. Awaiting SetMoeinGuidAsync queues the
                        // label update before the warning naming the tafsil and its only moein
                        // appears.
                        _moeinGuid = moein.Guid;
                        await SetMoeinGuidAsync(token);
                        await _moeinTafsilUserControl.Uc.ShowWarningAsync($"حساب تفصیلی ({tafsil?.Name}) تنها با معین ({tt?.Name}) ارتباط دارد", "هشدار");
                    }
                    else if (moeinTafsilRels?.Count() > 1)
                    {
                        FRMMoein_Main fm = new FRMMoein_Main(ContextGuid, tafsil);
                        if (fm.ShowDialog(_moeinTafsilUserControl.Uc) == DialogResult.OK)
                        {
                            _moeinGuid = fm.SelectedGuid;
                            await SetMoeinGuidAsync(token);
                        }
                    }
                    else if (moeinTafsilRels == null || moeinTafsilRels?.Count() == 0)
                    {
                        // The Related-group path calls SetMoeinGuid, which replaces the token
                        // taken above with a new one.
                        var tafsilGroup = await TafsilGroupBusiness.GetAsync(ContextGuid, tafsil?.TafsilGroupGuid ?? Guid.Empty, EnSystem.Accounting);
                        if (tafsilGroup != null && tafsilGroup.Type == EnTafsilGroupType.Related)
                        {
                            var g = await tafsilGroup.GetMoeinGuidAsync();
                            SetMoeinGuid(g);
                        }
                        // This dialog is shown only when no customer group supplied its ledger
                        // above.
                        else
                        {
                            FRMKolMoein fkm = new FRMKolMoein(this.ContextGuid, true);
                            if (fkm.ShowDialog(_moeinTafsilUserControl.Uc) == DialogResult.OK)
                            {
                                _moeinGuid = fkm.SelectedMoeinGuid;
                                await SetMoeinGuidAsync(token);
                            }
                        }
                    }
                }
                else
                {
                    // With no tafsil chosen, the moein choice is not limited by any relation.
                    var fkm = new FRMKolMoein(ContextGuid, true);
                    _moeinTafsilUserControl.Uc.CheckVisibility();
                    if (fkm.ShowDialog(_moeinTafsilUserControl.Uc) == DialogResult.OK)
                    {
                        _moeinGuid = fkm.SelectedMoeinGuid;
                        await SetMoeinGuidAsync(token);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                // As in SelectTafsilAsync, FireOnClosed reaches the host on every exit.
                _moeinTafsilUserControl.FireOnClosed();
            }
        }

        /// <summary>
        /// Public so the host can attach it to a KeyDown event. Alt+J starts the tafsil flow, Alt+L
        /// the moein flow, and other keys are ignored.
        /// </summary>
        public async void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.J:
                        if (e.Alt)
                        {
                            await SelectTafsilAsync();
                        }
                        break;
                    case Keys.L:
                        if (e.Alt)
                        {
                            await SetMoeinAsync();
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
