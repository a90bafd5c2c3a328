/*
 * Shows a dialog that adds or edits a depot record held in a DepotBusiness object. The constructor
 * starts a background task that waits for the window handle, then marshals to the UI thread to
 * fill the name, description and negative-stock option from the object. The confirm button, or F5,
 * copies the controls back into the same object, saves it and closes with DialogResult.OK, or
 * shows the errors and stays open. Dispose cancels the shared token source so a pending fill does
 * nothing once the form is gone.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.Properties;
using EntityCache.Business;
using FormCustom;
using FormCustom.Forms;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Products.Depot;

public partial class FRMAnbar : AccountingBaseForm
{
    #region Ctor

    public FRMAnbar(string contextGuid, DepotBusiness obj) : base(contextGuid)
    {
        try
        {
            InitializeComponent();

            _depot = obj;

            // The 60000 ms timeout cancels the token on its own, so the handle-polling loop ends
            // even if the window never gets a handle.
            _setDataToken = new CancellationTokenSource(60000);
            var token = _setDataToken.Token;

            Task.Run(() => SetDataAsync(token));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #endregion Ctor

    #region Properties

    /// <summary>
    /// Hides the base property so code in this class also treats the form as gone once Dispose has
    /// set _isDisposed.
    /// </summary>
    public new bool IsDisposed => base.IsDisposed || _isDisposed;

    #endregion properties

    #region Methods

    private async Task SetDataAsync(CancellationToken token)
    {
        try
        {
            // BeginInvoke needs a window handle, so this checks every 100 ms and exits if the form
            // is disposed or the token is cancelled meanwhile.
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
            }

            if (IsDisposed || token.IsCancellationRequested) return;

            BeginInvoke(new Action(() =>
            {
                // Checked again on the UI thread because the form may close between queuing and
                // running this delegate.
                if (IsDisposed || token.IsCancellationRequested) return;

                try
                {
                    // An empty Guid marks a new depot; its fields stay blank and the designer
                    // default, rbtnWarning, stays checked.
                    if (_depot.Guid == Guid.Empty)
                    {
                        Text = PacketParser.Utilities.GetTranslate("افزودن انبار");
                    }
                    else
                    {
                        Text = PacketParser.Utilities.GetTranslate("ویرایش انبار");

                        txtName.Focus();
                        txtDescription.Text = _depot.Description;
                        txtName.Text = _depot.Name;

                        // The stored state maps to buttons as None or Warning to rbtnNone, Error
                        // to rbtnError and ErrorOfData to rbtnWarning; saving reverses this, so a
                        // stored Warning is written back as None.
                        switch (_depot.NegativeAmount)
                        {
                            case ReturnedState.None
                                or ReturnedState.Warning:
                                rbtnNone.Checked = true;
                                break;
                            case ReturnedState.Error:
                                rbtnError.Checked = true;
                                break;
                            case ReturnedState.ErrorOfData:
                                rbtnWarning.Checked = true;
                                break;
                        }
                    }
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

    #endregion Methods

    protected override void Dispose(bool disposing)
    {
        try
        {
            // FormClosed also calls Dispose(true), so the flag stops a second call from cancelling
            // or disposing twice.
            if (_isDisposed) return;
            _isDisposed = true;

            // Cancelling before disposing lets a queued SetDataAsync delegate see the token as
            // cancelled and return.
            _setDataToken?.Cancel();
            _setDataToken?.Dispose();
            _setDataToken = null;

            components?.Dispose();

            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #region Events

    public void FRMEdit_Anbar_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Escape)
                Close();

            if (e.KeyCode == Keys.F5)
                btnSabt.PerformClick();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public async void btn_sabt_Click(object sender, EventArgs e)
    {
        var ret = new ReturnedSaveFuncInfo();

        try
        {
            // A new depot gets its Guid here, so a failed save retried from the same form reuses
            // that Guid.
            if (_depot.Guid == Guid.Empty)
                _depot.Guid = Guid.NewGuid();

            _depot.Name = PacketParser.Text.FixString(txtName.Text).Trim();
            _depot.Description = txtDescription.Text;
            _depot.Status = true;
            _depot.Modified = DateTime.Now;
            _depot.ServerStatus = ServerStatusForClient.ForeReSave;

            if (rbtnError.Checked)
                _depot.NegativeAmount = ReturnedState.Error;
            else if (rbtnWarning.Checked)
                _depot.NegativeAmount = ReturnedState.ErrorOfData;
            else
                _depot.NegativeAmount = ReturnedState.None;

            // Any exception is caught below and added to ret, so the finally block can report it
            // instead of closing.
            ret.AddReturnedValue(await _depot.SaveAsync(system, default, true), ReturnedState.None);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        finally
        {
            if (ret.HasError)
                await this.ShowReturnedSavedFuncInfoAsync(ret, title: "پیغام سیستم");
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }

    private void FRMAnbar_FormClosed(object? sender, FormClosedEventArgs e)
    {
        Dispose(true);
    }

    private void txtName_Enter(object sender, EventArgs e)
    {
        try
        {
            // Shared by both text boxes, so the sender decides which box changes colour.
            if (sender is not TextBox txtBox)
                return;

            txtBox.BackColor = APPSettings.TXTBackColorFocusedV6;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void txtName_Leave(object sender, EventArgs e)
    {
        try
        {
            if (sender is not TextBox txtBox)
                return;

            txtBox.BackColor = APPSettings.TXTColorLosetFocuse;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void txtName_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // Return moves focus to the next control by sending a Tab keystroke.
            if (e.KeyCode == Keys.Return)
                SendKeys.Send("{Tab}");
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #endregion Events

    #region Fields

    private DepotBusiness _depot;

    private bool _isDisposed;

    private CancellationTokenSource? _setDataToken;

    #endregion Fields
}
