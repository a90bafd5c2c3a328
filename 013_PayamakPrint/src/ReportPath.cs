/*
 * Supplies the root folder for report layouts, next to the running executable, and creates folders
 * on demand. FolderPath is recomputed from Application.StartupPath on every read. CreatePath
 * creates a directory only when it is missing and returns the path, or null after logging a
 * failure. LoadLayout combines both to load a size-specific layout in a single call.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;
using Stimulsoft.Report;
namespace PayamakPrint
{
	public class ReportPath
	{
		public static string FolderPath
		{
			get
			{
				return Application.StartupPath + "\\گزارشات";
			}
		}

		public static string Create()
		{
			string result;
			try
			{
				CreatePath(FolderPath);
				result = FolderPath;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", nameof(Create), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\ReportPath.vb", 17);
				result = null;
				ProjectData.ClearProjectError();
			}
			return result;
		}

		/// <summary>
		/// Directory.CreateDirectory also creates any missing parent folders, so a subfolder path
		/// works even before FolderPath exists.
		/// </summary>
		public static string CreatePath(string Path)
		{
			string result;
			try
			{
				if (!Directory.Exists(Path))
					Directory.CreateDirectory(Path);
				result = Path;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", nameof(CreatePath), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\ReportPath.vb", 29);
				result = null;
				ProjectData.ClearProjectError();
			}
			return result;
		}

		/// <summary>
		/// Loads the layout of a box's report for the paper (the file name_A4.mrt, name_A5.mrt or name_8cm.mrt in the
		/// box's folder), as ClsBlackList's loaders do; null, with the error logged, when it cannot be read.
		/// </summary>
		public static StiReport LoadLayout(StiReport sti, string folderName, string name, ENPrinterType paper)
		{
			try
			{
				CreatePath(FolderPath + "\\" + folderName);
				// Any paper other than the 8 cm receipt printer or A5 maps to A4. Example:
				// folderName F, name Log and AllA5Printers give FolderPath\F\Log_A5.mrt.
				var size = paper == ENPrinterType.RecieptPrinter8cm ? "8cm" : paper == ENPrinterType.AllA5Printers ? "A5" : "A4";
				sti.Load(FolderPath + "\\" + folderName + "\\" + name + "_" + size + ".mrt");
				return sti;
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex, "", nameof(LoadLayout));
				return null;
			}
		}
	}
}
