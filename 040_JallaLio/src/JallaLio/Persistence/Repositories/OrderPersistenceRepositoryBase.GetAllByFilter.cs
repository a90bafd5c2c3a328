/*
 * Reads orders from the accounting database context in two ways: a filtered list of report rows
 * and a free-text search list. Both methods get a context for the named transaction, run an EF
 * Core query, map the entities to business objects, and dispose the context only when no
 * transaction name was passed. GetAllAsync also flags report rows whose template is in the current
 * cashier's list for the filter's document type. Other errors are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.Mapping;
using Serilog;
using Log = Serilog.Log;
using System.Linq.Expressions;

namespace JallaLio.Persistence.Repositories
{
	#region Order;
	internal abstract partial class OrderPersistenceRepositoryBase : IOrderRepository
	{
		#region GetAllAsync;
		/// <summary>;
		/// id factor, language, number, date, pay, sumefactor, sodor, deliverydate, kolsum, ;
		/// price for profeshan, price for gheimat mizan, total price for profeshan, total price for gheymat mizan,;
		/// total profeshan price, total gheymat profeshan.;
		/// </summary>;
		/// <param name="filter"></param>;
		/// <param name="tranName"></param>;
		/// <param name="token"></param>;
		/// <returns></returns>;
		public virtual async Task<IEnumerable<OrderReportBusiness>> GetAllAsync(string tranName, OrderFilter filter, CancellationToken token)
		{

			var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
			using var jaegerMonitor = new JaegerMonitor();
			try
			{
				// A null query becomes a null list for the mapper through q?.ToList().
				var q = await GetAllQueryAsync(dbContext, filter, token);
				var res = await MapFromDatabaseToReport.MapListAsync(ContextGuid, q?.ToList(), null, tranName, token);
				CashierBusiness? cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token, "");
				if (cashier != null)
				{
					// At most one branch runs, picked by filter.FactorType. Rows whose
					// TemplateGuid is in that type's list get TemplateStatus = true, and the rest
					// keep their mapped value. For example, with Sell and the list {A}, a row with
					// template A is flagged and a row with B is left alone. A null or empty list
					// skips the flagging.
					if (Document.Sell == filter.FactorType && cashier.Settings?.OrderSellTemplateGuidList?.Any() == true)
						res?.Where(p => cashier.Settings.OrderSellTemplateGuidList.Contains(p.TemplateGuid)).ToList().ForEach(c => c.TemplateStatus = true);
					else if (Document.Buy == filter.FactorType && cashier.Settings?.OrderBuyTemplateGuidList?.Any() == true)
						res?.Where(p => cashier.Settings.OrderBuyTemplateGuidList.Contains(p.TemplateGuid)).ToList().ForEach(c => c.TemplateStatus = true);
					else if (Document.BackBuy == filter.FactorType && cashier.Settings?.OrderBackBuyTemplateGuidList?.Any() == true)
						res?.Where(p => cashier.Settings.OrderBackBuyTemplateGuidList.Contains(p.TemplateGuid)).ToList().ForEach(c => c.TemplateStatus = true);
					else if (Document.BackSell == filter.FactorType && cashier.Settings?.OrderBackSellTemplateGuidList?.Any() == true)
						res?.Where(p => cashier.Settings.OrderBackSellTemplateGuidList.Contains(p.TemplateGuid)).ToList().ForEach(c => c.TemplateStatus = true);
					else if (Document.Pish == filter.FactorType && cashier.Settings?.PishFatorTemplateGuidList?.Any() == true)
						res?.Where(p => cashier.Settings.PishFatorTemplateGuidList.Contains(p.TemplateGuid)).ToList().ForEach(c => c.TemplateStatus = true);
				}
				return res;
			}
			catch (ThreadAbortException)
			{
				// A ThreadAbortException is rethrown without being logged.
				throw;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
			finally
			{
				// A non-empty tranName means the context belongs to an open transaction, so it
				// stays alive for the caller.
				if (String.IsNullOrEmpty(tranName))
				{
					await dbContext.DisposeAsync();
				}
			}
		}

		#endregion;
		#region GetAllAsyncSearch;
		/// <summary>;
		/// write sql code for get all data from dataabse order filetr have sting search;
		/// </summary>;
		/// <param name="search"></param>;
		/// <param name="tranName"></param>;
		/// <param name="token"></param>;
		/// <returns></returns>;
		public virtual async Task<IEnumerable<OrderBusiness>> GetAllAsyncSearchAsync(string tranName, string? search, Boolean? status, CancellationToken token)
		{
			var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
			using var jaegerMonitor = new JaegerMonitor();
			try
			{
				// The search text is normalized and then split on whitespace, slashes, brackets
				// and many punctuation marks, including Persian ones. A null search yields no
				// words.
				var det = search?.FixString()?.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
				// On cancellation this returns null instead of throwing.
				if (token.IsCancellationRequested)
					return null;
				IQueryable<Order> q = dbContext.Order;
				#region where;
				// Each word adds its own Where, so every word must match (AND), though any of the
				// five columns can hold it (OR). For "ali 0912", an order needs "ali" in one field
				// and "0912" in one field.
				foreach (var word in det ?? new List<string>())
				{
					if (!String.IsNullOrEmpty(word))
						q = q.Where(p => EF.Functions.Like(p.Description,$"%{word}%")
						|| EF.Functions.Like(p.BazaryabFullName, $"%{word}%")
						|| EF.Functions.Like(p.CustAddress, $"%{word}%")
						|| EF.Functions.Like(p.CustomerFullName, $"%{word}%")
						|| EF.Functions.Like(p.CustMobile, $"%{word}%"));
				}
				// The status filter applies only when status has a value.
				if (status != null)
				    q = q.Where(p => p.Status == status.Value);

				#endregion;
				if (token.IsCancellationRequested)
					return null;
				// Any() runs its own database query, and an empty result returns null rather than
				// an empty list.
				if (q is null || !q.Any())
					return null;

				var tmpOrders = await q.ToListAsync(token);
				var res = await MapFromDatabase.MapListAsync(ContextGuid, tmpOrders, null, tranName, token);
				return res;
			}
			catch (OperationCanceledException)
			{
				// Cancellation from ToListAsync or the mapper passes through unlogged.
				throw;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
			finally
			{
				// The context is disposed here only when it was not tied to a transaction name.
				if (String.IsNullOrEmpty(tranName))
				{
					await dbContext.DisposeAsync();
				}
			}
		}

        #endregion;
    }
    #endregion;
}
