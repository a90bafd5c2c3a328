/*
 * Holds a note group record tied to one context and sends all its reads and writes to the note
 * group repository of the cache that ClsCache.GetCache returns for ContextGuid. The static lookups
 * pass straight through to that repository. SaveAsync lets one save run at a time through a
 * semaphore shared by every instance. When the caller gives no transaction name, SaveAsync opens
 * its own transaction and ends it with TransactionDestiny, based on whether errors were collected.
 * ChangeChildsStatusAsync reloads each listed group, sets its Status and saves it inside the
 * caller's transaction, if there is one.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Note
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Threading.Tasks;
	using Core;
	using global::PacketParser.Entities;
	using global::PacketParser.Entities.Interfaces;
	using global::PacketParser.Entities.Interfaces.Accounting.Cheq;
	using Entities.Repository.Accounting.Cache.ForEachCompany;
	using Serilog;
	using global::PacketParser;
	using global::PacketParser.BusinessLayer;
	using global::PacketParser.Entities.Interfaces.Accounting.Note;

	public class NoteGroupBusiness : global::PacketParser.Entities.Serializable<NoteGroupBusiness>, INoteGroup
	{
		/// <summary>
		/// It is static with a count of one, so across all instances and contexts in the process
		/// only one SaveAsync holds it at a time.
		/// </summary>
		static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
		/// <summary>
		/// Model Guid
		/// </summary>
		public Guid Guid { get; set; }

		/// <summary>
		/// Date Modified
		/// </summary>
		public DateTime Modified { get; set; }

		public Guid ParentGuid { get; set; }

		/// <summary>
		/// Model Name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Active (true) Or Deactive (false)
		/// </summary>
		public bool Status { get; set; }

		public string ContextGuid { get; set; }

		#region AccDatabaseOperations

		public static Task<IEnumerable<NoteGroupBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default, string tranName = "")
		=> ClsCache.GetCache(contextGuid).CacheRepository.NoteGroupRepository.GetAllAsync(token, tranName);

		public static Task<List<NoteGroupBusiness>> GetAllAsync(string contextGuid, Guid parentGuid, CancellationToken token = default, string tranName = "")
		=> ClsCache.GetCache(contextGuid).CacheRepository.NoteGroupRepository.GetAllAsync(parentGuid, token, tranName);

		public static Task<NoteGroupBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
		   => ClsCache.GetCache(contextGuid).CacheRepository.NoteGroupRepository.GetAsync(guid, token, tranName);

		public static Task<NoteGroupBusiness> CheckNameAsync(string contextGuid, Guid guid, string Name, CancellationToken token = default, string tranName = "")
		   => ClsCache.GetCache(contextGuid).CacheRepository.NoteGroupRepository.CheckNameAsync(guid, Name, token, tranName);

		public NoteGroupBusiness(string contextGuid)
		{
			ContextGuid = contextGuid;
		}
		#endregion

		#region Save

		public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
		{
			// A null or empty tranName means the caller owns no transaction, so one is opened here
			// under a fresh Guid string and ended in the finally block; a non-empty name joins the
			// caller's transaction, which this method leaves open.
			var autoTran = String.IsNullOrEmpty(tranName);
			if (autoTran)
				tranName = Guid.NewGuid().ToString();
			var ret = new ReturnedSaveFuncInfo();
			var transactionHasBeenCreated = false;
			try
			{
				// If the guard's token is cancelled, a cancelled error is returned before any
				// transaction is begun, so the finally block has nothing to end.
				using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore,
					"NoteGroupBusiness/SaveAsync", 60000, token))
					if (dis.Token.IsCancellationRequested)
						return ret.AddErrorTokenIsCancelled();
					else
					{
						if (autoTran)
							ret.AddReturnedValue(
							await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
						// Set only after BeginTransactionAsync returns, so a throw from Begin
						// leaves it false and no TransactionDestiny call follows.
						transactionHasBeenCreated = true;

						ret.AddReturnedValue(
						await ClsCache.GetCache(ContextGuid).CacheRepository.NoteGroupRepository.SaveAsync(
										this, tryCount, token, tranName));
					}
			}
			catch (Exception E)
			{
				Log.Error(E, "");
				ret.AddReturnedValue(E);
			}
			finally
			{
				// ret.HasError is passed to TransactionDestiny, so an error from Begin's result,
				// the repository save or the catch block all count.
				if (autoTran && transactionHasBeenCreated)
					ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
			}
			return ret;
		}

		/// <summary>
		/// Opens no transaction of its own: a null tranName becomes an empty string for GetAsync
		/// but reaches the repository save unchanged.
		/// </summary>
		public static async Task<ReturnedSaveFuncInfo> ChangeChildsStatusAsync(string contextGuid, EnSystem system, List<NoteGroupBusiness> lst, bool status, short tryCount = 10, CancellationToken token = default, string tranName = null)
		{
			var ret = new ReturnedSaveFuncInfo();
			try
			{
				foreach (var val in lst)
				{
					var obj = await GetAsync(contextGuid, val.Guid, token, tranName ?? "");

					// Stops at the first Guid with no stored group; groups earlier in lst stay
					// saved with the new status. Example: with three groups where the second is
					// missing, only the first is changed.
					if (obj == null)
					{
						ret.AddError(system, "Object is Null", "obj");
						return ret;
					}
					// The reloaded object is changed and saved, not the list entry, so the other
					// fields of val play no part.
					obj.Status = status;
					ret.AddReturnedValue(
					await ClsCache.GetCache(contextGuid).CacheRepository.NoteGroupRepository.SaveAsync(
									obj, tryCount, token, tranName));
				}

			}
			catch (Exception E)
			{
				Log.Error(E, "");
				ret.AddReturnedValue(E);
			}

			return ret;
		}

		public static Task<int> CountGroupChildsAsync(string contextGuid, Guid groupGuid, CancellationToken token = default, string tranName = "")
		=> ClsCache.GetCache(contextGuid).CacheRepository.NoteGroupRepository.CountGroupChildsAsync(groupGuid, token, tranName);

		#endregion
	}
}
