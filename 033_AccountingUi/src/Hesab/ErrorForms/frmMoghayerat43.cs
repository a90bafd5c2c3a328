/*
 * Lists compact product records in a read-only grid and lets the user open the full product editor
 * for the current row, reloading the list after a confirmed edit. The constructor stores the
 * supplied list and starts LoadDataAsync on the thread pool. That method fetches rows only when
 * the cached list is null, waits for the window handle, then binds the rows to the grid on the UI
 * thread. Row changes on the binding source keep SelectedItem current, and double-click, Enter and
 * the edit button all route to PreviewAsync. Dispose cancels any pending reload so the background
 * loader stops touching the form.
 */
using System;
using System.Web;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Waiting;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using AccountingUi.Products.Product;

namespace AccountingUi.Hesab.ErrorForms
{
    public class frmMoghayerat43 : AccountingBaseForm
    {
        #region Declarations
        /// <summary>
        /// Cached rows. Null means the next LoadDataAsync fetches them again; the constructor fills
        /// it from the caller and PreviewAsync clears it after an edit.
        /// </summary>
        private IEnumerable<EntityCache.Business.ProductCompactBusiness> _lst;
        /// <summary>
        /// Source for the reload started by PreviewAsync. The constructor's load uses a default
        /// token that never cancels, so only disposal stops that first load.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Set once by Dispose; it makes repeated Dispose calls return early and lets the
        /// background loader see disposal.
        /// </summary>
        private bool _isDisposed;

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private Label label1;
        protected DataGridView DGrid;
        private BindingSource MoghayeratErrorViewBindingSource;
        private DataGridViewTextBoxColumn cashierGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn sanadNODataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn sanadStDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dateSabtDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn avale2reTransferDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn guidChequeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn creditMoeinGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn creditTafsilGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn debitMoeinGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn debitTafsilGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn modifiedDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn statusDataGridViewCheckBoxColumn;
        private DataGridViewTextBoxColumn guidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn contextGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn ordinalDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn oldStateDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn oldStateForDispalyDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn newStateDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn newStateForDisplayDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn isDebitTafsilAffectiveDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn isCreditTafsilAffectiveDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn sanadDescDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn serverStatusDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deliveryDateDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deliveryIdDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deliveryMessageDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deliveryShortMessageDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn hostRefrencedDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn asTypeDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn isSanadAffectiveDataGridViewCheckBoxColumn;
        private DataGridViewTextBoxColumn statusIdDataGridViewTextBoxColumn;
        internal Button btnEdit;
        private DataGridViewTextBoxColumn idProductDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn groupNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn vahedNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private LinkLabel lblLink;
        private Label label3;
        #endregion

        #region Properties
        /// <summary>
        /// Combines the base flag with the local one so loader checks stop as soon as Dispose
        /// starts. The new modifier hides the base member, so this combined check applies only when
        /// the caller holds this form's own type.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;
        public EntityCache.Business.ProductCompactBusiness SelectedItem { get; private set; }
        #endregion

        #region Overrides
        /// <summary>
        /// The flag guard makes a second call harmless, for example when FormClosed has already
        /// disposed the form. The pending reload is cancelled before components go away, and
        /// failures are logged, not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                if (disposing && components != null)
                    components.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        #endregion

        #region Loaders
        /// <summary>
        /// Runs off the UI thread, and every await is followed by a recheck of disposal and
        /// cancellation before the form is touched.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;

