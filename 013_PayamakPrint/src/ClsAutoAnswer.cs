/*
 * Maps a printer paper type to one of three Stimulsoft layout files kept in a fixed subfolder
 * under ReportPath.FolderPath, and loads that file into the StiReport the caller passes in. GetSTI
 * first makes sure the folders exist, then dispatches to A4, A5 or _8cm, and each of these builds
 * the full .mrt path and loads it. Every method logs its failures and returns null instead of
 * throwing, so callers must check the result.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;
using Stimulsoft.Report;
namespace PayamakPrint
{
	public class ClsAutoAnswer
	{
		/// <summary>
		/// Name of the subfolder under ReportPath.FolderPath that holds this group's layouts; every
		/// path built here joins it with a backslash.
		/// </summary>
		public static string FolderName
		{
			get
			{
				return "پاسخگويي اتوماتيك";
			}
		}

		/// <summary>
		/// Returns the same sti instance after loading, or null when the layout could not be
		/// loaded. Example: Paper = AllA5Printers loads
		/// FolderPath\&lt;FolderName&gt;\AutoAnswer_A5.mrt.
		/// </summary>
		public static StiReport GetSTI(StiReport sti, ENPrinterType Paper)
		{
			StiReport result;
			try
			{
				// Creates the root and this group's subfolder when they are absent. CreatePath
				// logs and swallows its own errors, so a failure here shows up only when Load
				// later cannot read the file.
				ReportPath.CreatePath(ReportPath.FolderPath);
				ReportPath.CreatePath(ReportPath.FolderPath + "\\" + FolderName);
				switch (Paper)
				{
					case ENPrinterType.AllA4Printers:
						result = A4(sti);
						break;
					case ENPrinterType.AllA5Printers:
						result = A5(sti);
						break;
					case ENPrinterType.RecieptPrinter8cm:
						result = _8cm(sti);
						break;
					// Any other paper value falls back to the A4 layout, the same as
					// AllA4Printers.
					default:
						result = A4(sti);
						break;
				}
			}
			catch (Exception ex)
			{
				// Records the exception in the Visual Basic runtime's error state, logs it under
				// this method's name, and clears that state before returning null.
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", nameof(GetSTI), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\SetSti\\ClsAutoAnswer.vb", 24);
				result = null;
				ProjectData.ClearProjectError();
			}
			return result;
		}

		public static StiReport A4(StiReport sti)
		{
			StiReport result;
			try
			{
				// Nothing is created here; the layout must already be on disk, and any exception
				// from Load is logged and turned into a null result.
				string text = ReportPath.FolderPath + "\\" + FolderName + "\\AutoAnswer_A4.mrt";
				sti.Load(text);
				result = sti;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", nameof(A4), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\SetSti\\ClsAutoAnswer.vb", 38);
				result = null;
				ProjectData.ClearProjectError();
			}
			return result;
		}

		public static StiReport A5(StiReport sti)
		{
			StiReport result;
			try
			{
				string text = ReportPath.FolderPath + "\\" + FolderName + "\\AutoAnswer_A5.mrt";
				sti.Load(text);
				result = sti;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", nameof(A5), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\SetSti\\ClsAutoAnswer.vb", 52);
				result = null;
				ProjectData.ClearProjectError();
			}
			return result;
		}

		public static StiReport _8cm(StiReport sti)
		{
			StiReport result;
			try
			{
				string text = ReportPath.FolderPath + "\\" + FolderName + "\\AutoAnswer_8cm.mrt";
				sti.Load(text);
				result = sti;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", nameof(_8cm), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\SetSti\\ClsAutoAnswer.vb", 66);
				result = null;
				ProjectData.ClearProjectError();
			}
			return result;
		}
	}
}
