/*
 * Shows a collapsible pane with a drop-down of tax result values and exposes the chosen value as
 * Result. When the pane loads, LoadDataAsync fills the combo's binding source on the UI thread
 * with one display item per EnTaxResult value and selects the first. Selection changes, visibility
 * or enabled changes, and expand or collapse all call UpdateStatus, which recomputes Result.
 * Enable follows the pane's expanded state, so a hidden or collapsed control reports None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer.Models.Tax;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Report.UC
{
    public partial class UcTaxResault
    {
        public EnTaxResult Result { get; private set; }

        private bool _enable;
        public bool Enable
        {
            get => _enable;
            // The assigned value is ignored and the setter copies UcPane1.Expand instead, so
            // Enable = Enable elsewhere refreshes it from the pane.
            set => _enable = UcPane1.Expand;
        }



        public UcTaxResault()
        {
            try
            {


                InitializeComponent();
                // Moves PanelUser from the control itself into the pane's MainPanel and pins it to
                // the panel's top.
                UcPane1.MainPanel.Controls.Add(PanelUser);
                PanelUser.Top = 0;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        public void UcPane1_OnCollapse()
        {
            // Enable is refreshed from the pane before UpdateStatus reads it; in the other order,
            // Result would be computed from the previous state.
            Enable = Enable;
            UpdateStatus();
        }

        public void UcPane1_OnExpand()
        {
            Enable = Enable;
            UpdateStatus();
        }
        private void UcPane1_Resize(object sender, EventArgs e)
        {
            Size = UcPane1.Size;
        }

        private async Task LoadDataAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
                var result = new List<TaxResultForDisplay>();

                foreach (EnTaxResult item in Enum.GetValues(typeof(EnTaxResult)))
                {
                    result.Add(new TaxResultForDisplay(item));
                }
                // Polls every 100 ms because BeginInvoke needs a window handle, and stops early if
                // the control is disposed or the token is cancelled.
                while ((!IsHandleCreated) && (!IsDisposed) && !token.IsCancellationRequested)
                    await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Checked again because the control can be disposed or the token cancelled
                        // between queuing this delegate and running it.
                        if (IsDisposed || token.IsCancellationRequested) return;

                        TaxResultBusinessBindingSource.DataSource = result;
                        if (result?.Any() == true)
                            cmbStatus.SelectedIndex = 0;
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
        public async void UCUser_Load(object sender, EventArgs e)
        {
            try
            {
                // The source cancels after 60000 ms, so the handle wait in LoadDataAsync lasts at
                // most 60 seconds.
                var token = new CancellationTokenSource(60000).Token;

                await LoadDataAsync(token);

                Enable = Enable;
                Size = UcPane1.Size;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }





        private void UCUser_Changed(object sender, EventArgs e)
        {
            UpdateStatus();
        }
        private void UpdateStatus()
        {
            Result = !Visible || !Enable ? EnTaxResult.None : (TaxResultBusinessBindingSource?.Current as TaxResultForDisplay)?.TaxResult ?? EnTaxResult.None;

        }

        private bool _isDisposed;
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag makes repeated Dispose calls return early.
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
    }
}
