/*
 * Builds the accounting side of a receipt: it links related documents, prepares print styles with
 * decoded HTML, and turns the receipt's cash, cheque and transfer lines into balanced debit and
 * credit detail groups. AddToLinkedSanadsAsync creates the shared _linkedSanad holder on first use
 * and appends one relation per related document. GetPrintStylesAsync reads the current user's
 * table print styles and returns mapped copies. GetViewSanadDetailsCoverAsync puts all cash lines
 * into one cover and gives each cheque and each transfer its own cover, returning null when any
 * line cannot be posted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Business.Basic;
using EntityCache.Business.Core;
using EntityCache.Helper.Excel;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.SignalR;
using PacketParser.Entities;

namespace EntityCache.Business
{
	public class ReceptionBusiness : BaseSanadBusiness<ReceptionBusiness>, IReception
	{

		#region You can override this parts

		public override async Task AddToLinkedSanadsAsync(Guid relatedSanadGuid, Document relatedSanadType, decimal price, bool isClear)
		{
			using var jm = new JaegerMonitor();
			try
			{
				// The duplicate check runs before the clear, so a SanadGuid that is already linked
				// returns here and isClear has no effect.
				var current = _linkedSanad?.ChildList?.FirstOrDefault(p => p.SanadGuid == relatedSanadGuid);
				if (current != null) return;
				TableRelationShipBusiness relation = new TableRelationShipBusiness(this.ContextGuid)
				{
					ContextGuid = this.ContextGuid,
					Guid = Guid.NewGuid(),
					IsInRelationSanad = false,
					Price = price,
					SanadGuid = relatedSanadGuid,
					SanadType = relatedSanadType,
					Status = true
				};

				// The holder is created on first use, so callers need not initialise _linkedSanad
				// before adding.
				if (_linkedSanad == null) _linkedSanad = new TableRelationShipBusiness(this.ContextGuid);

				// With isClear set, existing details are removed first, so the new relation
				// becomes the only child.
				if (isClear)
					_linkedSanad?.ClearDets();

				await _linkedSanad.AddChildListAsync(new List<TableRelationShipBusiness>()
				{
					relation
				});
			}
			catch (ThreadAbortException) { }
			catch (Exception ex)
			{
				// Failures are logged and swallowed, so the caller gets a completed task and is
				// not told the relation was not added.
				Serilog.Log.Error(ex, "");
			}
		}
		public override async Task<List<AndroidPrintStyle>> GetPrintStylesAsync()
		{
			using var jm = new JaegerMonitor();
			try
			{
				var manager = await UserInformationBusiness.GetAsync(ContextGuid);

				var styles =
					manager?.AndroidPrintStyles?
						.Where(p => p.PrintType == PrintType.Table && !string.IsNullOrEmpty(p.Html))
						.ToList();

				// Null means no user information or no style list was found; an existing list with
				// no matching styles gives an empty result instead.
				if (styles == null) return null;

				var result = new List<AndroidPrintStyle>();
				foreach (var source in styles)
				{
#pragma warning disable CA1307 // Specify StringComparison for clarity
#pragma warning disable CA1310 // Specify StringComparison for correctness
					// &amp; is replaced last so only one level is decoded: "&amp;lt;" becomes
					// "&lt;", not "<". Moving it earlier would also turn escaped entities into
					// markup.
					var html = source.Html.Replace("&lt;", "<")
						.Replace("&gt;", ">")
						.Replace("&quot;", "\"")
						.Replace("&apos;", "'")
						.Replace("&amp;", "&");
#pragma warning restore CA1310 // Specify StringComparison for correctness
#pragma warning restore CA1307 // Specify StringComparison for clarity

					var style = new AndroidPrintStyle();
					// Mapping runs before the Html assignment so the decoded text replaces
					// whatever the mapper copied from the source.
					await AndroidPrintStyleMapper.Instance.MapAsync(this.ContextGuid, source, style);
					style.Html = html;
					result.Add(style);
				}
				return result;
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				throw;
			}
		}
		public override async Task<List<ViewSanadDetailCoverBusiness>> GetViewSanadDetailsCoverAsync(EnSystem system, string tranName)
		{
			using var jm = new JaegerMonitor();
			try
			{
				// When the settings' transfer type falls in the DastResi filter, no covers are
				// built at all.
				if (ContextGuid != null)
				{
					var f = await SettingFileMethods.LoadAsync(ContextGuid);

					if (Naghds.BelongsToDastResiFilter(f.ReceptionTransferType))
						return null;
				}

				var covers = new List<ViewSanadDetailCoverBusiness>();

				var naghdDets = new List<Sanad_DetBusiness>();
				foreach (var naghd in Naghds)
				{
					// A cash line without a bank tafsil or bank account is skipped when it has
					// MablaghText or a zero Amount; otherwise the whole result is null, e.g.
					// Amount 500 with no bank gives null.
					if (naghd.BankTafsilGuid == null || naghd.BankHesabDariaftGuid == null)
					{
						if (!string.IsNullOrWhiteSpace(naghd.MablaghText))
							continue;
						else if (naghd.Amount == 0)
							continue;
						return null;
					}

					// Each cash line gives a debit on the bank's receive account and an equal
					// credit on ReceiveCashHesabGuid under the receipt's own tafsil, e.g. Amount
					// 1,000 gives Bedehkar 1,000 and Bestankar 1,000.
					TafsilBusiness tf = await TafsilBusiness.GetAsync(ContextGuid, naghd.BankTafsilGuid.Value);
					naghdDets.Add(new Sanad_DetBusiness(ContextGuid)
					{
						Guid = Guid.NewGuid(),
						Bestankar = 0,
						Bedehkar = naghd.Amount,
						TafsilCode = tf.Code,
						Sharh = $"دریافت نقد بابت سند {Code} از بانک {tf.Dsc}",
						HesabCode = naghd.BankHesabDariaftGuid.Value,
						SanadGuid = this.Guid
					});

					tf = await TafsilBusiness.GetAsync(ContextGuid, this.TafsilGuid);
					naghdDets.Add(new Sanad_DetBusiness(ContextGuid)
					{
						Guid = Guid.NewGuid(),
						Bedehkar = 0,
						Bestankar = naghd.Amount,
						TafsilCode = tf.Code,
						Sharh = $"دریافت نقد به بانک {tf.Dsc} بابت سند {Code}",
						HesabCode = ReceiveCashHesabGuid,
						SanadGuid = this.Guid
					});
				}
				// All cash pairs share this one cover, and it is added even when naghdDets is
				// empty.
				var cover = new ViewSanadDetailCoverBusiness(ContextGuid)
				{
					System = system,
					Dets = naghdDets,
					Guid = Guid.NewGuid(),
					Status = true
				};
				covers.Add(cover);


				TafsilBusiness tafsil;
				List<Sanad_DetBusiness> dets;

				foreach (var check in Checks)
				{
					// The skip rule is the same as for cash, but only BankTafsilGuid is tested
					// here.
					if (check.BankTafsilGuid == null)
					{
						if (!string.IsNullOrWhiteSpace(check.MablaghText))
							continue;
						else if (check.Amount == 0)
							continue;
						return null;
					}

					dets = new List<Sanad_DetBusiness>();
					// The debit uses the cheque's own TafsilGuid against the notes receivable
					// account.
					tafsil = await TafsilBusiness.GetAsync(ContextGuid, check.TafsilGuid.Value);
					dets.Add(new Sanad_DetBusiness(ContextGuid)
					{
						Guid = Guid.NewGuid(),
						Bestankar = 0,
						Bedehkar = check.Amount,
						TafsilCode = tafsil.Code,
						HesabCode = NoteRecivableHesabGuid,
						Sharh = $"دفتر اسناد مالی دریافتنی بابت سند {Code} روی حساب {tafsil?.Dsc}",
						SanadGuid = this.Guid
					});

					// The received cheque is balanced on the receipt's tafsil, as cash and transfers are.
					tafsil = await TafsilBusiness.GetAsync(ContextGuid, this.TafsilGuid);
					dets.Add(new Sanad_DetBusiness(ContextGuid)
					{
						Guid = Guid.NewGuid(),
						Bedehkar = 0,
						Bestankar = check.Amount,
						TafsilCode = tafsil.Code,
						HesabCode = ReceiveCashHesabGuid,
						Sharh = $"دریافت چک به حساب {tafsil?.Dsc} بابت سند {Code}",
						SanadGuid = this.Guid
					});
					// Each cheque gets its own cover holding just its two balanced rows.
					cover = new ViewSanadDetailCoverBusiness(ContextGuid)
					{
						System = system,
						Dets = dets,
						Guid = Guid.NewGuid(),
						Status = true
					};
					covers.Add(cover);
				}

				foreach (var havale in Havales)
				{
					if (havale.BankTafsilGuid == null)
					{
						if (!string.IsNullOrWhiteSpace(havale.MablaghText))
							continue;
						else if (havale.Amount == 0)
							continue;
						return null;
					}

					dets = new List<Sanad_DetBusiness>();
					tafsil = await TafsilBusiness.GetAsync(ContextGuid, havale.TafsilGuid.Value);
					// The transfer is debited to its AccountCredit account under the transfer's
					// tafsil, and the matching credit below uses the receipt's tafsil.
					dets.Add(new Sanad_DetBusiness(ContextGuid)
					{
						Guid = Guid.NewGuid(),
						Bestankar = 0,
						Bedehkar = havale.Amount,
						TafsilCode = tafsil.Code,
						HesabCode = havale.AccountCredit.Value,
						Sharh = $"دریافت حواله بابت سند {Code} از حساب {tafsil?.Dsc}",
						SanadGuid = this.Guid
					});

					tafsil = await TafsilBusiness.GetAsync(ContextGuid, this.TafsilGuid);
					dets.Add(new Sanad_DetBusiness(ContextGuid)
					{
						Guid = Guid.NewGuid(),
						Bedehkar = 0,
						Bestankar = havale.Amount,
						TafsilCode = tafsil.Code,
						HesabCode = ReceiveCashHesabGuid,
						Sharh = $"دریافت حواله به حساب {tafsil?.Dsc} بابت سند {Code}",
						SanadGuid = this.Guid
					});
					cover = new ViewSanadDetailCoverBusiness(ContextGuid)
					{
						System = system,
						Dets = dets,
						Guid = Guid.NewGuid(),
						Status = true
					};
					covers.Add(cover);
				}
				return covers;
			}
			catch (ThreadAbortException) { return null; }
			catch (Exception exc)
			{
				// Exceptions are logged and turned into null, the same result that invalid lines
				// produce, so callers cannot tell the two cases apart.
				Serilog.Log.Error(exc, "");
				return null;
			}
		}

		#endregion

	}
}
