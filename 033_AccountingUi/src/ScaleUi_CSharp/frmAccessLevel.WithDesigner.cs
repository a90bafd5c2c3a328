/*
 * Shows and edits a list of FreezeScale flags kept in UtilityService.AccessLevelKey, one checkbox
 * per flag across three tabs. On Load, LoadData ticks each box whose flag is in the stored list.
 * On OK, ChangeAccessLevel rebuilds a list from the ticked boxes and SaveAccessLevel stores it,
 * setting changinKey when it differs from the stored list. BTN_Ok_Click then closes quietly if
 * nothing changed, or shows a success message and ends the process. Exceptions throughout are
 * logged with Serilog and not rethrown, so most failures leave the form open with its current
 * state.
 */
using FormCustom.Cache;
using Microsoft.Extensions.DependencyInjection;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale;
using ScaleUi_CSharp.Services;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace ScaleUi_CSharp
{
    public partial class frmAccessLevel : CacheBaseForm
    {
        #region Constructor
        /// <summary>
        /// Starts false and is only ever set to true, by SaveAccessLevel. BTN_Ok_Click reads it to
        /// choose between closing silently and reporting the result before ending the process.
        /// </summary>
        bool changinKey;
        public frmAccessLevel(string contextGuid) : base(contextGuid)
        {
            try 
            {
                InitializeComponent();
                // GetService returns null when UtilityService is not registered. The later reads
                // in frmAccessLevel_Load and SaveAccessLevel would then throw inside their try
                // blocks and only be logged.
                initService = ScaleInitializer.ServiceProvider.GetService<UtilityService>();
            }
            catch (Exception e) 
            {
                Log.Error(e, ""); 
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Each box's Checked is whether the list contains its flag, so order and duplicates in the
        /// list make no difference. For example, {AddScale, ExportExcel} ticks just CH_AddScale and
        /// CH_ExportExcel. A null list throws on the first Contains and is logged, leaving every
        /// box unticked as the designer created it.
        /// </summary>
        private void LoadData(List<FreezeScale> accessLevel)
        {
            try
            {
                CH_AddScale.Checked = accessLevel.Contains(FreezeScale.AddScale);
                CH_EditScale.Checked = accessLevel.Contains(FreezeScale.EditScale);
                CH_DeleteScale.Checked = accessLevel.Contains(FreezeScale.DeleteScale);
                CH_SetScaleMemory.Checked = accessLevel.Contains(FreezeScale.SetScaleMemory);
                CH_CopyDataINScale.Checked = accessLevel.Contains(FreezeScale.CopyDataInScale);
                CH_ReSetAllDataINScale.Checked = accessLevel.Contains(FreezeScale.ReSetAllDataINScale);
                CH_DeleteAllMemoryInScale.Checked = accessLevel.Contains(FreezeScale.DeleteAllMemoryInScale);
                CH_AddProduct.Checked = accessLevel.Contains(FreezeScale.AddProduct);
                CH_EditProduct.Checked = accessLevel.Contains(FreezeScale.EditProduct);
                CH_DeleteProduct.Checked = accessLevel.Contains(FreezeScale.DeleteProduct);
                CH_ExportExcel.Checked = accessLevel.Contains(FreezeScale.ExportExcel);
                CH_PrintProduct.Checked = accessLevel.Contains(FreezeScale.PrintProducts);
                CH_AcceptMemory.Checked = accessLevel.Contains(FreezeScale.AcceptMemory);
                CH_ChangeMemory.Checked = accessLevel.Contains(FreezeScale.ChangeMemory);
                CH_DeleteAllDailySell.Checked = accessLevel.Contains(FreezeScale.DeleteAllDailySell);
                CH_SendRialToScale.Checked = accessLevel.Contains(FreezeScale.SendRialToScale);
                CH_ChangeConnectionString.Checked = accessLevel.Contains(FreezeScale.ChangeConnectionString);
                // The checkbox name and the flag name differ here: chbSettingPage on the third tab
                // maps to AccessToConfigScale.
                chbSettingPage.Checked = accessLevel.Contains(FreezeScale.AccessToConfigScale);
            }
            catch (Exception e) 
            { 
                Log.Error(e, "");
            }
        }
        #endregion

        private void BTN_Cancel_Click(object sender, EventArgs e)
        {
            try 
            {
                // Set before Close so that a caller using ShowDialog reads Cancel. The designer
                // also gives BTN_Cancel a DialogResult of Cancel.
                DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception exception) 
            {
                Log.Error(exception,"");
            }
        }

        private void frmAccessLevel_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set in the designer, so Escape reaches the form even when a checkbox
            // has focus. PerformClick routes it through BTN_Cancel_Click.
            if (e.KeyCode == Keys.Escape) BTN_Cancel.PerformClick();
        }

        private void BTN_Ok_Click(object sender, EventArgs e)
        {
            try
            {
                // The save happens first. Its result is only looked at when the stored list
                // actually changed.
                var result = ChangeAccessLevel();
                // When the new list equals the stored one, the form closes with no message and
                // HasError is not checked.
                if (!changinKey)
                {
                    this.Close();
                    return;
                }
                if (!result.HasError)
                {
                    MessageBox.Show("سطوح دسترسی با موفقیت ذخیره شد،لطفاً نرم افزار را مجدد راه اندازی کنید", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    // Kill ends the process at once, so FormClosed and any other shutdown code do
                    // not run after the message box.
                    Process.GetCurrentProcess().Kill();
                }
                else
                {
                    // On failure the form stays open, so the user can retry or cancel.
                    MessageBox.Show("خطا در ذخیره سازی سطوح دسترسی", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                }
            }
            catch (Exception ex) 
            { 
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// The list follows the fixed order of the checks below, not the order the boxes were
        /// ticked. For example, ticking PrintProduct and then AddScale gives [AddScale,
        /// PrintProducts]. This order matters because SaveAccessLevel compares by position.
        /// </summary>
        private ReturnedSaveFuncInfo ChangeAccessLevel()
        {
            var result = new ReturnedSaveFuncInfo();
            try
            {
                var accessLevel = new List<FreezeScale>();

                if (CH_AddScale.Checked) accessLevel.Add(FreezeScale.AddScale);
                if (CH_EditScale.Checked) accessLevel.Add(FreezeScale.EditScale);
                if (CH_DeleteScale.Checked) accessLevel.Add(FreezeScale.DeleteScale);
                if (CH_SetScaleMemory.Checked) accessLevel.Add(FreezeScale.SetScaleMemory);
                if (CH_CopyDataINScale.Checked) accessLevel.Add(FreezeScale.CopyDataInScale);
                if (CH_ReSetAllDataINScale.Checked) accessLevel.Add(FreezeScale.ReSetAllDataINScale);
                if (CH_DeleteAllMemoryInScale.Checked) accessLevel.Add(FreezeScale.DeleteAllMemoryInScale);
                if (CH_AddProduct.Checked) accessLevel.Add(FreezeScale.AddProduct);
                if (CH_EditProduct.Checked) accessLevel.Add(FreezeScale.EditProduct);
                if (CH_DeleteProduct.Checked) accessLevel.Add(FreezeScale.DeleteProduct);
                if (CH_ExportExcel.Checked) accessLevel.Add(FreezeScale.ExportExcel);
                if (CH_PrintProduct.Checked) accessLevel.Add(FreezeScale.PrintProducts);
                if (CH_AcceptMemory.Checked) accessLevel.Add(FreezeScale.AcceptMemory);
                if (CH_ChangeMemory.Checked) accessLevel.Add(FreezeScale.ChangeMemory);
                if (CH_DeleteAllDailySell.Checked) accessLevel.Add(FreezeScale.DeleteAllDailySell);
                if (CH_SendRialToScale.Checked) accessLevel.Add(FreezeScale.SendRialToScale);
                if (CH_ChangeConnectionString.Checked) accessLevel.Add(FreezeScale.ChangeConnectionString);
                if (chbSettingPage.Checked) accessLevel.Add(FreezeScale.AccessToConfigScale);

                // Merges the save's outcome into this result. An exception from SaveAccessLevel is
                // already recorded there rather than thrown.
                result.AddReturnedValue(SaveAccessLevel(accessLevel));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }
            return result;
        }

        private ReturnedSaveFuncInfo SaveAccessLevel(List<FreezeScale> accessLevel)
        {
            var result = new ReturnedSaveFuncInfo();
            try
            {
                var currentAccessLevel = initService.AccessLevelKey;
                // SequenceEqual compares position by position. Stored [EditScale, AddScale]
                // against new [AddScale, EditScale] counts as a change even though the flags are
                // the same, and a null stored list always counts as a change.
                if (currentAccessLevel == null || !currentAccessLevel.SequenceEqual(accessLevel))
                    changinKey = true;

                // Assigned even when unchanged, so the stored list is always replaced by the newly
                // built list.
                initService.AccessLevelKey = accessLevel;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }

            return result;
        }

        private void frmAccessLevel_Load(object sender, EventArgs e)
        {
            try
            {
                // Runs on Load, after InitializeComponent in the constructor has created every
                // checkbox that LoadData sets.
                LoadData(initService.AccessLevelKey);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Set at the start of Dispose, so any later call returns early instead of disposing
        /// components and the base form again.
        /// </summary>
        bool _IsDisposed = false;
        readonly UtilityService initService;
        /// <summary>
        /// Hides the base property so callers see true as soon as this Dispose has begun, even if
        /// base.Dispose then threw.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _IsDisposed;
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_IsDisposed) return;
                _IsDisposed = true;
                // The designer container is disposed before the base form, releasing the TabItems
                // that were created with it.
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmAccessLevel_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes the form as soon as it closes, including when it was shown with ShowDialog,
            // where closing alone does not dispose it. The guard in Dispose absorbs any second
            // call.
            this.Dispose(true);
        }
    }

    #region Designer

    partial class frmAccessLevel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAccessLevel));
            this.TabItem1 = new DevComponents.DotNetBar.TabItem(this.components);
            this.TabControlPanel1 = new DevComponents.DotNetBar.TabControlPanel();
            this.PanelEx3 = new DevComponents.DotNetBar.PanelEx();
            this.PictureBox12 = new System.Windows.Forms.PictureBox();
            this.PictureBox11 = new System.Windows.Forms.PictureBox();
            this.PictureBox6 = new System.Windows.Forms.PictureBox();
            this.PictureBox7 = new System.Windows.Forms.PictureBox();
            this.PictureBox8 = new System.Windows.Forms.PictureBox();
            this.PictureBox9 = new System.Windows.Forms.PictureBox();
            this.PictureBox10 = new System.Windows.Forms.PictureBox();
            this.CH_DeleteAllMemoryInScale = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.CH_ReSetAllDataINScale = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.CH_CopyDataINScale = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.CH_SetScaleMemory = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.CH_DeleteScale = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.CH_EditScale = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.CH_AddScale = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.TabControlPanel4 = new DevComponents.DotNetBar.TabControlPanel();
            this.PanelEx4 = new DevComponents.DotNetBar.PanelEx();
            this.PictureBox5 = new System.Windows.Forms.PictureBox();
            this.PictureBox4 = new System.Windows.Forms.PictureBox();
            this.PictureBox3 = new System.Windows.Forms.PictureBox();
            this.PictureBox2 = new System.Windows.Forms.PictureBox();
            this.PictureBox1 = new System.Windows.Forms.PictureBox();
            this.CH_EditProduct = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.CH_DeleteProduct = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.CH_ExportExcel = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.CH_PrintProduct = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.CH_AddProduct = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.CH_AcceptMemory = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.CH_ChangeMemory = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.TabItem5 = new DevComponents.DotNetBar.TabItem(this.components);
            this.PanelEx2 = new DevComponents.DotNetBar.PanelEx();
            this.CH_ChangeConnectionString = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.CH_DeleteAllDailySell = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.CH_SendRialToScale = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.FontDialog1 = new System.Windows.Forms.FontDialog();
            this.PanelEx6 = new DevComponents.DotNetBar.PanelEx();
            this.BTN_Ok = new DevComponents.DotNetBar.ButtonX();
            this.BTN_Cancel = new DevComponents.DotNetBar.ButtonX();
            this.TabItem2 = new DevComponents.DotNetBar.TabItem(this.components);
            this.TabControl1 = new DevComponents.DotNetBar.TabControl();
            this.TabControlPanel5 = new DevComponents.DotNetBar.TabControlPanel();
            this.PanelEx5 = new DevComponents.DotNetBar.PanelEx();
            this.chbSettingPage = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.TabItem6 = new DevComponents.DotNetBar.TabItem(this.components);
            this.TabControlPanel1.SuspendLayout();
            this.PanelEx3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox10)).BeginInit();
            this.TabControlPanel4.SuspendLayout();
            this.PanelEx4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).BeginInit();
            this.PanelEx1.SuspendLayout();
            this.PanelEx6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TabControl1)).BeginInit();
            this.TabControl1.SuspendLayout();
            this.TabControlPanel5.SuspendLayout();
            this.PanelEx5.SuspendLayout();
            this.PanelEx2.SuspendLayout();
            this.SuspendLayout();
            // 
            // TabItem1
            // 
            this.TabItem1.AttachedControl = this.TabControlPanel1;
            this.TabItem1.Name = "TabItem1";
            this.TabItem1.Text = "ترازو";
            // 
            // TabControlPanel1
            // 
            this.TabControlPanel1.Controls.Add(this.PanelEx3);
            this.TabControlPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabControlPanel1.Location = new System.Drawing.Point(0, 26);
            this.TabControlPanel1.Name = "TabControlPanel1";
            this.TabControlPanel1.Padding = new System.Windows.Forms.Padding(1);
            this.TabControlPanel1.Size = new System.Drawing.Size(332, 298);
            this.TabControlPanel1.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(179)))), ((int)(((byte)(231)))));
            this.TabControlPanel1.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
            this.TabControlPanel1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.TabControlPanel1.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
            this.TabControlPanel1.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            this.TabControlPanel1.Style.GradientAngle = 90;
            this.TabControlPanel1.TabIndex = 1;
            this.TabControlPanel1.TabItem = this.TabItem1;
            // 
            // PanelEx3
            // 
            this.PanelEx3.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx3.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.PanelEx3.Controls.Add(this.PictureBox12);
            this.PanelEx3.Controls.Add(this.PictureBox11);
            this.PanelEx3.Controls.Add(this.PictureBox6);
            this.PanelEx3.Controls.Add(this.PictureBox7);
            this.PanelEx3.Controls.Add(this.PictureBox8);
            this.PanelEx3.Controls.Add(this.PictureBox9);
            this.PanelEx3.Controls.Add(this.PictureBox10);
            this.PanelEx3.Controls.Add(this.CH_DeleteAllMemoryInScale);
            this.PanelEx3.Controls.Add(this.CH_ReSetAllDataINScale);
            this.PanelEx3.Controls.Add(this.CH_CopyDataINScale);
            this.PanelEx3.Controls.Add(this.CH_SetScaleMemory);
            this.PanelEx3.Controls.Add(this.CH_DeleteScale);
            this.PanelEx3.Controls.Add(this.CH_EditScale);
            this.PanelEx3.Controls.Add(this.CH_AddScale);
            this.PanelEx3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelEx3.Location = new System.Drawing.Point(1, 1);
            this.PanelEx3.Name = "PanelEx3";
            this.PanelEx3.Size = new System.Drawing.Size(330, 296);
            this.PanelEx3.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx3.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx3.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx3.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx3.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx3.Style.GradientAngle = 90;
            this.PanelEx3.TabIndex = 2;
            // 
            // PictureBox12
            // 
            this.PictureBox12.Image = global::AccountingUi.Properties.Resources.notebook_edit;
            this.PictureBox12.Location = new System.Drawing.Point(288, 183);
            this.PictureBox12.Name = "PictureBox12";
            this.PictureBox12.Size = new System.Drawing.Size(39, 34);
            this.PictureBox12.TabIndex = 24;
            this.PictureBox12.TabStop = false;
            // 
            // PictureBox11
            // 
            this.PictureBox11.Image = global::AccountingUi.Properties.Resources.Delete;
            this.PictureBox11.Location = new System.Drawing.Point(288, 220);
            this.PictureBox11.Name = "PictureBox11";
            this.PictureBox11.Size = new System.Drawing.Size(41, 41);
            this.PictureBox11.TabIndex = 23;
            this.PictureBox11.TabStop = false;
            // 
            // PictureBox6
            // 
            this.PictureBox6.Image = global::AccountingUi.Properties.Resources.copy;
            this.PictureBox6.Location = new System.Drawing.Point(288, 145);
            this.PictureBox6.Name = "PictureBox6";
            this.PictureBox6.Size = new System.Drawing.Size(39, 39);
            this.PictureBox6.TabIndex = 22;
            this.PictureBox6.TabStop = false;
            // 
            // PictureBox7
            // 
            this.PictureBox7.Image = global::AccountingUi.Properties.Resources.Setting;
            this.PictureBox7.Location = new System.Drawing.Point(288, 113);
            this.PictureBox7.Name = "PictureBox7";
            this.PictureBox7.Size = new System.Drawing.Size(37, 34);
            this.PictureBox7.TabIndex = 21;
            this.PictureBox7.TabStop = false;
            // 
            // PictureBox8
            // 
            this.PictureBox8.Image = global::AccountingUi.Properties.Resources.delete1;
            this.PictureBox8.Location = new System.Drawing.Point(288, 84);
            this.PictureBox8.Name = "PictureBox8";
            this.PictureBox8.Size = new System.Drawing.Size(37, 34);
            this.PictureBox8.TabIndex = 20;
            this.PictureBox8.TabStop = false;
            // 
            // PictureBox9
            // 
            this.PictureBox9.Image = global::AccountingUi.Properties.Resources.Edit;
            this.PictureBox9.Location = new System.Drawing.Point(288, 55);
            this.PictureBox9.Name = "PictureBox9";
            this.PictureBox9.Size = new System.Drawing.Size(37, 34);
            this.PictureBox9.TabIndex = 19;
            this.PictureBox9.TabStop = false;
            // 
            // PictureBox10
            // 
            this.PictureBox10.Image = global::AccountingUi.Properties.Resources.Add;
            this.PictureBox10.Location = new System.Drawing.Point(288, 26);
            this.PictureBox10.Name = "PictureBox10";
            this.PictureBox10.Size = new System.Drawing.Size(37, 34);
            this.PictureBox10.TabIndex = 18;
            this.PictureBox10.TabStop = false;
            // 
            // CH_DeleteAllMemoryInScale
            // 
            this.CH_DeleteAllMemoryInScale.BackgroundStyle.Class = "";
            this.CH_DeleteAllMemoryInScale.Location = new System.Drawing.Point(112, 221);
            this.CH_DeleteAllMemoryInScale.Name = "CH_DeleteAllMemoryInScale";
            this.CH_DeleteAllMemoryInScale.Size = new System.Drawing.Size(171, 23);
            this.CH_DeleteAllMemoryInScale.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CH_DeleteAllMemoryInScale.TabIndex = 11;
            this.CH_DeleteAllMemoryInScale.Text = "حذف کلیه حافظه های ترازو";
            // 
            // CH_ReSetAllDataINScale
            // 
            this.CH_ReSetAllDataINScale.BackgroundStyle.Class = "";
            this.CH_ReSetAllDataINScale.Location = new System.Drawing.Point(134, 187);
            this.CH_ReSetAllDataINScale.Name = "CH_ReSetAllDataINScale";
            this.CH_ReSetAllDataINScale.Size = new System.Drawing.Size(149, 23);
            this.CH_ReSetAllDataINScale.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CH_ReSetAllDataINScale.TabIndex = 10;
            this.CH_ReSetAllDataINScale.Text = "بازنشانی مجدد اطلاعات";
            // 
            // CH_CopyDataINScale
            // 
            this.CH_CopyDataINScale.BackgroundStyle.Class = "";
            this.CH_CopyDataINScale.Location = new System.Drawing.Point(134, 151);
            this.CH_CopyDataINScale.Name = "CH_CopyDataINScale";
            this.CH_CopyDataINScale.Size = new System.Drawing.Size(149, 23);
            this.CH_CopyDataINScale.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CH_CopyDataINScale.TabIndex = 9;
            this.CH_CopyDataINScale.Text = "کپی اطلاعات در ترازو";
            // 
            // CH_SetScaleMemory
            // 
            this.CH_SetScaleMemory.BackgroundStyle.Class = "";
            this.CH_SetScaleMemory.Location = new System.Drawing.Point(146, 117);
            this.CH_SetScaleMemory.Name = "CH_SetScaleMemory";
            this.CH_SetScaleMemory.Size = new System.Drawing.Size(136, 23);
            this.CH_SetScaleMemory.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CH_SetScaleMemory.TabIndex = 8;
            this.CH_SetScaleMemory.Text = "تنظیم حافظه ترازو";
            // 
            // CH_DeleteScale
            // 
            this.CH_DeleteScale.BackgroundStyle.Class = "";
            this.CH_DeleteScale.Location = new System.Drawing.Point(182, 86);
            this.CH_DeleteScale.Name = "CH_DeleteScale";
            this.CH_DeleteScale.Size = new System.Drawing.Size(100, 23);
            this.CH_DeleteScale.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CH_DeleteScale.TabIndex = 7;
            this.CH_DeleteScale.Text = "حذف ترازو";
            // 
            // CH_EditScale
            // 
            this.CH_EditScale.BackgroundStyle.Class = "";
            this.CH_EditScale.Location = new System.Drawing.Point(181, 57);
            this.CH_EditScale.Name = "CH_EditScale";
            this.CH_EditScale.Size = new System.Drawing.Size(100, 23);
            this.CH_EditScale.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CH_EditScale.TabIndex = 6;
            this.CH_EditScale.Text = "ویرایش ترازو";
            // 
            // CH_AddScale
            // 
            this.CH_AddScale.BackgroundStyle.Class = "";
            this.CH_AddScale.Location = new System.Drawing.Point(182, 28);
            this.CH_AddScale.Name = "CH_AddScale";
            this.CH_AddScale.Size = new System.Drawing.Size(100, 23);
            this.CH_AddScale.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CH_AddScale.TabIndex = 5;
            this.CH_AddScale.Text = "تعریف ترازو";
            // 
            // TabControlPanel4
            // 
            this.TabControlPanel4.Controls.Add(this.PanelEx4);
            this.TabControlPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabControlPanel4.Location = new System.Drawing.Point(0, 26);
            this.TabControlPanel4.Name = "TabControlPanel4";
            this.TabControlPanel4.Padding = new System.Windows.Forms.Padding(1);
            this.TabControlPanel4.Size = new System.Drawing.Size(332, 298);
            this.TabControlPanel4.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(179)))), ((int)(((byte)(231)))));
            this.TabControlPanel4.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
            this.TabControlPanel4.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.TabControlPanel4.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
            this.TabControlPanel4.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            this.TabControlPanel4.Style.GradientAngle = 90;
            this.TabControlPanel4.TabIndex = 4;
            this.TabControlPanel4.TabItem = this.TabItem5;
            // 
            // PanelEx4
            // 
            this.PanelEx4.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx4.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.PanelEx4.Controls.Add(this.PictureBox5);
            this.PanelEx4.Controls.Add(this.PictureBox4);
            this.PanelEx4.Controls.Add(this.PictureBox3);
            this.PanelEx4.Controls.Add(this.PictureBox2);
            this.PanelEx4.Controls.Add(this.PictureBox1);
            this.PanelEx4.Controls.Add(this.CH_EditProduct);
            this.PanelEx4.Controls.Add(this.CH_DeleteProduct);
            this.PanelEx4.Controls.Add(this.CH_ExportExcel);
            this.PanelEx4.Controls.Add(this.CH_PrintProduct);
            this.PanelEx4.Controls.Add(this.CH_AddProduct);
            this.PanelEx4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelEx4.Location = new System.Drawing.Point(1, 1);
            this.PanelEx4.Name = "PanelEx4";
            this.PanelEx4.Size = new System.Drawing.Size(330, 296);
            this.PanelEx4.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx4.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx4.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx4.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx4.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx4.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx4.Style.GradientAngle = 90;
            this.PanelEx4.TabIndex = 5;
            // 
            // PictureBox5
            // 
            this.PictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("PictureBox5.Image")));
            this.PictureBox5.Location = new System.Drawing.Point(281, 144);
            this.PictureBox5.Name = "PictureBox5";
            this.PictureBox5.Size = new System.Drawing.Size(37, 34);
            this.PictureBox5.TabIndex = 17;
            this.PictureBox5.TabStop = false;
            // 
            // PictureBox4
            // 
            this.PictureBox4.Image = global::AccountingUi.Properties.Resources.expand1;
            this.PictureBox4.Location = new System.Drawing.Point(281, 114);
            this.PictureBox4.Name = "PictureBox4";
            this.PictureBox4.Size = new System.Drawing.Size(37, 34);
            this.PictureBox4.TabIndex = 16;
            this.PictureBox4.TabStop = false;
            // 
            // PictureBox3
            // 
            this.PictureBox3.Image = global::AccountingUi.Properties.Resources.delete1;
            this.PictureBox3.Location = new System.Drawing.Point(281, 85);
            this.PictureBox3.Name = "PictureBox3";
            this.PictureBox3.Size = new System.Drawing.Size(37, 34);
            this.PictureBox3.TabIndex = 15;
            this.PictureBox3.TabStop = false;
            // 
            // PictureBox2
            // 
            this.PictureBox2.Image = global::AccountingUi.Properties.Resources.Edit;
            this.PictureBox2.Location = new System.Drawing.Point(281, 56);
            this.PictureBox2.Name = "PictureBox2";
            this.PictureBox2.Size = new System.Drawing.Size(37, 34);
            this.PictureBox2.TabIndex = 14;
            this.PictureBox2.TabStop = false;
            // 
            // PictureBox1
            // 
            this.PictureBox1.Image = global::AccountingUi.Properties.Resources.Add;
            this.PictureBox1.Location = new System.Drawing.Point(281, 27);
            this.PictureBox1.Name = "PictureBox1";
            this.PictureBox1.Size = new System.Drawing.Size(37, 34);
            this.PictureBox1.TabIndex = 13;
            this.PictureBox1.TabStop = false;
            // 
            // CH_EditProduct
            // 
            this.CH_EditProduct.BackgroundStyle.Class = "";
            this.CH_EditProduct.Location = new System.Drawing.Point(181, 59);
            this.CH_EditProduct.Name = "CH_EditProduct";
            this.CH_EditProduct.Size = new System.Drawing.Size(100, 23);
            this.CH_EditProduct.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CH_EditProduct.TabIndex = 12;
            this.CH_EditProduct.Text = "ویرایش کالا";
            // 
            // CH_DeleteProduct
            // 
            this.CH_DeleteProduct.BackgroundStyle.Class = "";
            this.CH_DeleteProduct.Location = new System.Drawing.Point(181, 86);
            this.CH_DeleteProduct.Name = "CH_DeleteProduct";
            this.CH_DeleteProduct.Size = new System.Drawing.Size(100, 23);
            this.CH_DeleteProduct.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CH_DeleteProduct.TabIndex = 11;
            this.CH_DeleteProduct.Text = "حذف کالا";
            // 
            // CH_ExportExcel
            // 
            this.CH_ExportExcel.BackgroundStyle.Class = "";
            this.CH_ExportExcel.Location = new System.Drawing.Point(110, 118);
            this.CH_ExportExcel.Name = "CH_ExportExcel";
            this.CH_ExportExcel.Size = new System.Drawing.Size(171, 23);
            this.CH_ExportExcel.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CH_ExportExcel.TabIndex = 10;
            this.CH_ExportExcel.Text = "ایجاد خروجی اکسل از کالاها";
            // 
            // CH_PrintProduct
            // 
            this.CH_PrintProduct.BackgroundStyle.Class = "";
            this.CH_PrintProduct.Location = new System.Drawing.Point(160, 149);
            this.CH_PrintProduct.Name = "CH_PrintProduct";
            this.CH_PrintProduct.Size = new System.Drawing.Size(121, 23);
            this.CH_PrintProduct.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CH_PrintProduct.TabIndex = 9;
            this.CH_PrintProduct.Text = "چاپ کالاها ";
            // 
            // CH_AddProduct
            // 
            this.CH_AddProduct.BackgroundStyle.Class = "";
            this.CH_AddProduct.Location = new System.Drawing.Point(181, 28);
            this.CH_AddProduct.Name = "CH_AddProduct";
            this.CH_AddProduct.Size = new System.Drawing.Size(100, 23);
            this.CH_AddProduct.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CH_AddProduct.TabIndex = 7;
            this.CH_AddProduct.Text = "افزودن کالا";
            // 
            // PanelEx1
            // 
            this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.PanelEx1.Controls.Add(this.CH_AcceptMemory);
            this.PanelEx1.Controls.Add(this.CH_ChangeMemory);
            this.PanelEx1.Location = new System.Drawing.Point(7, 34);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.Size = new System.Drawing.Size(320, 66);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.TabIndex = 7;
            // 
            // CH_AcceptMemory
            // 
            this.CH_AcceptMemory.BackgroundStyle.Class = "";
            this.CH_AcceptMemory.Location = new System.Drawing.Point(153, 3);
            this.CH_AcceptMemory.Name = "CH_AcceptMemory";
            this.CH_AcceptMemory.Size = new System.Drawing.Size(161, 23);
            this.CH_AcceptMemory.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CH_AcceptMemory.TabIndex = 0;
            this.CH_AcceptMemory.Text = "تائید محتوای حافظه ها";
            // 
            // CH_ChangeMemory
            // 
            this.CH_ChangeMemory.BackgroundStyle.Class = "";
            this.CH_ChangeMemory.Location = new System.Drawing.Point(153, 32);
            this.CH_ChangeMemory.Name = "CH_ChangeMemory";
            this.CH_ChangeMemory.Size = new System.Drawing.Size(161, 23);
            this.CH_ChangeMemory.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CH_ChangeMemory.TabIndex = 1;
            this.CH_ChangeMemory.Text = "ویرایش محتوای حافظه";
            // 
            // TabItem5
            // 
            this.TabItem5.AttachedControl = this.TabControlPanel4;
            this.TabItem5.Name = "TabItem5";
            this.TabItem5.Text = "کالا";
            // 
            // PanelEx2
            // 
            this.PanelEx2.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.PanelEx2.Controls.Add(this.CH_ChangeConnectionString);
            this.PanelEx2.Controls.Add(this.CH_DeleteAllDailySell);
            this.PanelEx2.Controls.Add(this.CH_SendRialToScale);
            this.PanelEx2.Location = new System.Drawing.Point(7, 106);
            this.PanelEx2.Name = "PanelEx2";
            this.PanelEx2.Size = new System.Drawing.Size(320, 92);
            this.PanelEx2.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx2.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx2.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx2.Style.GradientAngle = 90;
            this.PanelEx2.TabIndex = 8;
            // 
            // CH_ChangeConnectionString
            // 
            this.CH_ChangeConnectionString.BackgroundStyle.Class = "";
            this.CH_ChangeConnectionString.Location = new System.Drawing.Point(153, 61);
            this.CH_ChangeConnectionString.Name = "CH_ChangeConnectionString";
            this.CH_ChangeConnectionString.Size = new System.Drawing.Size(161, 23);
            this.CH_ChangeConnectionString.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CH_ChangeConnectionString.TabIndex = 3;
            this.CH_ChangeConnectionString.Text = "تغییر در رشته ی اتصال";
            // 
            // CH_DeleteAllDailySell
            // 
            this.CH_DeleteAllDailySell.BackgroundStyle.Class = "";
            this.CH_DeleteAllDailySell.Location = new System.Drawing.Point(127, 3);
            this.CH_DeleteAllDailySell.Name = "CH_DeleteAllDailySell";
            this.CH_DeleteAllDailySell.Size = new System.Drawing.Size(187, 23);
            this.CH_DeleteAllDailySell.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CH_DeleteAllDailySell.TabIndex = 2;
            this.CH_DeleteAllDailySell.Text = "حذف کلیه اطلاعات فروش";
            // 
            // CH_SendRialToScale
            // 
            this.CH_SendRialToScale.BackgroundStyle.Class = "";
            this.CH_SendRialToScale.Location = new System.Drawing.Point(153, 32);
            this.CH_SendRialToScale.Name = "CH_SendRialToScale";
            this.CH_SendRialToScale.Size = new System.Drawing.Size(161, 23);
            this.CH_SendRialToScale.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CH_SendRialToScale.TabIndex = 1;
            this.CH_SendRialToScale.Text = "تنظیم واحد ارسال به ترازو";
            // 
            // PanelEx6
            // 
            this.PanelEx6.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx6.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.PanelEx6.Controls.Add(this.BTN_Ok);
            this.PanelEx6.Controls.Add(this.BTN_Cancel);
            this.PanelEx6.Location = new System.Drawing.Point(-2, 319);
            this.PanelEx6.Name = "PanelEx6";
            this.PanelEx6.Size = new System.Drawing.Size(334, 39);
            this.PanelEx6.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx6.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx6.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx6.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx6.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx6.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx6.Style.GradientAngle = 90;
            this.PanelEx6.TabIndex = 12;
            // 
            // BTN_Ok
            // 
            this.BTN_Ok.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTN_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BTN_Ok.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTN_Ok.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTN_Ok.Image = ((System.Drawing.Image)(resources.GetObject("BTN_Ok.Image")));
            this.BTN_Ok.ImagePosition = DevComponents.DotNetBar.eImagePosition.Left;
            this.BTN_Ok.Location = new System.Drawing.Point(101, 2);
            this.BTN_Ok.Name = "BTN_Ok";
            this.BTN_Ok.Size = new System.Drawing.Size(91, 33);
            this.BTN_Ok.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.BTN_Ok.TabIndex = 7;
            this.BTN_Ok.Text = "ثبت(F5)";
            this.BTN_Ok.Click += new System.EventHandler(this.BTN_Ok_Click);
            // 
            // BTN_Cancel
            // 
            this.BTN_Cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTN_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BTN_Cancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTN_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BTN_Cancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTN_Cancel.Image = ((System.Drawing.Image)(resources.GetObject("BTN_Cancel.Image")));
            this.BTN_Cancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Left;
            this.BTN_Cancel.Location = new System.Drawing.Point(4, 2);
            this.BTN_Cancel.Name = "BTN_Cancel";
            this.BTN_Cancel.Size = new System.Drawing.Size(91, 33);
            this.BTN_Cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.BTN_Cancel.TabIndex = 8;
            this.BTN_Cancel.TabStop = false;
            this.BTN_Cancel.Text = "لغـو(Esc)";
            this.BTN_Cancel.Click += new System.EventHandler(this.BTN_Cancel_Click);
            // 
            // TabItem2
            // 
            this.TabItem2.Name = "TabItem2";
            this.TabItem2.Text = " تنظیمات قلم";
            // 
            // TabControl1
            // 
            this.TabControl1.CanReorderTabs = true;
            this.TabControl1.Controls.Add(this.TabControlPanel1);
            this.TabControl1.Controls.Add(this.TabControlPanel5);
            this.TabControl1.Controls.Add(this.TabControlPanel4);
            this.TabControl1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TabControl1.Location = new System.Drawing.Point(0, -1);
            this.TabControl1.Name = "TabControl1";
            this.TabControl1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.TabControl1.SelectedTabFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.TabControl1.SelectedTabIndex = 0;
            this.TabControl1.Size = new System.Drawing.Size(332, 324);
            this.TabControl1.TabIndex = 11;
            this.TabControl1.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.TabControl1.Tabs.Add(this.TabItem1);
            this.TabControl1.Tabs.Add(this.TabItem5);
            this.TabControl1.Tabs.Add(this.TabItem6);
            // 
            // TabControlPanel5
            // 
            this.TabControlPanel5.Controls.Add(this.PanelEx5);
            this.TabControlPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabControlPanel5.Location = new System.Drawing.Point(0, 26);
            this.TabControlPanel5.Name = "TabControlPanel5";
            this.TabControlPanel5.Padding = new System.Windows.Forms.Padding(1);
            this.TabControlPanel5.Size = new System.Drawing.Size(332, 298);
            this.TabControlPanel5.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(179)))), ((int)(((byte)(231)))));
            this.TabControlPanel5.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
            this.TabControlPanel5.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.TabControlPanel5.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
            this.TabControlPanel5.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            this.TabControlPanel5.Style.GradientAngle = 90;
            this.TabControlPanel5.TabIndex = 5;
            this.TabControlPanel5.TabItem = this.TabItem6;
            // 
            // PanelEx5
            // 
            this.PanelEx5.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx5.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.PanelEx5.Controls.Add(this.PanelEx2);
            this.PanelEx5.Controls.Add(this.chbSettingPage);
            this.PanelEx5.Controls.Add(this.PanelEx1);
            this.PanelEx5.Location = new System.Drawing.Point(1, 1);
            this.PanelEx5.Name = "PanelEx5";
            this.PanelEx5.Size = new System.Drawing.Size(331, 291);
            this.PanelEx5.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx5.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx5.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx5.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx5.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx5.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx5.Style.GradientAngle = 90;
            this.PanelEx5.TabIndex = 6;
            // 
            // chbSettingPage
            // 
            this.chbSettingPage.BackgroundStyle.Class = "";
            this.chbSettingPage.Location = new System.Drawing.Point(160, 5);
            this.chbSettingPage.Name = "chbSettingPage";
            this.chbSettingPage.Size = new System.Drawing.Size(161, 23);
            this.chbSettingPage.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.chbSettingPage.TabIndex = 0;
            this.chbSettingPage.Text = "صفحه تنظیمات";
            // 
            // TabItem6
            // 
            this.TabItem6.AttachedControl = this.TabControlPanel5;
            this.TabItem6.Name = "TabItem6";
            this.TabItem6.Text = "تنظیمات و حافظه ترازو";
            // 
            // frmAccessLevel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(331, 357);
            this.Controls.Add(this.PanelEx6);
            this.Controls.Add(this.TabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAccessLevel";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "سطوح دسترسی کاربر";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmAccessLevel_FormClosed);
            this.Load += new System.EventHandler(this.frmAccessLevel_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmAccessLevel_KeyDown);
            this.TabControlPanel1.ResumeLayout(false);
            this.PanelEx3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox10)).EndInit();
            this.TabControlPanel4.ResumeLayout(false);
            this.PanelEx4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).EndInit();
            this.PanelEx1.ResumeLayout(false);
            this.PanelEx6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TabControl1)).EndInit();
            this.TabControl1.ResumeLayout(false);
            this.TabControlPanel5.ResumeLayout(false);
            this.PanelEx5.ResumeLayout(false);
            this.PanelEx2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The CH_ checkboxes and chbSettingPage map one to one to FreezeScale values in LoadData
        /// and ChangeAccessLevel. A new flag needs a box here, in InitializeComponent, and in both
        /// of those methods.
        /// </summary>
        internal DevComponents.DotNetBar.TabItem TabItem1;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel1;
        internal DevComponents.DotNetBar.PanelEx PanelEx3;
        internal System.Windows.Forms.PictureBox PictureBox12;
        internal System.Windows.Forms.PictureBox PictureBox11;
        internal System.Windows.Forms.PictureBox PictureBox6;
        internal System.Windows.Forms.PictureBox PictureBox7;
        internal System.Windows.Forms.PictureBox PictureBox8;
        internal System.Windows.Forms.PictureBox PictureBox9;
        internal System.Windows.Forms.PictureBox PictureBox10;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CH_DeleteAllMemoryInScale;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CH_ReSetAllDataINScale;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CH_CopyDataINScale;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CH_SetScaleMemory;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CH_DeleteScale;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CH_EditScale;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CH_AddScale;
        internal DevComponents.DotNetBar.PanelEx PanelEx4;
        internal System.Windows.Forms.PictureBox PictureBox5;
        internal System.Windows.Forms.PictureBox PictureBox4;
        internal System.Windows.Forms.PictureBox PictureBox3;
        internal System.Windows.Forms.PictureBox PictureBox2;
        internal System.Windows.Forms.PictureBox PictureBox1;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CH_EditProduct;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CH_DeleteProduct;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CH_ExportExcel;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CH_PrintProduct;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CH_AddProduct;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel4;
        internal DevComponents.DotNetBar.TabItem TabItem5;
        internal System.Windows.Forms.FontDialog FontDialog1;
        internal DevComponents.DotNetBar.PanelEx PanelEx6;
        internal DevComponents.DotNetBar.ButtonX BTN_Ok;
        internal DevComponents.DotNetBar.ButtonX BTN_Cancel;
        internal DevComponents.DotNetBar.TabItem TabItem2;
        internal DevComponents.DotNetBar.TabControl TabControl1;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel5;
        internal DevComponents.DotNetBar.PanelEx PanelEx5;
        internal DevComponents.DotNetBar.PanelEx PanelEx2;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CH_ChangeConnectionString;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CH_DeleteAllDailySell;
        /// <summary>
        /// These three boxes sit on PanelEx2 inside the third tab, together with the PanelEx1 boxes
        /// and chbSettingPage.
        /// </summary>
        internal DevComponents.DotNetBar.Controls.CheckBoxX CH_SendRialToScale;
        internal DevComponents.DotNetBar.PanelEx PanelEx1;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CH_ChangeMemory;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CH_AcceptMemory;
        internal DevComponents.DotNetBar.TabItem TabItem6;
        internal DevComponents.DotNetBar.Controls.CheckBoxX chbSettingPage;
    }
    #endregion
}
