/*
 * Stores and loads phone book records through Entity Framework, keeping each record's phone
 * numbers in step through a second repository that shares the same ContextHolder. SaveAsync needs
 * a named transaction. It upserts the main row, deletes every stored number for that record and
 * writes back the item's current list, stopping at the first error that ReturnedSaveFuncInfo
 * reports. GetAsync finds the row by key, maps it to a business object and passes that object to
 * the number repository's GetAllAsync. One private mapper instance serves all three mapping
 * directions, and Dispose releases it together with the number repository.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.PhoneBook;
using EntityCache.Core.Repository.Accounting.PhoneBook;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.PhoneBook;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.PhoneBookClasses
{
    /// <summary>
    /// Abstract: the filtered report query GetAllAsync is left to derived classes, while saving,
    /// single loads and mapping are shared here.
    /// </summary>
    internal abstract class PhoneBookPersistenceRepositoryBase : PersistenceRepository<PhoneBookBusiness, Entities.Accounting.PhoneBook.PhoneBook>, IPhoneBookRepository, IDisposable
    {
		/// <summary>
		/// Created in the constructor on the same db holder as this repository, so number changes
		/// go through the same context and transaction; released in Dispose.
		/// </summary>
		private PhoneBookNumberPersistenceRepository _phoneBookNumbers;
		public bool IsDisposed { get; private set; }
		/// <summary>
		/// Both flags report true, matching the mapper, which copies Status and Modified in every
		/// direction.
		/// </summary>
		public override bool HasStatus { get => true; }
		public override bool HasModified { get => true; }
		/// <summary>
		/// Implements all three mapping interfaces; set to null on Dispose, so the mapping
		/// properties below return null after disposal.
		/// </summary>
		private mapper Mapper { get; set; } = new mapper();
		public override IItemAsyncMapper<Entities.Accounting.PhoneBook.PhoneBook, PhoneBookBusiness> MapFromDatabase { get => Mapper; }
		public override IItemAsyncMapper<PhoneBookBusiness, Entities.Accounting.PhoneBook.PhoneBook> MapToDatabase { get => Mapper; }
		/// <summary>
		/// Not an override; report mapping is exposed for derived classes' report queries.
		/// </summary>
		public IItemAsyncMapper<Entities.Accounting.PhoneBook.PhoneBook, PhoneBookReportBusiness> MapToReport { get => Mapper; }

		public abstract Task<IEnumerable<PhoneBookReportBusiness>> GetAllAsync(PacketParser.Filters.Global.PhoneBookFilter filter, CancellationToken token, string tranName = "");
		public PhoneBookPersistenceRepositoryBase(ContextHolder db) : base(db)
		{
			_phoneBookNumbers = new PhoneBookNumberPersistenceRepository(db);
		}

		public override void Dispose()
		{
			try
			{
				// IsDisposed is set before anything is released, so a second call returns at once
				// even if the first one failed partway.
				if (IsDisposed)
					return;

				IsDisposed = true;
				Mapper = null;
				_phoneBookNumbers?.Dispose();
				_phoneBookNumbers = null;
				base.Dispose();
			}
			catch (Exception ex)
			{
				// Failures during disposal are only logged, never rethrown.
				WebErrorLog.Instance.StartLog(ex);
			}
		}

		public override async Task<ReturnedSaveFuncInfo> SaveAsync(PhoneBookBusiness item, CancellationToken token, string tranName)
		{
			// An empty name is rejected as well as null, because the save must run inside a
			// caller-owned transaction.
			if (string.IsNullOrEmpty(tranName))
				throw new ArgumentNullException(nameof(tranName));

			var returnedData = new ReturnedSaveFuncInfo();
			try
			{
				// The context is not disposed here; it belongs to the named transaction and the
				// caller.
				var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName: tranName).ConfigureAwait(false);

				// The key is fixed before mapping so that the entity row and the RemoveRangeAsync
				// call below use the same Guid.
				if (item.Guid == Guid.Empty)
					item.Guid = Guid.NewGuid();

				var data = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);

				// Upsert keyed by the entity's Guid; a new Guid from above results in an insert.
				returnedData.AddReturnedValue(await context.AddOrUpdateAsync(data, data.Guid).ConfigureAwait(false));

				if (returnedData.HasError)
					return returnedData;

				// Numbers are replaced, not merged: all rows for this record are removed first, so
				// an item whose NumbersList is empty ends with no stored numbers.
				returnedData.AddReturnedValue(await _phoneBookNumbers.RemoveRangeAsync(item.Guid, token, tranName).ConfigureAwait(false));

				if (returnedData.HasError)
					return returnedData;

				// Skipped when the list is null or empty; the removal above has already run.
				if (item?.NumbersList?.Any() == true)
				{
					returnedData.AddReturnedValue(await _phoneBookNumbers.SaveRangeAsync(item.NumbersList, token, tranName).ConfigureAwait(false));
				}
			}
			catch (OperationCanceledException)
			{
                // Cancellation propagates to the caller instead of being recorded as a save error.
                throw;
			}
			catch (Exception ex)
			{
				// Any other failure is logged and added to the result, so callers detect it
				// through HasError rather than an exception.
				WebErrorLog.Instance.StartLog(ex);
				returnedData.AddReturnedValue(ex);
			}
			return returnedData;
		}

		public override async Task<PhoneBookBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
		{
			// Taken outside the try so the finally block can reach it; without a transaction name
			// this is a context owned by this call.
			var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName: tranName).ConfigureAwait(false);
			try
			{
				// Primary-key lookup; a missing row returns null without touching the numbers.
				var data = await context.PhoneBooks.FindAsync(guid).ConfigureAwait(false);

				if (data == null)
					return null;

				var mappedData = await MapFromDatabase.MapAsync(ContextGuid, data, null, tranName, token).ConfigureAwait(false);

				// The returned value is not used; the mapped object is what gets returned.
				await _phoneBookNumbers.GetAllAsync(mappedData, token, tranName).ConfigureAwait(false);

				return mappedData;
			}
			catch (OperationCanceledException)
			{
				throw;
			}
			catch (Exception ex)
			{
				// These two message texts are treated as cancellation and raised as
				// OperationCanceledException instead of being logged.
				if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
					throw new OperationCanceledException();

				WebErrorLog.Instance.StartLog(ex);
				throw;
			}
			finally
			{
				// Only a context obtained without a transaction name is disposed here; a
				// transaction context must stay open for the caller.
				if (string.IsNullOrEmpty(tranName))
					await context.DisposeAsync().ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Plain field-by-field copier; it never awaits, so every MapAsync returns an already
		/// completed task.
		/// </summary>
		private class mapper : IItemAsyncMapper<PhoneBookBusiness, Entities.Accounting.PhoneBook.PhoneBook>, IItemAsyncMapper<Entities.Accounting.PhoneBook.PhoneBook, PhoneBookBusiness>, IItemAsyncMapper<Entities.Accounting.PhoneBook.PhoneBook, PhoneBookReportBusiness>
		{
			public Task<Entities.Accounting.PhoneBook.PhoneBook> MapAsync(string contextGuid, PhoneBookBusiness source, Entities.Accounting.PhoneBook.PhoneBook destination = null, string tranName = "", CancellationToken token = default)
			{
				// Scoped to this mapping call and disposed when it returns or throws.
				using (var jaeger = new JaegerMonitor())
				{
					try
					{
						// A null source maps to null rather than an empty entity.
						if (source is null)
						{
							destination = null;
							return Task.FromResult(destination);
						}

						// A destination the caller supplies is overwritten in place; otherwise a
						// new entity is created.
						if (destination is null)
							destination = new Entities.Accounting.PhoneBook.PhoneBook();


						destination.Guid = source.Guid;
						destination.Modified = source.Modified;						
						destination.Status = source.Status;
						
						destination.TitleGuid = source.TitleGuid; 
						destination.Name = source.Name; 
						destination.Family = source.Family; 
						destination.Company = source.Company; 
						destination.Date = source.Date; 
						destination.Description = source.Description; 
						destination.Zip = source.Zip; 
						destination.Address1 = source.Address1; 
						destination.Address2 = source.Address2; 


						return Task.FromResult(destination);
					}
					catch (System.OperationCanceledException)
					{
						throw;
					}
					catch (Exception ex)
					{
						if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
							throw new System.OperationCanceledException();

						PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
						throw;
					}
				}
			}

			public Task<PhoneBookBusiness> MapAsync(string contextGuid, Entities.Accounting.PhoneBook.PhoneBook source, PhoneBookBusiness destination = null, string tranName = "", CancellationToken token = default)
			{
				using (var jaeger = new JaegerMonitor())
				{
					try
					{
						if (source is null)
						{
							destination = null;
							return Task.FromResult(destination);
						}

						if (destination is null)
							destination = new PhoneBookBusiness(contextGuid );


						// Set even when a destination was passed in, so a reused object takes this
						// call's context.
						destination.ContextGuid = contextGuid;
						destination.Guid = source.Guid;
						destination.Modified = source.Modified;						
						destination.Status = source.Status;
						
						destination.TitleGuid = source.TitleGuid; 
						destination.Name = source.Name; 
						destination.Family = source.Family; 
						destination.Company = source.Company; 
						destination.Date = source.Date; 
						destination.Description = source.Description; 
						destination.Zip = source.Zip; 
						destination.Address1 = source.Address1; 
						destination.Address2 = source.Address2; 


						// A freshly loaded object is marked unchanged, so it is not treated as
						// edited until modified.
						destination.ChangeStatus = PacketParser.Entities.EntityChangeSt.None;

						return Task.FromResult(destination);
					}
					catch (System.OperationCanceledException)
					{
						throw;
					}
					catch (Exception ex)
					{
						if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
							throw new System.OperationCanceledException();

						PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
						throw;
					}
				}
			}

			/// <summary>
			/// Copies the same fields as the other directions but sets neither ContextGuid nor
			/// ChangeStatus.
			/// </summary>
			public Task<PhoneBookReportBusiness> MapAsync(string contextGuid, Entities.Accounting.PhoneBook.PhoneBook source, PhoneBookReportBusiness destination = null, string tranName = "", CancellationToken token = default)
			{
				using (var jaeger = new JaegerMonitor())
				{
					try
					{
						if (source is null)
						{
							destination = null;
							return Task.FromResult(destination);
						}

						if (destination is null)
							destination = new PhoneBookReportBusiness();


						destination.Guid = source.Guid;
						destination.Modified = source.Modified;						
						destination.Status = source.Status;
						
						destination.TitleGuid = source.TitleGuid; 
						destination.Name = source.Name; 
						destination.Family = source.Family; 
						destination.Company = source.Company; 
						destination.Date = source.Date; 
						destination.Description = source.Description; 
						destination.Zip = source.Zip; 
						destination.Address1 = source.Address1; 
						destination.Address2 = source.Address2; 


						return Task.FromResult(destination);
					}
					catch (System.OperationCanceledException)
					{
						throw;
					}
					catch (Exception ex)
					{
						if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
							throw new System.OperationCanceledException();

						PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
						throw;
					}
				}
			}

			public Task<List<Entities.Accounting.PhoneBook.PhoneBook>> MapListAsync(string contextGuid, IEnumerable<PhoneBookBusiness> source, List<Entities.Accounting.PhoneBook.PhoneBook> destination = null, string tranName = "", CancellationToken token = default)
			{
				// Delegates to the list extension, handing this mapper in for each element; the
				// cancellation token is not forwarded.
				return source.MapListAsync(contextGuid						 , this, destination, tranName);
			}

			public Task<List<PhoneBookBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.PhoneBook.PhoneBook> source, List<PhoneBookBusiness> destination = null, string tranName = "", CancellationToken token = default)
			{
				// Same delegation for entity to business lists.
				return source.MapListAsync(contextGuid						 , this, destination, tranName);
			}

			public Task<List<PhoneBookReportBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.PhoneBook.PhoneBook> source, List<PhoneBookReportBusiness> destination = null, string tranName = "", CancellationToken token = default)
			{
				// Same delegation for entity to report lists.
				return source.MapListAsync(contextGuid											 , this, destination, tranName);
			}



		}
	}
}
