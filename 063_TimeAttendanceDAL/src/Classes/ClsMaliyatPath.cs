/*
 * Builds the Maliyat folder path under the application's startup directory and creates that folder
 * on demand if it is missing.
 */
using System.IO;
using System.Windows.Forms;

namespace TimeAttendanceDAL.Classes
{

  public class ClsMaliyatPath
  {
    public static string MaliyatPath { get => Application.StartupPath + "\\Maliyat"; }

    public static string CreatePath(string path)
    {
      if (!Directory.Exists(path)) Directory.CreateDirectory(path);
      return path;
    }

    public static string Create()
    {
      CreatePath(MaliyatPath);
      return MaliyatPath;
    }
  }
}
