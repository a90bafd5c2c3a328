/*
 * Stores an ordered list of keys in the StimulQuery cache table under one newly allocated
 * reference id, and can truncate that table. The Guid, int and record overloads of SaveAsync wrap
 * their items as rows numbered from 1 and delegate to the row overload. That overload does the
 * work and returns the reference id as value. It and TruncateAsync share one static semaphore, so
 * they run one at a time across all contexts. Each opens and settles its own transaction unless
 * the caller passes a transaction name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;

namespace EntityCache.Business.Global
{
	public class StimulQueryBusiness : IStimulQuery, PacketParser.Entities.Interfaces.IHasContext
	{
		private static readonly System.Threading.SemaphoreSlim _databaseSemaphore = new System.Threading.SemaphoreSlim(1, 1);
		public Guid? Guid { get; set; }
		public int? Id { get; set; }
		public int RefrencedId { get; set; }
		public int Order { get; set; }
		public DateTime Date { get ; set ; }
		public DateTime Modified { get ; set ; }
		public bool Status => true;
        public string ContextGuid { get ; set ; }
        public string SecondKey { get ; set ; }
        /// <summary>
        /// Explicit implementation with its own non-nullable storage, separate from the nullable
        /// Guid property; the overloads set only the public one.
        /// </summary>
        Guid PacketParser.Entities.Interfaces.IHasJustGuid.Guid { get ; set ; }
        public StimulQueryBusiness(string contextGuid)
		{
			ContextGuid = contextGuid;
		}
		public static async Task<ReturnedSaveFuncInfoWithValue<int>> SaveAsync(
			string contextGuid,
			IEnumerable<Guid> lst,
			System.Threading.CancellationToken token = default,
			string tranName = "")
		{
			using var monitor = new PacketParser.Entities.JaegerMonitor(nameof(SaveAsync));
			var ret = new ReturnedSaveFuncInfoWithValue<int>();

			try
			{
				var tmp = new List<StimulQueryBusiness>();
				var order = 0;
				// Null or empty input returns at once with value 0 and no error, so no reference
				// id is allocated and no transaction begun.
				if (lst == null || !lst.Any())
				{
					return ret;
				}
				foreach (var p in lst)
				{
					// Pre-increment numbers three guids 1, 2 and 3 in enumeration order.
					tmp.Add(new StimulQueryBusiness(contextGuid)
					{
						Guid = p,
						Order = ++order
					});
				}

				var saveres = await SaveAsync(contextGuid, tmp, token , tranName );
				ret.value = saveres.value;
				ret.AddReturnedValue(saveres);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex , "") ;
				ret.AddReturnedValue(ex);
			}
			return ret;
		}

		public static async Task<ReturnedSaveFuncInfoWithValue<int>> SaveAsync(
			string contextGuid,
			IEnumerable<int> lst,
			System.Threading.CancellationToken token = default,
			string tranName = "")
		{
			var ret = new ReturnedSaveFuncInfoWithValue<int>();

			try
			{
				var tmp = new List<StimulQueryBusiness>();
				var order = 0;
				if (lst == null || !lst.Any())
				{
					return ret;
				}
				foreach (var p in lst)
				{
					tmp.Add(new StimulQueryBusiness(contextGuid)
					{
						Id = p,
						Order = ++order
					});

				}

				var saveres = await SaveAsync(contextGuid, tmp, token , tranName );
				ret.value = saveres.value;
				ret.AddReturnedValue(saveres);

			}
			catch (OperationCanceledException)
			{
				ret.AddErrorTokenIsCancelled();
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex , "") ;
				ret.AddReturnedValue(ex);
			}
			return ret;
		}

		public static async Task<ReturnedSaveFuncInfoWithValue<int>> SaveAsync(
			string contextGuid,
			IEnumerable<StimulQueryBusiness> lst,
			System.Threading.CancellationToken token = default,
			string tranName = "")
		{
			using var monitor = new PacketParser.Entities.JaegerMonitor(nameof(SaveAsync));
			var ret = new ReturnedSaveFuncInfoWithValue<int>();

			// With an empty tranName this method names, begins and settles its own transaction;
			// with a caller's name it only passes that name to repository calls and settles
			// nothing.
			var autoTran = string.IsNullOrEmpty(tranName);
			if (autoTran) tranName = System.Guid.NewGuid().ToString();
			var transactionHasBeenCreated = false;
			// Acquired outside the try, so an exception while acquiring reaches the caller instead
			// of ret.
			using var dis = await _databaseSemaphore.GaurdAsync(true, "StimulQueryBusiness/SaveAsync", 60000, token);
			try
			{
				if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName: tranName));

				// Set even if BeginTransactionAsync reported an error, so finally still settles
				// the transaction then.
				transactionHasBeenCreated = true;
				var res = await GetNextRefrenced(contextGuid, token, tranName);

				res.throwExceptionIfError();
				// A reference id of zero or less is thrown, caught below, and marks ret as
				// errored.
				if (res.value <= 0)
				{
					throw new ArgumentException(string.Format("RefrenecdId from StimulQuery is {0}", res.value));
				}

				ret.AddReturnedValue(res);
				ret.value = res.value;

				if (ret.HasError) return ret;

				// All rows share one reference id: three guids become three rows with the same id,
				// which the caller gets back as value.
				foreach (var p in lst)
				{
					p.RefrencedId = res.value;
				}

				// Reached only on direct calls with no rows, which still consume a reference id
				// and return it.
				if (!(lst?.Any() == true)) return ret;

				ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.StimulQuery.SaveRangeAsync(lst, 10, token, tranName));
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex , "") ;
				ret.AddReturnedValue(ex);
			}
			finally
			{
				// The error flag collected so far is handed to TransactionDestiny and its result
				// merged into ret.
				if (autoTran && transactionHasBeenCreated)
					ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
			}
			return ret;
		}

		public static async Task<ReturnedSaveFuncInfoWithValue<int>> SaveAsync(
			string contextGuid,
			IEnumerable<PacketParser.Records.StimulQueryComlpexRecord> lst,
			System.Threading.CancellationToken token = default,
			string tranName = "")
		{
			using var monitor = new PacketParser.Entities.JaegerMonitor(nameof(SaveAsync));
			var ret = new ReturnedSaveFuncInfoWithValue<int>();
			try
			{
				var tmp = new List<StimulQueryBusiness>();
				var order = 0;
				if (lst == null || !lst.Any())
				{
					return ret;
				}
				foreach (var p in lst)
				{
					tmp.Add(new StimulQueryBusiness(contextGuid)
					{
						Guid = p.Guid,
						Order = ++order,
						Id = p.Id,
						SecondKey = p.SecondKey
					});
				}

				var saveres = await SaveAsync(contextGuid, tmp, token , tranName );
				ret.value = saveres.value;
				ret.AddReturnedValue(saveres);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex , "") ;
				ret.AddReturnedValue(ex);
			}
			return ret;
		}

		/// <summary>
		/// Same semaphore and transaction rules as the row SaveAsync, except a failed
		/// BeginTransactionAsync returns early with the flag still false, so finally does nothing.
		/// </summary>
		public static async Task<ReturnedSaveFuncInfo> TruncateAsync(
			string contextGuid, 
			System.Threading.CancellationToken token = default, 
			string tranName = "")
		{
			using var monitor = new PacketParser.Entities.JaegerMonitor(nameof(TruncateAsync));
			var res = new ReturnedSaveFuncInfoWithValue<int>();

			var autoTran = string.IsNullOrEmpty(tranName);
			if (autoTran) tranName = System.Guid.NewGuid().ToString();
			var transactionHasBeenCreated = false;
			using var dis = await _databaseSemaphore.GaurdAsync(true, "StimulQueryBusiness/TruncateAsync", 60000, token);
			try
			{
				if (autoTran) res.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName: tranName));

				if (res.HasError)
				{
					return res;
				}

				transactionHasBeenCreated = true;
				res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.StimulQuery.TruncateAsync(token, tranName));
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex , "") ;
				res.AddReturnedValue(ex);
			}
			finally
			{
				if (autoTran && transactionHasBeenCreated)
					res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError));
			}
			
			return res;
		}


		/// <summary>
		/// The row SaveAsync rejects any value this returns that is not positive.
		/// </summary>
		private static Task<ReturnedSaveFuncInfoWithValue<int>> GetNextRefrenced(
			string contextGuid,
			System.Threading.CancellationToken token = default,
			string tranName = "")
		{
			return ClsCache.GetCache(contextGuid).CacheRepository.StimulQuery.GetNextRefrenced(token, tranName);
		}

		
	}
}
