/*
 * Shows one attendance-type record in a fixed-size dialog and lets the user change its converted
 * type before saving. The record is chosen by a short id and a device model. The Load handler
 * translates the title and starts LoadDataAsync with a fresh cancellation token. LoadDataAsync
 * fetches the record, binds the combo box to LstTypeTaradod.GetAll() and then calls FillFormAsync,
 * which writes the id, device model name and type name into read-only boxes on the UI thread.
 * Accept copies the combo selection into the record and saves it, and Dispose cancels the pending
 * load.
 */
#region using

using FormCustom;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using TimeAttendanceDAL;
using TimeAttendanceDAL.Dal.Device;
using ComboBox = DevComponents.DotNetBar.Controls.ComboBoxEx;

#endregion using

namespace TimeAttendanceUI.Forms.Taradod
{
    public class FrmTypeTaradod : FormExtention
    {
        private LogonTypeTaradod cls;
        private short _traficId;
        private DeviceModelEnumType _device;
        private CancellationTokenSource _loadDataToken;
        private CancellationTokenSource _searchToken;
        private bool _isDisposed;

        /// <summary>
        /// Combines this form's flag with the base flag, so the wait loop in FillFormAsync also
        /// stops once Dispose has started.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Repeated Dispose calls return here. The flag is set before the token is
                // cancelled, so code checking IsDisposed sees it as true during teardown.
                if (_isDisposed)
                    return;

                _isDisposed = true;

                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        string Frm_Text = "[لیست عملکرد کاربران]";
        private CancellationTokenSource fillFormTokenSource = new CancellationTokenSource();
        /// <summary>
        /// The title set here is only translated and shown by the Load handler.
        /// </summary>
        public FrmTypeTaradod(string contextGuid, short pTraficID, DeviceModelEnumType pDevice) : base(
            contextGuid, true, true)
        {
            InitializeComponent();
            _traficId = pTraficID;
            _device = pDevice;
            Frm_Text = "[ویرایش نوع تردد]";
            TxtTraficID.ReadOnly = true;
        }
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                cls = await LogonTypeTaradod.GetAsync(ContextGuid, _traficId, _device, token);

                // The data source is bound before FillFormAsync sets SelectedValue, so the
                // selection has items to match against.
                txtConvertedTypeTaradod.DataSource = LstTypeTaradod.GetAll();
                txtConvertedTypeTaradod.ValueMember = "Id";
                txtConvertedTypeTaradod.DisplayMember = "Name";

                await FillFormAsync();

                objsCanEmpty.Add(TxtTraficID);
                objsCanEmpty.Add(txtModelName);
                objsCanEmpty.Add(txtTypeTaradod);
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        private void Getdata()
        {
            // A null selection or an Id that is not of the enum's underlying type throws here;
            // BtnAccept_Click catches and logs it, and the dialog stays open.
            cls.ConvertedTypeTaradod = (TypeTaradodEnumType)txtConvertedTypeTaradod.SelectedValue;
        }

