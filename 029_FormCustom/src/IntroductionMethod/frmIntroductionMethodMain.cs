/*
 * Edits the name of one IntroductionMethodBusiness record handed to the constructor and saves it
 * through SaveRangeAsync. Confirm (button or F5) and cancel (button or Esc) set DialogResult and
 * close the form. Closing calls Dispose, which a flag limits to a single run.
 */
using EntityCache.Business.Global;
using PacketParser.Entities;
using Serilog;
using System;
using System.Windows.Forms;

namespace FormCustom.IntroductionMethod;

public partial class frmIntroductionMethodMain : AccountingBaseForm
{
    /// <summary>
    /// Set on the first Dispose call so that later calls return early.
    /// </summary>
    private bool _isDisposed;
    private IntroductionMethodBusiness _cls;
    /// <summary>
    /// Hides the base property so callers see the form as disposed as soon as the flag is set.
    /// </summary>
    public new bool IsDisposed => _isDisposed || base.IsDisposed;

    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed) return;
            _isDisposed = true;

            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #region Constructors

    public frmIntroductionMethodMain(string contextGuid, IntroductionMethodBusiness _obj) : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            _cls = _obj;
            txtName.Text = _cls?.Name ?? "";
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #endregion

    private async void btnSabt_OnClick(object sender, EventArgs e)
    {
        var res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
        try
        {
            // An empty Guid marks a new record, which gets a fresh Guid, a timestamp and an active
            // status. Existing records keep their own values.
            if (_cls.Guid == Guid.Empty)
            {
                _cls.Guid = Guid.NewGuid();
                _cls.Modified = DateTime.Now;
                _cls.Status = true;
            }

            _cls.Name = txtName.Text;
            // Assigned on every save, whether the record is new or existing.
            _cls.ServerStatus = ServerStatusForClient.DoOperationInOwnServer;

            // Save errors and exceptions caught below both collect in res. The finally block can
            // then take one of two paths: show the messages and keep the form open, or return OK
            // and close.
            res.AddReturnedValue(await IntroductionMethodBusiness.SaveRangeAsync(system, default, new[] { _cls }));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }
        finally
        {
            if (res.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم", nameof(btnSabt_OnClick));
            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }

    private void btn_cancel_OnClick(object sender, EventArgs e)
    {
        try
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void frmIntroductionMethodMain_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case Keys.F5:
                    // PerformClick sends the shortcut through the same handler as a mouse click.
                    btnSabt.PerformClick();
                    break;

                case Keys.Escape:
                    btn_cancel.PerformClick();
                    break;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void frmIntroductionMethodMain_FormClosed(object sender, FormClosedEventArgs e)
    {
        // Because of the flag in Dispose, any later call returns at once.
        Dispose(true);
    }
}
