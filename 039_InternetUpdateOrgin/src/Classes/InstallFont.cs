using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Internet_UpdateOrgin.Classes
{
    /// <summary>Installs a font file the programs need into the system's font folder.</summary>
    public static class InstallFont
    {
        [DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
        static extern int AddFontResource(string lpFileName);

        static string FontsFolder => Environment.GetFolderPath(Environment.SpecialFolder.Fonts);

        public static bool IsFontExists(string fileName)
        {
            return File.Exists(Path.Combine(FontsFolder, Path.GetFileName(fileName)));
        }

        /// <summary>Copies the downloaded font into the font folder under its name, registers and loads it.</summary>
        public static void RegisterFont(string tempFileName, string fileName)
        {
            var name = Path.GetFileName(fileName);
            var target = Path.Combine(FontsFolder, name);
            File.Copy(tempFileName, target, true);
            File.Delete(tempFileName);
            Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts",
                Path.GetFileNameWithoutExtension(name) + " (TrueType)", name);
            AddFontResource(target);
        }
    }
}
