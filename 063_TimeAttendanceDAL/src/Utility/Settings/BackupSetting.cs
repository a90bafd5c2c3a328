using System;
using System.IO;
using JALLEDEX;

namespace TimeAttendanceDAL.Utility.Settings
{
    /// <summary>
    /// This machine's backup choices of the attendance program, kept under the program's registry key: the folder the
    /// main window backs up into and whether it offers a backup on exit. The settings window (FrmSetting) sets them.
    /// </summary>
    public static class BackupSetting
    {
        private const string PathName = "HozorBackupPath";
        private const string AllPartionsName = "HozorBackupAllPartions";

        /// <summary>The backup folder; the Backup folder beside the program until one is chosen.</summary>
        public static string DefaultPath
        {
            get
            {
                var kept = RegistryObject.ReadListFromObject(PathName).value;
                return string.IsNullOrEmpty(kept) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Backup") : kept;
            }
            set => RegistryObject.WriteRegistryKey(value, PathName);
        }

        /// <summary>A backup is offered on exit; on until switched off.</summary>
        public static bool EnableAutoBackupAllPartions
        {
            get => RegistryObject.ReadListFromObject(AllPartionsName).value != "0";
            set => RegistryObject.WriteRegistryKey(value ? "1" : "0", AllPartionsName);
        }
    }
}
