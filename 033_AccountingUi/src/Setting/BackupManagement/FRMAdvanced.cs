/*
 * Builds a small dialog that backs up the database of the form's context into a folder the user
 * picks, compressed as Zip or GZip. The constructor lays out a path box, a folder picker, the two
 * format choices and a backup button whose click runs BackupAsync. BackupAsync checks for a
 * connection string, gathers the current cashier and the cache source into a BackUpConfig, passes
 * it to DataBaseAction with the context's backup settings, and shows the outcome in the result
 * label, keeping the button disabled while the backup runs.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using BackUpDLL;
using BackUpDLL.Assistance;
using EntityCache;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using JallaLio.AssistanceClasses;
using PacketParser;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Setting.BackupManagement
{
    /// <summary>
    /// پشتیبان گیری مختصر: a backup of the open fiscal year into a chosen folder, packed as a zip
    /// archive or as GZip, with the signed-in user on its log.
    /// </summary>
    public class FRMAdvanced : CacheBaseForm
    {
        private readonly TextBox TxtPath;
        private readonly RadioButton RdoZip;
        private readonly RadioButton RdoGZip;
        private readonly Button BTNBackup;
        private readonly Label LblResult;

        public IMenuAccess Access { get; }

        public FRMAdvanced(string contextGuid, IMenuAccess access) : base(contextGuid)
        {
            Access = access;
            // Defaults to a Backup folder under the program's start-up folder; the text is read
            // only when a backup starts, so edits made before then count.
            TxtPath = new TextBox { Dock = DockStyle.Top, Text = Path.Combine(Application.StartupPath, "Backup") };
            var browse = ListFormParts.NewButton("انتخاب پوشه");
            browse.Click += (s, e) =>
            {
                // The dialog opens at the typed path and is disposed when the handler ends; a
                // cancel leaves the path unchanged.
                using var fd = new FolderBrowserDialog { SelectedPath = TxtPath.Text };
                if (fd.ShowDialog(this) == DialogResult.OK)
                    TxtPath.Text = fd.SelectedPath;
            };
            // Zip starts checked; both radio buttons sit in the same button bar, so checking one
            // clears the other.
            RdoZip = new RadioButton { Text = "فشرده (Zip)", Checked = true, AutoSize = true };
            RdoGZip = new RadioButton { Text = "فشرده (GZip)", AutoSize = true };
            BTNBackup = ListFormParts.NewButton("پشتیبان گیری");
            BTNBackup.Click += async (s, e) => await BackupAsync();
            LblResult = new Label { Dock = DockStyle.Fill, AutoSize = false };
            var buttons = ListFormParts.NewButtonBar();
            buttons.Controls.AddRange(new Control[] { BTNBackup, browse, RdoZip, RdoGZip });
            // The Fill label is added first so it takes only the space that the docked bar and
            // path box leave.
            Controls.Add(LblResult);
            Controls.Add(buttons);
            Controls.Add(TxtPath);
            ListFormParts.SetDialogLook(this, "پشتیبان گیری مختصر", 560, 200);
        }

        private async Task BackupAsync()
        {
            try
            {
                var connectionString = ContextGuid.GetSqlConnectionString();
                // Without a connection string the backup stops here with a message; finally still
                // runs, but the button was never disabled.
                if (string.IsNullOrEmpty(connectionString))
                {
                    LblResult.Text = "اتصال به پایگاه داده تعریف نشده است";
                    return;
                }
                BTNBackup.Enabled = false;
                LblResult.Text = "درحال تهیه پشتیبان ...";
                // A null cashier leaves UserAccGuid null in the config.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                // The file name carries the start time to the second, as Backup_yyyyMMdd_HHmmss.NP
                // inside the chosen folder; GZip is used only when RdoGZip is checked, otherwise
                // Zip.
                var config = new BackUpConfig(Application.ProductVersion)
                {
                    StartUpPath = Application.StartupPath,
                    ConnectionString = connectionString,
                    Source = ClsCache.GetCache(ContextGuid).Source,
                    Path = Path.Combine(TxtPath.Text, $"Backup_{System.DateTime.Now:yyyyMMdd_HHmmss}.NP"),
                    CompressMethod = RdoGZip.Checked ? BackUpMethod.GZip : BackUpMethod.Zip,
                    UserAccGuid = cashier?.Guid
                };
                var res = await DataBaseAction.Instance.BackupDbAsync(config, BackupSettingsRepo.GetInstance(ContextGuid));
                // The form can be closed during the await, so its controls are not touched then.
                if (IsDisposed)
                    return;
                // On success the label shows res.value after the success text.
                LblResult.Text = res.HasError ? res.ErrorMessage : "پشتیبان گیری با موفقیت انجام شد: " + res.value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                // Re-enables the button after success, failure or exception, unless the form is
                // gone.
                if (!IsDisposed)
                    BTNBackup.Enabled = true;
            }
        }
    }
}
