/*
 * Builds the accounting sanad for an order. It loads the context's local settings and any stored
 * sanad, then creates a new automatic SanadBusiness that keeps the stored sanad's Guid. That sanad
 * is filled with rows by the generator method that matches the order's FactorType. Rows already on
 * the order are then tagged and added, and all finished rows are numbered in order of Credit. Any
 * exception is logged and the method returns null, so callers check for null instead of catching
 * errors.
 */
using EntityCache.Business.Core;
using EntityCache.DescriptionParser;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.OrderDepot.OrderSanad
{
	public abstract partial class OrderSanadGeneratorBase : IOrderSanadGenerator
	{
		/// <summary>
		/// The embedding marker keeps the text left-to-right even inside right-to-left text, and
		/// the closing marker stops that direction from carrying over into whatever follows.
		/// </summary>
		private string ForceLTR(string text)
		{
			const char LTRMarker = '\u202A'; // Left-to-Right Embedding
			const char PDFMarker = '\u202C'; // Pop Directional Formatting
			return $"{LTRMarker}{text}{PDFMarker}";
		}
		#region GenerateSanadAsync
		public async Task<SanadBusiness> GenerateSanadAsync(OrderBusiness order, OrderBusiness oldOrder, CancellationToken token, string tranName, EnSystem system)
		{
			using var monitor = new JaegerMonitor();
			SanadBusiness sanad = null;
			try
			{
				var accSetting = await LocalSettingBusiness.GetSettingAsync(order.ContextGuid, token).ConfigureAwait(false);

				// Only this sanad's Guid is used; a new object replaces it in both branches below,
				// so its rows are not carried over.
				SanadBusiness s = await SanadBusiness.GetAsync(order.ContextGuid, order.SanadNo, token, tranName).ConfigureAwait(false);
				sanad = s;
				// Both branches set the same fields and differ only in the number passed to the
				// constructor. An edited order passes its previous order's SanadNo, or 0 if no
				// previous order is found, but SanadNo is then set to the current order's number
				// in both branches.
				if (order.ChangeStatus == EntityChangeSt.New)
				{
					SanadBusiness ss = new SanadBusiness(order.ContextGuid, order.SanadNo);
					ss.Description = await OrderDescParser.GetOrderDescAsync(order, accSetting, system, order.ContextGuid, tranName, token).ConfigureAwait(false);

					ss.UserGuid = order.UserAccGuid;
					// The 500 ms offset dates the sanad just after the order: an order at
					// 10:00:00.000 gives 10:00:00.500.
					ss.DateM = order.GetDate().AddMilliseconds(500);

					ss.Guid = sanad?.Guid ?? Guid.NewGuid();
					ss.SanadNo = order.SanadNo;
					ss.SanadType = SanadType.Automatic;
					sanad = ss;
				}
				else
				{
					if (oldOrder == null)
						oldOrder = (OrderBusiness)await order.GetOldItemAsync(system, token, tranName).ConfigureAwait(false);
					SanadBusiness ss = new SanadBusiness(order.ContextGuid, oldOrder?.SanadNo ?? 0);
					ss.Description = await OrderDescParser.GetOrderDescAsync(order, accSetting, system, order.ContextGuid, tranName, token).ConfigureAwait(false);

					ss.UserGuid = order.UserAccGuid;
					ss.DateM = order.GetDate().AddMilliseconds(500);

					ss.Guid = sanad?.Guid ?? Guid.NewGuid();
					ss.SanadNo = order.SanadNo;
					ss.SanadType = SanadType.Automatic;
					sanad = ss;
				}

				// Each item's product tafsil Guid is fetched one at a time, before any generator
				// method runs.
				if (order?.ListKala?.Any() == true)
				{
					foreach (var k in order?.ListKala)
						await k.GetProductTafsilGuidAsync(token).ConfigureAwait(false);
				}


				switch (order.FactorType)
				{
					case Document.DocumentService:
						await GenerateOrderSellAsync(order, sanad, accSetting, system, token, tranName).ConfigureAwait(false);
						break;
					case Document.DocumentPublicRequest:
						await GenerateOrderBuyAsync(order, sanad, accSetting, system, token, tranName).ConfigureAwait(false);
						break;
					case Document.DocumentReturnCost:
						await GenerateOrderBackBuyAsync(order, sanad, accSetting, system, token, tranName).ConfigureAwait(false);
						break;
					case Document.DocumentReturnDemand:
						await GenerateOrderBackSellAsync(order, sanad, accSetting, system, token, tranName).ConfigureAwait(false);
						break;
					case Document.DocumentUnRegistered:
						await GenerateOrderZayeatAsync(order, sanad, accSetting, system, token, tranName).ConfigureAwait(false);
						break;
					case Document.DocumentProductionInput:
						await GenerateOrderAmaniVorodAsync(order, sanad, accSetting, system, token, tranName).ConfigureAwait(false);
						break;
					case Document.DocumentProduction:
						await GenerateOrderAmaniKhorojAsync(order, sanad, accSetting, system, token, tranName).ConfigureAwait(false);
						break;
					// These types have no generator, so the only rows that can reach the sanad are
					// the ones already on the order.
					case Document.DocumentLoan:
					case Document.DocumentLoanProducts:
					case Document.DocumentReturnLoan:
					case Document.DocumentReturnLoanProducts:
					case Document.DocumentWarehouseTransfer:
						break;
					// An unlisted FactorType throws here, and the catch below turns that into a
					// null result.
					default:
						throw new NotImplementedException($"Factor type({order.FactorType})");
				}
				if (order.ListSanad_Det?.Any() == true)
				{
					foreach (var row in order.ListSanad_Det)
					{
						row.AsType = order.FactorType;
						row.AsGuid = order.Guid;
					}
					await sanad.AddRangeToListSanadAsync(order.ConnectedSanad.ListSanad_Det.ToList(), system, true, token).ConfigureAwait(false);
				}


				if (sanad?.ListSanad_Det?.Any() == true)
				{
					// Rows are numbered by ascending Credit, so credits 0, 0 and 500 get ordinals
					// 0, 1 and 2. A row with an empty Guid is skipped and gets no number.
					int ordinal = 0;
					foreach (var item in sanad.ListSanad_Det.OrderBy(q => q.Credit).ToList())
					{
						if ((item?.Guid ?? Guid.Empty) != Guid.Empty)
							item.SetOrdinalChange(system, ordinal++, false, token);
					}
				}
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex, $"OrderJsonData:{this.ToStringJson(true)}", "GenerateSanadAsync");
				// Any partly built sanad is dropped, so a failure returns no half-filled rows.
				sanad = null;
			}
			return sanad;
		}
		#endregion

	}
}
