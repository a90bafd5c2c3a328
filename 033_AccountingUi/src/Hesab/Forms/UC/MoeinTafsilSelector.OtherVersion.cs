/*
 * Keeps a moein guid and a tafsil guid behind a user control's two labels, and fills each label
 * with the chosen record's code and name. Clicking or double-clicking a label (or pressing Alt+J /
 * Alt+L in OnKeyDown) opens a picker dialog; the picture boxes clear the choice instead. After a
 * tafsil is picked, SelectTafsilAsync looks up its moein relations and then picks the moein,
 * either automatically or through another dialog. Each label refresh runs off the UI thread on a
 * 60-second cancellation token. The work comes back to the control through BeginInvoke once its
 * handle exists, and a newer selection cancels the refresh still pending from an older one.
 */
using AccountingDal.Access.Interfaces;
using AccountingDal.Tables;
using EntityCache.Business.Accounting;
using AccountingUi.Hesab.Forms.Tafsil;
using AccountingUi.Hesab.Forms.Moein;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache;
using AccountingUi.Hesab.Forms.Moein.MoeinOnTheFly;
using FormCustom.Cache;
using PacketParser.Access;
using AccountingUi.Bardasht.Forms.Reasons;
using AccountingUi.Khazane.Pardakht;
using AccountingUi.Hazine.Forms.Reasons;
using ActivationPacketParserStandard;
using AccountingUi.Hazine;
using AccountingUi.Bardasht;
using AccountingUi.Customers.Customers;
using DevComponents.DotNetBar;
using System.Data.SqlTypes;

namespace AccountingUi.Hesab.Forms.UC
{
    /// <summary>
    /// The context guid is passed to every business lookup and form this class creates, and the
    /// menu access is passed to the customer, Bardasht, Hazine and tafsil forms.
    /// </summary>
    public class MoeinTafsilSelector : IHasContext
    {
        public string ContextGuid { get; private set; }
        public IMenuAccess Access { get; private set; }
        private Guid _moeinGuid, _tafsilGuid;

        public Guid MoeinGuid
        {
            get { return _moeinGuid; }
        }

        public Guid TafsilGuid
        {
            get { return _tafsilGuid; }
        }


        public Document Type { get;  set; }

        public bool CustomerMotefareghe { get => _moeinTafsilUserControl.CustomerMotefareghe; set => _moeinTafsilUserControl.CustomerMotefareghe = value; }
        /// <summary>
        /// Returns an empty string when the control still holds the dashed placeholder name, and
        /// otherwise returns the control's value unchanged.
        /// </summary>
        public string TafsilMotefaregheName { get => _moeinTafsilUserControl.TafsilMotefaregheName == "-------- --------" ? "" : _moeinTafsilUserControl.TafsilMotefaregheName; }

        CancellationTokenSource _moeinToken;
        CancellationTokenSource _tafsilToken; 
        IMoeinTafsilUserControl _moeinTafsilUserControl;
        /// <summary>
        /// Completed the first time SetTafsilGuid changes the guid. Nothing in this class resets
        /// it, so after that first change the gate in SelectTafsilAsync stays open.
        /// </summary>
        private TaskCompletionSource<bool> tafsilGuidHasBeenSet = new TaskCompletionSource<bool>();

