/*
 * Clears old files out of the temp folder under the application's startup path. DeleteTemp_ passes
 * that folder to DeleteFiles. DeleteFiles walks the folder recursively, keeps files created in the
 * last 30 minutes, deletes the rest, and removes subfolders that end up empty. It reports whether
 * nothing was left behind.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace AccountingDal.SZip
{
    public class Zip
    {
        public static bool DeleteTemp_()
        {
            try
            {
                // The bool from DeleteFiles is not passed on. A true result here only means that
                // no exception reached this method.
                DeleteFiles(Application.StartupPath + @"\temp");
                return true;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return false;
            }
        }

        public static bool DeleteFiles(string dir)
        {
            bool allDeleted = true;
            try
            {
                // A folder that does not exist counts as fully cleaned.
                if (!Directory.Exists(dir))
                {
                    return true;
                }
                foreach (string file in Directory.GetFiles(dir))
                {
                    FileInfo info = new FileInfo(file);
                    // The cut-off is 30 minutes before now. At 10:00 a file created at 09:45 is
                    // kept and makes the result false, while one created at 09:20 is deleted.
                    if (info.CreationTime >= DateTime.Now.AddMinutes(-30))
                    {
                        allDeleted = false;
                        continue;
                    }
                    try
                    {
                        File.Delete(file);
                    }
                    catch
                    {
                        allDeleted = false;
                    }
                }
                // Each subfolder is emptied first and removed only if nothing remains in it. A
                // folder still holding recent files survives.
                foreach (string subDir in Directory.GetDirectories(dir))
                {
                    if (!DeleteFiles(subDir))
                    {
                        allDeleted = false;
                    }
                    string[] childDirs = Directory.GetDirectories(subDir);
                    string[] childFiles = Directory.GetFiles(subDir);
                    if ((childDirs == null || childDirs.Length == 0) && (childFiles == null || childFiles.Length == 0))
                    {
                        Directory.Delete(subDir);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here stops the walk, so any remaining entries are left untouched.
                Serilog.Log.Error(ex, "");
                allDeleted = false;
            }
            return allDeleted;
        }
    }
}
