/*
 * Converts suggested bank account records in both directions between the cache-side business
 * object and the SQL Server entity for the enclosing repository. Guid, Modified, ShobeCode,
 * AccountNo and BankName are copied in both directions, and the business direction also sets the
 * context. Results come back as completed tasks. A null source yields null, and exceptions are
 * logged and rethrown unless they are cancellations.
 */
namespace JallaLio.Persistence.Repositories
{
	using System;
	using EntityCache.Business;
	using PacketParser.Entities;
	using PacketParser.Mapping;
	using System.Threading;
	using System.Threading.Tasks;
	using EntityCache.Core.Repository;
	using PersistenceRepository = JallaLio.Persistence.SqlServers.PersistenceRepository<EntityCache.Business.SuggestedBankBusiness, JallaLio.Entities.SuggestedBank>;

	internal partial class SuggestedBankPersistenceRepository : PersistenceRepository, ISuggestedBankRepository
	{
		/// <summary>
		/// One stateless instance serves both directions through the two interface implementations.
		/// </summary>
		private class mapper : IItemAsyncMapper<SuggestedBankBusiness, Entities.SuggestedBank>
			, IItemAsyncMapper<Entities.SuggestedBank, SuggestedBankBusiness>
		{
			public Task<Entities.SuggestedBank> MapAsync(string contextGuid, SuggestedBankBusiness source, Entities.SuggestedBank destination = null
				, string tranName = "", CancellationToken token = default)
			{
				using (new JaegerMonitor(nameof(MapAsync)))
				{
					try
					{
						// No destination object is created or changed when the source is null.
						if (source is null)
						{
							destination = null;
							return Task.FromResult(destination);
						}
						// When a destination is given, it is filled and returned as the result, so
						// the caller sees the changes on its own object.
						if (destination is null)
							destination = new Entities.SuggestedBank();


						destination.Guid = source.Guid;
						destination.Modified = source.Modified;
						destination.ShobeCode = source.ShobeCode;
						destination.AccountNo = source.AccountNo;
						destination.BankName = source.BankName;
					}
					catch (OperationCanceledException)
					{
						// Rethrown here so that cancellation is not logged by the handler below.
						throw;
					}
					catch (System.Exception ex)
					{
						// An exception whose message includes the cancellation text is reported as
						// OperationCanceledException instead, with the original not attached.
						if (ex.Message.Contains("Operation cancelled by user."))
							throw new OperationCanceledException();
						// Every other exception is logged, then rethrown with its original stack
						// trace.
						WebErrorLog.Instance.StartLog(ex);
						throw;
					}
					return Task.FromResult(destination);
				}
			}

			public Task<SuggestedBankBusiness> MapAsync(string contextGuid, Entities.SuggestedBank source, SuggestedBankBusiness destination = null
				   , string tranName = "", CancellationToken token = default)
			{
				using (new JaegerMonitor(nameof(MapAsync)))
				{
					try
					{
						if (source is null)
						{
							destination = null;
							return Task.FromResult(destination);
						}

						if (destination is null)
							destination = new SuggestedBankBusiness(contextGuid);
						// The context is reassigned even on a reused business object, which ties
						// the result to this call's context.
						destination.ContextGuid = contextGuid;
						destination.Guid = source.Guid;
						destination.Modified = source.Modified;
						destination.ShobeCode = source.ShobeCode;
						destination.AccountNo = source.AccountNo;
						destination.BankName = source.BankName;
					}
					catch (OperationCanceledException)
					{
						throw;
					}
					catch (System.Exception ex)
					{
						if (ex.Message.Contains("Operation cancelled by user."))
							throw new OperationCanceledException();
						WebErrorLog.Instance.StartLog(ex);
						throw;
					}
					return Task.FromResult(destination);
				}
			}
		}
	}
}
