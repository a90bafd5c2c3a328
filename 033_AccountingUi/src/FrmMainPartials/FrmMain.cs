/*
 * Declares IMasterBaseForm, the main form's contract. It exposes a CacheBaseForm, labels for
 * status, date, database name and version, the scale and background menu items, and a version
 * string. It also defines async steps for user access, the dashboard, the currency dashboard,
 * notifications and BazsazyDataAsync. Every step except InitDashboardAsync takes a
 * CancellationToken, and two steps take an ENSource. The file also defines MouseAction, with Enter
 * at 0 and Leave at 1.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Cache;
using PacketParser.Entities;

namespace AccountingUi.FrmMainPartials
{
    public interface IMasterBaseForm
    {
        CacheBaseForm Form { get; }
        Label LblLastStatus { get; }
        Label LblDate { get; }
        Label LblDatabaseName { get; }
        Label LblVersion { get; }
        ToolStripMenuItem ScaleMenu { get; }
        ToolStripSeparator ScaleMenuSeprator { get; }
        ToolStripMenuItem ChangeBackgroundByUserMenu { get; }
        ToolStripMenuItem DefaultBackground1Menu { get; }
        ToolStripMenuItem DefaultBackground2Menu { get; }
        ToolStripMenuItem DefaultBackground3Menu { get; }
        ToolStripMenuItem DefaultBackground4Menu { get; }
        string Version { get; }
        Task UpdateUserAccessAsync(CancellationToken token);
        Task InitDashboardAsync(ENSource source);
        Task InitCurrencyDashboardAsync(CancellationToken token);
        Task InitNotificationAsync(ENSource source, CancellationToken token);
        Task BazsazyDataAsync(CancellationToken token);
    }

    public enum MouseAction
    {
        Enter = 0,
        Leave = 1
    }
}
