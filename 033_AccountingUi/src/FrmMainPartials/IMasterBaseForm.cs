/*
 * Describes a main form host: the CacheBaseForm itself, status and information labels, scale and
 * background menu items, a version string, and four asynchronous operations. Three of these
 * operations take a CancellationToken, while InitDashboardAsync takes only an ENSource, so this
 * contract gives it no way to be cancelled.
 */
using FormCustom.Cache;
using PacketParser.Entities;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.FrmMainPartials;

public interface IMasterBaseForm
{
    #region Form Components

    CacheBaseForm Form { get; }
    Label LblLastStatus { get; }
    Label LblDate { get; }
    Label LblDatabaseName { get; }
    Label LblVersion { get; }
    Label LblLkSerial { get; }
    ToolStripMenuItem ScaleMenu { get; }
    ToolStripSeparator ScaleMenuSeprator { get; }
    ToolStripMenuItem ChangeBackgroundByUserMenu { get; }
    ToolStripMenuItem DefaultBackground1Menu { get; }
    ToolStripMenuItem DefaultBackground2Menu { get; }
    ToolStripMenuItem DefaultBackground3Menu { get; }
    ToolStripMenuItem DefaultBackground4Menu { get; }
    string Version { get; }
    #endregion Form Components

    Task UpdateUserAccessAsync(CancellationToken token);
    Task InitDashboardAsync(ENSource source);
    Task InitVisitPriodAsync(ENSource source, CancellationToken token);
    Task BazsazyDataAsync(CancellationToken token);
}
