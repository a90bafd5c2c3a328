/*
 * Copies a byte resource to a file in the application startup folder, writing it when the file is
 * absent and rewriting it when the existing file's length differs from the resource's.
 */
using System;
using System.IO;
using System.Windows.Forms;
using PayamakSettings;

namespace PayamakUi.Classes
{
    public class ClsStimul
    {
        public static void CreateFile(byte[] Resource, string FileName)
        {
            try
            {
                string FullName = Path.Combine(Application.StartupPath, FileName);
                if (File.Exists(FullName) == false)
                {
                    System.IO.File.WriteAllBytes(FullName, Resource);
                }
                else
                {
                    try
                    {
                        // Only the lengths are compared, so an existing file of the same size is
                        // kept even if its bytes differ.
                        if (System.IO.File.ReadAllBytes(FullName).Length == Resource.Length)
                        {
                            return;
                        }
                        else
                        {
                            // Failures while reading, deleting or rewriting in this branch are
                            // swallowed without logging.
                            File.Delete(FullName);
                            System.IO.File.WriteAllBytes(FullName, Resource);
                        }

                    }
                    catch (Exception) { }

                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
