/*
 * Loads the black-list report layout for a given paper size into a caller-supplied StiReport. The
 * layouts are .mrt files in this class's FolderName subfolder under ReportPath.FolderPath. GetSTI
 * ensures both folders exist and picks Blacklist_A4, Blacklist_A5 or Blacklist_8cm from the paper
 * type. Each loader returns the same report instance on success and null, after logging, on
 * failure.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;
using Stimulsoft.Report;
namespace PayamakPrint
{
	public class ClsBlackList
	{
		/// <summary>
		/// Subfolder of ReportPath.FolderPath that holds the BlackList_*.mrt layouts.
		/// </summary>
		public static string FolderName
		{
			get
			{
				return "ليست سياه";
			}
		}

		/// <summary>
		/// Example: RecieptPrinter8cm loads FolderPath\&lt;FolderName&gt;\BlackList_8cm.mrt into
		/// sti and returns sti. A loader that fails has already logged the error, so its null
		/// simply passes through here.
		/// </summary>
		public static StiReport GetSTI(StiReport sti, ENPrinterType Paper)
		{
			StiReport result;
			try
			{
				ReportPath.CreatePath(ReportPath.FolderPath);
				ReportPath.CreatePath(ReportPath.FolderPath + "\\" + FolderName);
				switch (Paper)
				{
					case ENPrinterType.AllA5Printers:
						result = Blacklist_A5(sti);
						break;
					case ENPrinterType.RecieptPrinter8cm:
						result = Blacklist_8cm(sti);
						break;
					// AllA4Printers has no case of its own, so it reaches this branch, along with
					// every unlisted value.
					default:
						result = Blacklist_A4(sti);
						break;
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", nameof(GetSTI), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\SetSti\\ClsBlackList.vb", 23);
				result = null;
				ProjectData.ClearProjectError();
			}
			return result;
		}

		public static StiReport Blacklist_A4(StiReport sti)
		{
			StiReport result;
			try
			{
				// The file name is fixed per size, so renaming a layout on disk makes this load
				// fail and the method return null.
				string text = ReportPath.FolderPath + "\\" + FolderName + "\\BlackList_A4.mrt";
				sti.Load(text);
				result = sti;
			}
			catch (Exception ex)
			{
				// Logs the exception under this method's name; the Visual Basic error state is set
				// and cleared around the log call so it does not leak to later code.
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", nameof(Blacklist_A4), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\SetSti\\ClsBlackList.vb", 37);
				result = null;
				ProjectData.ClearProjectError();
			}
			return result;
		}

		public static StiReport Blacklist_A5(StiReport sti)
		{
			StiReport result;
			try
			{
				string text = ReportPath.FolderPath + "\\" + FolderName + "\\BlackList_A5.mrt";
				sti.Load(text);
				result = sti;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", nameof(Blacklist_A5), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\SetSti\\ClsBlackList.vb", 51);
				result = null;
				ProjectData.ClearProjectError();
			}
			return result;
		}

		public static StiReport Blacklist_8cm(StiReport sti)
		{
			StiReport result;
			try
			{
				string text = ReportPath.FolderPath + "\\" + FolderName + "\\BlackList_8cm.mrt";
				sti.Load(text);
				result = sti;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", nameof(Blacklist_8cm), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\SetSti\\ClsBlackList.vb", 65);
				result = null;
				ProjectData.ClearProjectError();
			}
			return result;
		}
	}
}
