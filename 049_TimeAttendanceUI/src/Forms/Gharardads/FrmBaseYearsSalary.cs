/*
 * A dialog that creates or edits one BaseYearsSalary record, made of a year count, a GroupSanavat
 * group and a price. The first constructor prepares a new record, and the second edits a record
 * passed in with its year and group locked. Both start LoadDataAsync under a Waiter to fill the
 * group combo. Pressing accept runs ValidObj, which copies the controls into the record, then
 * saves it and closes the dialog. The "..." button opens the group list, reloads the combo and
 * selects the group it returns. Every load or save first cancels the previous _loadDataToken, and
 * Dispose cancels it for good.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using FormCustom.CurrencyTextBox;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Utility;
using TimeAttendanceUI.Properties;

namespace TimeAttendanceUI.Forms.Gharardads
{
    public class FrmBaseYearsSalary : FormExtention
    {
        #region Fields

        private BaseYearsSalary _BaseYearsSalary;
        private List<GroupSanavat> _listData;
        private SortableBindingList<GroupSanavat> _listForDisplay;
        /// <summary>
        /// Shared by both constructors, BtnAccept_Click and BtnMoreGroup_Click. Each of them
        /// cancels the current source before replacing it, so only the newest load or save keeps a
        /// live token.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        private CancellationTokenSource _searchToken;
        private string frm_Text = "[پایه سنواتی]";
        private string _searchString = "";

        #endregion

        #region IDisposable Implementation

        private bool _isDisposed = false;

        /// <summary>
        /// Hides the base member so that it reports true as soon as Dispose has started, even
        /// before base.Dispose has run.
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;

        #endregion

        #region Constructors

        public FrmBaseYearsSalary(string contextGuid) : base(contextGuid, true, true)
        {
            InitializeComponent();
            try
            {
                _BaseYearsSalary = new BaseYearsSalary(ContextGuid);
                Text = @"پایه سنواتی";
                frm_Text = @"[پایه سنواتی]";
                NumYear.Enabled = true;
                // One is the designer's minimum for NumYear, whose range is 1 to 30.
                NumYear.Value = 1;

                // Inside a constructor the field is still null, so the null-conditional call skips
                // Cancel.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                // The load is not awaited here. LoadDataAsync runs up to its first await, and the
                // combo fills later on the UI thread while the Waiter shows progress.
                var waiter = new Waiter("بارگذاری داده", this, LoadDataAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public FrmBaseYearsSalary(string contextGuid, BaseYearsSalary pBaseYearsSalary) : base(contextGuid, true, true)
        {
            InitializeComponent();
            try
            {
                _BaseYearsSalary = pBaseYearsSalary;
                Text = @"ویرایش پایه سنواتی";
                frm_Text = @"[ویرایش پایه سنواتی]";

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                var waiter = new Waiter("بارگذاری داده", this, LoadDataAsync(token));

                // Only the price can change in edit mode, because the year and the group identify
                // the record being edited.
                NumYear.Enabled = false;
                CmbGroup.SelectedValue = _BaseYearsSalary.GroupId;
                CmbGroup.Enabled = false;
                BtnMoreGroup.Enabled = false;
                
                // A stored nYear outside 1 to 30 makes NumYear throw. The catch then logs the
                // error, and TxtPrice keeps its designer value of 0.
                NumYear.Value = _BaseYearsSalary.nYear;
                TxtPrice.Text = _BaseYearsSalary.Price.ToString();
                
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fills CmbGroup from every GroupSanavat row and selects the record's current group. Errors,
        /// including cancellation, are logged and leave the previous list in place.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // The empty string is passed as the filter argument. DisplayMember and ValueMember
                // are set again after DataSource so that binding uses Name for text and Id for
                // SelectedValue.
                CmbGroup.DataSource = await GroupSanavat.SelectAllAsync(ContextGuid, "", token);
                CmbGroup.DisplayMember = "Name";
                CmbGroup.ValueMember = "Id";
                CmbGroup.SelectedValue = _BaseYearsSalary.GroupId;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion

        #region Event Handlers

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                OK_Click += BtnAccept_Click;
                statusStrip1.BackColor = panelEx1.BackColor;
                // Selects the group again once the form loads. The load started in the constructor
                // replaces the data source, which can clear the group chosen in the edit
                // constructor.
                CmbGroup.SelectedValue = _BaseYearsSalary.GroupId;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private bool ValidObj()
        {
            // Validation starts as failed when the accept button is disabled or hidden, and then
            // no message is shown.
            var isValid = BtnAccept.Enabled && BtnAccept.Visible;
            try
            {
                // Validate تعداد سنوات
                _BaseYearsSalary.nYear = Convert.ToInt16(NumYear.Value);
                
                // Validate گروه
                _BaseYearsSalary.GroupId = Convert.ToInt16(CmbGroup.SelectedValue);
                // A GroupId of 0 means no group is chosen. LoadDataAsync selects 0 for a new record,
                // and Convert.ToInt16 of a null SelectedValue also gives 0.
                if (_BaseYearsSalary.GroupId == 0)
                {
                    Utility.MessageBoxShowError(@"[مشخص کردن گروه الزامی است]", ContextGuid);
                    CmbGroup.Focus();
                    isValid = false;
                }

                // Validate مبلغ
                _BaseYearsSalary.Price = Convert.ToDecimal(TxtPrice.Value);
                if (isValid && _BaseYearsSalary.Price <= 0)
                {
                    Utility.MessageBoxShowError(@"[مبلغ نمیتواند کمتر از صفر باشد]", ContextGuid);
                    TxtPrice.Focus();
                    isValid = false;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return isValid;
        }

        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            try
            {
                if (!ValidObj())
                {
                    return;
                }

                // Cancels a load that may still be running, so it cannot reset the combo while the
                // record is being saved.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                
                var result = await _BaseYearsSalary.SaveAsync(token);

                // DialogResult tells the caller whether SaveAsync reported success. OK also clears
                // the changed-control tracking through ResetControlChanged.
                if (result)
                {
                    ResetControlChanged();
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    DialogResult = DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            // Reached on every path except a failed validation, so a failed save or an exception
            // also closes the dialog.
            Close();
        }

        private async void BtnMoreGroup_Click(object sender, EventArgs e)
        {
            try
            {
                CmbGroup.Focus();
                var frm = new FrmGroupSanavatList(ContextGuid, true);

                // Nothing is reloaded unless the group list closes with OK.
                if (await frm.ShowAsync(this) != DialogResult.OK)
                {
                    return;
                }

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                // The task is kept so that the Waiter and this handler watch the same load.
                // Selecting frm.ID only after it finishes lets a newly added group be found in the
                // new data source.
                var loadTask = LoadDataAsync(token);
                var waiter = new Waiter("بارگذاری داده", this, loadTask);
                await loadTask;
                CmbGroup.SelectedValue = frm.ID;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void FrmBaseYearsSalary_Load(object sender, EventArgs e)
        {
            try
            {
                // frm_Text was set by the constructor that ran, so the new and edit titles are
                // translated separately.
                frm_Text = PacketParser.Utilities.GetTranslate(frm_Text);
                Text = frm_Text;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion

        #region Pattern For Correct App Design

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Makes a repeated Dispose call do nothing.
                if (_isDisposed) return;
                _isDisposed = true;

                // Tokens are cancelled before disposal, so pending loads and saves see
                // cancellation rather than a disposed source.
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
                // Errors during disposal are written to Serilog and not rethrown.
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Windows Form Designer generated code

        private IContainer components = null;
        private PanelEx panelEx1;
        private NumericUpDown NumYear;
        private ButtonX BtnCancel;
        private ButtonX BtnAccept;
        private LabelX labelX3;
        private TextBoxFa TxtPrice;
        private LabelX labelX1;
        private ButtonX BtnMoreGroup;
        private ComboBoxEx CmbGroup;
        private LabelX labelX6;

        private void InitializeComponent()
        {
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.TxtPrice = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.NumYear = new System.Windows.Forms.NumericUpDown();
            this.BtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.BtnAccept = new DevComponents.DotNetBar.ButtonX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.BtnMoreGroup = new DevComponents.DotNetBar.ButtonX();
            this.CmbGroup = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.labelX6 = new DevComponents.DotNetBar.LabelX();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumYear)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.BtnMoreGroup);
            this.panelEx1.Controls.Add(this.CmbGroup);
            this.panelEx1.Controls.Add(this.labelX6);
            this.panelEx1.Controls.Add(this.TxtPrice);
            this.panelEx1.Controls.Add(this.labelX1);
            this.panelEx1.Controls.Add(this.NumYear);
            this.panelEx1.Controls.Add(this.BtnCancel);
            this.panelEx1.Controls.Add(this.BtnAccept);
            this.panelEx1.Controls.Add(this.labelX3);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Margin = new System.Windows.Forms.Padding(0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(275, 172);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            // 
            // TxtPrice
            // 
            this.TxtPrice.AllowEmpty = true;
            this.TxtPrice.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TxtPrice.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TxtPrice.BackcolorTooltip = System.Drawing.Color.Red;
            this.TxtPrice.CurrencyFormat = "";
            this.TxtPrice.ForeColorTooltip = System.Drawing.Color.Black;
            this.TxtPrice.GetColoresFromSettingDLL = true;
            this.TxtPrice.HandleKeydown = true;
            this.TxtPrice.Location = new System.Drawing.Point(45, 33);
            this.TxtPrice.MaxLength = 19;
            this.TxtPrice.Name = "TxtPrice";
            this.TxtPrice.SendShiftTabAfterDown = true;
            this.TxtPrice.SendShiftTabAfterEnter = true;
            this.TxtPrice.SendTabAfterEnter = true;
            this.TxtPrice.SendTabAfterUP = true;
            this.TxtPrice.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.TxtPrice.ShowToolTipText = true;
            this.TxtPrice.Size = new System.Drawing.Size(110, 21);
            this.TxtPrice.TabIndex = 6;
            this.TxtPrice.Text = "0";
            this.TxtPrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TxtPrice.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TxtPrice.ToolTipPostFix = "";
            this.TxtPrice.TootTipDelay = 1000;
            this.TxtPrice.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // labelX1
            // 
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(159, 34);
            this.labelX1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(103, 19);
            this.labelX1.TabIndex = 5;
            this.labelX1.Text = "[مبلغ]:";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // NumYear
            // 
            this.NumYear.Enabled = false;
            this.NumYear.Location = new System.Drawing.Point(45, 7);
            this.NumYear.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.NumYear.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.NumYear.Name = "NumYear";
            this.NumYear.Size = new System.Drawing.Size(110, 21);
            this.NumYear.TabIndex = 1;
            this.NumYear.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.NumYear.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnCancel.Image = global::TimeAttendanceUI.Properties.Resources.stop;
            this.BtnCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnCancel.Location = new System.Drawing.Point(11, 102);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnCancel.Size = new System.Drawing.Size(117, 34);
            this.BtnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnCancel.TabIndex = 8;
            this.BtnCancel.TabStop = false;
            this.BtnCancel.Text = "[لغو](Esc)";
            // 
            // BtnAccept
            // 
            this.BtnAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAccept.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnAccept.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnAccept.Image = global::TimeAttendanceUI.Properties.Resources.accept1;
            this.BtnAccept.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnAccept.Location = new System.Drawing.Point(153, 102);
            this.BtnAccept.Name = "BtnAccept";
            this.BtnAccept.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnAccept.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.F5);
            this.BtnAccept.Size = new System.Drawing.Size(111, 34);
            this.BtnAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnAccept.TabIndex = 7;
            this.BtnAccept.Text = "[ذخیره](F5)";
            this.BtnAccept.Click += new System.EventHandler(this.BtnAccept_Click);
            // 
            // labelX3
            // 
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Location = new System.Drawing.Point(159, 8);
            this.labelX3.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(103, 19);
            this.labelX3.TabIndex = 0;
            this.labelX3.Text = "مدت سنوات(سال):";
            this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // BtnMoreGroup
            // 
            this.BtnMoreGroup.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnMoreGroup.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnMoreGroup.Location = new System.Drawing.Point(11, 59);
            this.BtnMoreGroup.Name = "BtnMoreGroup";
            this.BtnMoreGroup.Size = new System.Drawing.Size(30, 23);
            this.BtnMoreGroup.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnMoreGroup.TabIndex = 11;
            this.BtnMoreGroup.TabStop = false;
            this.BtnMoreGroup.Text = "...";
            this.BtnMoreGroup.Click += new System.EventHandler(this.BtnMoreGroup_Click);
            // 
            // CmbGroup
            // 
            this.CmbGroup.DisplayMember = "Name";
            this.CmbGroup.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.CmbGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbGroup.FormattingEnabled = true;
            this.CmbGroup.ItemHeight = 16;
            this.CmbGroup.Location = new System.Drawing.Point(45, 59);
            this.CmbGroup.Name = "CmbGroup";
            this.CmbGroup.Size = new System.Drawing.Size(110, 22);
            this.CmbGroup.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.CmbGroup.TabIndex = 10;
            this.CmbGroup.ValueMember = "Id";
            // 
            // labelX6
            // 
            this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX6.Location = new System.Drawing.Point(159, 61);
            this.labelX6.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(110, 19);
            this.labelX6.TabIndex = 9;
            this.labelX6.Text = "[گروه]:";
            this.labelX6.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // FrmBaseYearsSalary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(275, 172);
            this.Controls.Add(this.panelEx1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmBaseYearsSalary";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[پایه سنواتی]*";
            this.Load += new System.EventHandler(this.FrmBaseYearsSalary_Load);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumYear)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
