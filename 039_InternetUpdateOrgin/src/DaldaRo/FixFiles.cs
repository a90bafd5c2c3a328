/*
 * Writes and deletes files in the application's startup folder. CreateFile writes a byte array to
 * a path only when the file is missing or its bytes differ. RemoveNotNeededFiles walks a fixed
 * list of library and executable names and hands each one to RemoveFile, which resolves the name
 * against the startup folder and deletes the file if it is present. Delete failures are logged per
 * file, so one locked file does not stop the rest, while write failures in CreateFile are silently
 * dropped.
 */
using PacketParser.Entities;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DaldaRo
{
    public class FixFiles
    {
        /// <summary>
        /// Writes content to fileName, replacing any existing file, unless the file already holds
        /// exactly the same bytes. Any exception (missing directory, access denied, file in use,
        /// null arguments) is swallowed, so the caller gets no signal that the write failed.
        /// </summary>
        public static void CreateFile(string fileName, byte[] content)
        {
            try
            {
                // Reading the whole file and comparing it byte by byte with SequenceEqual avoids
                // rewriting an identical file. For example, an existing file {1,2,3} with content
                // {1,2,3} returns early, while {1,2,4} or a different length falls through to the
                // write.
                if (File.Exists(fileName) && File.ReadAllBytes(fileName).SequenceEqual(content)) return;
                File.WriteAllBytes(fileName, content);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Deletes each listed file from the startup folder in the order shown, with no early exit,
        /// because RemoveFile catches its own exceptions. The outer catch only logs an exception
        /// raised outside RemoveFile, such as one from the DaldaRo.exe check below.
        /// </summary>
        public static void RemoveNotNeededFiles()
        {
            try
            {
                // ActivationPacketParserStandard.dll is removed only when DaldaRo.exe sits in the
                // same startup folder. Every other name in the list is removed unconditionally.
                if (File.Exists(Path.Combine(Application.StartupPath, "DaldaRo.exe")))
                    RemoveFile("ActivationPacketParserStandard.dll");
                RemoveFile("Aghsat.dll");
                RemoveFile("AnalogClock.dll");
                RemoveFile("BackSell.dll");
                RemoveFile("BackUpDLL.dll");
                RemoveFile("Bank.dll");
                RemoveFile("Bardasht.dll");
                RemoveFile("Bazaryab.dll");
                RemoveFile("Buy.dll");
                RemoveFile("Callings.dll");
                RemoveFile("Check.dll");
                RemoveFile("CheckedSave.dll");
                RemoveFile("CheckPrint.dll");
                RemoveFile("CheckPrinter.dll");
                RemoveFile("CheckRPT.dll");
                RemoveFile("CheckSettings.dll");
                RemoveFile("ClientHubStandard.dll");
                RemoveFile("Customers.dll");
                RemoveFile("Decimal.dll");
                RemoveFile("Desc.dll");
                RemoveFile("ElmiPrinting.dll");
                RemoveFile("EntityCacheStandard.dll");
                RemoveFile("Fendador.dll");
                RemoveFile("FendadorNew.dll");
                RemoveFile("Factor.dll");
                RemoveFile("FileManagment.dll");
                RemoveFile("FormCustom.dll");
                RemoveFile("Hazine.dll");
                RemoveFile("Hesab.dll");
                RemoveFile("HesabdariDAL.dll");
                RemoveFile("Hesab_Specify.dll");
                RemoveFile("CalmeniaScale.dll");
                RemoveFile("CalmeniaWirelessAPI.dll");
                RemoveFile("LK.dll");
                RemoveFile("Log.dll");
                RemoveFile("Logger.dll");
                RemoveFile("Lottery.dll");
                RemoveFile("Marquee.dll");
                RemoveFile("Modem.exe");
                RemoveFile("Modem.dll");
                RemoveFile("Monitor.dll");
                RemoveFile("NoteDLL.dll");
                RemoveFile("NotePrint.dll");
                RemoveFile("OrderBackB.dll");
                RemoveFile("PacketParserPayamak.dll");
                RemoveFile("PacketParserStandard.dll");
                RemoveFile("Pardakht.dll");
                RemoveFile("Pardakht_.dll");
                RemoveFile("PayamakDAL.dll");
                RemoveFile("PayamakPrint.dll");
                RemoveFile("PayamakSettings.dll");
                RemoveFile("PayamakUI.dll");
                RemoveFile("Payamak_Hesabdari.dll");
                RemoveFile("PerformanceEntitiesStandard.dll");
                RemoveFile("Pezeshki_.dll");
                RemoveFile("PishFactor.dll");
                RemoveFile("Pos2PC.dll");
                RemoveFile("Pos2PC.exe");
                RemoveFile("Pos2PC.vshost.exe");
                RemoveFile("Print.dll");
                RemoveFile("products.dll");
                RemoveFile("ProductType.dll");
                RemoveFile("RasGiri.dll");
                RemoveFile("RasGiri_Dal.dll");
                RemoveFile("Reception.dll");
                RemoveFile("Report.dll");
                RemoveFile("Resid.dll");
                RemoveFile("Sanad.dll");
                RemoveFile("Sanad_.dll");
                RemoveFile("Sandogh.dll");
                RemoveFile("ScaleDB.dll");
                RemoveFile("Scale_DAL.dll");
                RemoveFile("Scale_Enum.dll");
                RemoveFile("Scale_Hesabdari.dll");
                RemoveFile("Scale_Settings.dll");
                RemoveFile("Scale_Weight.dll");
                RemoveFile("Selection.dll");
                RemoveFile("Sell.dll");
                RemoveFile("Sell_.dll");
                RemoveFile("Service.dll");
                RemoveFile("Settings.dll");
                RemoveFile("ShortCutManagement.dll");
                RemoveFile("Site_Managment.dll");
                RemoveFile("SMSWeb.dll");
                RemoveFile("Softgroup.NetCalculator.dll");
                RemoveFile("Tele.dll");
                RemoveFile("TimeAttendanceDAL.dll");
                RemoveFile("TimeAttendanceUtility.dll");
                RemoveFile("Tolid.dll");
                RemoveFile("TTMS.dll");
                RemoveFile("User.dll");
                RemoveFile("Vam.dll");
                RemoveFile("WaveManagment.dll");
                RemoveFile("WebInterface.dll");
                RemoveFile("Zayeat.dll");
                // Pos2PC.exe and Pos2PC.vshost.exe are requested a second time here. When the
                // earlier calls already removed them, File.Exists is false and nothing happens.
                RemoveFile("Pos2PC.exe");
                RemoveFile("Pos2PC.vshost.exe");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Resolves a bare file name against Application.StartupPath and deletes the file if it
        /// exists, so a missing file is not an error. Exceptions are logged rather than rethrown,
        /// which lets RemoveNotNeededFiles continue with the next name.
        /// </summary>
        private static void RemoveFile(string filename)
        {
            try
            {
                filename = Path.Combine(Application.StartupPath, filename);
                if (File.Exists(filename))
                    File.Delete(filename);
            }
            catch (Exception ex)
            {
                // The log text joins the exception's string form with a message and the file name.
                // If Path.Combine itself threw, filename still holds the bare name that was passed
                // in.
                WebErrorLog.ErrorLogInstance.StartLog(ex + " خطا در پاک کردن فایل " + filename);
            }
        }
    }
}
