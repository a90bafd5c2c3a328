/*
 * Appends timestamped text to log files in the application's startup folder. Read writes to
 * Input.txt and Write writes to Output.txt, and both also copy the text into ALL.txt through ALL.
 * Each entry is a CRLF, the current minute:second, another CRLF and then the text, so entries
 * carry no date or hour. Any exception, such as a locked file, is swallowed and nothing is
 * reported.
 */
using System;
using System.IO;

namespace Tele
{
    public class FileManager
    {

        public static void Read(string input)
        {
            try
            {
                // ALL runs first, so ALL.txt receives the entry even if writing Input.txt then
                // fails.
                ALL(input);

                if (!File.Exists(System.Windows.Forms.Application.StartupPath + "\\Input.txt"))
                {
                    File.Create(System.Windows.Forms.Application.StartupPath + "\\Input.txt").Dispose();
                }
                File.AppendAllText(System.Windows.Forms.Application.StartupPath + "\\Input.txt", "\r\n" + DateTime.Now.Minute.ToString()
                    + ":" + DateTime.Now.Second.ToString() + "\r\n" + input);
            }
            catch (Exception)
            {
            }
        }

        public static void Write(string output)
        {
            try
            {
                ALL(output);
                if (!File.Exists(System.Windows.Forms.Application.StartupPath + "\\Output.txt"))
                {
                    File.Create(System.Windows.Forms.Application.StartupPath + "\\Output.txt").Dispose();
                }
                File.AppendAllText(System.Windows.Forms.Application.StartupPath + "\\Output.txt", "\r\n" + DateTime.Now.Minute.ToString() +
                    ":" + DateTime.Now.Second.ToString() + "\r\n" + output);
            }
            catch (Exception)
            {
            }
        }

        public static void ALL(string text)
        {
            try
            {
                if (!File.Exists(System.Windows.Forms.Application.StartupPath + "\\ALL.txt"))
                {
                    File.Create(System.Windows.Forms.Application.StartupPath + "\\ALL.txt").Dispose();
                }
                // Minute and second are not zero-padded, so 9:05 is written as "9:5".
                File.AppendAllText(System.Windows.Forms.Application.StartupPath + "\\ALL.txt", "\r\n" +
                     DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + "\r\n" + text);
            }
            catch (Exception)
            {
            }
        }
    }
}
