using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FormCustom.BackUp.Forms;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>FRMExitAutoBackup (029): the backup made on exit, copied to a folder of each drive.</summary>
    public class ExitBackupTests
    {
        [Fact]
        public void ExitBackup_CopiesTheBackupOnce_AndKeepsAnExistingCopy()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ExitBackup-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string backup = Path.Combine(dir, "Acc1403.bak");
            File.WriteAllText(backup, "first");
            // The drive's backup folder, as CreateDirectories makes it before the copies.
            string drive = Directory.CreateDirectory(Path.Combine(dir, "drive")).FullName;
            string copy = drive + @"\" + "Acc1403.bak";
            try
            {
                // No server answers here: the form is built but not shown, so only its copy step runs.
                using var form = new FRMExitAutoBackup("test-context", "Data Source=127.0.0.1,9;Initial Catalog=Acc1403;Connect Timeout=1", ENSource.Accounting, dir);
                typeof(FRMExitAutoBackup).GetField("_path", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, backup);
                var backupTo = typeof(FRMExitAutoBackup).GetMethod("_Backup", BindingFlags.NonPublic | BindingFlags.Instance);

                var res = (ReturnedSaveFuncInfo)backupTo.Invoke(form, new object[] { drive });
                Assert.False(res.HasError, res.ErrorMessage);
                Assert.Equal("first", File.ReadAllText(copy));
                Assert.Equal(copy, ((Label)typeof(FRMExitAutoBackup).GetField("LBLAddress", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text);

                // A copy of the same name already on the drive is left as it is, without an error.
                File.WriteAllText(backup, "second");
                res = (ReturnedSaveFuncInfo)backupTo.Invoke(form, new object[] { drive });
                Assert.False(res.HasError);
                Assert.Equal("first", File.ReadAllText(copy));
            }
            finally
            {
                if (File.Exists(copy)) File.Delete(copy);
                Directory.Delete(dir, true);
            }
        }
    }
}
