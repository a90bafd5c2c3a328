/*
 * Installs bundled font files into the Windows Fonts folder. InstallFontsAsync skips any name
 * already present there and any name with no file under sourcePath. For each remaining font,
 * RegisterFont copies the file, loads it into the current session with AddFontResource and records
 * it under the machine-wide Fonts registry key. The work runs synchronously, and the returned task
 * is already complete.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;

namespace FormCustom.Fonts
{
    public class FontManager
    {
        [DllImport("gdi32", EntryPoint = "AddFontResource")]
        public static extern int AddFontResourceA(string lpFileName);
        [DllImport("gdi32.dll")]
        private static extern int AddFontResource(string lpszFilename);
        [DllImport("gdi32.dll")]
        private static extern int CreateScalableFontResource(
            uint fdwHidden,
            string lpszFontRes,
            string lpszFontFile,
            string lpszCurrentPath);

        private static bool IsFontExists(string fontName)
        {
            try
            {
                var filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), fontName);

                return File.Exists(filePath);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }
        /// <summary>
        /// Reads the family name from the copied file through PrivateFontCollection and writes a
        /// registry value named after that family, with the file name as its data. Failures, such
        /// as lacking rights to the Fonts folder or HKEY_LOCAL_MACHINE, are logged and that font is
        /// skipped.
        /// </summary>
        private static void RegisterFont(string path, string contentFontName)
        {
            try
            {

                string fontFileForSave = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), contentFontName);

                if (File.Exists(fontFileForSave))
                    return;
                File.Copy(path, fontFileForSave);

                PrivateFontCollection pfc = new PrivateFontCollection();
                pfc.AddFontFile(fontFileForSave);
                var fontFamilyName = pfc.Families[0].Name;
                AddFontResource(fontFileForSave);
                Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Fonts"
                    , fontFamilyName, contentFontName
                    , Microsoft.Win32.RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        public static Task InstallFontsAsync(string sourcePath, List<string> fontList)
        {
            try
            {

                if (fontList == null || !fontList.Any())
                    return Task.CompletedTask;


                foreach (var item in fontList)
                {
                    // IsFontExists rethrows its errors to the catch below, which ends the loop, so
                    // later fonts in the list are not tried.
                    if (!IsFontExists(item))
                    {
                        var fullPath = Path.Combine(sourcePath, item);
                        if (File.Exists(fullPath))
                            RegisterFont(fullPath, item);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }


    }
}
