/*
 * Writes a byte array to a file of the given name in the application's startup folder, deleting
 * any existing file first; every exception is caught and ignored, so the caller is never told
 * whether the write happened.
 */
using System;
using System.Windows.Forms;
using Serilog;

namespace TimeAttendancePrint.SetSTI
{
    public class ClsStimul 
    {
        public static void CreateFile(byte[] resource, string fileName)
        {
            try
            {
                var filePath = System.IO.Path.Combine(Application.StartupPath, fileName);
                if (!System.IO.File.Exists(filePath))
                    System.IO.File.WriteAllBytes(filePath, resource);
                else
                {
                    try
                    {
                        System.IO.File.Delete(filePath);
                        System.IO.File.WriteAllBytes(filePath, resource);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {

            }
        }

    }
}
