/*
 * Provides a dialog that adds or edits the account group object handed to the constructor, where
 * an empty Guid means a new record. The constructor sets the title and starts SetDataAsync on the
 * thread pool. That method loads the account types and then marshals onto the UI thread to fill
 * bindHesabType and select a type. Each type selection raises bindHesabType_CurrentChanged, which
 * puts either the saved code or the next code for that type into nudCode. Confirming writes the
 * field values back into that same object, saves it, and closes with OK unless the save reports
 * errors.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Setting.Key.Key;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using Serilog;

namespace AccountingUi.HesabGroup;

public partial class frmHesabGroupMain : AccountingBaseForm
{
    /// <summary>
    /// Set once disposal starts, so a second Dispose call, from FormClosed or the cancel button,
    /// returns without doing anything.
    /// </summary>
    private bool _isDispose;

    public bool IsDisposed => _isDispose || base.IsDisposed;

    /// <summary>
    /// The caller's own instance; btnOkk_OnClick changes it in place, so the caller sees the edits
    /// after the dialog closes.
    /// </summary>
    private readonly HesabGroupBusiness _cls;

    public HesabTypeBusiness Current { get; private set; } = default!;


    private TaskCompletionSource<bool> _taskCompletion = new TaskCompletionSource<bool>();

    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDispose) return;
            _isDispose = true;

            this.components?.Dispose();

            base.Dispose(disposing);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Runs off the UI thread, so controls are touched only inside BeginInvoke; because BeginInvoke
    /// needs a window handle, the loop polls every 100 ms until one exists or the form is disposed
    /// or cancelled.
    /// </summary>
    private async Task SetDataAsync(CancellationToken token = default)
    {
        try
        {
            var typeGroup = HesabTypeBusiness.GetAll(ContextGuid, false);

            if (IsDisposed || token.IsCancellationRequested) return;

            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
            }

            if (IsDisposed || token.IsCancellationRequested) return;

            BeginInvoke((Action)(() =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested) return;

                    // Replacing the data source makes a type current and raises
                    // bindHesabType_CurrentChanged.
                    bindHesabType.DataSource = typeGroup?.ToSortableBindingList(token);


                    if (_cls.Guid != Guid.Empty)
                    {
                        nudCode.Value = _cls.Code;
                        // Changing the selected type fires bindHesabType_CurrentChanged, which keeps
                        // the saved code while the saved type is selected.
                        ComHesabType.SelectedValue = _cls.TypeGuid;
                    }
                    else
                    {
                        // A new record starts on the Darayi type, and the change event then fills
                        // in that type's next code.
                        ComHesabType.SelectedValue = ParentDefaults.HesabTypeGuids.Darayi;
                    }


                    txtName.Text = _cls?.Name;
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


    public frmHesabGroupMain
    (
        string contextGuid,
        HesabGroupBusiness hesabGroup
    ) : base(contextGuid)
    {
        try
        {
            InitializeComponent();

            _cls = hesabGroup;

            if (_cls.Guid == Guid.Empty)
            {
                Text = "افزودن گروه حساب ";
            }
            else
            {
                Text = "ویرایش گروه حساب";
            }

            // The task is discarded; SetDataAsync logs its own exceptions.
            _ = Task.Run
                    (
                        () => SetDataAsync()
                    );
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void frmHesabGroupMain_FormClosed(object sender, FormClosedEventArgs e)
    {
        Dispose(true);
    }

    /// <summary>
    /// Esc and F5 act as the cancel and confirm buttons; any other key goes to KeyManagment.
    /// </summary>
    private async void frmHesabGroupMain_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:

                    btnCan.PerformClick();
                    e.Handled = true;
                    return;

                case Keys.F5:

                    btnOkk.PerformClick();
                    e.Handled = true;
                    return;
            }

            var key = new KeyManagment(ContextGuid, this);

            await key.PressAsync(e);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private async void bindHesabType_CurrentChanged(object sender, EventArgs e)
    {
        try
        {
            // Runs on every selection change, including the ones made by SetDataAsync.
            Current = (HesabTypeBusiness)bindHesabType.Current;
            var nextCode = await HesabGroupBusiness.GetNextCodeHesabGroupAsync(contextGuid: ContextGuid, Current.Guid);
            // Example: an existing group with code 12 under type A shows 12 while A is selected,
            // shows B's next free code when B is chosen, and shows 12 again when A is reselected.
            nudCode.Value = _cls.Guid != Guid.Empty && Current.Guid == _cls.TypeGuid ? _cls.Code : nextCode;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private async void btnOkk_OnClick(object sender, EventArgs e)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {

            if (_cls.Guid == Guid.Empty)
            {
                _cls.Guid = Guid.NewGuid();
                _cls.Status = true;
            }

            _cls.Name = txtName.Text;
            _cls.Code = (int)nudCode.Value;
            // Throws if no type is selected; the catch block records the exception in res, so it
            // is shown to the user.
            _cls.TypeGuid = (Guid)ComHesabType.SelectedValue!;


            res.AddReturnedValue(await _cls.SaveAsync(system));
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }
        finally
        {
            // On any error the form stays open and shows the messages; otherwise it closes with
            // DialogResult.OK.
            if (res.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(res);
            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

    }

    /// <summary>
    /// Disposes the form without setting DialogResult.
    /// </summary>
    private void btnCan_OnClick(object sender, EventArgs e)
    {
        Dispose(true);
    }
}
