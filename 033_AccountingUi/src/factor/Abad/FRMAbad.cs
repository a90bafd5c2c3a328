/*
 * Dialog that edits the list of dimension rows attached to one order detail, shows them in a
 * read-only grid and totals their TotalMohit and TotalMasahat values in two labels. The
 * constructor copies the detail's existing rows into an in-memory display list; if the detail has
 * none, it first asks for a shape type. The add, edit and delete handlers change only that list,
 * each through an FRMAbadDetail dialog where needed. They then restart LoadAsync, which waits for
 * the window handle and rebinds the grid on the UI thread. After the dialog closes, a caller
 * collects the rows as an OrderAbadBusiness through GetAbadStrAsync.
 */
using EntityCache.Business;
using EntityCache.Business.OrderDepot;
using EntityCache.Ui;
using FormCustom;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.factor.Abad;

[DesignerGenerated]
public class FRMAbad : AccountingBaseForm
{
    private bool _isDisposed;

    /// <summary>
    /// Existing record taken from OrderDetail.AbadStr, or null until GetAbadStrAsync creates one.
    /// </summary>
    private OrderAbadBusiness? _abadSTR;

    /// <summary>
    /// Working copy of the rows; the grid is bound to a snapshot of it, so changes appear only
    /// after the next LoadAsync.
    /// </summary>
    private List<AbadDetBusinessForDisplay>? _abadDetDisplayList;

    /// <summary>
    /// Source for the running load; every restart cancels the previous one, so only the latest load
    /// can rebind the grid.
    /// </summary>
    private CancellationTokenSource? _loadToken = new CancellationTokenSource();

    public DataGridView DGrid;

    internal PictureBox PictureBox1;

    internal Button BTNEdit;

    internal Button BTNAdd;

    internal Button BTNDelete;

    internal Button BTNCancel;

    internal Button BTNOK;

    internal Label Label1;

    internal Label Label2;

    internal Label LBLTotalMasahat;

    internal Label LBLTotalMohit;

    private BindingSource? AbadBindingSource;

    private System.ComponentModel.IContainer? components;

    private DataGridViewTextBoxColumn? descriptionDataGridViewTextBoxColumn;

    private DataGridViewTextBoxColumn? mohitDataGridViewTextBoxColumn;

    private DataGridViewTextBoxColumn? masahatDataGridViewTextBoxColumn;

    private DataGridViewTextBoxColumn? totalMohitDataGridViewTextBoxColumn;

    private DataGridViewTextBoxColumn? totalMasahatDataGridViewTextBoxColumn;

    private DataGridViewTextBoxColumn? xDataGridViewTextBoxColumn;

    private DataGridViewTextBoxColumn? yDataGridViewTextBoxColumn;

    private DataGridViewTextBoxColumn? zDataGridViewTextBoxColumn;

    private DataGridViewTextBoxColumn? countDataGridViewTextBoxColumn;

    private DataGridViewTextBoxColumn? shapeTypeDataGridViewTextBoxColumn;

    private DataGridViewTextBoxColumn? shapeInformationDataGridViewTextBoxColumn;

    private DataGridViewTextBoxColumn? guidDataGridViewTextBoxColumn;

    private DataGridViewTextBoxColumn? detailIDDataGridViewTextBoxColumn;

    private DataGridViewTextBoxColumn? modifiedDataGridViewTextBoxColumn;

    private DataGridViewCheckBoxColumn? statusDataGridViewCheckBoxColumn;

    private DataGridViewTextBoxColumn? masterGuidDataGridViewTextBoxColumn;

    private DataGridViewTextBoxColumn? contextGuidDataGridViewTextBoxColumn;

