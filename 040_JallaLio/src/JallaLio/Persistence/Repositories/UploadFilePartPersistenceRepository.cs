using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Uploader;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System.Data;
using System.Data.Common;
using EntityCache.Business;
using EntityCache.Core.Repository;

namespace JallaLio.Persistence.Repositories;

/// <summary>
/// Upload files
/// </summary>
internal class UploadFilePartPersistenceRepository
	: PersistenceRepository<UploadFilePartBusiness, UploadFilePart>, IUploadFilePartRepository
{
	/// <summary>
	/// Map the database entity
	/// </summary>
	private mapper Mapper { get; set; } = new();

	/// <inheritdoc />
	internal UploadFilePartPersistenceRepository(ContextHolder db) : base(db)
	{
	}

	/// <inheritdoc />
	public override bool HasStatus => true;

	/// <inheritdoc />
	public override bool HasModified => true;

	/// <summary>
	/// Get the info
	/// </summary>
	/// <param name="id"></param>
	/// <param name="token"></param>
	/// <param name="tranName"></param>
	/// <returns></returns>
	public async Task<UploadFilePartBusiness> GetAsync(Guid id, CancellationToken token, string tranName)
	{
		var dbContext = await this.dbContext.GetContextAsync(tranName);
		var db = (Global_ModelContext) dbContext;
		using var monitor = new JaegerMonitor();

		try
		{
			var master = await db.UploadFilePart.FirstOrDefaultAsync(w => w.Guid == id, token);
			return await MapFromDatabase.MapAsync(ContextGuid, master, tranName: tranName, token: token);
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
			throw;
		}
		finally
		{
			// A context obtained without a transaction name belongs to this call alone and is
			// disposed here; a named one is shared and left open for the transaction owner.
			if (string.IsNullOrEmpty(tranName))
				await db.DisposeAsync();
		}
	}

	/// <summary>
	/// Get the last file part
	/// </summary>
	/// <param name="top"></param>
	/// <param name="status"></param>
	/// <param name="token"></param>
	/// <param name="tranName"></param>
	public async Task<IEnumerable<UploadFilePartBusiness>> GetLastFilePartAsync(int top, bool? status, CancellationToken token, string tranName)
	{
		var dbContext = await this.dbContext.GetContextAsync(tranName);
		var db = (Global_ModelContext) dbContext;
		using var monitor = new JaegerMonitor();

		try
		{
			// Only unsent parts whose NextTry time has come are due; DateTime.Now is local time,
			// so NextTry must be stored in the same clock.
			var cn = db.UploadFilePart?.Where(w => w.IsSent == false && w.NextTry <= DateTime.Now);
			var data = cn;
			if (status != null)
				data = data?.Where(q => q.Status == status);

			// Take runs before materialising, so at most top rows come back; there is no ordering,
			// so which due parts come back is left to the server.
			return await MapFromDatabase.MapListAsync(ContextGuid, data?.Take(top).ToList(), tranName: tranName, token: token);
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
			throw;
		}
		finally
		{
			if (string.IsNullOrEmpty(tranName))
				await db.DisposeAsync();
		}
	}

	/// <summary>
	/// Reset sent marker
	/// </summary>
	/// <param name="fileId"></param>
	/// <param name="tryCount"></param>
	/// <param name="token"></param>
	/// <param name="tranName"></param>
	public async Task ResetSentAsync(Guid fileId, short tryCount, CancellationToken token, string tranName)
	{
		// Writes must run inside a named transaction, because the change is only staged on that
		// shared context and is saved by whoever commits it.
		if (string.IsNullOrEmpty(tranName))
			throw new ArgumentNullException(nameof(tranName));

		var dbContext = await this.dbContext.GetContextAsync(tranName);
		var db = (Global_ModelContext) dbContext;
		using var monitor = new JaegerMonitor();

		try
		{
			// Only the first part found for the file is changed, not every part of it; if no part
			// matches, the null row throws and falls into the retry path.
			var master = await db.UploadFilePart.FirstOrDefaultAsync(w => w.FileId == fileId, token);
			master.IsSent = false;
			db.Update(master);
		}
		catch (Exception exception)
		{
			// A retry repeats the lookup after a one second pause; with tryCount 3 there are at
			// most four attempts. When they are all spent the error is only logged and the caller
			// is not told.
			if (tryCount > 0)
			{
				await Task.Delay(1000);
				await ResetSentAsync(fileId, --tryCount, token, tranName);
				return;
			}

			Log.Error(exception, "");
		}
	}

	/// <summary>
	/// Get total part count
	/// </summary>
	/// <param name="fileId"></param>
	/// <param name="token"></param>
	/// <param name="tranName"></param>
	public async Task<int> GetTotalPartCountAsync(Guid fileId, CancellationToken token, string tranName)
	{
		using var monitor = new JaegerMonitor();

		var dbContext = await this.dbContext.GetContextAsync(tranName);
		var db = (Global_ModelContext) dbContext;
		try
		{
			// Count is synchronous, so the token is not observed and the thread blocks for the
			// query.
			return db.UploadFilePart.Count(w => w.FileId == fileId);
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
			throw;
		}
		finally
		{
			if (string.IsNullOrEmpty(tranName))
				await db.DisposeAsync();
		}
	}

	/// <summary>
	/// Get Part Sent count
	/// </summary>
	/// <param name="fileId"></param>
	/// <param name="token"></param>
	/// <param name="tranName"></param>
	public async Task<int> GetPartSentCountAsync(Guid fileId, CancellationToken token, string tranName)
	{
		using var monitor = new JaegerMonitor();

		var dbContext = await this.dbContext.GetContextAsync(tranName);
		var db = (Global_ModelContext) dbContext!;
		try
		{
			// A file is completely sent when this count equals GetTotalPartCountAsync for the same
			// file.
			return db.UploadFilePart.Count(w => w.FileId == fileId && w.IsSent);
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
			throw;
		}
		finally
		{
			if (string.IsNullOrEmpty(tranName))
				await db.DisposeAsync();
		}
	}

	/// <summary>
	/// Get file order list
	/// </summary>
	/// <param name="fileId"></param>
	/// <param name="token"></param>
	/// <param name="tranName"></param>
	public async Task<List<string>> GetFileOrderAsync(Guid fileId, CancellationToken token, string tranName)
	{
		using var monitor = new JaegerMonitor();

		var dbContext = await this.dbContext.GetContextAsync(tranName);
		var db = (Global_ModelContext) dbContext;
		try
		{
			// Parts come back in Order, so the list gives the temporary chunk files in the
			// sequence they are joined, e.g. "{guid}.tmp" per part.
			var @do = db.UploadFilePart?.Where(w => w.FileId == fileId).OrderBy(o => o.Order).Select(s => s.Guid)
				.ToList();
			var file = new List<string>(@do!.Count);
			foreach (var d in @do) file.Add(d + ".tmp");

			return file;
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
			throw;
		}
		finally
		{
			if (string.IsNullOrEmpty(tranName))
				await db.DisposeAsync();
		}
	}

	/// <summary>
	/// Remove all
	/// </summary>
	/// <param name="fileid"></param>
	/// <param name="tryCount"></param>
	/// <param name="token"></param>
	/// <param name="tranName"></param>
	public async Task<ReturnedSaveFuncInfo> RemoveAllAsync(Guid fileid, short tryCount, CancellationToken token, string tranName)
	{
		if (string.IsNullOrEmpty(tranName))
			throw new ArgumentNullException(nameof(tranName));
		using var monitor = new JaegerMonitor();
		var ret = new ReturnedSaveFuncInfo();
		try
		{
			var dbContext = await this.dbContext.GetContextAsync(tranName);
			var db = (Global_ModelContext) dbContext;
			// Every part of the file is removed; the removal is staged on the named transaction's
			// context and nothing is saved here.
			var file = await db.UploadFilePart.Where(w => w.FileId == fileid).ToListAsync(token);
			db.UploadFilePart.RemoveRange(file);
		}
		catch (Exception exception)
		{
			if (tryCount > 0)
			{
				await Task.Delay(1000);
				return await RemoveAllAsync(fileid, --tryCount, token, tranName);
			}

			Log.Error(exception, "");
			ret.AddReturnedValue(exception);
		}

		return ret;
	}

	/// <summary>
	/// set sent to true
	/// </summary>
	/// <param name="filePart"></param>
	/// <param name="tryCount"></param>
	/// <param name="token"></param>
	/// <param name="tranName"></param>
	public async Task<ReturnedSaveFuncInfo> SetSentAsync(Guid filePart, short tryCount, CancellationToken token, string tranName)
	{
		if (string.IsNullOrEmpty(tranName))
			throw new ArgumentNullException(nameof(tranName));

		var dbContext = await this.dbContext.GetContextAsync(tranName);
		var db = (Global_ModelContext) dbContext;
		using var monitor = new JaegerMonitor();
		var ret = new ReturnedSaveFuncInfo();
		try
		{
			// The lookup matches the part's Guid against the part id passed in; a miss throws on
			// the null row, which is logged and returned in the result, not retried.
			var file = await db.UploadFilePart.FirstOrDefaultAsync(w => w.Guid == filePart, token);
			file.IsSent = true;
			db.Update(file);
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
			ret.AddReturnedValue(exception);
		}

		return ret;
	}

	/// <summary>
	/// Get file id
	/// </summary>
	/// <param name="filePart"></param>
	/// <param name="token"></param>
	/// <param name="tranName"></param>
	public async Task<Guid> GetFileIdAsync(Guid filePart, CancellationToken token, string tranName)
	{
		using var monitor = new JaegerMonitor();

		Global_ModelContext? dbcontext = null;
		try
		{
			var dbContext = await this.dbContext.GetContextAsync(tranName);
			dbcontext = (Global_ModelContext) dbContext;
			using DbDataReader read = await dbcontext.ExecuteReaderAsync($"SELECT FileId FROM Acc_UploadFilePart WHERE Guid='{filePart}'", null, tranName, token, CommandType.Text, 30);
			// Returns Guid.Empty when no row matches the part, instead of throwing.
			if (read.Read())
				return (Guid) read[0];
			return Guid.Empty;
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
			throw;
		}
		finally
		{
			if (string.IsNullOrEmpty(tranName))
				dbcontext?.Dispose();
		}
	}

	/// <summary>
	/// Save the data
	/// </summary>
	/// <param name="item"></param>
	/// <param name="bytes"></param>
	/// <param name="tryCount"></param>
	/// <param name="token"></param>
	/// <param name="tranName"></param>
	public async Task<ReturnedSaveFuncInfo> SaveAsync(UploadFilePartBusiness item, byte[]? bytes, short tryCount, CancellationToken token, string tranName)
	{
		if (string.IsNullOrEmpty(tranName))
			throw new ArgumentNullException(nameof(tranName));

		using var monitor = new JaegerMonitor();

		var ret = new ReturnedSaveFuncInfo();
		try
		{
			var dbContext = await this.dbContext.GetContextAsync(tranName);
			var dbcontext = (Global_ModelContext) dbContext;
			var dbobject = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token);
			// When no bytes are passed, the existing row with the same Guid supplies them, read
			// inside the same transaction; if no such row exists Bytes stays null.
			dbobject.Bytes = bytes ?? await GetBytesAsync(item.Guid, token, tranName);
			dbcontext.UploadFilePart.Add(dbobject);
		}
		catch (Exception exception)
		{
			// This test is >= 0, unlike the > 0 used by the other retrying methods, so a tryCount
			// of 2 gives up to four attempts in all, with a one second pause before each retry;
			// once the count is spent the exception is rethrown rather than returned.
			if (tryCount >= 0)
			{
				await Task.Delay(1000);
				return await SaveAsync(item, bytes, --tryCount, token, tranName);
			}

			Log.Error(exception, "");
			throw;
		}

		return ret;
	}


	/// <summary>
	/// Get the bytes of a file part
	/// </summary>
	/// <param name="guid"></param>
	/// <param name="token"></param>
	/// <param name="tranName"></param>
	/// <returns></returns>
	public async Task<byte[]?> GetBytesAsync(Guid guid, CancellationToken token, string tranName)
	{
		using var monitor = new JaegerMonitor();

		var dbContext = await this.dbContext.GetContextAsync(tranName);
		var db = (Global_ModelContext) dbContext;
		try
		{
			// SingleOrDefault throws if more than one part shares the guid, and null comes back
			// when none does.
			var obj = await db.UploadFilePart.SingleOrDefaultAsync(p => p.Guid == guid, token);
			return obj?.Bytes;
		}
		catch (Exception e)
		{
			Log.Error(e, "");
			throw;
		}
		finally
		{
			if (string.IsNullOrEmpty(tranName))
				await db.DisposeAsync();
		}
	}

	/// <summary>
	/// Set retry count
	/// </summary>
	/// <param name="addMinutes"></param>
	/// <param name="guid"></param>
	/// <param name="token"></param>
	/// <param name="tranName"></param>
	/// <returns></returns>
	public async Task SetRetryAsync(DateTime addMinutes,Guid guid, CancellationToken token, string tranName)
	{
		using var monitor = new JaegerMonitor();

		// The context is requested before the transaction name is checked, and no retry time is
		// stored.
		await dbContext.GetContextAsync(tranName);
		if (string.IsNullOrEmpty(tranName))
			throw new ArgumentException("tranname is null or empty!");
	}

	/// <summary>Dispose remaining resources</summary>
	public bool IsDisposed { get; private set; }

	/// <summary>Dispose</summary>
	public override void Dispose()
	{
		try
		{
			// Repeat calls return at once, so the base is disposed only once.
			if (IsDisposed) return;
			IsDisposed = true;
			// Mapper is released, so the mapper properties return null after disposal.
			Mapper = null!;
			base.Dispose();
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	/// <summary>
	/// Mapper from database
	/// </summary>
	public override IItemAsyncMapper<UploadFilePart, UploadFilePartBusiness> MapFromDatabase => Mapper;

	/// <summary>
	/// Mapper to database
	/// </summary>
	public override IItemAsyncMapper<UploadFilePartBusiness, UploadFilePart> MapToDatabase => Mapper;

	/// <summary>
	/// Mapper from database. None async
	/// </summary>
	public override IItemMapper<UploadFilePart, UploadFilePartBusiness> MapFromDatabaseNoneAsync =>
		throw new NotImplementedException();

	/// <summary>
	/// Mapping
	/// </summary>
	private class mapper : IItemAsyncMapper<UploadFilePartBusiness, UploadFilePart>, IItemAsyncMapper<UploadFilePart, UploadFilePartBusiness>
	{
		/// <summary>
		/// Map 1 to another
		/// </summary>
		/// <param name="contextGuid"></param>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		/// <param name="tranName"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		public Task<UploadFilePart?> MapAsync(string contextGuid, UploadFilePartBusiness? source, UploadFilePart? destination = null, string tranName = "", CancellationToken token = default)
		{
			using var monitor = new JaegerMonitor();

			try
			{
				// A null source maps to null rather than to an empty entity.
				if (source is null)
				{
					destination = null;
					return Task.FromResult(destination);
				}

				// Bytes is not copied in either direction; SaveAsync sets Bytes itself
				// after mapping.
				destination ??= new UploadFilePart();
				destination.Guid = source.Guid;
				destination.Status = source.Status;
				destination.Modified = source.Modified;
				destination.Order = source.Order;
				destination.FileId = source.FileId;
				destination.RetryCount = source.RetryCount;
				destination.IsSent = source.IsSent;
				destination.NextTry = source.NextTry;
			}
			catch (Exception e)
			{
				Log.Error(e, "");
				throw;
			}

			return Task.FromResult(destination);
		}

		/// <summary>
		/// Map 1 list to another
		/// </summary>
		/// <param name="contextGuid"></param>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		/// <param name="tranName"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		public Task<UploadFilePartBusiness?> MapAsync(string contextGuid, UploadFilePart? source, UploadFilePartBusiness? destination = null, string tranName = "", CancellationToken token = default)
		{
			using var monitor = new JaegerMonitor();
			try
			{
				if (source is null)
				{
					destination = null;
					return Task.FromResult(destination);
				}

				// ContextGuid is assigned even when a destination is supplied, so a reused object
				// takes the current context.
				destination ??= new UploadFilePartBusiness(contextGuid);
				destination.ContextGuid = contextGuid;
				destination.Guid = source.Guid;
				destination.Status = source.Status;
				destination.Modified = source.Modified;
				destination.Order = source.Order;
				destination.FileId = source.FileId;
				destination.RetryCount = source.RetryCount;
				destination.IsSent = source.IsSent;
				destination.NextTry = source.NextTry;
			}
			catch (Exception e)
			{
				Log.Error(e, "");
				throw;
			}
			return Task.FromResult(destination);
		}

		/// <summary>
		/// Map list from to entity
		/// </summary>
		/// <param name="contextGuid"></param>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		/// <param name="tranName"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		public Task<List<UploadFilePart>?> MapListAsync(string contextGuid, IEnumerable<UploadFilePartBusiness>? source, List<UploadFilePart>? destination = null, string tranName = "", CancellationToken token = default)
		{
			return source.MapListAsync(contextGuid, this, destination, tranName);
		}

		/// <summary>
		/// Map list to business
		/// </summary>
		/// <param name="contextGuid"></param>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		/// <param name="tranName"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		public Task<List<UploadFilePartBusiness>?> MapListAsync(string contextGuid, IEnumerable<UploadFilePart>? source, List<UploadFilePartBusiness>? destination = null, string tranName = "", CancellationToken token = default)
		{
			return source.MapListAsync(contextGuid, this, destination, tranName);
		}
	}
}
