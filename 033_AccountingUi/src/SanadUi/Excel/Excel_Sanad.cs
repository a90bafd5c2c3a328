/*
 * Turns spreadsheet rows of accounting vouchers into saved vouchers. Each row carries amounts, a
 * date, a voucher number, account codes and a description. ManageAggregatedSanadAsync groups the
 * rows by voucher number and date and checks every group, collecting all errors before anything is
 * written. It then loads or creates each voucher, calls MapAsync once per row to append a detail
 * line, and saves the voucher. Problems come back in the returned ReturnedSaveFuncInfo, while
 * MapAsync logs and rethrows.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Sanad;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
#nullable enable
namespace AccountingUi.SanadUi.Excel
{
	/// <summary>
	/// One imported row: SanadNo and Date pick the voucher, the two codes pick the accounts, and
	/// Debit, Credit and Desc fill the detail line.
	/// </summary>
	public class Excel_Sanad
	{
		public decimal Debit { get; set; }

		public decimal Credit { get; set; }

		public DateTime Date { get; set; }

		public int SanadNo { get; set; }

		public string Desc { get; set; } = "";

		/// <summary>
		/// Parsed to a long in MapAsync, with 0 used when parsing fails.
		/// </summary>
		public string CodeMoein { get; set; } = "";

		public string CodeTafsil { get; set; } = "";

		/// <summary>
		/// Read from the first row of a group only, and only when a new voucher is created for it.
		/// </summary>
		public string? SanadDescription { get; set; }

		/// <summary>
		/// Builds one detail line owned by master, numbered by master.NextOrdinal(), and adds it to
		/// master's list, so master must be the voucher that will later be saved.
		/// </summary>
		public async Task MapAsync(string contextGuid, SanadBusiness? master)
		{
			if (master == null)
			{
				throw new NullReferenceException("master");
			}

			try
			{
				//add new detail
				Sanad_DetBusiness det = new Sanad_DetBusiness(contextGuid, EnSystem.Accounting, master.Guid, Document.dcSanad, master.NextOrdinal())
				{
					AsGuid = master.Guid,
					AsType = Document.dcSanad,
					Guid = Guid.NewGuid(),
					ContextGuid = contextGuid,
					Credit = Credit,
					Debit = Debit,
					Modified = DateTime.Now,
					RowDesc = Desc,
					Status = true
				};

				//get moein
				MoeinBusiness? moein = await MoeinBusiness.GetAsync(contextGuid, Utilities.ParseToLong(CodeMoein, 0L), default(CancellationToken), "");


				//get tafsil
				TafsilBusiness? tafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Accounting, Utilities.ParseToLong(CodeTafsil, 0L), "", default(CancellationToken), "MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\SanadUi\\Excel\\Excel_Sanad.cs");

				// A code with no matching record sets Guid.Empty instead of stopping the import.
				await det.SetMoeinGuidAsync(moein?.Guid ?? Guid.Empty);
				await det.SetTafsilGuidAsync(tafsil?.Guid ?? Guid.Empty);

				await master.AddToListSanadAsync(det, EnSystem.Accounting);
			}
			catch (Exception ex)
			{
				Log.Error(ex,"");
				// Rethrown so the caller's catch turns it into an error in its result.
				throw;
			}
		}

		public static async Task<ReturnedSaveFuncInfo> ManageAggregatedSanadAsync(string contextGuid, List<Excel_Sanad> sanadList, CancellationToken token = default(CancellationToken))
		{
			ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
			try
			{
				// A null or empty list returns a single error without touching storage.
				if (sanadList?.Any() != true)
					return res.AddError("داده ای جهت پردازش وجود ندارد", "", "ManageAggregatedSanadAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\SanadUi\\Excel\\Excel_Sanad.cs", 60);

				// Rows sharing a voucher number but differing in date form separate groups, each
				// checked against the stored voucher's date or, for a new number, refused.
				var aggregatedSanad = sanadList.GroupBy(q => new
				{
					q.SanadNo,
					q.Date
				});
				foreach (var item in aggregatedSanad)
				{
					var detList = item.Select(q => q).ToList();
					if (detList?.Any() != true)
					{
						res.AddError($"برای سند شماره {item.Key.SanadNo} اقلامی ثبت نشده است", "", "ManageAggregatedSanadAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\SanadUi\\Excel\\Excel_Sanad.cs", 65);
					}

					// An existing voucher may only take rows with its own date and must not be
					// permanent.
					SanadBusiness? existSanad = await SanadBusiness.GetAsync(contextGuid, item.Key.SanadNo, token, "");
					if (existSanad != null)
					{
						if (existSanad.SanadSt == SanadSt.Permanent)
						{
							res.AddError($"سندشماره {existSanad.SanadNo} دائمی می باشد و امکان تغییر وجود ندارد", "", "ManageAggregatedSanadAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\SanadUi\\Excel\\Excel_Sanad.cs", 68);
						}
						// Both sides are compared in Shamsi form, so the row's Gregorian date is
						// converted first. If voucher 5 is stored on one day, only the group of
						// voucher 5 rows with that day passes.
						if (existSanad.DateSh != Calendar.MiladiToShamsi(item.Key.Date))
						{
							res.AddError($"تاریخ سند شماره {existSanad.SanadNo} {existSanad.DateSh} می باشد و قابل تجمیع با تاریخ {Calendar.MiladiToShamsi(item.Key.Date)} نمی باشد", "", "ManageAggregatedSanadAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\SanadUi\\Excel\\Excel_Sanad.cs", 69);
						}

					}
					else if (aggregatedSanad.Any(q => q.Key.SanadNo == item.Key.SanadNo && q.Key.Date != item.Key.Date))
					{
						// With no stored voucher 5, rows for 5 on two dates fail both groups, so
						// neither is created.
						res.AddError($"سند شماره {item.Key.SanadNo} با تاریخ های متفاوت در فایل وجود دارد و قابل تجمیع نمی باشد", "", "ManageAggregatedSanadAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\SanadUi\\Excel\\Excel_Sanad.cs", 69);
					}
				}
				// Saving starts only if every group passed, so one bad group blocks the whole
				// file.
				if (res.HasError)
				{
					return res;
				}

				foreach (var item in aggregatedSanad)
				{
					var detList = item.Select(q => q).ToList();

					// Fetched again because the check pass kept no voucher objects.
					SanadBusiness? existSanad = await SanadBusiness.GetAsync(contextGuid, item.Key.SanadNo, token, "");
					if (existSanad == null)
					{
						// New vouchers start as temporary and are tied to the current cashier.
						existSanad = new SanadBusiness(contextGuid)
						{
							ChangeStatus = EntityChangeSt.New,
							ContextGuid = contextGuid,
							DateM = item.Key.Date,
							Description = detList.First().SanadDescription,
							Guid = Guid.NewGuid(),
							SanadNo = item.Key.SanadNo,
							SanadSt = SanadSt.Temp,
							UserGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid),
						};
					}

					foreach (var itemDetail in detList)
					{
						await itemDetail.MapAsync(contextGuid, existSanad);
					}

					List<ViewSanadDetailCoverBusiness>? sanadRotbelist = await existSanad.GetSanadCoverListAsync(EnSystem.Accounting);

					// Each voucher is saved separately and its result is merged with
					// ReturnedState.Continue.
					res.AddReturnedValue(await existSanad.SaveAsync(EnSystem.Accounting, token, false, lst: sanadRotbelist, autoSanadItemsForSave: new[] { new Tuple<Document, Guid>(Document.dcSanad, existSanad.Guid) }), ReturnedState.Continue, "ManageAggregatedSanadAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\SanadUi\\Excel\\Excel_Sanad.cs", 91);

				}
			}
			catch (Exception ex)
			{
				Log.Error(ex,"");
				// Exceptions, including those rethrown by MapAsync, become errors in the result
				// instead of propagating.
				res.AddReturnedValue(ex, "", "ManageAggregatedSanadAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\SanadUi\\Excel\\Excel_Sanad.cs", 97);
			}
			return res;
		}
	}
}
