/*
 * Edits up to eight technical-info titles of a product group, each paired with a show-on-site
 * checkbox. The constructor stores the group in ProductGroup. LoadDataAsync copies
 * ProductGroup.TechInfo into the controls on the UI thread once the window handle exists.
 * FetchDataAsync reads the controls back into ProductGroup.TechInfoData as a serialized string, or
 * as null when every title box is empty. Errors in each method are logged through WebErrorLog
 * instead of being rethrown.
 */
using AccountingDal.Settings;
using FormCustom.Forms;
using FormCustom.UC;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Products.products_group.SubForms
{
    public class frm02_ProductGroupTechnicalInfo : frmProductGroupBaseForm
    {
        /// <summary>
        /// Set by Dispose before anything is released, so a second Dispose call returns at once and
        /// IsDisposed reports true while base disposal is still running.
        /// </summary>
        private bool _isDisposed;

        private IContainer components;
        private UcGroupBox grpPublicInfo;
        internal TextBox txtTechnicalInfo1;
        internal Label Label1;
        private UcCheckBox chbShowInSite1;
        private UcCheckBox chbShowInSite2;
        internal TextBox txtTechnicalInfo2;
        internal Label label2;
        private UcCheckBox chbShowInSite4;
        internal TextBox txtTechnicalInfo4;
        internal Label label3;
        private UcCheckBox chbShowInSite3;
        internal TextBox txtTechnicalInfo3;
        internal Label label4;
        private UcCheckBox chbShowInSite8;
        internal TextBox txtTechnicalInfo8;
        internal Label label5;
        private UcCheckBox chbShowInSite7;
        internal TextBox txtTechnicalInfo7;
        internal Label label6;
        private UcCheckBox chbShowInSite6;
        internal TextBox txtTechnicalInfo6;
        internal Label label7;
        private UcCheckBox chbShowInSite5;
        internal TextBox txtTechnicalInfo5;
        internal Label label8;

        /// <summary>
        /// Combines the local flag with the base state, so the checks in LoadDataAsync also stop
        /// once Dispose has begun.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a created window handle, so this polls every 100 ms and
                // rechecks disposal and cancellation after each wait. After ConfigureAwait(false)
                // the code may continue on a pool thread, which is why the controls are updated
                // only inside BeginInvoke.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100).ConfigureAwait(false);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke queues the update without waiting, so the returned Task can complete
                // before the boxes are filled.
                BeginInvoke((Action)(() =>
                {
                    // The form may be disposed, or the token cancelled, between queuing and
                    // running, so the state is checked again on the UI thread.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // If ProductGroup or TechInfo is null, the null-conditional chain makes
                        // every box show an empty string.
                        txtTechnicalInfo1.Text = ProductGroup?.TechInfo?.TechnicalInfo1Title ?? "";
                        txtTechnicalInfo2.Text = ProductGroup?.TechInfo?.TechnicalInfo2Title ?? "";
                        txtTechnicalInfo3.Text = ProductGroup?.TechInfo?.TechnicalInfo3Title ?? "";
                        txtTechnicalInfo4.Text = ProductGroup?.TechInfo?.TechnicalInfo4Title ?? "";
                        txtTechnicalInfo5.Text = ProductGroup?.TechInfo?.TechnicalInfo5Title ?? "";
                        txtTechnicalInfo6.Text = ProductGroup?.TechInfo?.TechnicalInfo6Title ?? "";
                        txtTechnicalInfo7.Text = ProductGroup?.TechInfo?.TechnicalInfo7Title ?? "";
                        txtTechnicalInfo8.Text = ProductGroup?.TechInfo?.TechnicalInfo8Title ?? "";

                        // When TechInfo is null, null compared with Show is false, so the checkbox
                        // ends up unchecked.
                        chbShowInSite1.Checked = ProductGroup?.TechInfo?.ShowTechnicalInfo1InSite == EnTechnicalInfoShowState.Show;
                        chbShowInSite2.Checked = ProductGroup?.TechInfo?.ShowTechnicalInfo2InSite == EnTechnicalInfoShowState.Show;
                        chbShowInSite3.Checked = ProductGroup?.TechInfo?.ShowTechnicalInfo3InSite == EnTechnicalInfoShowState.Show;
                        chbShowInSite4.Checked = ProductGroup?.TechInfo?.ShowTechnicalInfo4InSite == EnTechnicalInfoShowState.Show;
                        chbShowInSite5.Checked = ProductGroup?.TechInfo?.ShowTechnicalInfo5InSite == EnTechnicalInfoShowState.Show;
                        chbShowInSite6.Checked = ProductGroup?.TechInfo?.ShowTechnicalInfo6InSite == EnTechnicalInfoShowState.Show;
                        chbShowInSite7.Checked = ProductGroup?.TechInfo?.ShowTechnicalInfo7InSite == EnTechnicalInfoShowState.Show;
                        chbShowInSite8.Checked = ProductGroup?.TechInfo?.ShowTechnicalInfo8InSite == EnTechnicalInfoShowState.Show;
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception e) { WebErrorLog.Instance.StartLog(e); }
                }));
            }
            catch (OperationCanceledException) { }
            catch (Exception e) { WebErrorLog.Instance.StartLog(e); }
        }

        /// <summary>
        /// Declared async but contains no await, so it runs synchronously and reads the controls on
        /// the calling thread.
        /// </summary>
        public override async Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                // The test uses the untrimmed text, so a box holding only spaces counts as filled
                // and is later saved as an empty trimmed title.
                if (string.IsNullOrEmpty(txtTechnicalInfo1.Text)
                    && string.IsNullOrEmpty(txtTechnicalInfo2.Text)
                    && string.IsNullOrEmpty(txtTechnicalInfo3.Text)
                    && string.IsNullOrEmpty(txtTechnicalInfo4.Text)
                    && string.IsNullOrEmpty(txtTechnicalInfo5.Text)
                    && string.IsNullOrEmpty(txtTechnicalInfo6.Text)
                    && string.IsNullOrEmpty(txtTechnicalInfo7.Text)
                    && string.IsNullOrEmpty(txtTechnicalInfo8.Text))
                {
                    // Checkbox states are dropped here. For example, all titles empty with box 3
                    // checked still yields null.
                    ProductGroup.TechInfoData = null;
                }
                else
                {
                    // Titles are trimmed, and each checkbox maps to Show or DontShow, mirroring
                    // the mapping that LoadDataAsync reads back.
                    PrdGroupTechnicalInformations technicalInfo = new PrdGroupTechnicalInformations()
                    {
                        TechnicalInfo1Title = txtTechnicalInfo1.Text.Trim(),
                        TechnicalInfo2Title = txtTechnicalInfo2.Text.Trim(),
                        TechnicalInfo3Title = txtTechnicalInfo3.Text.Trim(),
                        TechnicalInfo4Title = txtTechnicalInfo4.Text.Trim(),
                        TechnicalInfo5Title = txtTechnicalInfo5.Text.Trim(),
                        TechnicalInfo6Title = txtTechnicalInfo6.Text.Trim(),
                        TechnicalInfo7Title = txtTechnicalInfo7.Text.Trim(),
                        TechnicalInfo8Title = txtTechnicalInfo8.Text.Trim(),
                        ShowTechnicalInfo1InSite = chbShowInSite1.Checked ? EnTechnicalInfoShowState.Show : EnTechnicalInfoShowState.DontShow,
                        ShowTechnicalInfo2InSite = chbShowInSite2.Checked ? EnTechnicalInfoShowState.Show : EnTechnicalInfoShowState.DontShow,
                        ShowTechnicalInfo3InSite = chbShowInSite3.Checked ? EnTechnicalInfoShowState.Show : EnTechnicalInfoShowState.DontShow,
                        ShowTechnicalInfo4InSite = chbShowInSite4.Checked ? EnTechnicalInfoShowState.Show : EnTechnicalInfoShowState.DontShow,
                        ShowTechnicalInfo5InSite = chbShowInSite5.Checked ? EnTechnicalInfoShowState.Show : EnTechnicalInfoShowState.DontShow,
                        ShowTechnicalInfo6InSite = chbShowInSite6.Checked ? EnTechnicalInfoShowState.Show : EnTechnicalInfoShowState.DontShow,
                        ShowTechnicalInfo7InSite = chbShowInSite7.Checked ? EnTechnicalInfoShowState.Show : EnTechnicalInfoShowState.DontShow,
                        ShowTechnicalInfo8InSite = chbShowInSite8.Checked ? EnTechnicalInfoShowState.Show : EnTechnicalInfoShowState.DontShow,
                    };

                    // The group keeps only the string returned by ToString(false), not the object
                    // itself.
                    ProductGroup.TechInfoData = technicalInfo.ToString(false);
                }
            }
            catch (Exception e) { WebErrorLog.Instance.StartLog(e); }
        }

        /// <summary>
        /// The flag is set before components and the base are disposed. When FormClosed calls
        /// Dispose and a later disposal follows, the second call returns before reaching
        /// base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;

                _isDisposed = true;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// InitializeComponent runs before the group is assigned. If it throws, the error is only
        /// logged and the form may be left partly built with ProductGroup unset.
        /// </summary>
        public frm02_ProductGroupTechnicalInfo(string contextGuid, EntityCache.Business.PrdGroupBusiness group) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                ProductGroup = group;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Disposes the form when it closes. The guard in Dispose turns any later disposal of the
        /// same instance into a no-op.
        /// </summary>
        private void frm01_ProductPublicInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Shared by all eight title boxes together with TXTName_Leave to swap the background
        /// colour from the application settings. The cast skips any sender that is not a TextBox.
        /// </summary>
        private void TXTName_Enter(object sender, EventArgs e)
        {
            try
            {
                TextBox obj = sender as TextBox;
                if (obj == null)
                    return;

                obj.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Enter acts as Tab. Title boxes use tab indices 0 to 7 and checkboxes 8 to 15, so
        /// repeated Enter walks through all titles top to bottom before reaching any checkbox.
        /// </summary>
        private void TXTName_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                    SendKeys.Send("{Tab}");
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void TXTName_Leave(object sender, EventArgs e)
        {
            try
            {
                TextBox obj = sender as TextBox;
                if (obj == null)
                    return;

                obj.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Rows are spaced 31 pixels apart, starting at y 34. Label field names do not follow row
        /// order: label3 sits on row 4, label4 on row 3, and label5 to label8 on rows 8 down to 5.
        /// The group box is added last, which puts it at the back of the z-order, behind the docked
        /// rows.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpPublicInfo = new UcGroupBox();
            this.txtTechnicalInfo1 = new TextBox();
            this.Label1 = new Label();
            this.chbShowInSite1 = new UcCheckBox();
            this.chbShowInSite2 = new UcCheckBox();
            this.txtTechnicalInfo2 = new TextBox();
            this.label2 = new Label();
            this.chbShowInSite4 = new UcCheckBox();
            this.txtTechnicalInfo4 = new TextBox();
            this.label3 = new Label();
            this.chbShowInSite3 = new UcCheckBox();
            this.txtTechnicalInfo3 = new TextBox();
            this.label4 = new Label();
            this.chbShowInSite8 = new UcCheckBox();
            this.txtTechnicalInfo8 = new TextBox();
            this.label5 = new Label();
            this.chbShowInSite7 = new UcCheckBox();
            this.txtTechnicalInfo7 = new TextBox();
            this.label6 = new Label();
            this.chbShowInSite6 = new UcCheckBox();
            this.txtTechnicalInfo6 = new TextBox();
            this.label7 = new Label();
            this.chbShowInSite5 = new UcCheckBox();
            this.txtTechnicalInfo5 = new TextBox();
            this.label8 = new Label();
            this.SuspendLayout();
            // 
            // grpPublicInfo
            // 
            this.grpPublicInfo.BackColor = Color.Transparent;
            this.grpPublicInfo.DisplayFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.grpPublicInfo.Dock = DockStyle.Fill;
            this.grpPublicInfo.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.grpPublicInfo.HeadHeight = 30;
            this.grpPublicInfo.IsShowHeader = true;
            this.grpPublicInfo.Location = new Point(0, 0);
            this.grpPublicInfo.Margin = new Padding(4, 5, 4, 5);
            this.grpPublicInfo.Name = "grpPublicInfo";
            this.grpPublicInfo.RightToLeft = RightToLeft.Yes;
            this.grpPublicInfo.Size = new Size(512, 499);
            this.grpPublicInfo.TabIndex = 16;
            this.grpPublicInfo.Title = "[مشخصات فنی]";
            // 
            // txtTechnicalInfo1
            // 
            this.txtTechnicalInfo1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtTechnicalInfo1.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtTechnicalInfo1.Location = new Point(174, 34);
            this.txtTechnicalInfo1.Margin = new Padding(3, 4, 3, 4);
            this.txtTechnicalInfo1.Name = "txtTechnicalInfo1";
            this.txtTechnicalInfo1.Size = new Size(226, 27);
            this.txtTechnicalInfo1.TabIndex = 0;
            this.txtTechnicalInfo1.Enter += new EventHandler(this.TXTName_Enter);
            this.txtTechnicalInfo1.KeyDown += new KeyEventHandler(this.TXTName_KeyDown);
            this.txtTechnicalInfo1.Leave += new EventHandler(this.TXTName_Leave);
            // 
            // Label1
            // 
            this.Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label1.AutoSize = true;
            this.Label1.BackColor = Color.FromArgb(249, 250, 255);
            this.Label1.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label1.Location = new Point(406, 37);
            this.Label1.Name = "Label1";
            this.Label1.Size = new Size(94, 20);
            this.Label1.TabIndex = 24;
            this.Label1.Text = "[مشخصه فنی ]1:";
            this.Label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chbShowInSite1
            // 
            this.chbShowInSite1.BackColor = Color.FromArgb(249, 250, 255);
            this.chbShowInSite1.Checked = false;
            this.chbShowInSite1.Color = Color.Transparent;
            this.chbShowInSite1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.chbShowInSite1.Location = new Point(9, 35);
            this.chbShowInSite1.Margin = new Padding(4, 5, 4, 5);
            this.chbShowInSite1.Name = "chbShowInSite1";
            this.chbShowInSite1.RightToLeft = RightToLeft.Yes;
            this.chbShowInSite1.Size = new Size(158, 24);
            this.chbShowInSite1.TabIndex = 8;
            this.chbShowInSite1.Title = "[نمایش در سایت]";
            this.chbShowInSite1.TitleColor = Color.FromArgb(98, 116, 125);
            this.chbShowInSite1.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // chbShowInSite2
            // 
            this.chbShowInSite2.BackColor = Color.FromArgb(249, 250, 255);
            this.chbShowInSite2.Checked = false;
            this.chbShowInSite2.Color = Color.Transparent;
            this.chbShowInSite2.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.chbShowInSite2.Location = new Point(9, 66);
            this.chbShowInSite2.Margin = new Padding(4, 5, 4, 5);
            this.chbShowInSite2.Name = "chbShowInSite2";
            this.chbShowInSite2.RightToLeft = RightToLeft.Yes;
            this.chbShowInSite2.Size = new Size(158, 24);
            this.chbShowInSite2.TabIndex = 9;
            this.chbShowInSite2.Title = "[نمایش در سایت]";
            this.chbShowInSite2.TitleColor = Color.FromArgb(98, 116, 125);
            this.chbShowInSite2.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // txtTechnicalInfo2
            // 
            this.txtTechnicalInfo2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtTechnicalInfo2.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtTechnicalInfo2.Location = new Point(174, 65);
            this.txtTechnicalInfo2.Margin = new Padding(3, 4, 3, 4);
            this.txtTechnicalInfo2.Name = "txtTechnicalInfo2";
            this.txtTechnicalInfo2.Size = new Size(226, 27);
            this.txtTechnicalInfo2.TabIndex = 1;
            this.txtTechnicalInfo2.Enter += new EventHandler(this.TXTName_Enter);
            this.txtTechnicalInfo2.KeyDown += new KeyEventHandler(this.TXTName_KeyDown);
            this.txtTechnicalInfo2.Leave += new EventHandler(this.TXTName_Leave);
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.FromArgb(249, 250, 255);
            this.label2.ForeColor = Color.FromArgb(98, 116, 125);
            this.label2.Location = new Point(406, 68);
            this.label2.Name = "label2";
            this.label2.Size = new Size(94, 20);
            this.label2.TabIndex = 23;
            this.label2.Text = "[مشخصه فنی ]2:";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chbShowInSite4
            // 
            this.chbShowInSite4.BackColor = Color.FromArgb(249, 250, 255);
            this.chbShowInSite4.Checked = false;
            this.chbShowInSite4.Color = Color.Transparent;
            this.chbShowInSite4.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.chbShowInSite4.Location = new Point(9, 128);
            this.chbShowInSite4.Margin = new Padding(4, 5, 4, 5);
            this.chbShowInSite4.Name = "chbShowInSite4";
            this.chbShowInSite4.RightToLeft = RightToLeft.Yes;
            this.chbShowInSite4.Size = new Size(158, 24);
            this.chbShowInSite4.TabIndex = 11;
            this.chbShowInSite4.Title = "[نمایش در سایت]";
            this.chbShowInSite4.TitleColor = Color.FromArgb(98, 116, 125);
            this.chbShowInSite4.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // txtTechnicalInfo4
            // 
            this.txtTechnicalInfo4.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtTechnicalInfo4.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtTechnicalInfo4.Location = new Point(174, 127);
            this.txtTechnicalInfo4.Margin = new Padding(3, 4, 3, 4);
            this.txtTechnicalInfo4.Name = "txtTechnicalInfo4";
            this.txtTechnicalInfo4.Size = new Size(226, 27);
            this.txtTechnicalInfo4.TabIndex = 3;
            this.txtTechnicalInfo4.Enter += new EventHandler(this.TXTName_Enter);
            this.txtTechnicalInfo4.KeyDown += new KeyEventHandler(this.TXTName_KeyDown);
            this.txtTechnicalInfo4.Leave += new EventHandler(this.TXTName_Leave);
            // 
            // label3
            // 
            this.label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label3.AutoSize = true;
            this.label3.BackColor = Color.FromArgb(249, 250, 255);
            this.label3.ForeColor = Color.FromArgb(98, 116, 125);
            this.label3.Location = new Point(406, 130);
            this.label3.Name = "label3";
            this.label3.Size = new Size(94, 20);
            this.label3.TabIndex = 21;
            this.label3.Text = "[مشخصه فنی ]4:";
            this.label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chbShowInSite3
            // 
            this.chbShowInSite3.BackColor = Color.FromArgb(249, 250, 255);
            this.chbShowInSite3.Checked = false;
            this.chbShowInSite3.Color = Color.Transparent;
            this.chbShowInSite3.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.chbShowInSite3.Location = new Point(9, 97);
            this.chbShowInSite3.Margin = new Padding(4, 5, 4, 5);
            this.chbShowInSite3.Name = "chbShowInSite3";
            this.chbShowInSite3.RightToLeft = RightToLeft.Yes;
            this.chbShowInSite3.Size = new Size(158, 24);
            this.chbShowInSite3.TabIndex = 10;
            this.chbShowInSite3.Title = "[نمایش در سایت]";
            this.chbShowInSite3.TitleColor = Color.FromArgb(98, 116, 125);
            this.chbShowInSite3.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // txtTechnicalInfo3
            // 
            this.txtTechnicalInfo3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtTechnicalInfo3.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtTechnicalInfo3.Location = new Point(174, 96);
            this.txtTechnicalInfo3.Margin = new Padding(3, 4, 3, 4);
            this.txtTechnicalInfo3.Name = "txtTechnicalInfo3";
            this.txtTechnicalInfo3.Size = new Size(226, 27);
            this.txtTechnicalInfo3.TabIndex = 2;
            this.txtTechnicalInfo3.Enter += new EventHandler(this.TXTName_Enter);
            this.txtTechnicalInfo3.KeyDown += new KeyEventHandler(this.TXTName_KeyDown);
            this.txtTechnicalInfo3.Leave += new EventHandler(this.TXTName_Leave);
            // 
            // label4
            // 
            this.label4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label4.AutoSize = true;
            this.label4.BackColor = Color.FromArgb(249, 250, 255);
            this.label4.ForeColor = Color.FromArgb(98, 116, 125);
            this.label4.Location = new Point(406, 99);
            this.label4.Name = "label4";
            this.label4.Size = new Size(94, 20);
            this.label4.TabIndex = 22;
            this.label4.Text = "[مشخصه فنی ]3:";
            this.label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chbShowInSite8
            // 
            this.chbShowInSite8.BackColor = Color.FromArgb(249, 250, 255);
            this.chbShowInSite8.Checked = false;
            this.chbShowInSite8.Color = Color.Transparent;
            this.chbShowInSite8.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.chbShowInSite8.Location = new Point(9, 252);
            this.chbShowInSite8.Margin = new Padding(4, 5, 4, 5);
            this.chbShowInSite8.Name = "chbShowInSite8";
            this.chbShowInSite8.RightToLeft = RightToLeft.Yes;
            this.chbShowInSite8.Size = new Size(158, 24);
            this.chbShowInSite8.TabIndex = 15;
            this.chbShowInSite8.Title = "[نمایش در سایت]";
            this.chbShowInSite8.TitleColor = Color.FromArgb(98, 116, 125);
            this.chbShowInSite8.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // txtTechnicalInfo8
            // 
            this.txtTechnicalInfo8.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtTechnicalInfo8.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtTechnicalInfo8.Location = new Point(174, 251);
            this.txtTechnicalInfo8.Margin = new Padding(3, 4, 3, 4);
            this.txtTechnicalInfo8.Name = "txtTechnicalInfo8";
            this.txtTechnicalInfo8.Size = new Size(226, 27);
            this.txtTechnicalInfo8.TabIndex = 7;
            this.txtTechnicalInfo8.Enter += new EventHandler(this.TXTName_Enter);
            this.txtTechnicalInfo8.KeyDown += new KeyEventHandler(this.TXTName_KeyDown);
            this.txtTechnicalInfo8.Leave += new EventHandler(this.TXTName_Leave);
            // 
            // label5
            // 
            this.label5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label5.AutoSize = true;
            this.label5.BackColor = Color.FromArgb(249, 250, 255);
            this.label5.ForeColor = Color.FromArgb(98, 116, 125);
            this.label5.Location = new Point(406, 254);
            this.label5.Name = "label5";
            this.label5.Size = new Size(94, 20);
            this.label5.TabIndex = 17;
            this.label5.Text = "[مشخصه فنی ]8:";
            this.label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chbShowInSite7
            // 
            this.chbShowInSite7.BackColor = Color.FromArgb(249, 250, 255);
            this.chbShowInSite7.Checked = false;
            this.chbShowInSite7.Color = Color.Transparent;
            this.chbShowInSite7.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.chbShowInSite7.Location = new Point(9, 221);
            this.chbShowInSite7.Margin = new Padding(4, 5, 4, 5);
            this.chbShowInSite7.Name = "chbShowInSite7";
            this.chbShowInSite7.RightToLeft = RightToLeft.Yes;
            this.chbShowInSite7.Size = new Size(158, 24);
            this.chbShowInSite7.TabIndex = 14;
            this.chbShowInSite7.Title = "[نمایش در سایت]";
            this.chbShowInSite7.TitleColor = Color.FromArgb(98, 116, 125);
            this.chbShowInSite7.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // txtTechnicalInfo7
            // 
            this.txtTechnicalInfo7.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtTechnicalInfo7.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtTechnicalInfo7.Location = new Point(174, 220);
            this.txtTechnicalInfo7.Margin = new Padding(3, 4, 3, 4);
            this.txtTechnicalInfo7.Name = "txtTechnicalInfo7";
            this.txtTechnicalInfo7.Size = new Size(226, 27);
            this.txtTechnicalInfo7.TabIndex = 6;
            this.txtTechnicalInfo7.Enter += new EventHandler(this.TXTName_Enter);
            this.txtTechnicalInfo7.KeyDown += new KeyEventHandler(this.TXTName_KeyDown);
            this.txtTechnicalInfo7.Leave += new EventHandler(this.TXTName_Leave);
            // 
            // label6
            // 
            this.label6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label6.AutoSize = true;
            this.label6.BackColor = Color.FromArgb(249, 250, 255);
            this.label6.ForeColor = Color.FromArgb(98, 116, 125);
            this.label6.Location = new Point(406, 223);
            this.label6.Name = "label6";
            this.label6.Size = new Size(94, 20);
            this.label6.TabIndex = 18;
            this.label6.Text = "[مشخصه فنی ]7:";
            this.label6.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chbShowInSite6
            // 
            this.chbShowInSite6.BackColor = Color.FromArgb(249, 250, 255);
            this.chbShowInSite6.Checked = false;
            this.chbShowInSite6.Color = Color.Transparent;
            this.chbShowInSite6.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.chbShowInSite6.Location = new Point(9, 190);
            this.chbShowInSite6.Margin = new Padding(4, 5, 4, 5);
            this.chbShowInSite6.Name = "chbShowInSite6";
            this.chbShowInSite6.RightToLeft = RightToLeft.Yes;
            this.chbShowInSite6.Size = new Size(158, 24);
            this.chbShowInSite6.TabIndex = 13;
            this.chbShowInSite6.Title = "[نمایش در سایت]";
            this.chbShowInSite6.TitleColor = Color.FromArgb(98, 116, 125);
            this.chbShowInSite6.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // txtTechnicalInfo6
            // 
            this.txtTechnicalInfo6.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtTechnicalInfo6.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtTechnicalInfo6.Location = new Point(174, 189);
            this.txtTechnicalInfo6.Margin = new Padding(3, 4, 3, 4);
            this.txtTechnicalInfo6.Name = "txtTechnicalInfo6";
            this.txtTechnicalInfo6.Size = new Size(226, 27);
            this.txtTechnicalInfo6.TabIndex = 5;
            this.txtTechnicalInfo6.Enter += new EventHandler(this.TXTName_Enter);
            this.txtTechnicalInfo6.KeyDown += new KeyEventHandler(this.TXTName_KeyDown);
            this.txtTechnicalInfo6.Leave += new EventHandler(this.TXTName_Leave);
            // 
            // label7
            // 
            this.label7.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label7.AutoSize = true;
            this.label7.BackColor = Color.FromArgb(249, 250, 255);
            this.label7.ForeColor = Color.FromArgb(98, 116, 125);
            this.label7.Location = new Point(406, 192);
            this.label7.Name = "label7";
            this.label7.Size = new Size(94, 20);
            this.label7.TabIndex = 19;
            this.label7.Text = "[مشخصه فنی ]6:";
            this.label7.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chbShowInSite5
            // 
            this.chbShowInSite5.BackColor = Color.FromArgb(249, 250, 255);
            this.chbShowInSite5.Checked = false;
            this.chbShowInSite5.Color = Color.Transparent;
            this.chbShowInSite5.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.chbShowInSite5.Location = new Point(9, 159);
            this.chbShowInSite5.Margin = new Padding(4, 5, 4, 5);
            this.chbShowInSite5.Name = "chbShowInSite5";
            this.chbShowInSite5.RightToLeft = RightToLeft.Yes;
            this.chbShowInSite5.Size = new Size(158, 24);
            this.chbShowInSite5.TabIndex = 12;
            this.chbShowInSite5.Title = "[نمایش در سایت]";
            this.chbShowInSite5.TitleColor = Color.FromArgb(98, 116, 125);
            this.chbShowInSite5.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // txtTechnicalInfo5
            // 
            this.txtTechnicalInfo5.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtTechnicalInfo5.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtTechnicalInfo5.Location = new Point(174, 158);
            this.txtTechnicalInfo5.Margin = new Padding(3, 4, 3, 4);
            this.txtTechnicalInfo5.Name = "txtTechnicalInfo5";
            this.txtTechnicalInfo5.Size = new Size(226, 27);
            this.txtTechnicalInfo5.TabIndex = 4;
            this.txtTechnicalInfo5.Enter += new EventHandler(this.TXTName_Enter);
            this.txtTechnicalInfo5.KeyDown += new KeyEventHandler(this.TXTName_KeyDown);
            this.txtTechnicalInfo5.Leave += new EventHandler(this.TXTName_Leave);
            // 
            // label8
            // 
            this.label8.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label8.AutoSize = true;
            this.label8.BackColor = Color.FromArgb(249, 250, 255);
            this.label8.ForeColor = Color.FromArgb(98, 116, 125);
            this.label8.Location = new Point(406, 161);
            this.label8.Name = "label8";
            this.label8.Size = new Size(94, 20);
            this.label8.TabIndex = 20;
            this.label8.Text = "[مشخصه فنی ]5:";
            this.label8.TextAlign = ContentAlignment.MiddleRight;
            // 
            // frm02_ProductGroupTechnicalInfo
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(249, 250, 255);
            this.ClientSize = new Size(512, 499);
            this.Controls.Add(this.chbShowInSite8);
            this.Controls.Add(this.txtTechnicalInfo8);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.chbShowInSite7);
            this.Controls.Add(this.txtTechnicalInfo7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.chbShowInSite6);
            this.Controls.Add(this.txtTechnicalInfo6);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.chbShowInSite5);
            this.Controls.Add(this.txtTechnicalInfo5);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.chbShowInSite4);
            this.Controls.Add(this.txtTechnicalInfo4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.chbShowInSite3);
            this.Controls.Add(this.txtTechnicalInfo3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.chbShowInSite2);
            this.Controls.Add(this.txtTechnicalInfo2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.chbShowInSite1);
            this.Controls.Add(this.txtTechnicalInfo1);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.grpPublicInfo);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm02_ProductGroupTechnicalInfo";
            this.FormClosed += new FormClosedEventHandler(this.frm01_ProductPublicInfo_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
