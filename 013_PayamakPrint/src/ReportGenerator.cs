/*
 * Builds a Stimulsoft report for one message list and sends it to a preview, a printer or the
 * designer. A constructor records the report type, preview flag and paper, and then SETsti loads
 * the matching layout through the per-list Cls classes. Report data travels in a DataSet that the
 * constructor or AddTable, AddView and AddDS fill. Print2Printer, PrintPreview and Design each
 * call LoadDesignData and then pass the layout and the DataSet to _CLSPrint, while Print chooses
 * between the first two. Errors are logged and swallowed throughout, so a failed layout load
 * leaves _STI null instead of making the constructor throw.
 */
using System;
using System.Data;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;
using Stimulsoft.Report;
namespace PayamakPrint
{
	public class ReportGenerator
	{
		private STIType _ReportType;
		/// <summary>
		/// Starts empty so AddTable and AddView can append to it; the DataSet constructor and AddDS
		/// replace it wholesale.
		/// </summary>
		private DataSet _DS = new DataSet();
		private DataView _DV = new DataView();
		/// <summary>
		/// Set only by SETsti during construction; it is null when the chosen Cls loader failed,
		/// and that null is still passed on to _CLSPrint.
		/// </summary>
		private StiReport _STI;
		private bool _DisplayePrintPreview = false;

		/// <summary>
		/// Takes the paper from Print.PrinterType and the preview flag from Print.ShowPreview,
		/// using their values at the moment the object is created.
		/// </summary>
		public ReportGenerator(STIType ReportType)
		{
			try
			{
				_ReportType = ReportType;
				_DisplayePrintPreview = PayamakPrint.Print.ShowPreview;
				SETsti((ENPrinterType)PayamakPrint.Print.PrinterType);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", ".ctor", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\ReportGenerator.vb", 15);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Print.ENPrinterType is cast to ENPrinterType by its underlying numeric value, so the two
		/// enums must keep matching member values for the right layout file to be chosen.
		/// </summary>
		public ReportGenerator(STIType ReportType, Print.ENPrinterType Paper)
		{
			try
			{
				_ReportType = ReportType;
				_DisplayePrintPreview = PayamakPrint.Print.ShowPreview;
				SETsti((ENPrinterType)Paper);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", ".ctor", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\ReportGenerator.vb", 25);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Keeps DS itself rather than a copy, so later AddTable or AddView calls add tables to the
		/// caller's DataSet.
		/// </summary>
		public ReportGenerator(STIType ReportType, Print.ENPrinterType Paper, DataSet DS)
		{
			try
			{
				_ReportType = ReportType;
				_DS = DS;
				_DisplayePrintPreview = PayamakPrint.Print.ShowPreview;
				SETsti((ENPrinterType)Paper);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", ".ctor", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\ReportGenerator.vb", 35);
				ProjectData.ClearProjectError();
			}
		}

		public ReportGenerator(STIType ReportType, Print.ENPrinterType Paper, DataView Dv)
		{
			try
			{
				_ReportType = ReportType;
				_DV = Dv;
				_DisplayePrintPreview = PayamakPrint.Print.ShowPreview;
				SETsti((ENPrinterType)Paper);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", ".ctor", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\ReportGenerator.vb", 45);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Uses the Preview argument instead of Print.ShowPreview and takes no data; tables are
		/// added afterwards.
		/// </summary>
		public ReportGenerator(STIType ReportType, bool Preview, Print.ENPrinterType Paper)
		{
			try
			{
				_ReportType = ReportType;
				_DisplayePrintPreview = Preview;
				SETsti((ENPrinterType)Paper);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", ".ctor", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\ReportGenerator.vb", 54);
				ProjectData.ClearProjectError();
			}
		}

		public bool DisplayePrintPreview
		{
			get { return _DisplayePrintPreview; }
			set { _DisplayePrintPreview = value; }
		}

		/// <summary>
		/// Wraps TBL in a DataView and goes through AddView, which copies its rows into a new
		/// table. Returns false after logging when adding fails, for example when _DS already holds
		/// a table with the same name.
		/// </summary>
		public bool AddTable(DataTable TBL)
		{
			bool result;
			try
			{
				DataView dataView = new DataView();
				dataView.Table = TBL;
				AddView(dataView);
				result = true;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", nameof(AddTable), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\ReportGenerator.vb", 73);
				result = false;
				ProjectData.ClearProjectError();
			}
			return result;
		}

		/// <summary>
		/// ToTable copies the view's visible rows into a new table named after the source table, so
		/// adding two views of the same table throws DuplicateNameException. Unlike AddTable, this
		/// method does not catch that.
		/// </summary>
		public object AddView(DataView V)
		{
			_DS.Tables.Add(V.ToTable());
			return true;
		}