    /// <summary>
    /// Current grid row; an exception from the cast is logged and returned as null.
    /// </summary>
    private AbadDetBusinessForDisplay? SelectedAbadDetDisplay
    {
        get
        {
            try
            {
                if (AbadBindingSource.DataSource == null)
                {
                    return null;
                }

                return (AbadDetBusinessForDisplay)AbadBindingSource.Current;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }
    }

    public ShapeInfo Type { get; set; }

    public OrderDetailBusiness OrderDetail { get; private set; }

    /// <summary>
    /// Also reports true once Dispose has started, so the background wait in LoadAsync stops before
    /// base disposal completes.
    /// </summary>
    public new bool IsDisposed
    {
        get
        {
            if (!base.IsDisposed)
            {
                return _isDisposed;
            }

            return true;
        }
    }

    /// <summary>
    /// Copies every display row into a new list and appends it to the existing record, or to a new
    /// one tied to OrderDetail and its master's factor type. When there are no rows, null is
    /// returned in place of a task.
    /// </summary>
    public Task<OrderAbadBusiness> GetAbadStrAsync()
    {
        try
        {
            if (_abadDetDisplayList?.Any() != true)
            {
                return null;
            }

            List<AbadDetBusiness> list = new List<AbadDetBusiness>();
            foreach (AbadDetBusinessForDisplay abadDetDisplay in _abadDetDisplayList)
            {
                list.Add(abadDetDisplay);
            }

            _abadSTR ??= new OrderAbadBusiness(base.ContextGuid)
            {
                Guid = Guid.NewGuid(),
                DetailGuid = OrderDetail.Guid,
                Modified = DateTime.Now,
                Status = true,
                OrderType = OrderDetail.MasterOrder.FactorType
            };
            _abadSTR.AddRangeToDetList(list);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }

        return Task.FromResult(_abadSTR);
    }

    /// <summary>
    /// Polls every 100 ms until the handle exists, because BeginInvoke needs one. It gives up on
    /// disposal or cancellation, including the 60-second timeout set by callers.
    /// </summary>
    private async Task LoadAsync(CancellationToken token)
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

            if (token.IsCancellationRequested || IsDisposed)
            {
                return;
            }

            // Binding must run on the UI thread; both conditions are checked again because the
            // form may close before the delegate runs.
            BeginInvoke((Action)delegate
            {
                try
                {
                    if (!token.IsCancellationRequested && !IsDisposed)
                    {
                        // A ToList copy gives the binding source a fresh list, so the grid redraws
                        // even when the underlying list object is unchanged.
                        AbadBindingSource.DataSource = _abadDetDisplayList.ToList();
                        RefreshLablesAsync(token);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            });
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// FormClosed calls this directly and the framework may call it again, so the flag lets the
    /// body run only once.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
            _loadToken?.Cancel();
            _loadToken = null;
            components?.Dispose();

            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Sums both totals over all rows, treating a null list as zero. Each total is rounded to three
    /// decimals and shown with "/" in place of ".", for example 12.3456 becomes "12/346". The
    /// replacement has no effect if the current culture's ToString uses another separator.
    /// </summary>
    private Task RefreshLablesAsync(CancellationToken token = default(CancellationToken))
    {
        try
        {
            if (token.IsCancellationRequested || IsDisposed)
            {
                return Task.CompletedTask;
            }

            decimal totalMohit = _abadDetDisplayList?.Sum((AbadDetBusinessForDisplay p) => p.TotalMohit) ?? decimal.Zero;
            decimal totalMasahat = _abadDetDisplayList?.Sum((AbadDetBusinessForDisplay p) => p.TotalMasahat) ?? decimal.Zero;
            LBLTotalMasahat.Text = Math.Round(totalMasahat, 3).ToString().Replace(".", "/");
            LBLTotalMohit.Text = Math.Round(totalMohit, 3).ToString().Replace(".", "/");
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }

        return Task.CompletedTask;
    }

    public FRMAbad(string contextGuid, OrderDetailBusiness _det)
        : base(contextGuid)
    {
        try
        {
            OrderDetail = _det;
            // Type falls back to the stored shape info, or to the default value when there is no
            // stored record.
            _abadSTR = OrderDetail.AbadStr;
            Type = _abadSTR?.ShapeInfo ?? default(ShapeInfo);
            _abadDetDisplayList = new List<AbadDetBusinessForDisplay>();
            // With no stored record, the shape-type dialog is shown before the controls are built,
            // and its Type is taken whatever the dialog result.
            if (_abadSTR == null)
            {
                FRMAbadType fRMAbadType = new FRMAbadType(contextGuid);
                fRMAbadType.ShowDialog(this);
                Type = fRMAbadType.Type;
            }

            InitializeComponent();
            // Null entries in the stored list are skipped rather than adapted.
            if (_abadSTR?.ListAbad?.Any() == true)
            {
                foreach (AbadDetBusiness abadDet in _abadSTR!.ListAbad)
                {
                    if (abadDet != null)
                    {
                        _abadDetDisplayList!.Add(AbadDetBusinessForDisplay.AdpterForDisplay(abadDet));
                    }
                }
            }

            _loadToken?.Cancel();
            // The token cancels itself after 60 seconds, which bounds how long LoadAsync waits for
            // the handle.
            _loadToken = new CancellationTokenSource(60000);
            CancellationToken tkn = _loadToken!.Token;
            Task.Run(() => LoadAsync(tkn));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void BTNDelete_Click(object sender, EventArgs e)
    {
        try
        {
            DGrid.Focus();
            // An empty grid means there is no current row, so nothing is removed.
            if (DGrid.RowCount == 0)
            {
                return;
            }

            _abadDetDisplayList?.Remove(SelectedAbadDetDisplay);
            _loadToken?.Cancel();
            _loadToken = new CancellationTokenSource(60000);
            CancellationToken tkn = _loadToken.Token;
            Task.Run(() => LoadAsync(tkn));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void BTNAdd_Click(object sender, EventArgs e)
    {
        try
        {
            // Each add starts from a fresh AbadDetBusiness in the same context.
            FRMAbadDetail fRMAbadDetail = new FRMAbadDetail(base.ContextGuid, new AbadDetBusiness(base.ContextGuid));
            FormCustom.Utilities.CheckVisibility(this);
            if (fRMAbadDetail.ShowDialog(this) == DialogResult.OK)
            {
                _abadDetDisplayList!.Add(AbadDetBusinessForDisplay.AdpterForDisplay(fRMAbadDetail.CurrentItem));
                // Clicking Add again reopens the detail dialog, so rows can be entered one after
                // another until a dialog is cancelled. Each nested call returns before this level
                // restarts the load.
                BTNAdd.PerformClick();

                _loadToken?.Cancel();
                _loadToken = new CancellationTokenSource(60000);
                CancellationToken tkn = _loadToken.Token;
                Task.Run(() => LoadAsync(tkn));
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void BTNEdit_Click(object sender, EventArgs e)
    {
        try
        {
            DGrid.Focus();

            // The grid is reloaded even when nothing was edited or the grid is empty.
            if (DGrid.RowCount > 0)
            {
                FRMAbadDetail fRMAbadDetail = new FRMAbadDetail(base.ContextGuid, SelectedAbadDetDisplay);
                FormCustom.Utilities.CheckVisibility(this);
                if (fRMAbadDetail.ShowDialog(this) == DialogResult.OK)
                {
                    // The selected row is replaced by a new adapter of the dialog's CurrentItem,
                    // which moves it to the end of the list.
                    _abadDetDisplayList?.Remove(SelectedAbadDetDisplay);
                    _abadDetDisplayList?.Add(AbadDetBusinessForDisplay.AdpterForDisplay(fRMAbadDetail.CurrentItem));
                }
            }

            _loadToken?.Cancel();
            _loadToken = new CancellationTokenSource(60000);
            CancellationToken tkn = _loadToken.Token;
            Task.Run(() => LoadAsync(tkn));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// KeyPreview is enabled, so these shortcuts work while the grid has focus; most of them just
    /// click the matching button.
    /// </summary>
    public async void FRMAbad_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    BTNCancel.PerformClick();
                    break;
                case Keys.Insert:
                    BTNAdd.PerformClick();
                    break;
                case Keys.Delete:
                    BTNDelete.PerformClick();
                    break;
                case Keys.F7:
                    BTNEdit.PerformClick();
                    break;
                case Keys.F5:
                    BTNOK.PerformClick();
                    break;
                case Keys.Space:
                {
                    FRMAbadType fRMAbadType = new FRMAbadType(base.ContextGuid);
                    FormCustom.Utilities.CheckVisibility(this);
                    // Only when the type dialog is accepted does Type change and the key event go
                    // on to KeyManagment.PressAsync.
                    if (fRMAbadType.ShowDialog(this) == DialogResult.OK)
                    {
                        Type = fRMAbadType.Type;
                        await new AccountingUi.Setting.Key.Key.KeyManagment(base.ContextGuid, this).PressAsync(e);
                    }

                    break;
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void FRMAbad_Load(object sender, EventArgs e)
    {
        try
        {
            BTNAdd.BackgroundImage = Properties.Resources.Add;
            BTNDelete.BackgroundImage = Properties.Resources.Delete;
            // The form opens straight into the add dialog.
            BTNAdd.PerformClick();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void BTNOK_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.OK;
        Close();
    }

    public void BTNCancel_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    /// <summary>
    /// Disposes as soon as the form closes, which also cancels any pending load.
    /// </summary>
    private void FRMAbad_FormClosed(object sender, FormClosedEventArgs e)
    {
        Dispose(disposing: true);
    }

    private void Label2_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Designer layout: columns are defined by hand with AutoGenerateColumns off. Only description,
    /// TotalMohit and TotalMasahat are visible, and the binding source starts typed to
    /// AbadDetBusinessForDisplay until LoadAsync gives it a list.
    /// </summary>
    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountingUi.factor.Abad.FRMAbad));
        DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
        LBLTotalMasahat = new Label();
        LBLTotalMohit = new Label();
        Label2 = new Label();
        Label1 = new Label();
        BTNCancel = new Button();
        BTNOK = new Button();
        BTNEdit = new Button();
        BTNAdd = new Button();
        BTNDelete = new Button();
        PictureBox1 = new PictureBox();
        DGrid = new DataGridView();
        AbadBindingSource = new BindingSource(components);
        descriptionDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        mohitDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        masahatDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        totalMohitDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        totalMasahatDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        xDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        yDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        zDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        countDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        shapeTypeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        shapeInformationDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        guidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        detailIDDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        modifiedDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        statusDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
        masterGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        contextGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        ((System.ComponentModel.ISupportInitialize)PictureBox1).BeginInit();
        ((System.ComponentModel.ISupportInitialize)DGrid).BeginInit();
        ((System.ComponentModel.ISupportInitialize)AbadBindingSource).BeginInit();
        SuspendLayout();
        LBLTotalMasahat.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        LBLTotalMasahat.ForeColor = System.Drawing.Color.Blue;
        LBLTotalMasahat.Location = new System.Drawing.Point(358, 522);
        LBLTotalMasahat.Margin = new Padding(4, 0, 4, 0);
        LBLTotalMasahat.Name = "LBLTotalMasahat";
        LBLTotalMasahat.Size = new System.Drawing.Size(639, 35);
        LBLTotalMasahat.TabIndex = 61;
        LBLTotalMasahat.Text = "0";
        LBLTotalMasahat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        LBLTotalMohit.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        LBLTotalMohit.ForeColor = System.Drawing.Color.Blue;
        LBLTotalMohit.Location = new System.Drawing.Point(358, 485);
        LBLTotalMohit.Margin = new Padding(4, 0, 4, 0);
        LBLTotalMohit.Name = "LBLTotalMohit";
        LBLTotalMohit.Size = new System.Drawing.Size(639, 35);
        LBLTotalMohit.TabIndex = 60;
        LBLTotalMohit.Text = "0";
        LBLTotalMohit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        Label2.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        Label2.ForeColor = System.Drawing.Color.Black;
        Label2.Location = new System.Drawing.Point(1006, 522);
        Label2.Margin = new Padding(4, 0, 4, 0);
        Label2.Name = "Label2";
        Label2.Size = new System.Drawing.Size(166, 35);
        Label2.TabIndex = 59;
        Label2.Text = "[مجموع مساحت :]";
        Label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        Label2.Click += new System.EventHandler(Label2_Click);
        Label1.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        Label1.ForeColor = System.Drawing.Color.Black;
        Label1.Location = new System.Drawing.Point(1006, 485);
        Label1.Margin = new Padding(4, 0, 4, 0);
        Label1.Name = "Label1";
        Label1.Size = new System.Drawing.Size(166, 35);
        Label1.TabIndex = 59;
        Label1.Text = "[مجموع محیط :]";
        Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        BTNCancel.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
        BTNCancel.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        BTNCancel.Image = (System.Drawing.Image)resources.GetObject("BTNCancel.Image");
        BTNCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        BTNCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        BTNCancel.Location = new System.Drawing.Point(18, 489);
        BTNCancel.Margin = new Padding(4, 5, 4, 5);
        BTNCancel.Name = "BTNCancel";
        BTNCancel.Size = new System.Drawing.Size(162, 60);
        BTNCancel.TabIndex = 58;
        BTNCancel.TabStop = false;
        BTNCancel.Text = "[انصراف(ESC)]";
        BTNCancel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        BTNCancel.UseVisualStyleBackColor = true;
        BTNCancel.Click += new System.EventHandler(BTNCancel_Click);
        BTNOK.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
        BTNOK.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        BTNOK.Image = (System.Drawing.Image)resources.GetObject("BTNOK.Image");
        BTNOK.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        BTNOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        BTNOK.Location = new System.Drawing.Point(186, 489);
        BTNOK.Margin = new Padding(4, 5, 4, 5);
        BTNOK.Name = "BTNOK";
        BTNOK.Size = new System.Drawing.Size(162, 60);
        BTNOK.TabIndex = 57;
        BTNOK.TabStop = false;
        BTNOK.Text = "[تایید (F5)]";
        BTNOK.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        BTNOK.UseVisualStyleBackColor = true;
        BTNOK.Click += new System.EventHandler(BTNOK_Click);
        BTNEdit.BackgroundImage = (System.Drawing.Image)resources.GetObject("BTNEdit.BackgroundImage");
        BTNEdit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
        BTNEdit.Font = new System.Drawing.Font("Tahoma", 9.75f);
        BTNEdit.Location = new System.Drawing.Point(18, 18);
        BTNEdit.Margin = new Padding(4, 5, 4, 5);
        BTNEdit.Name = "BTNEdit";
        BTNEdit.Size = new System.Drawing.Size(110, 112);
        BTNEdit.TabIndex = 56;
        BTNEdit.UseVisualStyleBackColor = true;
        BTNEdit.Click += new System.EventHandler(BTNEdit_Click);
        BTNAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
        BTNAdd.Location = new System.Drawing.Point(238, 18);
        BTNAdd.Margin = new Padding(4, 5, 4, 5);
        BTNAdd.Name = "BTNAdd";
        BTNAdd.Size = new System.Drawing.Size(110, 112);
        BTNAdd.TabIndex = 55;
        BTNAdd.UseVisualStyleBackColor = true;
        BTNAdd.Click += new System.EventHandler(BTNAdd_Click);
        BTNDelete.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
        BTNDelete.Location = new System.Drawing.Point(129, 18);
        BTNDelete.Margin = new Padding(4, 5, 4, 5);
        BTNDelete.Name = "BTNDelete";
        BTNDelete.Size = new System.Drawing.Size(108, 112);
        BTNDelete.TabIndex = 54;
        BTNDelete.UseVisualStyleBackColor = true;
        BTNDelete.Click += new System.EventHandler(BTNDelete_Click);
        PictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        PictureBox1.Location = new System.Drawing.Point(18, 140);
        PictureBox1.Margin = new Padding(4, 5, 4, 5);
        PictureBox1.Name = "PictureBox1";
        PictureBox1.Size = new System.Drawing.Size(329, 337);
        PictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        PictureBox1.TabIndex = 4;
        PictureBox1.TabStop = false;
        DGrid.AllowUserToAddRows = false;
        DGrid.AllowUserToDeleteRows = false;
        DGrid.AllowUserToResizeRows = false;
        dataGridViewCellStyle.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
        DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle;
        DGrid.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
        DGrid.AutoGenerateColumns = false;
        DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        DGrid.Columns.AddRange(descriptionDataGridViewTextBoxColumn, mohitDataGridViewTextBoxColumn, masahatDataGridViewTextBoxColumn, totalMohitDataGridViewTextBoxColumn, totalMasahatDataGridViewTextBoxColumn, xDataGridViewTextBoxColumn, yDataGridViewTextBoxColumn, zDataGridViewTextBoxColumn, countDataGridViewTextBoxColumn, shapeTypeDataGridViewTextBoxColumn, shapeInformationDataGridViewTextBoxColumn, guidDataGridViewTextBoxColumn, detailIDDataGridViewTextBoxColumn, modifiedDataGridViewTextBoxColumn, statusDataGridViewCheckBoxColumn, masterGuidDataGridViewTextBoxColumn, contextGuidDataGridViewTextBoxColumn);
        DGrid.DataSource = AbadBindingSource;
        DGrid.Location = new System.Drawing.Point(358, 18);
        DGrid.Margin = new Padding(6);
        DGrid.MultiSelect = false;
        DGrid.Name = "DGrid";
        DGrid.ReadOnly = true;
        DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        DGrid.RowHeadersVisible = false;
        DGrid.RowHeadersWidth = 62;
        DGrid.RowTemplate.Height = 29;
        DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        DGrid.Size = new System.Drawing.Size(813, 460);
        DGrid.TabIndex = 1;
        AbadBindingSource.DataSource = typeof(AbadDetBusinessForDisplay);
        descriptionDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
        descriptionDataGridViewTextBoxColumn.HeaderText = "[شرح]";
        descriptionDataGridViewTextBoxColumn.MinimumWidth = 8;
        descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
        descriptionDataGridViewTextBoxColumn.ReadOnly = true;
        mohitDataGridViewTextBoxColumn.DataPropertyName = "Mohit";
        mohitDataGridViewTextBoxColumn.HeaderText = "Mohit";
        mohitDataGridViewTextBoxColumn.MinimumWidth = 8;
        mohitDataGridViewTextBoxColumn.Name = "mohitDataGridViewTextBoxColumn";
        mohitDataGridViewTextBoxColumn.ReadOnly = true;
        mohitDataGridViewTextBoxColumn.Visible = false;
        mohitDataGridViewTextBoxColumn.Width = 150;
        masahatDataGridViewTextBoxColumn.DataPropertyName = "Masahat";
        masahatDataGridViewTextBoxColumn.HeaderText = "Masahat";
        masahatDataGridViewTextBoxColumn.MinimumWidth = 8;
        masahatDataGridViewTextBoxColumn.Name = "masahatDataGridViewTextBoxColumn";
        masahatDataGridViewTextBoxColumn.ReadOnly = true;
        masahatDataGridViewTextBoxColumn.Visible = false;
        masahatDataGridViewTextBoxColumn.Width = 150;
        totalMohitDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        totalMohitDataGridViewTextBoxColumn.DataPropertyName = "TotalMohit";
        totalMohitDataGridViewTextBoxColumn.HeaderText = "[محیط]";
        totalMohitDataGridViewTextBoxColumn.MinimumWidth = 8;
        totalMohitDataGridViewTextBoxColumn.Name = "totalMohitDataGridViewTextBoxColumn";
        totalMohitDataGridViewTextBoxColumn.ReadOnly = true;
        totalMohitDataGridViewTextBoxColumn.Width = 79;
        totalMasahatDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        totalMasahatDataGridViewTextBoxColumn.DataPropertyName = "TotalMasahat";
        totalMasahatDataGridViewTextBoxColumn.HeaderText = "[مساحت]";
        totalMasahatDataGridViewTextBoxColumn.MinimumWidth = 8;
        totalMasahatDataGridViewTextBoxColumn.Name = "totalMasahatDataGridViewTextBoxColumn";
        totalMasahatDataGridViewTextBoxColumn.ReadOnly = true;
        totalMasahatDataGridViewTextBoxColumn.Width = 90;
        xDataGridViewTextBoxColumn.DataPropertyName = "X";
        xDataGridViewTextBoxColumn.HeaderText = "X";
        xDataGridViewTextBoxColumn.MinimumWidth = 8;
        xDataGridViewTextBoxColumn.Name = "xDataGridViewTextBoxColumn";
        xDataGridViewTextBoxColumn.ReadOnly = true;
        xDataGridViewTextBoxColumn.Visible = false;
        xDataGridViewTextBoxColumn.Width = 150;
        yDataGridViewTextBoxColumn.DataPropertyName = "Y";
        yDataGridViewTextBoxColumn.HeaderText = "Y";
        yDataGridViewTextBoxColumn.MinimumWidth = 8;
        yDataGridViewTextBoxColumn.Name = "yDataGridViewTextBoxColumn";
        yDataGridViewTextBoxColumn.ReadOnly = true;
        yDataGridViewTextBoxColumn.Visible = false;
        yDataGridViewTextBoxColumn.Width = 150;
        zDataGridViewTextBoxColumn.DataPropertyName = "Z";
        zDataGridViewTextBoxColumn.HeaderText = "Z";
        zDataGridViewTextBoxColumn.MinimumWidth = 8;
        zDataGridViewTextBoxColumn.Name = "zDataGridViewTextBoxColumn";
        zDataGridViewTextBoxColumn.ReadOnly = true;
        zDataGridViewTextBoxColumn.Visible = false;
        zDataGridViewTextBoxColumn.Width = 150;
        countDataGridViewTextBoxColumn.DataPropertyName = "Count";
        countDataGridViewTextBoxColumn.HeaderText = "Count";
        countDataGridViewTextBoxColumn.MinimumWidth = 8;
        countDataGridViewTextBoxColumn.Name = "countDataGridViewTextBoxColumn";
        countDataGridViewTextBoxColumn.ReadOnly = true;
        countDataGridViewTextBoxColumn.Visible = false;
        countDataGridViewTextBoxColumn.Width = 150;
        shapeTypeDataGridViewTextBoxColumn.DataPropertyName = "ShapeType";
        shapeTypeDataGridViewTextBoxColumn.HeaderText = "ShapeType";
        shapeTypeDataGridViewTextBoxColumn.MinimumWidth = 8;
        shapeTypeDataGridViewTextBoxColumn.Name = "shapeTypeDataGridViewTextBoxColumn";
        shapeTypeDataGridViewTextBoxColumn.ReadOnly = true;
        shapeTypeDataGridViewTextBoxColumn.Visible = false;
        shapeTypeDataGridViewTextBoxColumn.Width = 150;
        shapeInformationDataGridViewTextBoxColumn.DataPropertyName = "ShapeInformation";
        shapeInformationDataGridViewTextBoxColumn.HeaderText = "ShapeInformation";
        shapeInformationDataGridViewTextBoxColumn.MinimumWidth = 8;
        shapeInformationDataGridViewTextBoxColumn.Name = "shapeInformationDataGridViewTextBoxColumn";
        shapeInformationDataGridViewTextBoxColumn.ReadOnly = true;
        shapeInformationDataGridViewTextBoxColumn.Visible = false;
        shapeInformationDataGridViewTextBoxColumn.Width = 150;
        guidDataGridViewTextBoxColumn.DataPropertyName = "Guid";
        guidDataGridViewTextBoxColumn.HeaderText = "Guid";
        guidDataGridViewTextBoxColumn.MinimumWidth = 8;
        guidDataGridViewTextBoxColumn.Name = "guidDataGridViewTextBoxColumn";
        guidDataGridViewTextBoxColumn.ReadOnly = true;
        guidDataGridViewTextBoxColumn.Visible = false;
        guidDataGridViewTextBoxColumn.Width = 150;
        detailIDDataGridViewTextBoxColumn.DataPropertyName = "DetailID";
        detailIDDataGridViewTextBoxColumn.HeaderText = "DetailID";
        detailIDDataGridViewTextBoxColumn.MinimumWidth = 8;
        detailIDDataGridViewTextBoxColumn.Name = "detailIDDataGridViewTextBoxColumn";
        detailIDDataGridViewTextBoxColumn.ReadOnly = true;
        detailIDDataGridViewTextBoxColumn.Visible = false;
        detailIDDataGridViewTextBoxColumn.Width = 150;
        modifiedDataGridViewTextBoxColumn.DataPropertyName = "Modified";
        modifiedDataGridViewTextBoxColumn.HeaderText = "Modified";
        modifiedDataGridViewTextBoxColumn.MinimumWidth = 8;
        modifiedDataGridViewTextBoxColumn.Name = "modifiedDataGridViewTextBoxColumn";
        modifiedDataGridViewTextBoxColumn.ReadOnly = true;
        modifiedDataGridViewTextBoxColumn.Visible = false;
        modifiedDataGridViewTextBoxColumn.Width = 150;
        statusDataGridViewCheckBoxColumn.DataPropertyName = "Status";
        statusDataGridViewCheckBoxColumn.HeaderText = "Status";
        statusDataGridViewCheckBoxColumn.MinimumWidth = 8;
        statusDataGridViewCheckBoxColumn.Name = "statusDataGridViewCheckBoxColumn";
        statusDataGridViewCheckBoxColumn.ReadOnly = true;
        statusDataGridViewCheckBoxColumn.Visible = false;
        statusDataGridViewCheckBoxColumn.Width = 150;
        masterGuidDataGridViewTextBoxColumn.DataPropertyName = "MasterGuid";
        masterGuidDataGridViewTextBoxColumn.HeaderText = "MasterGuid";
        masterGuidDataGridViewTextBoxColumn.MinimumWidth = 8;
        masterGuidDataGridViewTextBoxColumn.Name = "masterGuidDataGridViewTextBoxColumn";
        masterGuidDataGridViewTextBoxColumn.ReadOnly = true;
        masterGuidDataGridViewTextBoxColumn.Visible = false;
        masterGuidDataGridViewTextBoxColumn.Width = 150;
        contextGuidDataGridViewTextBoxColumn.DataPropertyName = "ContextGuid";
        contextGuidDataGridViewTextBoxColumn.HeaderText = "ContextGuid";
        contextGuidDataGridViewTextBoxColumn.MinimumWidth = 8;
        contextGuidDataGridViewTextBoxColumn.Name = "contextGuidDataGridViewTextBoxColumn";
        contextGuidDataGridViewTextBoxColumn.ReadOnly = true;
        contextGuidDataGridViewTextBoxColumn.Visible = false;
        contextGuidDataGridViewTextBoxColumn.Width = 150;
        AutoScaleDimensions = new System.Drawing.SizeF(9f, 20f);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        BackColor = System.Drawing.Color.White;
        ClientSize = new System.Drawing.Size(1191, 568);
        Controls.Add(LBLTotalMasahat);
        Controls.Add(LBLTotalMohit);
        Controls.Add(Label2);
        Controls.Add(Label1);
        Controls.Add(BTNCancel);
        Controls.Add(BTNOK);
        Controls.Add(BTNEdit);
        Controls.Add(BTNAdd);
        Controls.Add(BTNDelete);
        Controls.Add(PictureBox1);
        Controls.Add(DGrid);
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        KeyPreview = true;
        Margin = new Padding(4, 5, 4, 5);
        Name = "FRMAbad";
        RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        Text = "[تعریف ابعاد]";
        FormClosed += new System.Windows.Forms.FormClosedEventHandler(FRMAbad_FormClosed);
        Load += new System.EventHandler(FRMAbad_Load);
        KeyDown += new System.Windows.Forms.KeyEventHandler(FRMAbad_KeyDown);
        ((System.ComponentModel.ISupportInitialize)PictureBox1).EndInit();
        ((System.ComponentModel.ISupportInitialize)DGrid).EndInit();
        ((System.ComponentModel.ISupportInitialize)AbadBindingSource).EndInit();
        ResumeLayout(false);
    }
}
