/*
 * A collapsible panel holding one drop-down that lists every EnTaxResult value and exposes the
 * current choice as Result. When the inner panel loads, UCUser_Load runs LoadDataAsync. That
 * method builds the list and hands it to the binding source on the UI thread once a window handle
 * exists. UpdateStatus recomputes Result from the binding source's current item whenever that item
 * changes, the control's visibility or enabled state changes, or the panel expands or collapses.
 * Enable is a cached copy of the panel's expanded state, and it must be refreshed before
 * UpdateStatus reads it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.factor;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Report.UC;

[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
public class UcTaxResault : UserControl
{
    /// <summary>
    /// Starts false, so Result stays NotSet until something assigns Enable and copies the panel's
    /// Expand value into this field.
    /// </summary>
    private bool _enable;

    /// <summary>
    /// Set by the first Dispose call, and read through IsDisposed by LoadDataAsync to stop its wait
    /// loop and its queued UI work.
    /// </summary>
    private bool _isDisposed;

    internal UCPanel UcPane1;
    internal Panel PanelUser;
    internal Label Label1;
    internal ComboBox cmbStatus;
    private BindingSource TaxResultBusinessBindingSource;
    private IContainer components;

    public UcTaxResault()
    {
        try
        {
            InitializeComponent();
            // PanelUser is reparented into the collapsible panel's body, so it hides when UcPane1
            // collapses; Top resets its position inside that body.
            UcPane1.MainPanel.Controls.Add(PanelUser);

            PanelUser.Top = 0;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }

    }

    /// <summary>
    /// Only UpdateStatus writes this value; until it first runs, the value is the enum's default.
    /// </summary>
    public EnTaxResult Result { get; private set; }

    public bool Enable
    {
        get => _enable;
        // The assigned value is ignored: the setter always copies UcPane1.Expand, so "Enable =
        // Enable" re-reads the panel's expanded state.
        set => _enable = UcPane1.Expand;
    }

    /// <summary>
    /// Hides the inherited IsDisposed and is true once either this control's flag or the base flag
    /// is set.
    /// </summary>
    public bool IsDisposed => _isDisposed || base.IsDisposed;


    private async Task LoadDataAsync(CancellationToken token = default)
    {
        try
        {
            var lst = new System.Collections.Generic.List<TaxResultForDisplay>();
            // Enum.GetValues returns the members sorted by underlying value, so the drop-down
            // lists them in that order.
            foreach (PacketParser.Entities.EnTaxResult item in Enum.GetValues(typeof(PacketParser.Entities.EnTaxResult)))
                lst.Add(new TaxResultForDisplay(item));
            if (IsDisposed || token.IsCancellationRequested) return;
            // BeginInvoke needs a window handle, so polling every 100 ms waits for it, giving up
            // once disposed or after the token's 60-second timeout.
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
            }
            if (IsDisposed || token.IsCancellationRequested) return;

            // BeginInvoke only queues the work, so LoadDataAsync returns before the data source is
            // set and the first item is selected.
            BeginInvoke(new Action(() =>
            {
                try
                {
                    // Re-checked on the UI thread because disposal can happen between queuing and
                    // running.
                    if (IsDisposed || token.IsCancellationRequested) return;
                    TaxResultBusinessBindingSource.DataSource = lst;
                    // Selecting the first item makes Current non-null so Result reflects a real
                    // choice.
                    if (lst?.Any() ?? false) cmbStatus.SelectedIndex = 0;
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

    /// <summary>
    /// Reads Enable, not the base Enabled, so collapsing the panel clears Result even while the
    /// control itself is enabled.
    /// </summary>
    private void UpdateStatus()
    {
        // Result is NotSet whenever the control is hidden or its panel is collapsed, or no item is
        // current; only then does the selected item's TaxResult count.
        Result = !Visible || !Enable
            ? EnTaxResult.NotSet
            : (TaxResultForDisplay)TaxResultBusinessBindingSource?.Current == null
                ? EnTaxResult.NotSet
                : ((TaxResultForDisplay)TaxResultBusinessBindingSource?.Current)?.TaxResult ?? EnTaxResult.NotSet;
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            // Guards against running disposal twice, which WinForms can trigger.
            if (_isDisposed) return;
            _isDisposed = true;
            // components owns the binding source, so disposing it releases that too.
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void UcPane1_OnCollapse()
    {
        // Copies UcPane1.Expand into _enable first, because UpdateStatus reads Enable and would
        // otherwise see the state from before the collapse.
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
        // Keeps the control the same size as the panel, so collapsing the panel also shrinks the
        // control.
        Size = UcPane1.Size;
    }

    public async void UCUser_Load(object sender, EventArgs e)
    {
        try
        {
            // The token cancels after 60 000 ms, which caps how long LoadDataAsync waits for a
            // handle.
            var cancellationToken = new CancellationTokenSource(60000).Token;
            await LoadDataAsync(cancellationToken);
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
        // Wired to CurrentChanged, VisibleChanged and EnabledChanged so Result is recomputed on
        // each.
        UpdateStatus();
    }

    /// <summary>
    /// UCUser_Load is attached to UcPane1.Load, not to this control's Load. PanelUser is added to
    /// this control here and then moved into the panel body by the constructor.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
        components = new Container();
        UcPane1 = new UCPanel();
        PanelUser = new Panel();
        cmbStatus = new ComboBox();
        TaxResultBusinessBindingSource = new BindingSource(components);
        Label1 = new Label();
        PanelUser.SuspendLayout();
        ((ISupportInitialize)TaxResultBusinessBindingSource).BeginInit();
        SuspendLayout();
        // 
        // UcPane1
        // 
        UcPane1.ContextGuid = null;
        UcPane1.Expand = true;
        UcPane1.HeaderText = "مودیان";
        UcPane1.HeaderText2 = "";
        UcPane1.IsShowPic = true;
        UcPane1.Location = new Point(0, 0);
        UcPane1.Name = "UcPane1";
        UcPane1.RightToLeft = RightToLeft.Yes;
        UcPane1.Size = new Size(513, 62);
        UcPane1.TabIndex = 0;
        UcPane1.TitleFont = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 178);
        UcPane1.OnExpandEvent += UcPane1_OnExpand;
        UcPane1.OnCollapseEvent += UcPane1_OnCollapse;
        UcPane1.Load += UCUser_Load;
        UcPane1.Resize += UcPane1_Resize;
        // 
        // PanelUser
        // 
        PanelUser.BackColor = Color.Transparent;
        PanelUser.Controls.Add(cmbStatus);
        PanelUser.Controls.Add(Label1);
        PanelUser.Location = new Point(3, 35);
        PanelUser.Name = "PanelUser";
        PanelUser.Size = new Size(507, 27);
        PanelUser.TabIndex = 1;
        // 
        // cmbStatus
        // 
        cmbStatus.Cursor = Cursors.Hand;
        cmbStatus.DataSource = TaxResultBusinessBindingSource;
        cmbStatus.DisplayMember = "ResultForDisplay";
        cmbStatus.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbStatus.FormattingEnabled = true;
        cmbStatus.Location = new Point(180, 3);
        cmbStatus.Name = "cmbStatus";
        cmbStatus.Size = new Size(247, 21);
        cmbStatus.TabIndex = 2;
        cmbStatus.ValueMember = "TaxResult";
        // 
        // TaxResultBusinessBindingSource
        // 
        TaxResultBusinessBindingSource.DataSource = typeof(TaxResultForDisplay);
        TaxResultBusinessBindingSource.CurrentChanged += UCUser_Changed;
        // 
        // Label1
        // 
        Label1.AutoSize = true;
        Label1.Location = new Point(433, 6);
        Label1.Name = "Label1";
        Label1.Size = new Size(43, 13);
        Label1.TabIndex = 1;
        Label1.Text = "وضعیت:";
        // 
        // UcTaxResault
        // 
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(PanelUser);
        Controls.Add(UcPane1);
        Name = "UcTaxResault";
        RightToLeft = RightToLeft.Yes;
        Size = new Size(513, 64);
        EnabledChanged += UCUser_Changed;
        VisibleChanged += UCUser_Changed;
        PanelUser.ResumeLayout(false);
        PanelUser.PerformLayout();
        ((ISupportInitialize)TaxResultBusinessBindingSource).EndInit();
        ResumeLayout(false);
    }
}