                // The list is null after PreviewAsync resets it, or when the constructor was given
                // null.
                if (_lst == null)
                {
                    var lst = await EntityCache.Business.ProductCompactBusiness.GetAllAttributeConflictAsync( ContextGuid);
                    _lst = lst;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists.
                // With the default token, only disposal ends the wait early.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                // The binding must happen on the UI thread, and the delegate runs later, so the
                // state is checked again inside it.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                        MoghayeratErrorViewBindingSource.DataSource = _lst;
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async Task PreviewAsync()
        {
            try
            {
                // SelectedItem is null when the grid has no current row.
                if (SelectedItem == null) return;

                var product = await SelectedItem.GetFullProductAsync();

                var frm = new FRMproduct(ContextGuid, product);
                // Any result but OK leaves the grid and cache untouched.
                if (frm.ShowDialog(this) != DialogResult.OK) return;

                // Clearing the cache makes LoadDataAsync fetch fresh rows instead of rebinding the
                // old ones.
                _lst = null;
                _loadDataToken?.Cancel();
                // The new source cancels itself after 60000 ms, for example ending a handle wait
                // that never finishes.
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;

                new Waiter("بارگذاری داده ها", this, Task.Run(() => LoadDataAsync(token)));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        #endregion

        public frmMoghayerat43(string contextGuid, List<EntityCache.Business.ProductCompactBusiness> list) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                // These colours replace the scheme colours set in InitializeComponent, so they
                // must come after it.
                panelEx1.Style.BackColor1.Color = Color.IndianRed;
                panelEx1.Style.BackColor2.Color = Color.IndianRed;

                _lst = list;

                // The form is not shown yet here, which is why LoadDataAsync waits for the handle
                // before binding.
                new Waiter("بارگذاری داده ها", this, Task.Run(() => LoadDataAsync(default)));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void frmMoghayerat24_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposal happens as soon as the form closes; the guard in Dispose turns any later
            // call into a no-op.
            this.Dispose();
        }

        private void MoghayeratErrorViewBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // Current is null when the list is empty, and the cast then yields null, which
                // PreviewAsync treats as no selection.
                SelectedItem = (EntityCache.Business.ProductCompactBusiness)this.MoghayeratErrorViewBindingSource.Current;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// An async void event handler; PreviewAsync logs its own exceptions, so none escape to the
        /// message loop.
        /// </summary>
        private async void DGrid_DoubleClick(object sender, EventArgs e)
            => await PreviewAsync();

        private async void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Enter) return;
                // Marking the key handled stops the grid's default Enter behaviour of moving to
                // the next row before the editor opens.
                e.Handled = true;
                await PreviewAsync();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async void btnEdit_Click(object sender, EventArgs e)
            => await PreviewAsync();

        private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The label's own text is passed to Process.Start, so the shell opens it with the
            // default handler for that kind of address.
            Process.Start(lblLink.Text);
        }

