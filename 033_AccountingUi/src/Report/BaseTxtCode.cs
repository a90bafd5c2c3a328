/*
 * A TextBox base for code pickers that drops a read-only grid of Guid, Code and Name columns below
 * itself. On Enter it cancels any earlier search, starts a new one through the abstract
 * LoadDataAsync, moves the grid onto the form under the box and shows it. Keys in the box open the
 * grid, accept or clear the text through IsCodeValid, or hide the grid. Letters and digits typed
 * in the grid send focus back to the box. Subclasses supply validation, loading, double-click and
 * grid key handling.
 */
using AccountingDal.Access.Interfaces;
using DevComponents.DotNetBar.Controls;
using PacketParser;
using Serilog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Report
{
    public abstract class BaseTxtCode : TextBox, PacketParser.Entities.Interfaces.IHasContext
    {
        protected CancellationTokenSource _searchToken = new CancellationTokenSource();
        /// <summary>
        /// Set only by the picture-box click and never cleared in this class, so after that click
        /// This_Enter stops showing the grid.
        /// </summary>
        protected bool _closeFlag;
        protected Color _gridLeaveColor = Color.LightGray;

        protected IContainer components;

        protected DataGridViewTextBoxColumn _dgGuid;
        protected DataGridViewTextBoxColumn _dgCode;
        protected DataGridViewTextBoxColumn _dgName;
        protected PictureBox _pictureBox1;
        /// <summary>
        /// Backing field for Guid; stays Guid.Empty until something assigns it.
        /// </summary>
        protected Guid _guid = Guid.Empty;
        protected DataGridViewX _dGrid;

        public abstract bool IsCodeValid();

        public abstract void This_DoubleClick(object sender, EventArgs e);

        public string ContextGuid { get; set; }

        public abstract Task LoadDataAsync(string search, CancellationToken token, IMenuAccess menu);

        public IMenuAccess Access { get; set; }
        public abstract void DGrid_KeyDown(object sender, KeyEventArgs e);

        public BaseTxtCode()
        {
            InitializeComponent();

            _dGrid.TabStop = false;
            _dGrid.Visible = false;
            Leave += This_Leave;
            Enter += This_Enter;
            DoubleClick += This_DoubleClick;
            KeyDown += This_KeyDown;

            _dGrid.KeyDown += DGrid_KeyDown;
            _dGrid.KeyPress += DGrid_KeyPress;

            // The picture box sits inside the grid at its top-left corner; clicking it runs
            // pictureBox1_Click, which closes the grid.
            _dGrid.Controls.Add(_pictureBox1);
            _pictureBox1.Left = 0;
            _pictureBox1.Top = 0;
            _pictureBox1.BringToFront();
        }

        private void This_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Tab:
                    BackColor = Color.White;
                    _dGrid.Visible = false;
                    break;
                case Keys.Down:
                    _dGrid.Visible = true;
                    _dGrid.Focus();
                    break;
                case Keys.Return:
                    e.Handled = true;
                    if (IsCodeValid())
                    {
                        // Focus moves on first, so the following This_Leave call finds neither the
                        // box nor the grid focused and hides the grid.
                        FindForm().SelectNextControl(this, true, true, true, true);
                        This_Leave(this, new EventArgs());
                    }
                    else
                    {
                        Text = "";
                    }

                    break;
                case Keys.Escape:
                    // Escape on invalid text only clears it; on valid text it hides a visible grid
                    // and otherwise leaves the key unhandled.
                    if (!IsCodeValid())
                    {
                        e.Handled = true;
                        Text = "";
                        return;
                    }
                    else
                    {
                        if (_dGrid.Visible == true)
                        {
                            e.Handled = true;
                            _dGrid.Visible = false;
                        }
                    }
                    break;
            }
        }

        private void This_Leave(object sender, EventArgs e)
        {
            // Focus moving from the box into the grid also raises Leave, and this check keeps the
            // grid open in that case.
            if (_dGrid.Focused || this.Focused)
                return;
            BackColor = Color.White;
            _dGrid.Visible = false;
        }

        private void This_Enter(object sender, EventArgs e)
        {
            _dGrid.DefaultCellStyle.BackColor = _gridLeaveColor;

            if (!_dGrid.Visible)
            {
                // Each entry replaces the token source with one that cancels itself after 6000 ms.
                // The load task is started without being awaited.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(6000);
                var tkn = _searchToken.Token;
                Task.Run(() =>
                {
                    return LoadDataAsync("", tkn, Access);
                });
            }

            this.BackColor = Color.Yellow;
            this.SelectAll();
            int Left = 0;
            int Top = 0;
            Left = this.Left;
            Top = this.Top;
            Control parent = this.Parent;
            // Top adds each ancestor's Top and vertical padding up to the form. For example, a box
            // at Top 10 inside a panel at Top 30 with padding 2 and 2 gives 44, and the grid goes
            // to 84. Left is not adjusted for ancestors.
            while (parent != this.FindForm())
            {
                Top += (parent.Top +
                 parent.Padding.Top +
                 parent.Padding.Bottom);

                parent = parent.Parent;
            }
            parent.Controls.Add(_dGrid);
            _dGrid.Top = Top + 40;
            // This keeps the grid inside the form's right edge. With a form Width of 400, a grid
            // Width of 240 and Left 200, the sum is 440, so Left becomes 400 - 240 - 50 = 110.
            if (Left + _dGrid.Width > this.FindForm().Width)
            {
                Left = this.FindForm().Width - _dGrid.Width - 50;
            }

            _dGrid.Left = Left;
            _dGrid.BringToFront();
            if (!_closeFlag)
            {
                _dGrid.Visible = true;
            }
        }

        public Guid Guid
        {
            set
            {
                _guid = value;
            }
            get
            {
                return _guid;
            }
        }

        private void DGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // The typed character replaces the box text, and SelectionStart 100 puts the caret
                // after it.
                if (e.KeyChar.IsStringOrNumber())
                {
                    this.Focus();
                    this.Text = e.KeyChar.ToString();
                    this.SelectionStart = 100;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void HiseGrid()
        {
            try
            {
                _dGrid.Visible = false;
                // A box that still has focus keeps its yellow highlight.
                if (!Focused)
                {
                    BackColor = Color.White;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            _closeFlag = true;
            _dGrid.Visible = false;
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            this._dGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this._dgGuid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._dgCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._dgName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._dGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // _dGrid
            // 
            this._dGrid.AllowUserToAddRows = false;
            this._dGrid.AllowUserToDeleteRows = false;
            this._dGrid.AllowUserToResizeRows = false;
            this._dGrid.AutoGenerateColumns = false;
            this._dGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._dgGuid,
            this._dgCode,
            this._dgName});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this._dGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this._dGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this._dGrid.Location = new System.Drawing.Point(0, 0);
            this._dGrid.MultiSelect = false;
            this._dGrid.Name = "_dGrid";
            this._dGrid.ReadOnly = true;
            this._dGrid.RowHeadersVisible = false;
            this._dGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._dGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._dGrid.Size = new System.Drawing.Size(240, 150);
            this._dGrid.TabIndex = 0;
            this._dGrid.Enter += new System.EventHandler(this.DGrid_Enter);
            this._dGrid.Leave += new System.EventHandler(this.DGrid_Leave);
            // 
            // _dgGuid
            // 
            this._dgGuid.DataPropertyName = "Guid";
            this._dgGuid.HeaderText = "Guid";
            this._dgGuid.Name = "_dgGuid";
            this._dgGuid.ReadOnly = true;
            this._dgGuid.Visible = false;
            // 
            // _dgCode
            // 
            this._dgCode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this._dgCode.DataPropertyName = "Code";
            this._dgCode.HeaderText = "کد ";
            this._dgCode.Name = "_dgCode";
            this._dgCode.ReadOnly = true;
            // 
            // _dgName
            // 
            this._dgName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this._dgName.DataPropertyName = "Name";
            this._dgName.HeaderText = "نام حساب";
            this._dgName.MinimumWidth = 110;
            this._dgName.Name = "_dgName";
            this._dgName.ReadOnly = true;
            // 
            // _pictureBox1
            // 
            this._pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this._pictureBox1.Location = new System.Drawing.Point(0, 0);
            this._pictureBox1.Name = "_pictureBox1";
            this._pictureBox1.Size = new System.Drawing.Size(20, 20);
            this._pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._pictureBox1.TabIndex = 0;
            this._pictureBox1.TabStop = false;
            this._pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            ((System.ComponentModel.ISupportInitialize)(this._dGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        private void DGrid_Enter(object sender, EventArgs e)
        {
            // The grid turns white while focused and goes back to LightGray on leave, the same
            // shade This_Enter applies through _gridLeaveColor.
            _dGrid.DefaultCellStyle.BackColor = Color.White;
        }

        private void DGrid_Leave(object sender, EventArgs e)
        {
            try
            {
                _dGrid.DefaultCellStyle.BackColor = Color.LightGray;

                // Only box focus keeps the grid open once the grid loses focus.
                if (!Focused)
                {
                    _dGrid.Visible = false;
                    BackColor = Color.White;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
