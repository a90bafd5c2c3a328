/*
 * Maps account rows between three shapes inside AccountPersistenceRepository: the AccountBusiness
 * object, the stored AccountClass entity and the WebAccount packet type. Business and web objects
 * both map into AccountClass with the same field list. AccountClass maps back only into a business
 * object. Each overload returns null for a null source and otherwise fills the given destination
 * or a new one. Exceptions are logged and then rethrown, so a failed mapping reaches the caller as
 * an exception instead of a half-filled object.
 */
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Core.Repository.Accounting.Coding;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;
using SharedAccEntityFramworkPersistence.Entities.Factor;
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Coding
{
	class AccountPersistenceRepository : PersistenceSyncRepository<AccountBusiness, Entities.Accounting.Coding.AccountClass>, IAccountRepository
	{
		/// <summary>
		/// WebAccount appears only as a source type, so web data flows into the entity but never
		/// back out through this class.
		/// </summary>
		class mapper : IItemAsyncMapper<AccountBusiness, AccountClass>, IItemAsyncMapper<AccountClass, AccountBusiness>, IItemAsyncMapper<WebAccount, AccountClass>
		{
			public Task<AccountClass> MapAsync(string contextGuid, AccountBusiness source, AccountClass destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
			{
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}

					if (destination == null)
					{
						destination = new AccountClass();
					}

					destination.Guid = source.Guid;
					destination.MoeinGuid = source.MoeinGuid;
					destination.TafsilGuid = source.TafsilGuid;
					destination.Account = source.Account;
					destination.Status = source.Status;
					destination.Modified = source.Modified;
					destination.ServerStatus = source.ServerStatus;
					destination.DeliveryId = source.DeliveryId;
					// The three text fields are changed from null to "" before storing, so entity
					// rows hold empty strings rather than nulls. DeliveryDate and the remaining
					// values are copied as they are.
					destination.DeliveryMessage = source.DeliveryMessage == null ? "" : source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage == null ? "" : source.DeliveryShortMessage;
					destination.HostRefrenced = source.HostRefrenced == null ? "" : source.HostRefrenced;
					destination.DeliveryDate = source.DeliveryDate;

				}
				catch (Exception e)
				{
					Serilog.Log.Error(e, "");
					// The bare throw keeps the original stack trace after logging, so callers see
					// the real failure point.
					throw;
				}
				return Task.FromResult(destination);
			}

			public Task<AccountBusiness> MapAsync(string contextGuid, AccountClass source, AccountBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
			{
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}

					if (destination == null)
					{
						// Only a newly created business object carries contextGuid; a destination
						// passed in keeps whatever ContextGuid it already had, because this
						// overload never assigns it.
						destination = new AccountBusiness(contextGuid);
					}

					destination.Guid = source.Guid;
					destination.MoeinGuid = source.MoeinGuid;
					destination.TafsilGuid = source.TafsilGuid;
					destination.Account = source.Account;
					destination.Status = source.Status;
					destination.Modified = source.Modified;
					destination.ServerStatus = source.ServerStatus;
					destination.DeliveryId = source.DeliveryId;
					// On the way back only HostRefrenced gets the null-to-empty step, while
					// DeliveryMessage and DeliveryShortMessage pass through as stored, null
					// included.
					destination.DeliveryMessage = source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage;
					destination.HostRefrenced = source.HostRefrenced == null ? "" : source.HostRefrenced;
					destination.DeliveryDate = source.DeliveryDate;

				}
				catch (Exception e)
				{
					Serilog.Log.Error(e, "");
					throw;
				}
				return Task.FromResult(destination);
			}

			/// <summary>
			/// Builds the stored entity straight from the web packet type, applying the same
			/// null-to-empty rule to the three text fields as the business-to-entity overload.
			/// </summary>
			public Task<AccountClass> MapAsync(string contextGuid, WebAccount source, AccountClass destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
			{
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}

					if (destination == null)
					{
						destination = new AccountClass();
					}


					destination.Guid = source.Guid;
					destination.MoeinGuid = source.MoeinGuid;
					destination.TafsilGuid = source.TafsilGuid;
					destination.Account = source.Account;
					destination.Status = source.Status;
					destination.Modified = source.Modified;
					destination.ServerStatus = source.ServerStatus;
					destination.DeliveryId = source.DeliveryId;
					destination.DeliveryMessage = source.DeliveryMessage == null ? "" : source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage == null ? "" : source.DeliveryShortMessage;
					destination.HostRefrenced = source.HostRefrenced == null ? "" : source.HostRefrenced;
					destination.DeliveryDate = source.DeliveryDate;


				}
				catch (Exception e)
				{
					Serilog.Log.Error(e, "");
					throw;
				}
				return Task.FromResult(destination);
			}
		}
	}
}