		/// <summary>
		/// Replaces the whole DataSet and drops any tables added earlier; later AddTable calls add
		/// to DS.
		/// </summary>
		public bool AddDS(DataSet DS)
		{
			_DS = DS;
			return true;
		}

		public bool Print2Printer()
		{
			bool result = default(bool);
			try
			{
				_CLSPrint _CLSPrint = new PayamakPrint._CLSPrint();
				LoadDesignData();
				_CLSPrint.Print2Printer(_STI, _DS);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", nameof(Print2Printer), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\ReportGenerator.vb", 94);
				ProjectData.ClearProjectError();
			}
			return result;
		}

		/// <summary>
		/// Chooses preview or direct printing from DisplayePrintPreview, which can still be changed
		/// through the property after construction.
		/// </summary>
		public bool Print()
		{
			bool result = default(bool);
			try
			{
				_CLSPrint _CLSPrint = new PayamakPrint._CLSPrint();
				if (_DisplayePrintPreview)
				{
					result = PrintPreview();
					return result;
				}

				result = Print2Printer();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", nameof(Print), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\ReportGenerator.vb", 108);
				ProjectData.ClearProjectError();
			}

			return result;
		}

		/// <summary>
		/// Returns true once _CLSPrint.PrintPreview completes without throwing; an exception is
		/// logged and gives false.
		/// </summary>
		public bool PrintPreview()
		{
			bool result;
			try
			{
				_CLSPrint _CLSPrint = new PayamakPrint._CLSPrint();
				LoadDesignData();
				_CLSPrint.PrintPreview(_STI, _DS);
				result = true;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", nameof(PrintPreview), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\ReportGenerator.vb", 119);
				result = false;
				ProjectData.ClearProjectError();
			}
			return result;
		}

		/// <summary>
		/// Returns the string produced by _CLSPrint.Design, or null after a logged failure.
		/// </summary>
		public string Design()
		{
			string result;
			_CLSPrint _CLSPrint = new PayamakPrint._CLSPrint();
			try
			{
				LoadDesignData();
				result = _CLSPrint.Design(_STI, _DS);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", nameof(Design), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\ReportGenerator.vb", 130);
				result = null;
				ProjectData.ClearProjectError();
			}
			return result;
		}

		public void LoadDesignData()
		{
			try
			{
				string selectCommandText = "";
				DateTime dateTime = DateTime.Now;
				DateTime dateTime2 = DateTime.Now;
				System.Data.SqlClient.SqlConnection sqlConnection = new System.Data.SqlClient.SqlConnection(PayamakDAL.ClsConnection.ConnectionString);
				System.Data.SqlClient.SqlCommand selectCommand = new System.Data.SqlClient.SqlCommand("", sqlConnection);
				System.Data.SqlClient.SqlDataAdapter sqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter(selectCommand);
				selectCommand.CommandType = System.Data.CommandType.StoredProcedure;
				// A connection failure here is logged and swallowed, so the caller goes on
				// printing with whatever _DS already holds.
				sqlConnection.Open();

				if (Operators.CompareString(selectCommandText.Trim(), "", false) != 0)
				{
					selectCommandText = selectCommandText.Replace("[", "").Replace("]", "");
					_DS.Tables.Clear();
					_DS.Tables.Add(selectCommandText);
					sqlDataAdapter.Fill(_DS.Tables[selectCommandText]);
				}
				sqlConnection.Close();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", nameof(LoadDesignData), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\ReportGenerator.vb", 165);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Always starts from a fresh StiReport, which the chosen loader fills and returns. A
		/// report type with no case here leaves that empty report in _STI.
		/// </summary>
		private void SETsti(ENPrinterType PaPer)
		{
			try
			{
				_STI = new Stimulsoft.Report.StiReport();
				switch (_ReportType)
				{
					case STIType.Inbox:
						_STI = ClsInbox.GetSTI(_STI, PaPer);
						break;
					case STIType.Outbox:
						_STI = ClsOutbox.GetSTI(_STI, PaPer);
						break;
					case STIType.Sent:
						_STI = ClsSent.GetSTI(_STI, PaPer);
						break;
					case STIType.Bulk:
						_STI = ClsBulk.GetSTI(_STI, PaPer);
						break;
					case STIType.Blacklist:
						_STI = ClsBlackList.GetSTI(_STI, PaPer);
						break;
					case STIType.Log:
						_STI = ClsLog.GetSTI(_STI, PaPer);
						break;
					case STIType.PhoneBook:
						_STI = ClsPhoneBook.GetSTI(_STI, PaPer);
						break;
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				WebErrorLog.ErrorLogInstance.StartLog(ex2, "", nameof(SETsti), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Payamak\\PayamakPrint\\PayamakPrint\\ReportGenerator.vb", 183);
				ProjectData.ClearProjectError();
			}
		}
	}
}
