/*
 * Writes a byte resource to a file beside the application's executable, and skips the write when a
 * file of the same length is already there.
 */
using System;
using System.IO;
using Serilog;


namespace PayamakUi.Classes
{
    public class ClsStimul
    {

      
        public static void CreateFile(byte[] Resource, string FileName)
        {
            try
            {
                string FilePath = Path.Combine(System.Windows.Forms.Application.StartupPath, FileName);
                if (!System.IO.File.Exists(FilePath))
                {
                    File.WriteAllBytes(FilePath, Resource);
                }
                else
                {
                    try
                    {
                        // Only the length is compared, so an existing file of equal size is kept
                        // even if its bytes differ.
                        if (File.ReadAllBytes(FilePath).Length == Resource.Length)
                            return;

                        File.Delete(FilePath);
                        File.WriteAllBytes(FilePath, Resource);
                    }
                    catch (Exception )
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
