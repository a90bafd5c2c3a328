/*
 * Reads a whole file into a byte array. Returns null when the file does not exist or reading
 * fails, and logs the failure.
 */
using System;
using System.IO;
using Serilog;
using Exception = System.Exception;

namespace AccountingDal.Settings
{
    public class CLSFile
    {


        public static byte[] IMGToBinary(string fileName)
        {
            try
            {
                if (!File.Exists(fileName))
                {
                    return null;
                }

                return File.ReadAllBytes(fileName);
            }
            catch (Exception exc)
            {
                Log.Error(exc,"");
            }

            return null;
        }
    }
}
