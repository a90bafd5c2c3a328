/*
 * Writes an exception's message and stack trace to a new text file, named by a fresh GUID, in the
 * local application data folder. The shared static timestamp limits this to one file per five
 * minutes. Any failure inside, including a null exception or stack trace, is caught and dropped,
 * so the call never throws.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace PacketParser.Entities
{
    public class InternalLogger
    {
        /// <summary>
        /// Starts 2000 minutes in the past so the very first call passes the five-minute check.
        /// </summary>
        static DateTime _LastError = DateTime.Now.AddMinutes(-2000);
        public static void LogException( Exception ex, string description = "", [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            try
            {
                if (DateTime.Now.Subtract(_LastError).TotalMinutes < 5) return;
                // Set before the write, so a failed write still silences the next five minutes.
                _LastError = DateTime.Now;
                var serverLogDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                if (!Directory.Exists(serverLogDirectory))
                    Directory.CreateDirectory(serverLogDirectory);
                serverLogDirectory = Path.Combine(serverLogDirectory, Guid.NewGuid().ToString() + ".txt");
                File.WriteAllText(serverLogDirectory, ex.Message + "\r\n" + "__________________" + "\r\n" + ex.StackTrace.ToString());
            }
            catch (Exception er)
            {
                var message = er.Message;
            }

        }
    }
}