        private async Task FillFormAsync()
        {
            // Cancels any earlier fill, so a fill still waiting for the handle cannot overwrite
            // the controls after a newer one.
            fillFormTokenSource?.Cancel();
            fillFormTokenSource = new CancellationTokenSource();
            var token = fillFormTokenSource.Token;

            var typeTaradod = cls.TypeTaradodName;

            try
            {
                // Invoke needs a window handle, so this polls every 100 ms until one exists. The
                // loop ends early if the form is disposed or the fill is cancelled.
                while (!IsHandleCreated && !IsDisposed && !token.IsCancellationRequested)
                {
                    await Task.Delay(100);
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Invoke blocks until the delegate runs on the UI thread, and the form can be
                // disposed in the meantime, hence the second check inside.
                Invoke(new Action(() =>
                {
                    try
                    {
                        if (token.IsCancellationRequested || IsDisposed)
                            return;

                        TxtTraficID.Text = cls.TraficId.ToString();
                        txtModelName.Text = cls.DeviceModelName;
                        txtTypeTaradod.Text = typeTaradod;
                        // SelectedValue is matched against item Ids by value, so the record's enum
                        // is passed as a short.
                        txtConvertedTypeTaradod.SelectedValue = (short)cls.ConvertedTypeTaradod;
                    }
                    catch (Exception ex)
                    {
                        ex.StartLog();
                    }
                }));
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            OK_Click += BtnAccept_Click;
            BtnCancel.Click += base.BtnCancel_Click;
        }

        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            // Returns without saving when the accept button is disabled or hidden, since this
            // handler is also attached to the base form's OK_Click event.
            if (!BtnAccept.Enabled)
                return;
            if (!BtnAccept.Visible)
                return;

            try
            {
                Getdata();
                // The dialog closes either way: OK after a successful save, Cancel when SaveAsync
                // returns false.
                if (await cls.SaveAsync())
                {
                    ResetControlChanged();
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    DialogResult = DialogResult.Cancel;
                    Close();

                }

            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        private async void FrmTypeTaradod_Load(object sender, EventArgs e)
        {
            try
            {
                Frm_Text = PacketParser.Utilities.GetTranslate(Frm_Text);
                Text = Frm_Text;
                // Cancels a previous load if Load fires again before it finished.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                await LoadDataAsync(token);
                // The null check covers a failed load, where cls was never assigned.
                txtTypeTaradod.Text = cls?.TypeTaradodName;
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.ButtonX BtnCancel;
        private DevComponents.DotNetBar.ButtonX BtnAccept;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtTraficID;
        internal DevComponents.DotNetBar.LabelX LabelX1;
        internal DevComponents.DotNetBar.LabelX LabelX2;
        private DevComponents.DotNetBar.Controls.ComboBoxEx txtConvertedTypeTaradod;
        internal DevComponents.DotNetBar.LabelX labelX3;
        internal DevComponents.DotNetBar.LabelX labelX4;
        private DevComponents.DotNetBar.Controls.TextBoxX txtTypeTaradod;
        private DevComponents.DotNetBar.Controls.TextBoxX txtModelName;

        private void InitializeComponent()
        {
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.txtConvertedTypeTaradod = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.BtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.BtnAccept = new DevComponents.DotNetBar.ButtonX();
            this.LabelX1 = new DevComponents.DotNetBar.LabelX();
            this.TxtTraficID = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LabelX2 = new DevComponents.DotNetBar.LabelX();
            this.txtModelName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.txtTypeTaradod = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.txtConvertedTypeTaradod);
            this.panelEx1.Controls.Add(this.labelX4);
            this.panelEx1.Controls.Add(this.BtnCancel);
            this.panelEx1.Controls.Add(this.labelX3);
            this.panelEx1.Controls.Add(this.BtnAccept);
            this.panelEx1.Controls.Add(this.LabelX1);
            this.panelEx1.Controls.Add(this.TxtTraficID);
            this.panelEx1.Controls.Add(this.LabelX2);
            this.panelEx1.Controls.Add(this.txtModelName);
            this.panelEx1.Controls.Add(this.txtTypeTaradod);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(328, 184);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            // 
            // txtConvertedTypeTaradod
            // 
            this.txtConvertedTypeTaradod.DisplayMember = "Id";
            this.txtConvertedTypeTaradod.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.txtConvertedTypeTaradod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.txtConvertedTypeTaradod.FormattingEnabled = true;
            this.txtConvertedTypeTaradod.ItemHeight = 16;
            this.txtConvertedTypeTaradod.Location = new System.Drawing.Point(14, 93);
            this.txtConvertedTypeTaradod.Name = "txtConvertedTypeTaradod";
            this.txtConvertedTypeTaradod.Size = new System.Drawing.Size(235, 22);
            this.txtConvertedTypeTaradod.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.txtConvertedTypeTaradod.TabIndex = 7;
            this.txtConvertedTypeTaradod.ValueMember = "Id";
            // 
            // labelX4
            // 
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX4.Location = new System.Drawing.Point(255, 93);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(55, 21);
            this.labelX4.TabIndex = 6;
            this.labelX4.Text = "[نوع تردد]:";
            this.labelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnCancel.Image = global::TimeAttendanceUI.Properties.Resources.stop;
            this.BtnCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnCancel.Location = new System.Drawing.Point(14, 120);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnCancel.Size = new System.Drawing.Size(117, 34);
            this.BtnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnCancel.TabIndex = 2;
            this.BtnCancel.TabStop = false;
            this.BtnCancel.Text = "[لغو]   (Esc)";
            // 
            // labelX3
            // 
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX3.Location = new System.Drawing.Point(255, 66);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(55, 21);
            this.labelX3.TabIndex = 4;
            this.labelX3.Text = "[نوع تردد]:";
            this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // BtnAccept
            // 
            this.BtnAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAccept.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnAccept.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnAccept.Image = global::TimeAttendanceUI.Properties.Resources.accept1;
            this.BtnAccept.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnAccept.Location = new System.Drawing.Point(138, 120);
            this.BtnAccept.Name = "BtnAccept";
            this.BtnAccept.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnAccept.Size = new System.Drawing.Size(111, 34);
            this.BtnAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnAccept.TabIndex = 1;
            this.BtnAccept.Text = "[ثبت]  (F5)";
            this.BtnAccept.Click += new System.EventHandler(this.BtnAccept_Click);
            // 
            // LabelX1
            // 
            this.LabelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LabelX1.Location = new System.Drawing.Point(255, 12);
            this.LabelX1.Name = "LabelX1";
            this.LabelX1.Size = new System.Drawing.Size(55, 21);
            this.LabelX1.TabIndex = 0;
            this.LabelX1.Text = "[کد تردد] :";
            this.LabelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TxtTraficID
            // 
            this.TxtTraficID.Border.Class = "TextBoxBorder";
            this.TxtTraficID.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtTraficID.Location = new System.Drawing.Point(14, 12);
            this.TxtTraficID.Name = "TxtTraficID";
            this.TxtTraficID.ReadOnly = true;
            this.TxtTraficID.Size = new System.Drawing.Size(235, 21);
            this.TxtTraficID.TabIndex = 1;
            // 
            // LabelX2
            // 
            this.LabelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LabelX2.Location = new System.Drawing.Point(255, 39);
            this.LabelX2.Name = "LabelX2";
            this.LabelX2.Size = new System.Drawing.Size(66, 21);
            this.LabelX2.TabIndex = 2;
            this.LabelX2.Text = "[نام دستگاه] :";
            this.LabelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txtModelName
            // 
            this.txtModelName.Border.Class = "TextBoxBorder";
            this.txtModelName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtModelName.Location = new System.Drawing.Point(14, 39);
            this.txtModelName.Name = "txtModelName";
            this.txtModelName.ReadOnly = true;
            this.txtModelName.Size = new System.Drawing.Size(235, 21);
            this.txtModelName.TabIndex = 3;
            // 
            // txtTypeTaradod
            // 
            this.txtTypeTaradod.Border.Class = "TextBoxBorder";
            this.txtTypeTaradod.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtTypeTaradod.Location = new System.Drawing.Point(14, 66);
            this.txtTypeTaradod.Name = "txtTypeTaradod";
            this.txtTypeTaradod.ReadOnly = true;
            this.txtTypeTaradod.Size = new System.Drawing.Size(235, 21);
            this.txtTypeTaradod.TabIndex = 5;
            // 
            // FrmTypeTaradod
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(328, 184);
            this.Controls.Add(this.panelEx1);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(344, 223);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(344, 223);
            this.Name = "FrmTypeTaradod";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FrmTypeTaradod_Load);
            this.panelEx1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
