/*
 * Shows accounting vouchers that have no supporting document in a read-only grid, and lets the
 * user delete them after confirming through a management password dialog. The grid is filled by
 * LoadDataAsync, which runs in the background through Task.Run and then binds the results on the
 * UI thread with BeginInvoke. It uses the list passed to the constructor at first, and after any
 * delete it fetches everything again through GetAllAsync. Each load cancels the previous
 * CancellationTokenSource and creates a new one that times out after 60 seconds. Dispose sets
 * _isDisposed and cancels the token, and the background loader checks both so it stops once the
 * form is closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Fendador;
using FormCustom;
using FormCustom.ManagementPassword;
using FormCustom.Waiting;
using Serilog;
using PacketParser;
using PacketParser.BusinessLayer;

namespace AccountingUi.Hesab.ErrorForms;

public class frmSanadError : AccountingBaseForm
{
    /// <summary>
    /// True as soon as Dispose begins, because _isDisposed is set before base disposal runs, so the
    /// loader's checks stop early.
    /// </summary>
    public bool IsDisposed => base.IsDisposed || _isDisposed;
    public SanadWithoutDocumentViewModel SelectedItem { get; private set; }

    /// <summary>
    /// Gives Guid.Empty when no row is current.
    /// </summary>
    public Guid SelectedGuid => SelectedItem?.AsGuid ?? Guid.Empty;

    private CancellationTokenSource _loadDataToken;

    /// <summary>
    /// Holds the constructor's list for the group delete; later reloads pass null and refill the
    /// grid from GetAllAsync, leaving this list unchanged.
    /// </summary>
    private List<SanadWithoutDocumentViewModel> _listError;

    private KeyEventArgs _e;

    private bool _isDisposed;

    private IContainer components;
    private DevComponents.DotNetBar.PanelEx panelEx1;
    internal Button BTNEdit;
    private Label label1;
    internal Button BTNEdit_Dasti;
    protected DataGridView Dgrid;
    private BindingSource SanadErrorViewBindingSource;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
    private DataGridViewTextBoxColumn asTypeStringDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn dateShDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn sanadNoDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn DgErrorMessage;
    private DataGridViewTextBoxColumn asGuidDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn asTypeDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn dateDataGridViewTextBoxColumn;
    private LinkLabel lblLink;
    private Label label4;

    /// <summary>
    /// The _isDisposed guard turns repeated calls into no-ops, since FormClosed already calls
    /// Dispose(true). The token is cancelled before the controls are disposed so a pending load
    /// returns instead of touching them. Exceptions are logged rather than thrown.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed)
                return;

            _isDisposed = true;

            _loadDataToken?.Cancel();

            _loadDataToken?.Dispose();

            _loadDataToken = null;

            if (disposing)
                components?.Dispose();

            base.Dispose(disposing);
        }
        catch (Exception e)
        {
            Log.Error(e,"");
        }
    }

    /// <summary>
    /// A null lst means the rows are fetched for ContextGuid. Disposal and cancellation are checked
    /// again after each await, because the form may close during any wait.
    /// </summary>
    private async Task LoadDataAsync(IEnumerable<SanadWithoutDocumentViewModel> lst, CancellationToken token)
    {
        try
        {
            if (IsDisposed || token.IsCancellationRequested) return;
            if (lst == null)
                lst = await SanadWithoutDocumentViewModel.GetAllAsync(ContextGuid);
            if (IsDisposed || token.IsCancellationRequested) return;
            var listFroDisplay = lst?.ToSortableBindingList(token);
            // BeginInvoke needs a window handle, and the constructor starts the load before the
            // form is shown, so this loop polls every 100 ms until the handle exists.
            while (!IsDisposed && !token.IsCancellationRequested && !IsHandleCreated)
            {
                await Task.Delay(100);
                if(IsDisposed || token.IsCancellationRequested) return;
            }

            if(IsDisposed || token.IsCancellationRequested) return;
            BeginInvoke(new Action(() =>
            {
                try
                {
                    if(IsDisposed || token.IsCancellationRequested) return;
                    SanadErrorViewBindingSource.DataSource = listFroDisplay;
                    // An empty or null result disables single delete; for example, zero rows
                    // leaves the button greyed out.
                    BTNEdit_Dasti.Enabled = listFroDisplay?.Any() == true;
                }
                catch (Exception e)
                {
                    Log.Error(e,"");
                }
            }));
        }
        catch (Exception e)
        {
            Log.Error(e,"");
        }
    }

    /// <summary>
    /// F7 clicks the single-delete button, so it goes through the same password check as a mouse
    /// click.
    /// </summary>
    protected void FormKeyDown(System.Windows.Forms.KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.F7)
                BTNEdit_Dasti.PerformClick();
        }
        catch (Exception ee)
        {
            Log.Error(ee, "");
        }
    }

    public frmSanadError(string contextGuid, List<SanadWithoutDocumentViewModel> listError) : base(contextGuid)
    {
        _e = new KeyEventArgs(Keys.None);
        try
        {
            InitializeComponent();
            panelEx1.Style.BackColor1.Color = Color.IndianRed;
            panelEx1.Style.BackColor2.Color = Color.IndianRed;

            _listError = listError;

            _loadDataToken?.Cancel();
            // The 60000 ms timeout cancels the token on its own, and the loader stops at its next
            // check.
            _loadDataToken = new CancellationTokenSource(60000);
            var token = _loadDataToken.Token;
            new Waiter(PacketParser.Utilities.GetTranslate("بارگذاری داده ها"), this,
                Task.Run(() => LoadDataAsync(listError, token)), false, EnWaiterType.GifPicture);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private void frmSanadError_FormClosed(object sender, FormClosedEventArgs e)
    {
        // Ties disposal to closing, so an in-flight load is cancelled when the form closes.
        Dispose(true);
    }

    private void frmSanadError_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            FormKeyDown(e);
            _e = e;
        }
        catch (Exception ee)
        {
            Log.Error(ee, "");
        }
    }

    private void Dgrid_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        BTNEdit_Dasti.PerformClick();
    }

    private void SanadErrorViewBindingSource_CurrentChanged(object sender, EventArgs e)
    {
        try
        {
            // Keeps SelectedItem in step with the grid's current row, which single delete reads.
            SelectedItem = (SanadWithoutDocumentViewModel)SanadErrorViewBindingSource.Current;
        }
        catch (Exception ee)
        {
            Log.Error(ee, "");
        }
    }

    /// <summary>
    /// A return inside try still runs finally. Cancelling the password dialog, or having no
    /// selected row, therefore re-enables the button and reloads the grid unless an error was
    /// recorded. Exceptions are added to res and shown instead of reloading.
    /// </summary>
    private async void BTNEdit_Dasti_Click(object sender, EventArgs e)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            var frmMngPass = new frmManagementPass(ContextGuid);
            if (frmMngPass.ShowDialog() != DialogResult.OK) return;

            BTNEdit_Dasti.Enabled = false;
            Dgrid.Focus();
            if (SelectedItem == null) return;
            res.AddReturnedValue(await SelectedItem.RemoveAsync(ContextGuid));
        }
        catch (Exception ee)
        {
            Log.Error(ee,"");
            res.AddReturnedValue(ee);
        }
        finally
        {
            BTNEdit_Dasti.Enabled = true;
            if (res.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(res);
            }
            else
            {
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                new Waiter(PacketParser.Utilities.GetTranslate("بارگذاری داده ها"), this,
                    Task.Run(() => LoadDataAsync(null, token)),
                    false, EnWaiterType.GifPicture);
            }
        }
    }

    /// <summary>
    /// Removes every non-null item of _listError one after another and gathers each result in res.
    /// A failed result does not stop the loop; only a thrown exception ends it early. The grid is
    /// then reloaded from the database, not from _listError.
    /// </summary>
    private async void BTNEdit_Click(object sender, EventArgs e)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            var frmMngPass = new frmManagementPass(ContextGuid);
            if (frmMngPass.ShowDialog() != DialogResult.OK) return;

            BTNEdit_Dasti.Enabled = false;
            Dgrid.Focus();
            // A null or empty list exits here, and finally still reloads the grid.
            if (_listError?.Any()!=true) return;
            foreach (var item in _listError)
            {
                if(item==null) continue;
                res.AddReturnedValue(await item.RemoveAsync(ContextGuid));
            }
        }
        catch (Exception ee)
        {
            Log.Error(ee,"");
            res.AddReturnedValue(ee);
        }
        finally
        {
            BTNEdit_Dasti.Enabled = true;
            if (res.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(res);
            }
            else
            {
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                new Waiter(PacketParser.Utilities.GetTranslate("بارگذاری داده ها"), this,
                    Task.Run(() => LoadDataAsync(null, token)),
                    false, EnWaiterType.GifPicture);
            }
        }
    }

    private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // Starts a process with the label's own text, so the shell opens whatever that text names.
        System.Diagnostics.Process.Start(lblLink.Text);
    }

    /// <summary>
    /// AutoGenerateColumns is false, so only the listed columns appear, with ErrorMessage, AsGuid,
    /// AsType and Date hidden. The CurrentChanged and click handlers are wired here, and the
    /// constructor runs this before any load begins.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        panelEx1 = new DevComponents.DotNetBar.PanelEx();
        BTNEdit = new Button();
        label1 = new Label();
        BTNEdit_Dasti = new Button();
        Dgrid = new DataGridView();
        asTypeStringDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        dateShDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        sanadNoDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        descriptionDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        DgErrorMessage = new DataGridViewTextBoxColumn();
        asGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        asTypeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        dateDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        SanadErrorViewBindingSource = new BindingSource(components);
        dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
        lblLink = new LinkLabel();
        label4 = new Label();
        panelEx1.SuspendLayout();
        ((ISupportInitialize)Dgrid).BeginInit();
        ((ISupportInitialize)SanadErrorViewBindingSource).BeginInit();
        SuspendLayout();
        // 
        // panelEx1
        // 
        panelEx1.CanvasColor = SystemColors.Control;
        panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        panelEx1.Controls.Add(lblLink);
        panelEx1.Controls.Add(label4);
        panelEx1.Controls.Add(BTNEdit);
        panelEx1.Controls.Add(label1);
        panelEx1.Controls.Add(BTNEdit_Dasti);
        panelEx1.Controls.Add(Dgrid);
        panelEx1.DisabledBackColor = Color.Empty;
        panelEx1.Dock = DockStyle.Fill;
        panelEx1.Location = new Point(0, 0);
        panelEx1.Margin = new Padding(4, 3, 4, 3);
        panelEx1.Name = "panelEx1";
        panelEx1.Size = new Size(1093, 434);
        panelEx1.Style.Alignment = StringAlignment.Center;
        panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        panelEx1.Style.GradientAngle = 90;
        panelEx1.TabIndex = 26;
        // 
        // BTNEdit
        // 
        BTNEdit.ImageAlign = ContentAlignment.MiddleRight;
        BTNEdit.Location = new Point(14, 163);
        BTNEdit.Margin = new Padding(4, 3, 4, 3);
        BTNEdit.Name = "BTNEdit";
        BTNEdit.Size = new Size(108, 38);
        BTNEdit.TabIndex = 24;
        BTNEdit.TabStop = false;
        BTNEdit.Text = "[حذف گروهی]";
        BTNEdit.UseVisualStyleBackColor = true;
        BTNEdit.Click += BTNEdit_Click;
        // 
        // label1
        // 
        label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        label1.Font = new Font("B Titr", 14.25F, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
        label1.ForeColor = Color.Black;
        label1.Location = new Point(14, 11);
        label1.Margin = new Padding(4, 0, 4, 0);
        label1.Name = "label1";
        label1.Size = new Size(1065, 35);
        label1.TabIndex = 23;
        label1.Text = "[مغایرت اسناد فاقد برگه]";
        label1.TextAlign = ContentAlignment.TopCenter;
        // 
        // BTNEdit_Dasti
        // 
        BTNEdit_Dasti.ImageAlign = ContentAlignment.MiddleRight;
        BTNEdit_Dasti.Location = new Point(14, 121);
        BTNEdit_Dasti.Margin = new Padding(4, 3, 4, 3);
        BTNEdit_Dasti.Name = "BTNEdit_Dasti";
        BTNEdit_Dasti.Size = new Size(108, 38);
        BTNEdit_Dasti.TabIndex = 19;
        BTNEdit_Dasti.TabStop = false;
        BTNEdit_Dasti.Text = "[حذف]";
        BTNEdit_Dasti.UseVisualStyleBackColor = true;
        BTNEdit_Dasti.Click += BTNEdit_Dasti_Click;
        // 
        // Dgrid
        // 
        Dgrid.AllowUserToAddRows = false;
        Dgrid.AllowUserToDeleteRows = false;
        Dgrid.AllowUserToResizeRows = false;
        Dgrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        Dgrid.AutoGenerateColumns = false;
        Dgrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        Dgrid.Columns.AddRange(new DataGridViewColumn[]
        {
            asTypeStringDataGridViewTextBoxColumn, dateShDataGridViewTextBoxColumn, sanadNoDataGridViewTextBoxColumn,
            descriptionDataGridViewTextBoxColumn, DgErrorMessage, asGuidDataGridViewTextBoxColumn,
            asTypeDataGridViewTextBoxColumn, dateDataGridViewTextBoxColumn
        });
        Dgrid.DataSource = SanadErrorViewBindingSource;
        Dgrid.Location = new Point(130, 121);
        Dgrid.Margin = new Padding(4, 3, 4, 3);
        Dgrid.Name = "Dgrid";
        Dgrid.ReadOnly = true;
        Dgrid.RowHeadersVisible = false;
        Dgrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        Dgrid.Size = new Size(950, 301);
        Dgrid.TabIndex = 18;
        Dgrid.MouseDoubleClick += Dgrid_MouseDoubleClick;
        // 
        // asTypeStringDataGridViewTextBoxColumn
        // 
        asTypeStringDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        asTypeStringDataGridViewTextBoxColumn.DataPropertyName = "AsTypeString";
        asTypeStringDataGridViewTextBoxColumn.HeaderText = "[نوع سند]";
        asTypeStringDataGridViewTextBoxColumn.Name = "asTypeStringDataGridViewTextBoxColumn";
        asTypeStringDataGridViewTextBoxColumn.ReadOnly = true;
        asTypeStringDataGridViewTextBoxColumn.Width = 85;
        // 
        // dateShDataGridViewTextBoxColumn
        // 
        dateShDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        dateShDataGridViewTextBoxColumn.DataPropertyName = "DateSh";
        dateShDataGridViewTextBoxColumn.HeaderText = "[تاریخ سند]";
        dateShDataGridViewTextBoxColumn.Name = "dateShDataGridViewTextBoxColumn";
        dateShDataGridViewTextBoxColumn.ReadOnly = true;
        dateShDataGridViewTextBoxColumn.Width = 93;
        // 
        // sanadNoDataGridViewTextBoxColumn
        // 
        sanadNoDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        sanadNoDataGridViewTextBoxColumn.DataPropertyName = "SanadNo";
        sanadNoDataGridViewTextBoxColumn.HeaderText = "[شماره سند]";
        sanadNoDataGridViewTextBoxColumn.Name = "sanadNoDataGridViewTextBoxColumn";
        sanadNoDataGridViewTextBoxColumn.ReadOnly = true;
        sanadNoDataGridViewTextBoxColumn.Width = 101;
        // 
        // descriptionDataGridViewTextBoxColumn
        // 
        descriptionDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
        descriptionDataGridViewTextBoxColumn.HeaderText = "[شرح سند]";
        descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
        descriptionDataGridViewTextBoxColumn.ReadOnly = true;
        // 
        // DgErrorMessage
        // 
        DgErrorMessage.DataPropertyName = "ErrorMessage";
        DgErrorMessage.HeaderText = "ErrorMessage";
        DgErrorMessage.Name = "DgErrorMessage";
        DgErrorMessage.ReadOnly = true;
        DgErrorMessage.Visible = false;
        // 
        // asGuidDataGridViewTextBoxColumn
        // 
        asGuidDataGridViewTextBoxColumn.DataPropertyName = "AsGuid";
        asGuidDataGridViewTextBoxColumn.HeaderText = "AsGuid";
        asGuidDataGridViewTextBoxColumn.Name = "asGuidDataGridViewTextBoxColumn";
        asGuidDataGridViewTextBoxColumn.ReadOnly = true;
        asGuidDataGridViewTextBoxColumn.Visible = false;
        // 
        // asTypeDataGridViewTextBoxColumn
        // 
        asTypeDataGridViewTextBoxColumn.DataPropertyName = "AsType";
        asTypeDataGridViewTextBoxColumn.HeaderText = "AsType";
        asTypeDataGridViewTextBoxColumn.Name = "asTypeDataGridViewTextBoxColumn";
        asTypeDataGridViewTextBoxColumn.ReadOnly = true;
        asTypeDataGridViewTextBoxColumn.Visible = false;
        // 
        // dateDataGridViewTextBoxColumn
        // 
        dateDataGridViewTextBoxColumn.DataPropertyName = "Date";
        dateDataGridViewTextBoxColumn.HeaderText = "Date";
        dateDataGridViewTextBoxColumn.Name = "dateDataGridViewTextBoxColumn";
        dateDataGridViewTextBoxColumn.ReadOnly = true;
        dateDataGridViewTextBoxColumn.Visible = false;
        // 
        // SanadErrorViewBindingSource
        // 
        SanadErrorViewBindingSource.DataSource = typeof(SanadWithoutDocumentViewModel);
        SanadErrorViewBindingSource.CurrentChanged += SanadErrorViewBindingSource_CurrentChanged;
        // 
        // dataGridViewTextBoxColumn1
        // 
        dataGridViewTextBoxColumn1.DataPropertyName = "Product";
        dataGridViewTextBoxColumn1.HeaderText = "Product";
        dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
        dataGridViewTextBoxColumn1.Visible = false;
        // 
        // dataGridViewTextBoxColumn2
        // 
        dataGridViewTextBoxColumn2.DataPropertyName = "RetunedSavedValue";
        dataGridViewTextBoxColumn2.HeaderText = "RetunedSavedValue";
        dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
        dataGridViewTextBoxColumn2.Visible = false;
        // 
        // lblLink
        // 
        lblLink.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblLink.AutoSize = true;
        lblLink.Font = new Font("B Titr", 10.25F, FontStyle.Bold);
        lblLink.ForeColor = Color.Black;
        lblLink.LinkColor = Color.Black;
        lblLink.Location = new Point(625, 94);
        lblLink.Name = "lblLink";
        lblLink.Size = new Size(336, 24);
        lblLink.TabIndex = 68;
        lblLink.TabStop = true;
        lblLink.Text = "https://docs.example/docs/documenterror";
        lblLink.TextAlign = ContentAlignment.TopCenter;
        lblLink.LinkClicked += lblLink_LinkClicked;
        // 
        // label4
        // 
        label4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label4.AutoSize = true;
        label4.Font = new Font("B Titr", 10.25F, FontStyle.Bold);
        label4.ForeColor = Color.Black;
        label4.Location = new Point(967, 94);
        label4.Name = "label4";
        label4.Size = new Size(117, 24);
        label4.TabIndex = 69;
        label4.Text = "[لینک فایل آموزشی:]";
        label4.TextAlign = ContentAlignment.TopCenter;
        // 
        // frmSanadError
        // 
        AutoScaleDimensions = new SizeF(7F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(1093, 434);
        ControlBox = false;
        Controls.Add(panelEx1);
        FormBorderStyle = FormBorderStyle.None;
        Margin = new Padding(5, 3, 5, 3);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "frmSanadError";
        FormClosed += frmSanadError_FormClosed;
        KeyDown += frmSanadError_KeyDown;
        panelEx1.ResumeLayout(false);
        panelEx1.PerformLayout();
        ((ISupportInitialize)Dgrid).EndInit();
        ((ISupportInitialize)SanadErrorViewBindingSource).EndInit();
        ResumeLayout(false);
    }
}
