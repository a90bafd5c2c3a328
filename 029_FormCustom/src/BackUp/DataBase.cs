/*
 * Passes backup and restore work to BackUpDLL's DataBaseAction. The overloads fill in a
 * BackUpConfig or the restore arguments, and pass a settings repository only when a context guid
 * is given. A restore with no file named falls back to a file dialog.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BackUpDLL;
using BackUpDLL.Assistance;
using JallaLio.AssistanceClasses;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace FormCustom.BackUp
{
    /// <summary>
    /// The time-attendance windows' backup and restore (the fiscal-year window and the main window): they hand the
    /// work to BackUpDLL's DataBaseAction, and a restore with no file named asks the user for one.
    /// </summary>
    public static class DataBase
    {
        /// <summary>
        /// Builds the config with a null version and the WinForms startup path, with no settings
        /// repository and no way to cancel.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> BackUpStartAsync(IWin32Window owner, string connectionString,
            ENSource source, string path, Guid guid, BackUpMethod method) =>
            BackUpStartAsync(null, owner, new BackUpConfig(null)
            {
                ConnectionString = connectionString, Source = source, Path = path, Guid = guid, CompressMethod = method,
                StartUpPath = Application.StartupPath
            }, CancellationToken.None);

        public static async Task<ReturnedSaveFuncInfo> BackUpStartAsync(string contextGuid, IWin32Window owner,
            BackUpConfig config, CancellationToken token) =>
            await DataBaseAction.Instance.BackupDbAsync(config,
                contextGuid == null ? null : BackupSettingsRepo.GetInstance(contextGuid), token);

        /// <summary>
        /// The empty path always opens the file dialog, and backUpFirst is passed as true.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> ReStoreStartAsync(string contextGuid, IWin32Window owner,
            string connectionString, ENSource source) =>
            ReStoreAsync(contextGuid, owner, connectionString, source, "", true);

        public static Task<ReturnedSaveFuncInfo> ReStoreStartAsync(IWin32Window owner, string connectionString,
            ENSource source, string path, bool backUpFirst) =>
            ReStoreAsync(null, owner, connectionString, source, path, backUpFirst);

        private static async Task<ReturnedSaveFuncInfo> ReStoreAsync(string contextGuid, IWin32Window owner,
            string connectionString, ENSource source, string path, bool backUpFirst)
        {
            if (string.IsNullOrEmpty(path))
            {
                using var ofd = new OpenFileDialog();
                // Closing the dialog without OK returns an Information result rather than an
                // error, and nothing is restored.
                if (ofd.ShowDialog(owner) != DialogResult.OK)
                    return new ReturnedSaveFuncInfo().AddReturnedValue(ReturnedState.Information, "بازگردانی اطلاعات لغو شد");
                path = ofd.FileName;
            }

            // Empties this process's connection pools first, so idle pooled connections do not
            // keep sessions open on the database being restored.
            SqlConnection.ClearAllPools();
            return await DataBaseAction.Instance.ReStoreDbAsync(
                contextGuid == null ? null : BackupSettingsRepo.GetInstance(contextGuid), Application.StartupPath,
                connectionString, path, backUpFirst, source);
        }
    }
}
