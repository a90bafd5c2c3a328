/*
 * Offers a choice between two fee amounts for an IHasWage item: the item's own WagePrice on
 * btnUser, and the wage passed in on btnSystem. The constructor stores its inputs and starts
 * SetDataAsync on a thread-pool task. That task awaits a WageBusiness lookup, waits for the window
 * handle, then sets the button captions on the UI thread. The user button copies the item's price
 * into Wage, while the system button keeps the passed value; both close with OK. Cancel may first
 * show frmSelectWage, and closing the form disposes it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business.Global;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Khazane;
using Serilog;

namespace AccountingUi.Wage
{
    /// <summary>
    /// Pairs an EnWageType with its display text, which GetDisplay recomputes on each read of
    /// TypeName.
    /// </summary>
    public class WageTypeForDisplay
    {
        public EnWageType Type { get; private set; }
        public string TypeName { get { return PacketParser.Utilities.GetDisplay(Type); } }
        public WageTypeForDisplay(EnWageType _type)
        {
            Type = _type;
        }
    }

    /// <summary>
    /// Same pattern for EnWageCalculationMethod; the constructor argument named _currency holds the
    /// calculation method.
    /// </summary>
    public class WageCalculationMethodForDisplay
    {
        public EnWageCalculationMethod CalculationMethod { get; private set; }
        public string CalculationMethodName { get { return PacketParser.Utilities.GetDisplay(CalculationMethod); } }
        public WageCalculationMethodForDisplay(EnWageCalculationMethod _currency)
        {
            CalculationMethod = _currency;
        }
    }

    public partial class frmWageDialog : FormCustom.Cache.CacheBaseForm
    {
        /// <summary>
        /// Set on the first Dispose call so that later calls return at once; IsDisposed merges it
        /// with the base flag so the background task can stop.
        /// </summary>
        private bool _isDisposed;

        public IHasWage Havale { get; private set; }
        public decimal Wage { get; private set; }
        public IMenuAccess Access { get; private set; }
        public bool IsDisposed { get => base.IsDisposed || _isDisposed; }

        private async Task SetDataAsync()
        {
            try
            {
                // The token source cancels itself after 60,000 ms, so the handle wait below gives
                // up after about one minute.
                var cancellationTokenSource = new CancellationTokenSource(60_000);
                var token = cancellationTokenSource.Token;

                await WageBusiness.GetAsync(ContextGuid, Havale?.WageGuid ?? Guid.Empty);

                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists;
                // for example, a handle created after 250 ms ends the loop on its third pass.
                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                } while (IsHandleCreated == false);

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // Queues caption updates onto the UI thread; the form may close between queuing
                // and running, hence the repeated check inside.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        // N0 gives group separators and no decimals, so a price of 12500.75
                        // appears as 12,501 followed by the shortcut hint, with separators
                        // following the current culture.
                        btnUser.DisplayText = $"{Havale?.WagePrice ?? decimal.Zero:N0} (F5)";
                        btnSystem.DisplayText = $"{Wage:N0} (F6)";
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

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;

                if (disposing)
                {
                    components?.Dispose();
                }

                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// SetDataAsync catches its own exceptions, so the fire-and-forget task does not fault;
        /// captions stay empty until it finishes.
        /// </summary>
        public frmWageDialog(string contextGuid, IHasWage _havale, decimal wage, IMenuAccess _menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Havale = _havale;
                Wage = wage;
                Access = _menu;

                System.Threading.Tasks.Task.Run(SetDataAsync);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void btnHavaleWage_OnClick(object sender, EventArgs e)
        {
            try
            {
                // With no item, the chosen wage becomes zero.
                Wage = Havale?.WagePrice ?? decimal.Zero;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void btnWagePrice_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Wage keeps the value given to the constructor.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }


        private async void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Looks up the stored fee by the item's WageGuid, or Guid.Empty when there is no
                // item.
                var wageModel = await WageBusiness.GetAsync(ContextGuid, Havale?.WageGuid ?? Guid.Empty);
                // With no stored fee found, the dialog closes without the selection screen.
                if (wageModel != null)
                {
                    frmSelectWage frm = new frmSelectWage(ContextGuid, Havale, wageModel.Type, Access);
                    frm.ShowDialog(this);
                }

                // Cancel is the result whether or not the selection screen was shown.
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void frmWageDialog_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyPreview is on, so these keys reach the form even while a button has focus;
                // F5, F6 and Esc match the three buttons.
                switch (e.KeyCode)
                {
                    case Keys.F5:
                        btnUser.PerformClick();
                        break;
                    case Keys.F6:
                        btnSystem.PerformClick();
                        break;
                    case Keys.Escape:
                        btnCancel.PerformClick();
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// فرم بسته شد، رهاسازی منابع فرم
        /// </summary>
        private void frmWageDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Releases the form's resources as soon as it closes; the _isDisposed guard makes any
            // later Dispose call harmless.
            Dispose(true);
        }
    }
}
