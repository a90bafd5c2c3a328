/*
 * Lets the user pick a customer group and shows how many active people it holds. Assigning
 * ContextGuid starts a background load that waits for a window handle, fetches the groups, and
 * binds them through the UI thread. It then refreshes the count label. A later selection change
 * records SelectedGuid and refreshes the count again. Enable mirrors the panel's expanded state,
 * and GroupGuid and CustGroupName read as empty when the panel is collapsed or the control is
 * hidden.
 */
using PacketParser.Entities.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using EntityCache.Business;
using FormCustom;
using Serilog;

namespace AccountingUi.Report.UC;

public partial class UCCustGroup : UserControl, IHasContext
{
    public UCCustGroup()
    {
        InitializeComponent();
        // Moves the row into the header panel's body; Top is reset because its layout position of
        // 32 was measured from this control's top.
        UCCustGroup1.MainPanel.Controls.Add(this.PanelDescriptionMai);
        PanelDescriptionMai.Top = 0;
    }

    public bool Enable
    {
        get { return _Enable; }

        set
        {
            // The assigned value is ignored, so `Enable = Enable` elsewhere simply re-reads the
            // expand state and rewrites the header text.
            _Enable = UCCustGroup1.Expand;
            if (_Enable)
                UCCustGroup1.HeaderText2 = PacketParser.Utilities.GetTranslate("اشخاص گروه '") + this.CMBGroup.Text + "'";
            else
                UCCustGroup1.HeaderText2 = PacketParser.Utilities.GetTranslate("غیر فعال");
        }
    }

    public void UCCustGroup1_OnExpand()
    {
        Enable = Enable;
    }

    public void UCCustGroup1_OnCollapse()
    {
        Enable = Enable;
    }

    public void UCCustGroup1_Resized(object sender, EventArgs e)
    {
        // Keeps this control the same height as the panel, so collapsing it shrinks the space it
        // takes.
        Size = UCCustGroup1.Size;
    }

    private void CMDSearch_SelectedIndexChanged(object sender, EventArgs e)
    {
        Enable = Enable;
    }

    private void TXTDescription_TextChanged(object sender, EventArgs e)
    {
        Enable = Enable;
    }

    public void UCDescription_Load(object sender, EventArgs e)
    {
        Size = UCCustGroup1.Size;
    }

    /// <summary>
    ///     متد بارگیری اطلاعات مورد نظر.
    /// </summary>
    private async Task<ReturnedSaveFuncInfo> LoadDataAsync(CancellationToken token = default)
    {

        var ret = new ReturnedSaveFuncInfo();

        try
        {
            // With no context there is nothing to query, and an empty result is returned.
            if (string.IsNullOrEmpty(ContextGuid))
                return ret;

            // BeginInvoke needs a window handle, so this polls every 100 ms until one exists; the
            // delay always runs at least once, and disposal or the token's timeout ends the wait.
            do
            {
                await Task.Delay(100);
                if (this.IsDisposed || token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
            } while (!this.IsHandleCreated);

            if (this.IsDisposed || token.IsCancellationRequested)
                return ret.AddErrorTokenIsCancelled();

            var lst = await CusGroupBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, true, true);

            if (this.IsDisposed || token.IsCancellationRequested)
                return ret.AddErrorTokenIsCancelled();

            // The binding source must be touched on the UI thread; BeginInvoke queues the change
            // without waiting for it.
            this.BeginInvoke(new Action(() =>
             {
                 try
                 {
                     if (this.IsDisposed || token.IsCancellationRequested)
                         return;

                     CoustomersgroupBindingSource.DataSource = lst.ToSortableBindingList(token);
                 }
                 catch (Exception e)
                 {
                     Log.Error(e, "");
                 }
             }));

            if (this.IsDisposed || token.IsCancellationRequested)
                return ret.AddErrorTokenIsCancelled();

            await RefreshLablesAsync(token);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            // Failures are logged and carried in the returned result rather than rethrown.
            ret.AddReturnedValue(e);
        }

        return ret;
    }

    public async Task RefreshLablesAsync(CancellationToken token = default)
    {
        try
        {
            if (this.IsDisposed || token.IsCancellationRequested)
                return;

            // Captured before the await so the UI callback can tell whether the selection moved on
            // in the meantime.
            var guid = SelectedGuid;
            var count = await CusGroupBusiness.CountInGroupActiveAsync(ContextGuid, guid);

            while (!this.IsHandleCreated)
            {
                await Task.Delay(100);
                if (this.IsDisposed || token.IsCancellationRequested)
                    return;
            }

            if (this.IsDisposed || token.IsCancellationRequested)
                return;

            this.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Drops stale counts: if group A is picked and then B, a count for A arriving
                    // afterwards is discarded.
                    if (this.IsDisposed || token.IsCancellationRequested || guid != SelectedGuid)
                        return;

                    LBLCount.Text = PacketParser.Utilities.GetTranslate(($"تعداد اشخاص در گروه:{count}"));
                    // Re-applies the header so it names the group now shown in the drop-down.
                    Enable = Enable;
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

    public Guid GroupGuid
    {
        get
        {
            // Returns Guid.Empty when the panel is collapsed, the control is hidden, or nothing is
            // selected.
            if (!Enable || !Visible || CMBGroup.SelectedValue == null)
                return Guid.Empty;
            return (Guid)CMBGroup.SelectedValue;
        }
    }


    public string CustGroupName
    {
        get
        {
            if (!Enable || !Visible)
                return "";
            return CMBGroup.Text;
        }
    }

    public string ContextGuid
    {
        get => _contextGuid;
        set
        {
            _contextGuid = value;
            // Each assignment starts its own load on a thread-pool thread, cancelled after 60,000
            // ms.
            var cancellationToken = new CancellationTokenSource(60000).Token;
            Task.Run(() => LoadDataAsync(cancellationToken));
        }
    }

    public Guid SelectedGuid { get; private set; }

    /// <summary>
    ///     وقتی که دیتای سورس تغییر می کند اجرا می شود
    /// </summary>
    private async void CoustomersgroupBindingSource_CurrentChanged(object sender, EventArgs e)
    {
        try
        {
            // With an empty list Current is null, so SelectedGuid becomes Guid.Empty.
            SelectedGuid = ((CusGroupBusiness)CoustomersgroupBindingSource.Current)?.Guid ?? Guid.Empty;

            var cancellationToken = new CancellationTokenSource(60000).Token;
            await RefreshLablesAsync(cancellationToken);
        }
        catch (Exception ex)
        {
            // The handler is async void, so an exception must be caught here or it would surface
            // on the UI synchronization context.
            Log.Error(ex, "");
        }

    }
}
