/*
 * Edits one SarNakhBusiness record in a three-section dialog: general text fields, a list of
 * location rows and a list of phone-number rows. The constructor stores the record and starts
 * SetDataAsync on the thread pool, which waits for the window handle and then, on the UI thread,
 * fills the text boxes and adds one row control per saved detail, or one blank row. The
 * introduction name is looked up separately by LoadIntroductionAsync, again after the record's
 * introduction changes. On save, the text fields and every non-blank row are copied back onto
 * CurrentObject as new detail objects before SaveAsync runs, and the dialog closes with OK.
 */
using AccountingDal.Settings;
using AccountingUi.SarNakh.UserControls;
using EntityCache.Business.Global;
using EntityCache.Business.Global.Tasks;
using FormCustom;
using FormCustom.IntroductionMethod;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.SarNakh
{
    public partial class frmSarNakh : AccountingBaseForm
    {

        #region [-  Constructor / Dispose / State  -]

        /// <summary>
        /// Set on the first pass through Dispose so a later call returns at once; it also feeds
        /// IsDisposed, which the background loaders check before touching controls.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Source for the latest introduction lookup started by btnIntroduction_OnClick; a new pick
        /// cancels the previous source, so an older, slower lookup skips its text update instead of
        /// overwriting a newer name.
        /// </summary>
        private CancellationTokenSource _introToken;

        /// <summary>
        /// Reads true as soon as Dispose starts, not only once base.Dispose has finished, so
        /// background work that checks it stops early.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        /// <summary>
        /// Set once by the constructor. Loading reads it through ?. and tolerates null; saving
        /// writes the edited text and new details straight onto it.
        /// </summary>
        public SarNakhBusiness CurrentObject { get; private set; }

        /// <summary>
        /// Runs its body only once: _isDisposed is set before disposing, so the call from
        /// FormClosed and any later framework call do not repeat the work. Exceptions are logged
        /// and not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            #region [-  Catch  -]
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            #endregion
        }
        #endregion

        #region [-  Load  -]

        /// <summary>
        /// Starts the introduction lookup without awaiting it. It then polls every 100 ms until the
        /// window handle exists, because BeginInvoke needs a handle, and queues the control fill on
        /// the UI thread. The constructor passes no token, so only disposal ends the wait.
        /// </summary>
        private async Task SetDataAsync(CancellationToken token = default)
        {
            try
            {

                // Runs in parallel with the rest of this method; LoadIntroductionAsync logs its
                // own exceptions, so nothing here awaits or observes it.
                _ = Task.Run(() => LoadIntroductionAsync(token));


                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Checks after each delay: if the handle appears at 250 ms, the loop ends after
                // the third delay at about 300 ms. Disposal or cancellation during the wait exits
                // without touching controls.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // The form may close between posting and running, so the callback checks
                // IsDisposed and the token again before it writes to any control.
                this.BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        txtName.Text = CurrentObject?.FullName ?? "";
                        txtDescription.Text = CurrentObject?.Description ?? "";
                        txtCompany.Text = CurrentObject?.Company ?? "";

                        // == true is needed because ?. yields bool?. A null record, null list or
                        // empty list all take the else branch, which adds a single blank row for
                        // input.
                        if (CurrentObject?.LocationList?.Any() == true)
                        {
                            // Rows are added in Ordinal order, so ordinals 3, 1 and 2 show as 1,
                            // 2, 3 below picAddLocation. ToList takes a snapshot before the loop.
                            foreach (SarNakhLocationBusiness var in
                                     CurrentObject.LocationList.OrderBy(q => q.Ordinal).ToList())
                            {
                                UcSarNakhLocation uc = new UcSarNakhLocation()
                                {
                                    Width = picAddLocation.Width
                                };
                                // Not awaited, so the row appears before InitAsync has filled it.
                                // Each lambda captures the current iteration's var, so each row
                                // receives its own detail.
                                _ = Task.Run(() => uc.InitAsync(ContextGuid, var));
                                uc.OnDeleteRequest += Uc_OnDeleteRequest;
                                pnlLocation.Controls.Add(uc);
                            }
                        }
                        else
                        {
                            UcSarNakhLocation uc = new UcSarNakhLocation()
                            {
                                Width = picAddLocation.Width
                            };
                            _ = Task.Run(() => uc.InitAsync(ContextGuid, null));
                            uc.OnDeleteRequest += Uc_OnDeleteRequest;
                            pnlLocation.Controls.Add(uc);
                        }

                        if (CurrentObject?.NumbersList?.Any() == true)
                        {
                            // Number rows are ordered by Title, not by any ordinal.
                            foreach (SarNakhNumbersBusiness var in
                                     CurrentObject.NumbersList.OrderBy(q => q.Title).ToList())
                            {
                                UcSarNakhNumber uc = new UcSarNakhNumber()
                                {
                                    Width = picAddNumber.Width
                                };
                                _ = Task.Run(() => uc.InitAsync(ContextGuid, var));
                                uc.OnDeleteRequest += UcNumber_OnDeleteRequest;
                                pnlNumber.Controls.Add(uc);
                            }
                        }
                        else
                        {
                            UcSarNakhNumber uc = new UcSarNakhNumber()
                            {
                                Width = picAddNumber.Width
                            };
                            _ = Task.Run(() => uc.InitAsync(ContextGuid, null));
                            uc.OnDeleteRequest += UcNumber_OnDeleteRequest;
                            pnlNumber.Controls.Add(uc);
                        }
                    }
                    #region [-  Catch  -]
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                    #endregion
                }));
            }
            #region [-  Catch  -]
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            #endregion
        }


        /// <summary>
        /// Fetches only when IntroductionGuid holds a non-empty value; otherwise into stays null
        /// and the box is set to "". It waits for the handle and marshals to the UI thread in the
        /// same way as SetDataAsync.
        /// </summary>
        private async Task LoadIntroductionAsync(CancellationToken token)
        {
            try
            {
                IntroductionMethodBusiness into = null;
                if (CurrentObject?.IntroductionGuid != null &&
                    CurrentObject.IntroductionGuid != Guid.Empty)
                {
                    into = await IntroductionMethodBusiness.GetAsync(ContextGuid, CurrentObject.IntroductionGuid.Value,
                        token);
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // txtIntroduction is disabled in the designer, so its text changes only
                        // here and in picRemoveIntroduction_Click.
                        txtIntroduction.Text = into?.Name ?? "";
                    }
                    #region [-  Catch  -]
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                    #endregion
                }));
            }
            #region [-  Catch  -]
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            #endregion
        }

        /// <summary>
        /// Removes the location row whose Guid matches; an empty Guid is ignored. Only the panel
        /// changes, not CurrentObject, so the row is simply not copied at the next save. Returns a
        /// completed Task because the event expects a Task-returning handler.
        /// </summary>
        private Task Uc_OnDeleteRequest(Guid guid)
        {
            try
            {
                if (guid == Guid.Empty)
                    return Task.CompletedTask;

                foreach (var control in pnlLocation.Controls)
                {
                    if (control is UcSarNakhLocation uc && uc.Guid == guid)
                    {
                        pnlLocation.Controls.Remove(uc);
                    }
                }
            }
            #region [-  Catch  -]
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            #endregion
            return Task.CompletedTask;
        }


        /// <summary>
        /// Same removal as Uc_OnDeleteRequest, applied to number rows in pnlNumber.
        /// </summary>
        private Task UcNumber_OnDeleteRequest(Guid guid)
        {
            try
            {
                if (guid == Guid.Empty)
                    return Task.CompletedTask;

                foreach (var control in pnlNumber.Controls)
                {
                    if (control is UcSarNakhNumber uc && uc.Guid == guid)
                    {
                        pnlNumber.Controls.Remove(uc);
                    }
                }
            }
            #region [-  Catch  -]
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            #endregion
            return Task.CompletedTask;
        }

        /// <summary>
        /// InitializeComponent runs first so every control exists before SetDataAsync reads them.
        /// Loading is started on the thread pool, so the constructor returns before any data is
        /// shown.
        /// </summary>
        public frmSarNakh(string contextGuid, SarNakhBusiness cls) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                CurrentObject = cls;
                _ = Task.Run(() => this.SetDataAsync());
            }
            #region [-  Catch  -]
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            #endregion
        }
        #endregion

        #region [-  Event & Methods  -]

        /// <summary>
        /// pnlPublicInfo, pnlProductInfo and pnlHesabInfo sit in a top-down flow panel that does
        /// not wrap. Hidden panels take no space, so the single visible panel sits at the top.
        /// </summary>
        private void lblPublicInfo_Click(object sender, EventArgs e)
        {
            try
            {
                pnlPublicInfo.Visible = true;
                pnlProductInfo.Visible = pnlHesabInfo.Visible = false;
            }
            #region [-  Catch  -]
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            #endregion
        }

        /// <summary>
        /// Wired to the second navigation label and its icons; this shows pnlProductInfo, the panel
        /// that holds the location rows.
        /// </summary>
        private void lblProductInfo_Click(object sender, EventArgs e)
        {
            try
            {
                pnlProductInfo.Visible = true;
                pnlPublicInfo.Visible = pnlHesabInfo.Visible = false;
            }
            #region [-  Catch  -]
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            #endregion
        }

        /// <summary>
        /// Wired to the phone-number label and its icons; this shows pnlHesabInfo, which holds
        /// pnlNumber.
        /// </summary>
        private void lblHesabInfo_Click(object sender, EventArgs e)
        {
            try
            {
                pnlHesabInfo.Visible = true;
                pnlProductInfo.Visible = pnlPublicInfo.Visible = false;
            }
            #region [-  Catch  -]
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            #endregion
        }

        /// <summary>
        /// Shared by the three navigation labels, the only controls wired to it, so the cast to
        /// Label holds; MouseLeave restores the designer colour.
        /// </summary>
        private void lblPublicInfo_MouseEnter(object sender, EventArgs e)
        {
            ((Label)sender).ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
        }

        private async void btnSabt_OnClick(object sender, EventArgs e)
        {
            // F5 and a click can both reach this handler while an earlier save is still
            // awaiting. The disabled button turns away the second entry, and finally
            // re-enables it on every later path.
            if (!btnSabt.Enabled)
                return;

            // res collects the save result or any exception for the finally block. confirmed stays
            // true unless the user declines the change prompt.
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            bool confirmed = true;

            try
            {
                btnSabt.Enabled = false;

                CurrentObject.FullName = txtName.Text;
                CurrentObject.Description = txtDescription.Text;
                CurrentObject.Company = txtCompany.Text;

                // A location row is saved when at least one of Address, City, State, Email or
                // WebSite is non-empty, so a fully blank row is skipped. A row with only City
                // filled is still saved.
                foreach (Control control in pnlLocation.Controls)
                {
                    if (control is UcSarNakhLocation uc &&
                        (!string.IsNullOrEmpty(uc.Address) || !string.IsNullOrEmpty(uc.City) ||
                         !string.IsNullOrEmpty(uc.State) || !string.IsNullOrEmpty(uc.Email) ||
                         !string.IsNullOrEmpty(uc.WebSite)))
                    {
                        // Rows without an ordinal (<= 0) get the record's next one before copying,
                        // and the row keeps it.
                        if (uc.Ordinal <= 0)
                            uc.Ordinal = CurrentObject.GetNextOrdinal();

                        // A fresh detail is built from the factory for every qualifying row,
                        // including rows that were loaded from existing details.
                        var newBnsn = await SarNakhLocationBusiness.GetFactoryAsync(ContextGuid, CurrentObject);

                        newBnsn.Ordinal = uc.Ordinal;
                        newBnsn.Address = uc.Address;
                        newBnsn.City = uc.City;
                        newBnsn.Email = uc.Email;
                        newBnsn.State = uc.State;
                        newBnsn.WebSite = uc.WebSite;

                        await CurrentObject.AddDetailLocationListAsync(newBnsn);
                    }
                }

                // A number row needs a non-empty Number; a row with only a Title is skipped.
                foreach (Control control in pnlNumber.Controls)
                {
                    if (control is UcSarNakhNumber uc &&
                        !string.IsNullOrEmpty(uc.Number))
                    {
                        var newBnsn = await SarNakhNumbersBusiness.GetFactoryAsync(ContextGuid, CurrentObject);

                        newBnsn.Number = uc.Number;
                        newBnsn.Title = uc.Title;

                        await CurrentObject.AddDetailNumbersListAsync(newBnsn);
                    }
                }

                // Only an Edited record asks for confirmation; other statuses save directly.
                // Answering anything but Yes returns early, and the finally block still re-enables
                // the button without closing the dialog.
                if (CurrentObject.ChangeStatus == EntityChangeSt.Edited)
                {
                    string question = Utilities.GetTranslate("مایل به اعمال تغییرات هستید ؟");
                    FrmShowErrorMessage frm = new FrmShowErrorMessage(ContextGuid, question,
                        Utilities.GetTranslate("هشدار سیستم"), MessageBoxButtons.YesNo);

                    if (frm.ShowDialog(this) != DialogResult.Yes)
                    {
                        confirmed = false;
                        return;
                    }
                }

                // Both a failed result from SaveAsync and a caught exception end up in res, so the
                // finally block decides on one value.
                res.AddReturnedValue(await CurrentObject.SaveAsync());
            }
            #region [-  Catch  -]
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            #endregion
            finally
            {
                btnSabt.Enabled = true;

                // Errors are shown only while the form is alive, because the message needs the
                // form as its owner.
                if (res.HasError && !IsDisposed)
                    await this.ShowReturnedSavedFuncInfoAsync(res);

                // The dialog closes with OK only when the save was confirmed and res holds no error.
                if (!IsDisposed && !res.HasError && confirmed)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Escape closes the form without setting DialogResult, while btn_cancel sets Cancel first.
        /// F5 goes through btnSabt, so the Enabled guard in btnSabt_OnClick also applies to the
        /// key.
        /// </summary>
        private void frmUserNew_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                    Close();

                if (e.KeyCode == Keys.F5)
                    btnSabt.PerformClick();
            }
            #region [-  Catch  -]
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            #endregion
        }

        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            #region [-  Catch  -]
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            #endregion
        }

        /// <summary>
        /// Disposes on close so IsDisposed turns true and pending loaders stop before touching
        /// controls; the _isDisposed guard makes later Dispose calls no-ops.
        /// </summary>
        private void frmUserNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void lblPublicInfo_MouseLeave(object sender, EventArgs e)
        {
            ((Label)sender).ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        }

        /// <summary>
        /// Opens the introduction picker; a result other than OK leaves the record unchanged. On OK
        /// the chosen Guid is stored and the name is reloaded.
        /// </summary>
        private async void btnIntroduction_OnClick(object sender, EventArgs e)
        {
            try
            {
                frmIntroductionMethod frm = new frmIntroductionMethod(ContextGuid,
                    ApllicationSettings.APPSettings.Font,
                    ApllicationSettings.APPSettings.RegularFont);
                if (await frm.ShowAsync(this) != DialogResult.OK)
                    return;
                CurrentObject.IntroductionGuid = frm.Current.Guid;


                _introToken?.Cancel();
                // The source also cancels itself after 60000 ms (60 s), so a lookup still running
                // a minute later skips its text update.
                _introToken = new CancellationTokenSource(60000);
                var token = _introToken.Token;


                _ = Task.Run(() => LoadIntroductionAsync(token));
            }
            #region [-  Catch  -]
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            #endregion
        }

        /// <summary>
        /// Clears both the stored Guid and the shown name directly, without a lookup.
        /// </summary>
        private void picRemoveIntroduction_Click(object sender, EventArgs e)
        {
            try
            {
                CurrentObject.IntroductionGuid = null;
                txtIntroduction.Text = "";
            }
            #region [-  Catch  -]
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            #endregion
        }

        /// <summary>
        /// The new blank row takes picAddLocation's width of 480 so it lines up with the other
        /// rows. picAddLocation was added to the panel first, so it stays at the top and new rows
        /// go below it.
        /// </summary>
        private void picAddLocation_Click(object sender, EventArgs e)
        {
            try
            {
                UcSarNakhLocation uc = new UcSarNakhLocation()
                {
                    Width = picAddLocation.Width
                };
                _ = Task.Run(() => uc.InitAsync(ContextGuid, null));
                uc.OnDeleteRequest += Uc_OnDeleteRequest;
                pnlLocation.Controls.Add(uc);
            }
            #region [-  Catch  -]
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            #endregion
        }

        /// <summary>
        /// Adds a blank number row the same way, wired to UcNumber_OnDeleteRequest so it can be
        /// removed again.
        /// </summary>
        private void picAddNumber_Click(object sender, EventArgs e)
        {
            try
            {
                UcSarNakhNumber uc = new UcSarNakhNumber()
                {
                    Width = picAddNumber.Width
                };
                _ = Task.Run(() => uc.InitAsync(ContextGuid, null));
                uc.OnDeleteRequest += UcNumber_OnDeleteRequest;
                pnlNumber.Controls.Add(uc);
            }
            #region [-  Catch  -]
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            #endregion
        }

        #endregion
    }
}
