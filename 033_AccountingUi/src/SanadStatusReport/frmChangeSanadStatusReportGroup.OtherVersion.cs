#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

#endregion

namespace AccountingUi.SanadStatusReport;

public partial class frmChangeSanadStatusReportGroup : CacheBaseForm
{
    private bool _isDisposed;

    public IEnumerable<GardeshHesabBusiness>? ListGardesh { get; private set; }

    /// <summary>
    /// This becomes true as soon as this class's Dispose starts, even if the base flag is not set
    /// yet.
    /// </summary>
    public new bool IsDisposed => base.IsDisposed || this._isDisposed;

    private async Task SetDataAsync()
    {
        try
        {
            // 1. Check if the source is empty
            if (this.ListGardesh?.Any() != true) return;

            // 2. Grouping phase
            var groupedData = this.ListGardesh.GroupBy(q => q.AsType);

            // Check if there are any groups
            if (groupedData?.Any() != true) return;


            // The token cancels itself after 60 seconds. Both the handle wait and the UI step give
            // up once it fires, and each status editor receives it too.
            var cancellationToken = new CancellationTokenSource(60000).Token;

            // 3. Readiness check
            // We check both handle creation and disposal state
            while (!this.IsHandleCreated)
            {
                // This runs on a pool thread from the constructor, before the window exists, and
                // BeginInvoke needs a handle, so it polls every 100 ms.
                await Task.Delay(100);
                // The form may be closed before it is ever shown.
                if (this.IsDisposed || cancellationToken.IsCancellationRequested) return;
            }

            // Final guard check before entering UI thread logic
            if (this.IsDisposed || cancellationToken.IsCancellationRequested) return;

            // 4. UI Execution Phase
            BeginInvoke((Action)(() =>
            {
                // Secondary safety check inside the invoke
                if (this.IsDisposed || cancellationToken.IsCancellationRequested) return;

                try
                {
                    // GroupBy is deferred, so ListGardesh is grouped again here on the UI thread.
                    foreach (var group in groupedData)
                    {
                        // Extract the Guids of the group
                        var validGuids = group.Select(q => q.AsGuid ?? Guid.Empty);

                        if (validGuids?.Any() == true)
                        {
                            var newItem = new UcChangeSanadStatus();
                            // InitAsync is not awaited, so the editor is added to the panel while
                            // it may still be loading.
                            newItem.InitAsync(
                                this.ContextGuid,
                                group.Key, // This is 'AsType' (Document Type)
                                validGuids, // The Guids of the group
                                false,
                                cancellationToken);
                            // Add control to the UI
                            this.pnlContent.Controls.Add(newItem);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Log the exception for debugging purposes
                    Serilog.Log.Error(ex, "");
                }
            }));
        }
        catch (Exception ex)
        {
            // Log the exception for debugging purposes
            Log.Error(ex, "");
        }
    }

    // Override the Dispose method to clean up resources
    protected override void Dispose(bool disposing)
    {
        // A repeated call returns at once, so the components and the base are disposed only once.
        try
        {
            // Check if the instance has already been disposed
            if (this._isDisposed) return;

            // Mark as disposed
            this._isDisposed = true;

            // Perform cleanup logic here to release resources
            this.components?.Dispose();

            // Call the base class Dispose method
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            // Log the exception for debugging purposes
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// The constructor returns before the editors exist; SetDataAsync adds them later.
    /// </summary>
    public frmChangeSanadStatusReportGroup(string contextGuid, IEnumerable<GardeshHesabBusiness>? lst) : base(contextGuid)
    {
        try
        {
            // Initialize the components for the form
            InitializeComponent();

            // Assign the input collection to the property.
            this.ListGardesh = lst;

            // set data in panel 
            _ = Task.Run(this.SetDataAsync);
        }
        catch (Exception ex)
        {
            // Log the exception for debugging purposes
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// KeyPreview is on, so the form sees these keys before its child controls do.
    /// </summary>
    private void frmChangeSanadStatusReportGroup_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    this.btn_cancel.PerformClick();
                    break;

                case Keys.F5:
                    this.btnSabt.PerformClick();
                    break;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void btnSabt_OnClick(object? sender, EventArgs e)
    {
        var toDo = new ReturnedSaveFuncInfo();
        var waiter = new Waiter("درحال بروزرسانی اسناد ...", this, null, false, EnWaiterType.ProgressBar);
        // The button is disabled so a second click cannot start another save while this one is
        // awaited.
        this.btnSabt.Enabled = false;
        try
        {
            foreach (var control in this.pnlContent.Controls)
            {
                // Try casting the generic control to UcChangeSanadStatus
                if (control is not UcChangeSanadStatus currentItem) continue;
                // Editors are saved one at a time in panel order. If one throws, the rest are not
                // saved.
                var result = await currentItem.SaveAsync();
                toDo.AddReturnedValue(result);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            toDo.AddReturnedValue(ex);
        }
        finally
        {
            waiter?.Dispose();
            this.btnSabt.Enabled = true;
            // When there are errors the dialog stays open so the user can try again.
            if (toDo.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(toDo, "پیغام سیستم");
            }
            else
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
    }

    private void btn_cancel_OnClick(object? sender, EventArgs e)
    {
        try
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        catch (Exception ex)
        {
            // Log the exception for debugging purposes
            Serilog.Log.Error(ex, "");
        }
    }
}
