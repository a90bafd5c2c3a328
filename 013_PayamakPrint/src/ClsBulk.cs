/*
 * Loads the bulk-send report layout for a paper size into a caller-supplied StiReport from this
 * class's subfolder under ReportPath.FolderPath. GetSTI creates the folders when they are missing
 * and dispatches on the paper type to Bulk_A4, Bulk_A5 or Bulk_8cm. The A4 and A5 loaders first
 * restore their .mrt file from embedded resources when it is absent. Failures are logged and give
 * null rather than an exception.
 */
using System;
using System.IO;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;
using Stimulsoft.Report;
namespace PayamakPrint
{
	public class ClsBulk
	{
		/// <summary>
		/// Subfolder of ReportPath.FolderPath where the Bulk_*.mrt layouts are read from and, for
		/// A4 and A5, written to.
		/// </summary>
		public static string FolderName
		{
			get
			{
				return "ارسال انبوه";
			}
		}

		public static StiReport GetSTI(StiReport sti, ENPrinterType Paper)
		{
			StiReport result;
			try
			{
				ReportPath.CreatePath(ReportPath.FolderPath);
				ReportPath.CreatePath(ReportPath.FolderPath + "\\" + FolderName);
				switch (Paper)
				{
					// Only the receipt printer and A5 are matched explicitly; AllA4Printers and
					// any other value reach the default and load the A4 layout.
					case ENPrinterType.RecieptPrinter8cm:
						result = Bulk_8cm(sti);
						break;
					case ENPrinterType.AllA5Printers:
						result = Bulk_A5(sti);
						break;
					default:
						result = Bulk_A4(sti);
						break;
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", nameof(GetSTI), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\SetSti\\ClsBulk.vb", 24);
				result = null;
				ProjectData.ClearProjectError();
			}
			return result;
		}

		public static StiReport Bulk_A4(StiReport sti)
		{
			StiReport result;
			try
			{
				string text = ReportPath.FolderPath + "\\" + FolderName + "\\Bulk_A4.mrt";
				// When the layout is absent, the copy embedded in the assembly's resources is
				// written first, so the A4 layout is available even on a fresh folder. An existing
				// file is never overwritten, so edits made to it in the designer are kept.
				if (!File.Exists(text))
					File.WriteAllBytes(text, PayamakPrint.My.Resources.Resources.Bulk_A4);
				sti.Load(text);
				result = sti;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", nameof(Bulk_A4), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\SetSti\\ClsBulk.vb", 38);
				result = null;
				ProjectData.ClearProjectError();
			}
			return result;
		}

		public static StiReport Bulk_A5(StiReport sti)
		{
			StiReport result;
			try
			{
				string text = ReportPath.FolderPath + "\\" + FolderName + "\\Bulk_A5.mrt";
				// Same rule as Bulk_A4, with the A5 resource: the file is written only when
				// missing.
				if (!File.Exists(text))
					File.WriteAllBytes(text, PayamakPrint.My.Resources.Resources.Bulk_A5);
				sti.Load(text);
				result = sti;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", nameof(Bulk_A5), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\SetSti\\ClsBulk.vb", 52);
				result = null;
				ProjectData.ClearProjectError();
			}
			return result;
		}

		public static StiReport Bulk_8cm(StiReport sti)
		{
			StiReport result;
			try
			{
				// No embedded copy is written for this size, so the file must already exist;
				// otherwise the exception from Load is logged and null is returned.
				string text = ReportPath.FolderPath + "\\" + FolderName + "\\Bulk_8cm.mrt";
				sti.Load(text);
				result = sti;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", nameof(Bulk_8cm), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\SetSti\\ClsBulk.vb", 66);
				result = null;
				ProjectData.ClearProjectError();
			}
			return result;
		}
	}
}
