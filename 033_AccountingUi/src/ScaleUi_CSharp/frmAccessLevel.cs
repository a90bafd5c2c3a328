/*
 * Lets a user view and edit which FreezeScale flags are stored in UtilityService.AccessLevelKey,
 * with one checkbox per flag spread over three tabs (scale, product, and settings and scale
 * memory). On Load, LoadData ticks each box whose flag is in the stored list. On OK,
 * ChangeAccessLevel rebuilds a list from the ticked boxes and SaveAccessLevel writes it back,
 * raising changinKey when the new list differs from the old one. An unchanged list just closes the
 * dialog, while a changed list that saves without error shows a message and ends the process so
 * the user restarts. Escape is routed to the Cancel button.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.DependencyInjection;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale;
using ScaleUi_CSharp.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;

namespace ScaleUi_CSharp
{
    public partial class frmAccessLevel : AccountingBaseForm
    {
        #region Ctor
        /// <summary>
        /// Resolves the shared UtilityService from ScaleInitializer's service provider after the
        /// designer controls exist; any exception is logged and not rethrown, so construction still
        /// completes.
        /// </summary>
        public frmAccessLevel(string contextGuid):base(contextGuid)
        {
            try
            {
                // This call is required by the designer.
                InitializeComponent();
                initService = ScaleInitializer.ServiceProvider.GetService<UtilityService>();
              
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sets every checkbox from a membership test, so the order of the list and any duplicate
        /// flags make no difference. Flags with no checkbox are ignored. A null list throws on the
        /// first Contains and is logged, which leaves the remaining boxes unchecked.
        /// </summary>
        void LoadData(List<FreezeScale> accessLevel)
        {
            try
            {
                CH_AddScale.Checked = accessLevel.Contains(FreezeScale.AddScale);
                CH_EditScale.Checked = accessLevel.Contains(FreezeScale.EditScale);
                CH_DeleteScale.Checked = accessLevel.Contains(FreezeScale.DeleteScale);
                CH_SetScaleMemory.Checked = accessLevel.Contains(FreezeScale.SetScaleMemory);
                CH_CopyDataINScale.Checked = accessLevel.Contains(FreezeScale.CopyDataINScale);
                CH_ReSetAllDataINScale.Checked = accessLevel.Contains(FreezeScale.ReSetAllDataINScale);
                CH_DeleteAllMemoryInScale.Checked = accessLevel.Contains(FreezeScale.DeleteAllMemoryInScale);

                CH_AddProduct.Checked = accessLevel.Contains(FreezeScale.AddProduct);
                CH_EditProduct.Checked = accessLevel.Contains(FreezeScale.EditProduct);
                CH_DeleteProduct.Checked = accessLevel.Contains(FreezeScale.DeleteProduct);
                CH_ExportExcel.Checked = accessLevel.Contains(FreezeScale.ExportExcel);
                CH_PrintProduct.Checked = accessLevel.Contains(FreezeScale.PrintProduct);

                CH_AcceptMemory.Checked = accessLevel.Contains(FreezeScale.AcceptMemory);
                CH_ChangeMemory.Checked = accessLevel.Contains(FreezeScale.ChangeMemory);

                CH_DeleteAllDailySell.Checked = accessLevel.Contains(FreezeScale.DeleteAllDailySell);
                CH_SendRialToScale.Checked = accessLevel.Contains(FreezeScale.SendRialToScale);
                CH_ChangeConnectionString.Checked = accessLevel.Contains(FreezeScale.ChangeConnectionString);
                chbSettingPage.Checked = accessLevel.Contains(FreezeScale.SettingPage);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Cancel sets the dialog result before closing so that a caller using ShowDialog sees
        /// Cancel.
        /// </summary>
        void BTN_Cancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        void frmAccessLevel_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // The form has KeyPreview set, so Escape arrives here even when a checkbox has focus.
            // PerformClick sends it through the same handler as a mouse click.
            if (e.KeyCode == Keys.Escape)
            {
                BTN_Cancel.PerformClick();
            }
        }
        void BTN_Ok_Click(object sender, System.EventArgs e)
        {
            try
            {
                ReturnedSaveFuncInfo _SaveFuncInfo = ChangeAccessLevel();
                // changinKey is checked before HasError. If nothing was detected as changed, the
                // dialog closes without any message.
                if (!changinKey)
                {
                    Close();
                    return;
                }
                if (!_SaveFuncInfo.HasError)
                {
                    MessageBox.Show(Utilities.GetTranslate(@"سطوح دسترسی با موفقیت ذخیره شد،لطفاً نرم افزار را مجدد راه اندازی کنید"), Utilities.GetTranslate(@"پیغام سیستم"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    // Kill ends the process immediately after the message box, so no further form
                    // or application shutdown code runs.
                    Process.GetCurrentProcess().Kill();
                }
                else
                    MessageBox.Show(Utilities.GetTranslate(@"خطا در ذخیره سازی سطوح دسترسی"), Utilities.GetTranslate(@"خطا"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Collects ticked flags in a fixed order: scale tab, then product tab, then the memory
        /// panel, then the settings panel. This order matters because SaveAccessLevel compares with
        /// SequenceEqual. For example, a stored list [EditScale, AddScale] with both boxes ticked
        /// rebuilds as [AddScale, EditScale] and counts as a change.
        /// </summary>
        ReturnedSaveFuncInfo ChangeAccessLevel()
        {
            ReturnedSaveFuncInfo _SaveFuncInfo = new ReturnedSaveFuncInfo();
            try
            {
                List<FreezeScale> accessLevel = new List<FreezeScale>();

                if (CH_AddScale.Checked)
                    accessLevel.Add(FreezeScale.AddScale);
                if (CH_EditScale.Checked)
                    accessLevel.Add(FreezeScale.EditScale);
                if (CH_DeleteScale.Checked)
                    accessLevel.Add(FreezeScale.DeleteScale);
                if (CH_SetScaleMemory.Checked)
                    accessLevel.Add(FreezeScale.SetScaleMemory);
                if (CH_CopyDataINScale.Checked)
                    accessLevel.Add(FreezeScale.CopyDataINScale);
                if (CH_ReSetAllDataINScale.Checked)
                    accessLevel.Add(FreezeScale.ReSetAllDataINScale);
                if (CH_DeleteAllMemoryInScale.Checked)
                    accessLevel.Add(FreezeScale.DeleteAllMemoryInScale);

                if (CH_AddProduct.Checked)
                    accessLevel.Add(FreezeScale.AddProduct);
                if (CH_EditProduct.Checked)
                    accessLevel.Add(FreezeScale.EditProduct);
                if (CH_DeleteProduct.Checked)
                    accessLevel.Add(FreezeScale.DeleteProduct);
                if (CH_ExportExcel.Checked)
                    accessLevel.Add(FreezeScale.ExportExcel);
                if (CH_PrintProduct.Checked)
                    accessLevel.Add(FreezeScale.PrintProduct);

                if (CH_AcceptMemory.Checked)
                    accessLevel.Add(FreezeScale.AcceptMemory);
                if (CH_ChangeMemory.Checked)
                    accessLevel.Add(FreezeScale.ChangeMemory);

                if (CH_DeleteAllDailySell.Checked)
                    accessLevel.Add(FreezeScale.DeleteAllDailySell);
                if (CH_SendRialToScale.Checked)
                    accessLevel.Add(FreezeScale.SendRialToScale);
                if (CH_ChangeConnectionString.Checked)
                    accessLevel.Add(FreezeScale.ChangeConnectionString);
                if (chbSettingPage.Checked)
                    accessLevel.Add(FreezeScale.SettingPage);

                // Merges SaveAccessLevel's result, including any captured exception, into the
                // result returned to the OK handler.
                _SaveFuncInfo.AddReturnedValue(SaveAccessLevel(accessLevel));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                _SaveFuncInfo.AddReturnedValue(ex);
            }
            return _SaveFuncInfo;
        }
        /// <summary>
        /// Compares the new list with the stored one, then assigns it back through the service
        /// property even when the two are equal.
        /// </summary>
        ReturnedSaveFuncInfo SaveAccessLevel(List<FreezeScale> accessLevel)
        {
            ReturnedSaveFuncInfo _SaveFuncInfo = new ReturnedSaveFuncInfo();
            try
            {
                var currentAccessLevel = initService.AccessLevelKey;
                // A null stored list always counts as a change. An empty stored list compared with
                // an empty new list counts as equal, so nothing is flagged.
                if (currentAccessLevel == null || !currentAccessLevel.SequenceEqual(accessLevel))
                    changinKey = true;

                // changinKey is already set before this assignment, so if the setter throws, the
                // OK handler sees both a change and an error and shows the error message.
                initService.AccessLevelKey = accessLevel;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                _SaveFuncInfo.AddReturnedValue(ex);
            }
            return _SaveFuncInfo;
        }

        #endregion

        private void frmAccessLevel_Load(object sender, System.EventArgs e)
        {
            try
            {
                LoadData(initService.AccessLevelKey);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        private readonly UtilityService initService;
        /// <summary>
        /// Set only to true and never reset in this class, so after a failed save it stays raised
        /// for later OK clicks in the same dialog.
        /// </summary>
        bool changinKey;
        bool _IsDisposed;
        /// <summary>
        /// Hides the base property so that callers also see true once this class's Dispose has run.
        /// </summary>
        public new bool IsDisposed { get { return base.IsDisposed || this._IsDisposed; } }
        private void frmAccessLevel_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes explicitly as soon as the form closes. The guard in Dispose makes any later
            // framework call return early.
            this.Dispose(true);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Setting the flag before releasing components means any re-entrant or repeated
                // call stops here instead of disposing twice.
                if (this._IsDisposed)
                    return;

                this._IsDisposed = true;
                if (this.components != null)
                {
                    this.components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
