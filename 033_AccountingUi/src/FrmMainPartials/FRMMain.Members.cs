using System.Threading;
using System.Windows.Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.Settings.Accounting;

namespace AccountingUi.FrmMainPartials
{
    /// <summary>
    /// What the main window's event pieces (FRMMainEvents) read by short names: the settings, the
    /// fiscal year, the signed-in cashier and user, and the window's own token (each read fresh);
    /// and the translation and owner-visibility helpers the menu pieces call unqualified.
    /// </summary>
    public partial class FRMMain
    {
        private AccGlobalSettings setting => LocalSettingBusiness.GetSetting(ContextGuid);

        /// <summary>The number of the open fiscal year (0 before one is set).</summary>
        private int year => _current?.MaliYear ?? 0;

        private CashierBusiness currentcashier => CashierBusiness.GetCurrentCashierTask(ContextGuid);

        private CashierBusiness cashier => currentcashier;

        private UserAccBusiness currentUser => currentcashier?.GetUser();

        /// <summary>Cancelled when the window is disposed.</summary>
        private CancellationToken token => Token;

        private static string GetTranslate(string text) => PacketParser.Utilities.GetTranslate(text);

        private static void CheckVisibility(IWin32Window owner) => FormCustom.Utilities.CheckVisibility(owner);

        /// <summary>Runs action on control's thread (at once when already on it); nothing once it is disposed.</summary>
        private static void InvokeIfRequired(Control control, System.Action action)
        {
            if (control == null || control.IsDisposed || action == null)
                return;
            if (control.InvokeRequired)
                control.BeginInvoke(action);
            else
                action();
        }
    }
}