        #region Designer
        /// <summary>
        /// The grid has AutoGenerateColumns off, so only the listed columns show, each bound by
        /// DataPropertyName, with the Guid column hidden. The binding source is typed to
        /// ProductCompactBusiness so those bindings resolve before any data arrives.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.lblLink = new LinkLabel();
            this.label3 = new Label();
            this.btnEdit = new Button();
            this.label1 = new Label();
            this.DGrid = new DataGridView();
            this.idProductDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.groupNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.vahedNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.descriptionDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.MoghayeratErrorViewBindingSource = new BindingSource(this.components);
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MoghayeratErrorViewBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.lblLink);
            this.panelEx1.Controls.Add(this.label3);
            this.panelEx1.Controls.Add(this.btnEdit);
            this.panelEx1.Controls.Add(this.label1);
            this.panelEx1.Controls.Add(this.DGrid);
            this.panelEx1.DisabledBackColor = Color.Empty;
            this.panelEx1.Dock = DockStyle.Fill;
            this.panelEx1.Location = new Point(0, 0);
            this.panelEx1.Margin = new Padding(4, 3, 4, 3);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new Size(1112, 450);
            this.panelEx1.Style.Alignment = StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 30;
            // 
            // lblLink
            // 
            this.lblLink.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblLink.AutoSize = true;
            this.lblLink.Font = new Font("B Titr", 10.25F, FontStyle.Bold);
            this.lblLink.ForeColor = Color.Black;
            this.lblLink.LinkColor = Color.Black;
            this.lblLink.Location = new Point(704, 92);
            this.lblLink.Name = "lblLink";
            this.lblLink.Size = new Size(282, 24);
            this.lblLink.TabIndex = 32;
            this.lblLink.TabStop = true;
            this.lblLink.Text = "https://docs.example/docs/code-43";
            this.lblLink.TextAlign = ContentAlignment.TopCenter;
            this.lblLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lblLink_LinkClicked);
            // 
            // label3
            // 
            this.label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label3.AutoSize = true;
            this.label3.Font = new Font("B Titr", 10.25F, FontStyle.Bold);
            this.label3.ForeColor = Color.Black;
            this.label3.Location = new Point(984, 92);
            this.label3.Name = "label3";
            this.label3.Size = new Size(117, 24);
            this.label3.TabIndex = 33;
            this.label3.Text = "[لینک فایل آموزشی:]";
            this.label3.TextAlign = ContentAlignment.TopCenter;
            // 
            // btnEdit
            // 
            this.btnEdit.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnEdit.ImageAlign = ContentAlignment.MiddleRight;
            this.btnEdit.Location = new Point(14, 119);
            this.btnEdit.Margin = new Padding(5, 3, 5, 3);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new Size(148, 29);
            this.btnEdit.TabIndex = 29;
            this.btnEdit.TabStop = false;
            this.btnEdit.Text = "[اصلاح اطلاعات]";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.Font = new Font("B Titr", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label1.ForeColor = Color.Black;
            this.label1.Location = new Point(14, 9);
            this.label1.Margin = new Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(1084, 66);
            this.label1.TabIndex = 22;
            this.label1.Text = "[مغایرت کد 43\r\nوجود کالای تنوع داری که ویژگی ندارد ]";
            this.label1.TextAlign = ContentAlignment.TopCenter;
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            this.DGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new DataGridViewColumn[] {
                this.idProductDataGridViewTextBoxColumn,
                this.nameDataGridViewTextBoxColumn,
                this.groupNameDataGridViewTextBoxColumn,
                this.vahedNameDataGridViewTextBoxColumn,
                this.descriptionDataGridViewTextBoxColumn,
                this.dataGridViewTextBoxColumn1});
            this.DGrid.DataSource = this.MoghayeratErrorViewBindingSource;
            this.DGrid.Location = new Point(170, 119);
            this.DGrid.Margin = new Padding(4, 3, 4, 3);
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new Size(927, 328);
            this.DGrid.TabIndex = 18;
            this.DGrid.DoubleClick += new EventHandler(this.DGrid_DoubleClick);
            this.DGrid.KeyDown += new KeyEventHandler(this.DGrid_KeyDown);
            // 
            // idProductDataGridViewTextBoxColumn
            // 
            this.idProductDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.idProductDataGridViewTextBoxColumn.DataPropertyName = "IdProduct";
            this.idProductDataGridViewTextBoxColumn.HeaderText = "کد کالا";
            this.idProductDataGridViewTextBoxColumn.Name = "idProductDataGridViewTextBoxColumn";
            this.idProductDataGridViewTextBoxColumn.ReadOnly = true;
            this.idProductDataGridViewTextBoxColumn.Width = 65;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "عنوان";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            this.nameDataGridViewTextBoxColumn.Width = 62;
            // 
            // groupNameDataGridViewTextBoxColumn
            // 
            this.groupNameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.groupNameDataGridViewTextBoxColumn.DataPropertyName = "GroupName";
            this.groupNameDataGridViewTextBoxColumn.HeaderText = "گروه";
            this.groupNameDataGridViewTextBoxColumn.Name = "groupNameDataGridViewTextBoxColumn";
            this.groupNameDataGridViewTextBoxColumn.ReadOnly = true;
            this.groupNameDataGridViewTextBoxColumn.Width = 56;
            // 
            // vahedNameDataGridViewTextBoxColumn
            // 
            this.vahedNameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.vahedNameDataGridViewTextBoxColumn.DataPropertyName = "VahedName";
            this.vahedNameDataGridViewTextBoxColumn.HeaderText = "واحد";
            this.vahedNameDataGridViewTextBoxColumn.Name = "vahedNameDataGridViewTextBoxColumn";
            this.vahedNameDataGridViewTextBoxColumn.ReadOnly = true;
            this.vahedNameDataGridViewTextBoxColumn.Width = 56;
            // 
            // descriptionDataGridViewTextBoxColumn
            // 
            this.descriptionDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
            this.descriptionDataGridViewTextBoxColumn.HeaderText = "شرح";
            this.descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
            this.descriptionDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Guid";
            this.dataGridViewTextBoxColumn1.HeaderText = "Guid";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Visible = false;
            // 
            // MoghayeratErrorViewBindingSource
            // 
            this.MoghayeratErrorViewBindingSource.DataSource = typeof(EntityCache.Business.ProductCompactBusiness);
            this.MoghayeratErrorViewBindingSource.CurrentChanged += new EventHandler(this.MoghayeratErrorViewBindingSource_CurrentChanged);
            // 
            // frmMoghayerat43
            // 
            this.AutoScaleDimensions = new SizeF(7F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1112, 450);
            this.ControlBox = false;
            this.Controls.Add(this.panelEx1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Margin = new Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMoghayerat43";
            this.FormClosed += new FormClosedEventHandler(this.frmMoghayerat24_FormClosed);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MoghayeratErrorViewBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
