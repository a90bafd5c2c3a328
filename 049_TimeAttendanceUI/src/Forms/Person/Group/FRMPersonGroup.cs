/*
 * Dialog for adding or renaming a person group. Each constructor starts LoadDataAsync under a
 * Waiter: it either fetches the group for a given ID or creates a new empty one in _cls, the
 * single entity the form edits. Registering copies the text box into _cls, saves it, and closes
 * with OK only when the save reports success. _loadDataToken is shared by loading and saving, and
 * Dispose cancels it, so pending work stops once the form is torn down.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser.Entities.Interfaces;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceUI.Properties;

namespace TimeAttendanceUI.Forms.Person.Group
{
    public class FRMPersonGroup : CacheBaseForm, IHasContext
    {
        private PersonGroup _cls;
        private System.Collections.Generic.List<PersonGroup> _listData;
        private SortableBindingList<PersonGroup> _listForDisplay;
        private CancellationTokenSource _loadDataToken;
        private CancellationTokenSource _searchToken;
        private bool _isDisposed;

        /// <summary>
        /// Reports true as soon as this class's Dispose has run, even before the base dispose
        /// finishes.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // A second call returns at once, so the tokens are not cancelled or disposed
                // twice.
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
                // Any failure during teardown is logged and not rethrown.
                Log.Error(ex, "");
            }
        }

        private string _searchString = "";

        public FRMPersonGroup(string contextGuid)
          : base(contextGuid, false)
        {
            InitializeComponent();
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource();
            var token = _loadDataToken.Token;
            // Passing 0 makes LoadDataAsync create a new, unsaved group instead of fetching one.
            _ = new Waiter("بارگذاری داده", this, LoadDataAsync(0, token));
            Text = "افزودن گروه جدید";
        }

        public FRMPersonGroup(string contextGuid, short ID)
          : base(contextGuid, false)
        {
            InitializeComponent();
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource();
            var token = _loadDataToken.Token;
            _ = new Waiter("بارگذاری داده", this, LoadDataAsync(ID, token));
            // Runs before the load finishes, so _cls may still be null here; the text box is also
            // set when the fetch completes.
            FillForm();
            Text = "ویرایش گروه";
        }

        private async Task LoadDataAsync(short personGroupId, CancellationToken token)
        {
            try
            {
                // Only positive IDs are fetched; 0 or a negative ID yields a fresh entity.
                if (personGroupId > 0)
                {
                    _cls = await PersonGroup.GetAsync(ContextGuid, personGroupId, token);
                    TXTGroup.Text = _cls.Name;
                }
                else
                    _cls = new PersonGroup(ContextGuid);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Disabling the button stops BtnRegister_Click from running GetData when _cls may
                // never have been set.
                BtnRegister.Enabled = false;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // A user without the personnel-group permission sees the form close as soon as it
            // loads.
            if (!UserAttendance.SelectedUser.AccessLevelMerg.Personnel.PersonnelGroup)
            {
                Close();
                return;
            }
        }

        private void FillForm() => TXTGroup.Text = _cls?.Name;

        /// <summary>
        /// Trims the typed name and passes it through FixString before storing it on the entity.
        /// </summary>
        private void GetData() =>
           _cls.Name = PacketParser.Text.FixString(TXTGroup.Text.Trim());

        private async void BtnRegister_Click(object sender, EventArgs e)
        {
            // F5 also reaches this handler through PerformClick, so this check keeps a disabled
            // button, such as after a failed load, from saving.
            if (!BtnRegister.Visible || !BtnRegister.Enabled)
                return;
            try
            {
                GetData();
                // Replacing the shared token cancels a load that is still running before the save
                // starts.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                // When the save returns false, the form stays open so the user can correct the
                // name.
                if (await _cls.SaveAsync(token))
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void Btncancela_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void TXTGroup_Enter(object sender, EventArgs e)
        {
            TXTGroup.SelectAll();
            TXTGroup.BackColor = Color.Yellow;
        }

        private void TXTGroup_Leave(object sender, EventArgs e) => TXTGroup.BackColor = Color.White;

        /// <summary>
        /// KeyPreview is on, so these shortcuts work whichever control has focus.
        /// </summary>
        private void FRMPersonGroup_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F5:
                    e.Handled = true;
                    BtnRegister.PerformClick();
                    break;
                case Keys.Escape:
                    e.Handled = true;
                    DialogResult = DialogResult.Cancel;
                    Close();
                    break;
                case Keys.Return:
                    e.Handled = true;
                    // Enter moves focus forward in tab order and wraps from the last control to
                    // the first.
                    SelectNextControl(ActiveControl, true, true, true, true);
                    break;
            }
        }

        private void InitializeComponent()
        {
            PanelEx1 = new PanelEx();
            BtnRegister = new ButtonX();
            Btncancela = new ButtonX();
            PanelEx2 = new PanelEx();
            PictureBox1 = new PictureBox();
            TXTGroup = new TextBoxX();
            LabelX1 = new LabelX();
            PanelEx1.SuspendLayout();
            PanelEx2.SuspendLayout();
            ((ISupportInitialize)PictureBox1).BeginInit();
            SuspendLayout();
            PanelEx1.CanvasColor = SystemColors.Control;
            PanelEx1.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            PanelEx1.Controls.Add((Control)BtnRegister);
            PanelEx1.Controls.Add((Control)Btncancela);
            PanelEx1.Controls.Add((Control)PanelEx2);
            PanelEx1.DisabledBackColor = Color.Empty;
            PanelEx1.Dock = DockStyle.Fill;
            PanelEx1.Location = new Point(0, 0);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new Size(249, 112);
            PanelEx1.Style.Alignment = StringAlignment.Center;
            PanelEx1.Style.BackColor1.Color = Color.SteelBlue;
            PanelEx1.Style.BackColor2.Color = Color.LightSteelBlue;
            PanelEx1.Style.Border = eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 0;
            BtnRegister.AccessibleRole = AccessibleRole.PushButton;
            BtnRegister.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BtnRegister.ColorTable = eButtonColor.OrangeWithBackground;
            BtnRegister.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
            BtnRegister.Image = Resources.accept;
            BtnRegister.ImagePosition = eImagePosition.Right;
            BtnRegister.Location = new Point(137, 69);
            BtnRegister.Name = "BtnRegister";
            BtnRegister.Size = new Size(107, 33);
            BtnRegister.Style = eDotNetBarStyle.StyleManagerControlled;
            BtnRegister.TabIndex = 1;
            BtnRegister.Text = "ثبت(F5)";
            BtnRegister.Click += BtnRegister_Click;
            Btncancela.AccessibleRole = AccessibleRole.PushButton;
            Btncancela.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            Btncancela.ColorTable = eButtonColor.OrangeWithBackground;
            Btncancela.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
            Btncancela.Image = Resources.stop1;
            Btncancela.ImagePosition = eImagePosition.Right;
            Btncancela.Location = new Point(3, 69);
            Btncancela.Name = "Btncancela";
            Btncancela.Size = new Size(107, 33);
            Btncancela.Style = eDotNetBarStyle.StyleManagerControlled;
            Btncancela.TabIndex = 2;
            Btncancela.TabStop = false;
            Btncancela.Text = "لغـو(Esc)";
            Btncancela.Click += Btncancela_Click;
            PanelEx2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            PanelEx2.CanvasColor = SystemColors.Control;
            PanelEx2.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            PanelEx2.Controls.Add((Control)PictureBox1);
            PanelEx2.Controls.Add((Control)TXTGroup);
            PanelEx2.Controls.Add((Control)LabelX1);
            PanelEx2.DisabledBackColor = Color.Empty;
            PanelEx2.Location = new Point(3, 12);
            PanelEx2.Name = "PanelEx2";
            PanelEx2.Size = new Size(241, 48);
            PanelEx2.Style.Alignment = StringAlignment.Center;
            PanelEx2.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            PanelEx2.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            PanelEx2.Style.Border = eBorderType.SingleLine;
            PanelEx2.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            PanelEx2.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            PanelEx2.Style.GradientAngle = 90;
            PanelEx2.TabIndex = 0;
            PictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            PictureBox1.Image = Resources.user_group;
            PictureBox1.Location = new Point(183, 7);
            PictureBox1.Name = "PictureBox1";
            PictureBox1.Size = new Size(52, 33);
            PictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            PictureBox1.TabIndex = 2;
            PictureBox1.TabStop = false;
            TXTGroup.Border.Class = "TextBoxBorder";
            TXTGroup.Border.CornerType = eCornerType.Square;
            TXTGroup.Location = new Point(9, 13);
            TXTGroup.Name = "TXTGroup";
            TXTGroup.Size = new Size(129, 21);
            TXTGroup.TabIndex = 1;
            TXTGroup.Enter += TXTGroup_Enter;
            TXTGroup.Leave += TXTGroup_Leave;
            LabelX1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LabelX1.BackgroundStyle.CornerType = eCornerType.Square;
            LabelX1.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
            LabelX1.Location = new Point(134, 12);
            LabelX1.Name = "LabelX1";
            LabelX1.Size = new Size(45, 23);
            LabelX1.TabIndex = 0;
            LabelX1.Text = "گروه: ";
            LabelX1.TextAlignment = StringAlignment.Center;
            AutoScaleDimensions = new SizeF(7f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(249, 112);
            Controls.Add((Control)PanelEx1);
            Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            MaximumSize = new Size(265, 151);
            MinimizeBox = false;
            MinimumSize = new Size(265, 151);
            Name = "FRMPersonGroup";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "گروه کارکنان";
            KeyDown += FRMPersonGroup_KeyDown;
            PanelEx1.ResumeLayout(false);
            PanelEx2.ResumeLayout(false);
            ((ISupportInitialize)PictureBox1).EndInit();
            ResumeLayout(false);
        }

        private IContainer components;
        internal PanelEx PanelEx1;
        internal ButtonX BtnRegister;
        internal ButtonX Btncancela;
        internal PanelEx PanelEx2;
        internal PictureBox PictureBox1;
        internal TextBoxX TXTGroup;
        internal LabelX LabelX1;
    }
}
