/*
 * Queues timestamped text and writes it, one entry at a time, into hourly text files in a CallerID
 * folder beside the executable. AddLogData only posts to the in-memory queue, and BeginPrinting
 * runs a single endless loop that takes each item and hands it to Log_Recive. Log_Recive asks File
 * for the current hour's file, and File asks Folder for the directory, which is created when it is
 * absent.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Threading.Tasks.Dataflow;

namespace Modem.Dal
{
    public class ModemLog
    {
        private const string FileSeprator = "\r\n_________________________";
        private static bool isPrintingStarted = false;
        /// <summary>
        /// Unbounded queue shared by AddLogData and the printing loop.
        /// </summary>
        private static readonly BufferBlock<Tuple<DateTime, string>> DatasToLog = new BufferBlock<Tuple<DateTime, string>>();

        private static ReturnedSaveFuncInfoWithValue<string> Folder()
        {
            int lineNumber = 1;
            var retValue = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                string Folders = Application.StartupPath + "\\CallerID";
                lineNumber = 2;
                if (!Directory.Exists(Folders))
                {
                    Directory.CreateDirectory(Folders);
                    lineNumber = 3;
                }
                lineNumber = 4;
                retValue.value = Folders;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"The Line Of Error Is=>{lineNumber} ");
                retValue.AddReturnedValue(ex);
            }
            return retValue;

        }
        private static ReturnedSaveFuncInfoWithValue<string> File()
        {
            var retValue = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                retValue.AddReturnedValue(Folder());
                if (retValue.HasError) return retValue;

                string Path = retValue.value;
                // The name is rebuilt on each write from the current clock, with its parts not
                // zero-padded (hour 9 gives " 9.txt"), so writes roll over to a new file when the
                // hour changes; the hour comes from the write time, not from the entry's own time.
                string name = Path + "\\" + DateTime.Now.Year.ToString() + "_" + DateTime.Now.Month.ToString() + "_" + DateTime.Now.Day.ToString() + " " + DateTime.Now.Hour.ToString() + ".txt";
                if (!System.IO.File.Exists(name))
                {
                    // Create returns an open stream, so it is closed at once before AppendAllText
                    // reopens the file.
                    System.IO.File.Create(name).Close();
                }
                retValue.value = name;


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                retValue.AddReturnedValue(ex);
            }
            return retValue;
        }
        private static ReturnedSaveFuncInfo Log_Recive(Tuple<DateTime, string> Data)
        {
            var retValue = new ReturnedSaveFuncInfo();
            int lineNumber = 1;
            try
            {
                string Date = Convert.ToString(Data.Item1.ToString("HH:mm:ss") + "\r\n" + Data.Item2 + FileSeprator);
                lineNumber = 2;
                var filepath = File();
                retValue.AddReturnedValue(filepath);
                // Turns a folder or file failure into an exception, so the catch below logs it and
                // the append is skipped.
                retValue.throwExceptionIfError();
                // Each entry starts on a new line and holds the time, a line break, the text, then
                // the underscore separator.
                System.IO.File.AppendAllText(filepath.value, Convert.ToString("\r\n" + Date));
                lineNumber = 3;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"The Error Line Is =>{lineNumber} ");
                retValue.AddReturnedValue(ex);
            }
            return retValue;
        }

        public static async Task BeginPrinting()
        {
            try
            {
                // The flag stops later calls, such as a repeated Init, from starting a second
                // reader.
                if (!isPrintingStarted)
                {
                    isPrintingStarted = true;
                    while (true)
                    {
                        var logInfo = await DatasToLog.ReceiveAsync();
                        // Log_Recive catches its own errors and its result is ignored, so one
                        // failed write does not stop the loop.
                        Log_Recive(logInfo);

                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public static void AddLogData(Tuple<DateTime, string> data)
        {
            try
            {
                // Post returns at once; the write happens later in the BeginPrinting loop, and
                // nothing is written until that loop runs.
                DatasToLog.Post(data);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