        /// <summary>
        /// Wires the control's events, so the control must already expose both labels and both
        /// picture boxes. A label that is neither a LinkLabel nor a TextBox gets no open handler.
        /// Any exception while wiring is only logged, which leaves the selector partly wired.
        /// </summary>
        public MoeinTafsilSelector(string contextGuid, IMoeinTafsilUserControl moeinTafsilUserControl, IMenuAccess menu)
        {
            try
            {
                ContextGuid = contextGuid;
                _moeinTafsilUserControl = moeinTafsilUserControl;
                Access = menu;
                if (_moeinTafsilUserControl.LblTafsil is LinkLabel)
                    (_moeinTafsilUserControl.LblTafsil as LinkLabel).LinkClicked += LblTafsil_LinkClicked;
                else if (_moeinTafsilUserControl.LblTafsil is TextBox)
                    (_moeinTafsilUserControl.LblTafsil as TextBox).DoubleClick += TxtTafsil_DoubleClick;

                if (_moeinTafsilUserControl.LblMoein is LinkLabel)
                    (_moeinTafsilUserControl.LblMoein as LinkLabel).LinkClicked += LblMoein_LinkClicked;
                else if (_moeinTafsilUserControl.LblMoein is TextBox)
                    (_moeinTafsilUserControl.LblMoein as TextBox).DoubleClick += TxtMoein_DoubleClick;

                _moeinTafsilUserControl.PicMoein.Click += PicMoein_Click;
                _moeinTafsilUserControl.PicTafsil.Click += PicTafsil_Click;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// The async void handlers here and below await methods that catch and log their own
        /// exceptions, so nothing escapes onto the UI thread.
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
            // ResetTafsil writes the placeholder and clears the guid. If a tafsil was set, the
            // background refresh then sees an empty guid and opens the tafsil picker again.
            ResetTafsil();
        }

        private void PicMoein_Click(object sender, EventArgs e)
        {
            // Clearing goes through SetMoeinGuid, which sets the moein label back to the
            // placeholder without a lookup.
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
        /// Setting the same guid again does nothing. The event is raised only after the field is
        /// updated, so handlers read the new TafsilGuid.
        /// </summary>
        public void SetTafsilGuid(Guid value)
        {
            try
            {
                if (_tafsilGuid == value) return;
                _tafsilGuid = value;

                _moeinTafsilUserControl.FireOnTafsilSelect();
                // Lets SelectTafsilAsync, which checks this, look up the sub-accounts linked to
                // the new tafsil.
                tafsilGuidHasBeenSet.TrySetResult(true);
                // Cancelling the previous source stops an older refresh from writing its label.
                // Example: if A and then B are picked quickly, A's token is cancelled, so only B's
                // code and name appear. The new source also cancels itself after 60 seconds.
                _tafsilToken?.Cancel();
                _tafsilToken = new CancellationTokenSource(60000);
                var token = _tafsilToken.Token;


                // The refresh is started without being awaited; it catches and logs its own
                // exceptions.
                _ = Task.Run(() => SetTafsilGuidAsync(token));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Written by SetTafsilGuidAsync and read by SelectTafsilAsync, whose HType chooses which
        /// picker opens next. Because it is written on a background task, it can lag behind
        /// _tafsilGuid.
        /// </summary>
        TafsilBusiness tafsil;

        /// <summary>
        /// Runs on a thread-pool thread. It checks the token after each await, so a newer selection
        /// or the 60-second timeout stops it before it touches the label.
        /// </summary>
        private async Task SetTafsilGuidAsync(CancellationToken token)
        {

            try
            {
                if (token.IsCancellationRequested)
                    return;
                // An empty guid, as after ResetTafsil, opens the picker before the record is
                // loaded.
                if (_tafsilGuid == Guid.Empty)
                    await SelectTafsilAsync();

                if (token.IsCancellationRequested) return;

                tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, _tafsilGuid);


                if (token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a window handle, so this polls every 100 ms until the handle
                // exists and gives up if the control is disposed first.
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
                        if (token.IsCancellationRequested)
                            return;

                        // A missing record, including one for an empty guid, shows the placeholder
                        // text.
                        if (tafsil == null)
                            _moeinTafsilUserControl.LblTafsil.Text = "انتخاب کنید ...";
                        else
                            _moeinTafsilUserControl.LblTafsil.Text = $"{tafsil.Code} - {tafsil.Name}";
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

        }


        /// <summary>
        /// Returns only after the whole dialog sequence has finished on the UI thread, because it
        /// awaits invokeTask rather than the BeginInvoke call.
        /// </summary>
        public async Task SelectTafsilAsync()
        {
            try
            {
                // This token has a 60-second timeout and is local to the call, so it bounds only
                // the handle wait and the first check in the marshalled delegate. It is not
                // cancelled by later selections.
                var token = new CancellationTokenSource(60000).Token;

                while (!_moeinTafsilUserControl.Uc.IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (_moeinTafsilUserControl.Uc.IsDisposed || token.IsCancellationRequested)
                        return;

                }

                if (_moeinTafsilUserControl.Uc.IsDisposed || token.IsCancellationRequested)
                    return;
                // Reuses the type of the last loaded tafsil, so the picker reopens on the same
                // kind of account. With no tafsil loaded it is None, which falls to the general
                // tafsil form.
                HesabType tempType = tafsil?.HType ?? HesabType.None;


                var invokeTask = new TaskCompletionSource<bool>();

                // BeginInvoke does not await the Task returned by this async lambda. invokeTask,
                // which is completed in the finally block, is what lets the outer await cover the
                // dialogs.
                _moeinTafsilUserControl.Uc.BeginInvoke(new Func<Task>(async () =>
                {
                    try
                    {
                        if (_moeinTafsilUserControl.Uc.IsDisposed || token.IsCancellationRequested)
                            return;

                        // In a Khazane document the user first picks a type. Cancelling that
                        // dialog keeps the type from the last tafsil. A Daryaft document always
                        // opens the customer picker.
                        if (_moeinTafsilUserControl.Type == Document.Khazane)
                        {
                            var form = new PardakhtType(ContextGuid);
                            if (form.ShowDialog(_moeinTafsilUserControl.Uc.FindForm()) == DialogResult.OK)
                            {
                                tempType = form.type;
                            }
                        }
                        else if (_moeinTafsilUserControl.Type == Document.Daryaft)
                        {
                            tempType = HesabType.Customer;
                        }

                        switch (tempType)
                        {
                            case HesabType.Customer:
                                // The customer form is shown modeless and awaited through its
                                // DialogResultTask, while the other branches block in ShowDialog.
                                FrmCustomerMainNew frm = new FrmCustomerMainNew(ContextGuid, Access, true);
                                frm.Show(_moeinTafsilUserControl.Uc);
                                if (await frm.DialogResultTask.Task == DialogResult.OK)
                                {

                                    // SetTafsilGuid updates the guid at once and refreshes the
                                    // label in the background, so _tafsilGuid is already the new
                                    // value when the moein lookup below runs.
                                    SetTafsilGuid(frm.SelectedGuid);
                                }
                                break;
                            case HesabType.Vaset:
                                FRMBardashtMain form1 = new FRMBardashtMain(ContextGuid, true, Access);
                                if (form1.ShowDialog(_moeinTafsilUserControl.Uc) == DialogResult.OK)
                                {
                                    SetTafsilGuid(form1.SelectedGuid);
                                }
                                break;
                            case HesabType.Hazine:
                                FRMHazineMain form2 = new FRMHazineMain(ContextGuid, Access, true);
                                if (form2.ShowDialog(_moeinTafsilUserControl.Uc) == DialogResult.OK)
                                {
                                    SetTafsilGuid(form2.SelectedGuid);
                                }
                                break;
                            default:
                                // Passes the current moein so the tafsil form can use it, or null
                                // when no moein is set.
                                Guid? moeinGuid = null;
                                if (MoeinGuid != Guid.Empty) moeinGuid = MoeinGuid;
                                FRMTafsil_Main form3 = new FRMTafsil_Main(ContextGuid, Access, "", moeinGuid);
                                if (form3.ShowDialog(_moeinTafsilUserControl.Uc) == DialogResult.OK)
                                {
                                    SetTafsilGuid(form3.SelectedGuid);

                                }
                                break;
                        }

                        // Stops here if no tafsil guid has ever been set, so the sub-account
                        // lookup below reads the value the dialog just chose; the
                        // short delay gives the background label refresh started by SetTafsilGuid
                        // time to begin.
                        if (!tafsilGuidHasBeenSet.Task.IsCompleted) return;
                        await Task.Delay(200);
                        // Reloads by _tafsilGuid instead of reading the tafsil field, which the
                        // background refresh may not have updated yet.
                        var selectedTafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, _tafsilGuid, "", default, "SelectTafsilAsync");
                        if (selectedTafsil != null)
                        {
                            var moeinTafsils = await MoeinTafsilGroupRelationsBusiness.GetAllAsync(ContextGuid, null, selectedTafsil?.TafsilGroupGuid);

                            // The number of moein relations decides the branch. Zero relations
                            // open the moein creation form, exactly one picks that moein without
                            // asking, and two or more open a moein picker limited to this tafsil.
                            if ((moeinTafsils?.Count() ?? 0) <= 0)//ADD NEW MOEIN
                            {
                                FRMKolMoein form = new FRMKolMoein(ContextGuid, true, "");

                                FormCustom.Utilities.CheckVisibility(_moeinTafsilUserControl.Uc);
                                if (form.ShowDialog(_moeinTafsilUserControl.Uc) == DialogResult.OK)
                                    SetMoeinGuid(form.SelectedMoeinGuid);
                            }
                            else if (moeinTafsils?.Count() == 1)//WE HAVE ONE MOEIN
                            {


                                // With a single relation, the moein guid comes from the tafsil
                                // group's GetMoeinGuidAsync rather than from the relation item
                                // itself.
                                var tafsilGroup = await TafsilGroupBusiness.GetAsync(ContextGuid, selectedTafsil?.TafsilGroupGuid ?? Guid.Empty);
                                if (tafsilGroup != null)
                                {
                                    Guid moeinGuid = await tafsilGroup.GetMoeinGuidAsync();
                                    MoeinBusiness moein = await MoeinBusiness.GetAsync(ContextGuid, moeinGuid);
                                    SetMoeinGuid(moein.Guid);
                                }
                            }
                            else// we have more that one Moein
                            {
                                Moein.FRMMoein_Main frm = new Moein.FRMMoein_Main(ContextGuid, selectedTafsil);
                                FormCustom.Utilities.CheckVisibility(_moeinTafsilUserControl.Uc);
                                if (frm.ShowDialog(_moeinTafsilUserControl.Uc) == DialogResult.OK)
                                {
                                    SetMoeinGuid(frm.SelectedGuid);
                                }
                            }


                            selectedTafsil = null;
                        }
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                    finally
                    {
                        // Runs after a picker result, a cancelled dialog, an early return or an
                        // exception. It raises the closed event and releases the await at the end
                        // of the outer method. An early return before BeginInvoke skips both.
                        _moeinTafsilUserControl.FireOnClosed();
                        invokeTask.TrySetResult(true);
                    }
                }));
                await invokeTask.Task;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }

        /// <summary>
        /// Unlike SetTafsilGuid there is no equality check, so setting the same guid again still
        /// raises the select event and refreshes the label.
        /// </summary>
        public void SetMoeinGuid(Guid value)
        {
            try
            {
                _moeinGuid = value;
                _moeinToken?.Cancel();
                // The same last-one-wins rule as the tafsil token applies: the pending moein
                // refresh is cancelled, and the new source times out after 60 seconds.
                _moeinToken = new CancellationTokenSource(60000);
                var token = _moeinToken.Token;


                _ = Task.Run(() => SetMoeinGuidAsync(token));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Called through Task.Run by SetMoeinGuid, and awaited directly by SetMoeinAsync so that
        /// the label is refreshed before its warning is shown.
        /// </summary>
        private async Task SetMoeinGuidAsync(CancellationToken token)
        {
            try
            {

                // The select event is raised before the handle wait, on whichever thread runs this
                // method.
                _moeinTafsilUserControl.FireOnMoeinSelect();


                while (!_moeinTafsilUserControl.Uc.IsHandleCreated)
                {
                    await Task.Delay(100);
                }
                if (token.IsCancellationRequested) return;


                // An empty guid sets the placeholder without a database lookup.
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
                        catch (Exception exception)
                        {
                            Log.Error(exception, "");
                        }
                    }));
                    return;
                }
                // The label text is built from this loaded record, and a missing record also falls
                // back to the placeholder.
                var moein = await MoeinBusiness.GetAsync(ContextGuid, _moeinGuid);

                if (token.IsCancellationRequested) return;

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
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }

                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

        }

        /// <summary>
        /// Writes the label directly on the calling thread. The background refresh started by
        /// SetTafsilGuid may then overwrite it, or open the picker again.
        /// </summary>
        private void ResetTafsil()
        {
            try
            {
                _moeinTafsilUserControl.LblTafsil.Text = "انتخاب کنید ...";
                SetTafsilGuid(Guid.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Sets _moeinGuid directly and awaits the refresh with its own token instead of calling
        /// SetMoeinGuid. Replacing _moeinToken first cancels any refresh still pending from an
        /// earlier SetMoeinGuid.
        /// </summary>
        private async Task SetMoeinAsync()
        {
            try
            {
                _moeinToken?.Cancel();
                _moeinToken = new CancellationTokenSource(60000);
                var token = _moeinToken.Token;
                // When a tafsil is set, its moein relations decide the flow, using the same count
                // rule as SelectTafsilAsync. Without a tafsil, the full moein form opens.
                if (_tafsilGuid != Guid.Empty)
                {
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, _tafsilGuid, "", default, "SetMoeinAsync");
                    var moeinTafsils = await MoeinTafsilGroupRelationsBusiness.GetAllAsync(ContextGuid, null, tafsil?.TafsilGroupGuid);

                    // Example: a tafsil whose group has exactly one relation gets that moein
                    // chosen automatically. A warning naming the tafsil and the moein is then
                    // shown instead of a picker.
                    if (moeinTafsils?.Count() == 1)
                    {


                        var tafsilGroup = await TafsilGroupBusiness.GetAsync(ContextGuid, tafsil?.TafsilGroupGuid ?? Guid.Empty);
                        Guid moeinGuid = await tafsilGroup.GetMoeinGuidAsync();
                        MoeinBusiness moein = await MoeinBusiness.GetAsync(ContextGuid, moeinGuid);
                        _moeinGuid = moein.Guid;
                        await SetMoeinGuidAsync(token);
                        await System.Windows.Forms.AggregatorExtention.ShowWarningAsync(_moeinTafsilUserControl.Uc, $"حساب تفصیلی ({tafsil?.Name}) تنها با معین ({moein?.Name}) ارتباط دارد", "هشدار");
                        moein = null;
                    }
                    else if (moeinTafsils?.Count() > 1)// we have more that one Moein
                    {
                        Moein.FRMMoein_Main frm = new Moein.FRMMoein_Main(ContextGuid, tafsil);
                        if (frm.ShowDialog(_moeinTafsilUserControl.Uc) == DialogResult.OK)
                        {

                            _moeinGuid = frm.SelectedGuid;
                            await SetMoeinGuidAsync(token);

                        }

                    }
                    else//ADD NEW MOEIN
                    {
                        // With no relation for the tafsil, the creation form is the only way to
                        // choose a moein.
                        FRMKolMoein form = new FRMKolMoein(ContextGuid, true, "");

                        if (form.ShowDialog(_moeinTafsilUserControl.Uc) == DialogResult.OK)
                        {
                            _moeinGuid = form.SelectedMoeinGuid;
                            await SetMoeinGuidAsync(token);
                        }
                    }


                    tafsil = null;
                }
                else
                {
                    // CheckVisibility is called on the control before the dialog opens, which the
                    // tafsil-linked branches above do not do.
                    FRMKolMoein form = new FRMKolMoein(ContextGuid, true, "");
                    FormCustom.Utilities.CheckVisibility(_moeinTafsilUserControl.Uc);
                    if (form.ShowDialog(_moeinTafsilUserControl.Uc) == DialogResult.OK)
                    {
                        _moeinGuid = form.SelectedMoeinGuid;
                        await SetMoeinGuidAsync(token);
                    }

                }
                token = default;

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
            finally
            {
                // The closed event is raised whether or not a moein was chosen, and also after an
                // exception.
                _moeinTafsilUserControl.FireOnClosed();
            }
        }

        /// <summary>
        /// Only Alt+J, which opens the tafsil picker, and Alt+L, which opens the moein selection,
        /// are handled. Any other key, or J or L without Alt, is ignored.
        /// </summary>
        public async void OnKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.J:
                        if (e.Alt)
                            await SelectTafsilAsync();
                        break;
                    case Keys.L:
                        if (e.Alt)
                            await SetMoeinAsync();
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
