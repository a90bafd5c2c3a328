/*
 * Builds a dialog that shows active placements grouped into one tab per top-level hall and returns
 * the ones the user checks. The constructor starts LoadDataAsync on the thread pool with a token
 * that cancels after 60 seconds or when the form is disposed. LoadDataAsync fetches halls and
 * placements, then marshals tab creation to the UI thread and starts one FillPlacementAsync per
 * tab to add the placement controls. OK reads the IsChecked flags from the shared placementList
 * field; Cancel just closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting.Bill;
using EntityCache.Business.Accounting.Bill.Reports;
using EntityCache.Business.Accounting.Hotel;
using FormCustom;
using PacketParser.Filters.Hotel;
using Serilog;

namespace AccountingUi.Sell_.Forms.Placement;

public partial class frmPlacementSelect : AccountingBaseForm
{
    /// <summary>
    /// Filled only by the OK button; stays null if the dialog is cancelled.
    /// </summary>
    public List<PlacementReportsBusiness>? SelectedPlacementList { get; private set; }
    /// <summary>
    /// Placements whose Guids are listed here are left out of the choices.
    /// </summary>
    public List<Guid>? SelectedPlacementGuidList { get; private set; }

    private bool _isDisposed;
    private CancellationTokenSource? _loadDataToken;
    /// <summary>
    /// Shared between the loader and the OK handler; it can be a deferred Where query, so the OK
    /// handler enumerates it again.
    /// </summary>
    private IEnumerable<PlacementReportsBusiness?>? placementList;
    /// <summary>
    /// True as soon as Dispose begins, before the base form finishes disposing, so background
    /// checks stop early.
    /// </summary>
    public bool IsDisposed => _isDisposed || base.IsDisposed;

    private async Task LoadDataAsync(CancellationToken token)
    {
        try
        {
            var allHallList = await HallBusiness.GetAllAsync(ContextGuid, new HallFilter
            {
                Status = true,
            }, token);

            // Top-level halls are those with a null or empty MasterGuid, sorted by title to set
            // the tab order.
            var hallList = allHallList
                ?.Where(q => (q.MasterGuid ?? Guid.Empty) == Guid.Empty)
                .OrderBy(q => q.Title);
                
            // With no top-level hall there are no tabs, so placements are not loaded at all.
            if (IsDisposed || token.IsCancellationRequested || !(hallList?.Any() ?? false))
            {
                return;
            }

            placementList = await PlacementBusiness.GetAllAsync(ContextGuid, new RoomFilter
            {
                Status = true,
            }, token);

            // Hides placements the caller has already chosen, so the same placement cannot be
            // picked twice.
            if (SelectedPlacementGuidList?.Any() ?? false)
            {
                placementList = placementList?.Where(q => !SelectedPlacementGuidList.Contains(q!.Guid));
            }

            // BeginInvoke needs a window handle; this polls every 100 ms until the form has been
            // shown, or stops on cancel or dispose.
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
            }
            
            if (IsDisposed || token.IsCancellationRequested)
            {
                return;
            }
            
            // Creates the tabs on the UI thread, because controls must not be touched from the
            // pool thread.
            BeginInvoke(new Action(() =>
            {
                // Checked again because cancel or close can happen between the queueing and the
                // running of this delegate.
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                
                try
                {
                    foreach (var hall in hallList)
                    {
                        var tabPage = new TabPage
                        {
                            Text = hall.Title,
                            Name = $"tabPage{hall.Guid}",
                            BackColor = Color.White,
                        };
                        
                        tabControl1.TabPages.Add(tabPage);
                        
                        var fp = new FlowLayoutPanel
                        {
                            Name = $"flp_{hall.Guid}",
                            Dock = DockStyle.Fill,
                            BackColor = Color.Transparent
                        };
                        
                        tabPage.Controls.Add(fp);
                        
                        // Collects the Guids whose placements belong on this tab, starting with
                        // the hall itself.
                        var masterGuidList = new List<Guid> { hall.Guid };
                        
                        // Loops over a snapshot, so only the hall's direct children are added. For
                        // hall A with children B and C, the list becomes [A, B, C], but a child of
                        // B is not added.
                        foreach (var guid in masterGuidList
                                     .ToList())
                        {
                            if (guid != Guid.Empty)
                            {
                                var hall1 = allHallList?.Where(q => (q.MasterGuid ?? Guid.Empty) == guid);

                                if (!(hall1?.Any() ?? false))
                                {
                                    continue;
                                }
                                
                                masterGuidList.AddRange(hall1.Select(p => p.Guid));
                            }
                        }
                        
                        // Matches a placement by its MasterGuid, with null counting as empty.
                        var tempList = placementList?.Where(q => masterGuidList.Contains(q!.MasterGuid ?? Guid.Empty))
                            .ToList();

                        // Each tab is filled on its own; this call is not awaited, so its errors
                        // are only logged inside FillPlacementAsync.
                        _ = Task.Run(() => FillPlacementAsync(fp, tempList!, token));
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task FillPlacementAsync(FlowLayoutPanel pnl, List<PlacementReportsBusiness>? list, CancellationToken token)
    {
        try
        {
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
            }
            
            if (IsDisposed || token.IsCancellationRequested)
            {
                return;
            }

            BeginInvoke(new Action(() =>
            {
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                
                try
                {
                    // Leaves the panel as it is if it already holds controls.
                    if (pnl.Controls.Count > 0)
                    {
                        return;
                    }

                    // Shows the placements in ascending Number order.
                    list = list?.OrderBy(q => q.Number).ToList();

                    var tempList = new List<UcPlacementSelect>();

                    foreach (var placement in list!)
                    {
                        var uc = new UcPlacementSelect();

                        uc.Init(ContextGuid, placement);

                        tempList.Add(uc);
                    }

                    // Adds all controls in one AddRange call rather than one call per control.
                    pnl.Controls.AddRange(tempList.ToArray());
                    pnl.AutoScroll = true;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            // Dispose can run twice, from FormClosed and from the normal close path, so the second
            // call returns here.
            if (_isDisposed)
            {
                return;
            }
                
            _isDisposed = true;
                
            // Cancelling first makes any pending loader or BeginInvoke delegate return without
            // touching disposed controls.
            _loadDataToken?.Cancel();
            _loadDataToken?.Dispose();
            _loadDataToken = null;
                
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    public frmPlacementSelect(string contextGuid, List<Guid>? selectedPlacementGuids) : base(contextGuid)
    {
        try
        {
            InitializeComponent();

            SelectedPlacementGuidList = selectedPlacementGuids;

            // The timeout is in milliseconds: 60000 ms is 60 seconds, after which any loading
            // still running stops.
            _loadDataToken = new(60000);
            var token = _loadDataToken.Token;
            _ = Task.Run(() => LoadDataAsync(token));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private void frmPlacementSelect_FormClosed(object sender, FormClosedEventArgs e)
    {
        // Disposes the form as soon as it closes, which also cancels any loading still in
        // progress.
        Dispose(true);
    }

    private void frmPlacementSelect_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // Esc and F5 trigger the same handlers as the Cancel and OK buttons.
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    btnCancel.PerformClick();
                    break;
                case Keys.F5:
                    btnOk.PerformClick();
                    break;
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void btnOk_OnClick(object? sender, EventArgs e)
    {
        try
        {
            // Takes only the placements whose IsChecked flag is true and returns them to the
            // caller. Placements excluded by the selected Guid list are never included.
            SelectedPlacementList = placementList?.Where(q => q!.IsChecked)
                .ToList()!;

            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void btnCancel_OnClick(object? sender, EventArgs e)
    {
        try
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }
}
