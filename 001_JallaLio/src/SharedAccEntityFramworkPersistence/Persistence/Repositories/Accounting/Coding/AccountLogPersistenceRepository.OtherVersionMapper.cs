/*
 * Converts account log records both ways between the cache layer's AccountLogBusiness object and
 * the stored Entity Framework AccountLog entity, inside AccountLogPersistenceRepository. Each
 * MapAsync overload returns null for a null source, otherwise fills the destination it was given
 * or a new one, and copies the same eleven fields one for one with no conversion. The copying runs
 * synchronously and is handed back as an already completed task. contextGuid is used only on the
 * business side, and tranName and the token are not read.
 */
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Coding;
using Microsoft.EntityFrameworkCore;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Coding
{
	class AccountLogPersistenceRepository : PersistenceRepository<AccountLogBusiness, Entities.Accounting.Coding.AccountLog>, IAccountLogRepository
	{
		/// <summary>
		/// One class implements both mapping directions, and the compiler picks the overload from
		/// the static type of the source argument.
		/// </summary>
		class mapper : IItemAsyncMapper<AccountLogBusiness, Entities.Accounting.Coding.AccountLog>, IItemAsyncMapper<Entities.Accounting.Coding.AccountLog, AccountLogBusiness>
		{
			public Task<Entities.Accounting.Coding.AccountLog> MapAsync(string contextGuid, AccountLogBusiness source, Entities.Accounting.Coding.AccountLog destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
			{
				try
				{
					if (source == null)
					{
						// Null in gives null out, even when a destination was passed; that passed
						// object is left as it was.
						destination = null;
						return Task.FromResult(destination);
					}

					if (destination == null)
					{
						// When the caller passes a destination, its fields are overwritten in
						// place and that same reference is returned.
						destination = new Entities.Accounting.Coding.AccountLog();
					}

					destination.Guid = source.Guid;
					destination.MoeinGuid = source.MoeinGuid;
					destination.TafsilGuid = source.TafsilGuid;
					destination.Date = source.Date;
					destination.NewAccount = source.NewAccount;
					destination.OldAccount = source.OldAccount;
					destination.DebuggerInfo = source.DebuggerInfo;
					destination.Action = source.Action;
					destination.Modified = source.Modified;
					destination.AsGuid = source.AsGuid;
					destination.AsType = source.AsType;

				}
				catch (Exception e)
				{
					// The error is logged and not rethrown, so the caller still gets the
					// destination, filled only up to the assignment that failed.
					Serilog.Log.Error(e, "");
				}
				return Task.FromResult(destination);
			}

			public Task<AccountLogBusiness> MapAsync(string contextGuid, Entities.Accounting.Coding.AccountLog source, AccountLogBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
						// The constructor already takes contextGuid, but ContextGuid is assigned
						// again below so a reused destination also carries the current context.
						destination = new AccountLogBusiness(contextGuid);
					}

					destination.ContextGuid = contextGuid;
					destination.Guid = source.Guid;
					destination.MoeinGuid = source.MoeinGuid;
					destination.TafsilGuid = source.TafsilGuid;
					destination.Date = source.Date;
					destination.NewAccount = source.NewAccount;
					destination.OldAccount = source.OldAccount;
					destination.DebuggerInfo = source.DebuggerInfo;
					destination.Action = source.Action;
					destination.Modified = source.Modified;
					destination.AsGuid = source.AsGuid;
					destination.AsType = source.AsType;

				}
				catch (Exception e)
				{
					// As in the other direction, a failure is only logged, and a partly filled
					// business object comes back.
					Serilog.Log.Error(e, "");
				}
				return Task.FromResult(destination);
			}
		}
	}
}
