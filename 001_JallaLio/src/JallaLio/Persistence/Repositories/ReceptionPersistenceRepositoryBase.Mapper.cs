/*
 * Copies reception records from the business model into the database entity, and from the entity
 * into a report model. The business-to-entity mapper copies scalar fields and awaits getters for
 * Id2, FullName and, depending on the context's cache source, the account fields. It then hands
 * the check, cash, bank and transfer child lists to the child repositories' MapToDatabase mappers.
 * The list overloads pass each collection, with this mapper and the value 20, to the shared
 * MapListAsync extension. Both single-item mappers rethrow cancellation, turn two known connection
 * messages into OperationCanceledException, and log any other exception before rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;
using JallaLio.Entities.Details;
using JallaLio.Persistence;
using JallaLio.Persistence.Repositories.Accounting.Details;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Khazane;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Core.Repository.Accounting.Details;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories;

public abstract partial class
	ReceptionPersistenceRepositoryBase : IReceptionRepository,
	IEntityRepository<ReceptionBusiness, ReceptionReportBusiness>, IEditableDelivery, IDisposable
{
	private partial class mapper : IItemAsyncMapper<ReceptionBusiness, Reception>,
		IItemAsyncMapper<Reception, ReceptionBusiness>,
		IItemAsyncMapper<Reception, ReceptionReportBusiness>
	{
		/// <summary>
		/// Fills a Reception from a ReceptionBusiness. When a destination is given it is
		/// overwritten in place, so any entity field not assigned below keeps its earlier value.
		/// </summary>
		public async Task<Reception> MapAsync(string contextGuid, ReceptionBusiness source,
			Reception destination = null, string tranName = "",
			CancellationToken token = default(CancellationToken))
		{
			// Declared with using var, so the monitor is disposed only when the method returns or
			// throws, and it spans every awaited lookup below.
			using var jm = new JaegerMonitor(
				nameof(MapAsync),
				@"Persistence\Repositories\Accounting\Khazane\Reception\ReceptionPersistenceRepositoryBase.cs");
			try
			{
				// A null source yields null whatever destination was passed, so callers must
				// handle a null result.
				if (source == null)
				{
					destination = null;
					return destination;
				}

				if (destination == null)
				{
					destination = new Reception();
				}

				destination.Guid = source.Guid;
				destination.DeliveryStatus = source.DeliveryStatus;
				destination.IsChecked = source.IsChecked;
				destination.Source = source.Source;
				destination.Modified = source.Modified;
				destination.IsTemp = source.IsTemp;
				destination.AndroidIme = source.AndroidIme;
				destination.CpuSerial = source.CpuSerial;
				destination.Date = source.Date;
				destination.DateSabt = source.DateSabt;
				destination.Description = source.Description;
				destination.HddSerial = source.HddSerial;
				// Id2 and FullName come from async getters on the business object, using the
				// Khazane system and the caller's transaction name, not from plain properties.
				destination.Id2 = await source.GetId2Async(token, tranName).ConfigureAwait(false);
				destination.FullName = await source.GetFullNameAsync(EnSystem.Khazane, token, tranName).ConfigureAwait(false);
				destination.TafsilGuid = source.TafsilGuid;
				destination.UserGuid = source.UserGuid;
				destination.MoeinGuid = source.MoeinGuid;
				destination.Ip = source.Ip;
				destination.LkSerial = source.LkSerial;
				destination.SanadNo = source.SanadNo;
				destination.SanadSt = source.SanadSt;
				destination.Sum = source.Sum;
				destination.SumNaghd = source.SumNaghd;
				destination.SumBank = source.SumBank;
				destination.SumCheck = source.SumCheck;
				destination.SumEnteghal = source.SumEnteghal;
				// Account fields are resolved only when this context's cached source is not
				// ServerSharedApi. Otherwise a new entity keeps their default values and an
				// existing one keeps its old values.
				if (ClsCache.GetCache(contextGuid).Source !=
				    ENSource.ServerSharedApi)
				{
					destination.AfterAccount =
						await source.GetAfterAccountAsync(EnSystem.Khazane, token, tranName)
							.ConfigureAwait(false);
					destination.BeforeAccount =
						await source.GetBeforeAccountAsync(EnSystem.Khazane, token, tranName)
							.ConfigureAwait(false);
				}

				destination.Status = source.Status;
				destination.DependencyType = source.DependencyType;
				destination.ServerStatus = source.ServerStatus;
				destination.DeliveryDate = source.DeliveryDate;
				destination.DeliveryId = source.DeliveryId;
				destination.DeliveryMessage = source.DeliveryMessage;
				destination.DeliveryShortMessage = source.DeliveryShortMessage;
				destination.HostRefrenced = source.HostRefrenced;
				destination.PaymentMethod = source.PaymentMethod;
				destination.TransferDate = source.TransferDate;
				destination.StatusId = source.StatusId;
				destination.OrderGuid = source.OrderGuid;
				destination.OrderType = source.OrderType;
				destination.DateMoaser = source.DateMoaser;
				// A null MetaData leaves the destination's existing JSON string unchanged rather
				// than clearing it.
				if (source.MetaData != null)
				{
					destination.MetaData = source.MetaData.ToStringJson(false);
				}

				// The check repository field must be castable to
				// ReceptionCheckMasterPersistenceRepository to reach MapToDatabase. A failed cast
				// lands in the general catch and is logged. Each child list is mapped against a
				// List copy of the entity's current collection, and the mapped result replaces
				// that collection.
				destination.ListCheck = await ((ReceptionCheckMasterPersistenceRepository)_receptionCheckRepo)
					.MapToDatabase.MapListAsync(
						contextGuid,
						source.ListCheck,
						destination.ListCheck.ToList(),
						tranName, token)
					.ConfigureAwait(false);

				destination.ListNaghd = await _receptionNaghRepo.MapToDatabase.MapListAsync(
						contextGuid,
						source.ListNaghd,
						destination.ListNaghd.ToList(),
						tranName, token)
					.ConfigureAwait(false);

				destination.ListBank = await _receptionHavaleRepo.MapToDatabase.MapListAsync(
						contextGuid,
						source.ListBank,
						destination.ListBank.ToList(),
						tranName, token)
					.ConfigureAwait(false);

				// Only this child list uses a null-conditional call, so a null current collection
				// is passed on as a null destination. The three lists above call ToList directly
				// on their collections.
				destination.ListEnteghal = await _receptionEnteghalRepo.MapToDatabase.MapListAsync(
					contextGuid,
					source.ListEnteghal,
					destination.ListEnteghal?.ToList(),
					tranName, token).ConfigureAwait(false);

				// DateUtc is derived from Date, not copied from the source. ToUniversalTime treats
				// Local and Unspecified kinds as local time, so 10:00 local at UTC+03:30 becomes
				// 06:30 UTC. A Utc-kind value is kept as is.
				destination.DateUtc = destination.Date.ToUniversalTime();
				destination.TafsilGuid2 = source.TafsilGuid2;
				destination.TafsilGuid3 = source.TafsilGuid3;
				return destination;
			}
			catch (OperationCanceledException)
			{
				throw;
			}
			catch (Exception exception)
			{
				// These two messages are rethrown as plain OperationCanceledException without
				// logging, so callers treat a user cancel or a closed connection like token
				// cancellation.
				if (exception.Message.Contains("Operation cancelled by user.") ||
				    exception.Message.Contains("Invalid operation. The connection is closed."))
				{
					throw new OperationCanceledException();
				}

				// Every other exception is logged with this method and file name. The bare throw
				// then rethrows it with its original stack trace.
				WebErrorLog.Instance.StartLog(exception, "", nameof(MapAsync),
					@"Persistence\Repositories\Accounting\Khazane\Reception\ReceptionPersistenceRepositoryBase.cs");
				throw;
			}
		}

		/// <summary>
		/// Maps each business item through the MapAsync above by way of the shared extension,
		/// passing the optional destination list and 20 along with this mapper.
		/// </summary>
		public Task<List<Reception>> MapListAsync(string contextGuid,
			IEnumerable<ReceptionBusiness> source,
			List<Reception> destination = null,
			string tranName = "",
			CancellationToken token = default(CancellationToken))
		{
			return source.MapListAsync(contextGuid, this, destination, tranName, 20);
		}

		public Task<List<ReceptionBusiness>> MapListAsync(string contextGuid,
			IEnumerable<Reception> source,
			List<ReceptionBusiness> destination = null,
			string tranName = "",
			CancellationToken token = default(CancellationToken))
		{
			return source.MapListAsync(contextGuid, this, destination, tranName, 20);
		}

		/// <summary>
		/// Builds the report model from an entity and its navigation items. The body has no awaits,
		/// so it runs to completion synchronously.
		/// </summary>
		public async Task<ReceptionReportBusiness> MapAsync(string contextGuid, Reception source,
			ReceptionReportBusiness destination = null, string tranName = "",
			CancellationToken token = default(CancellationToken))
		{
			try
			{
				if (source == null)
				{
					destination = null;
					return destination;
				}

				if (destination == null)
				{
					destination = new ReceptionReportBusiness(contextGuid);
				}

				// Several fields are renamed here: Date becomes DateM, UserGuid becomes
				// CashierGuid, SumBank becomes SumHavale and SumCheck becomes SumChequeSh. Sum is
				// not copied.
				destination.DeliveryStatus = source.DeliveryStatus;
				destination.IsChecked = source.IsChecked;
				destination.Source = source.Source;
				destination.AndroidIme = source.AndroidIme;
				destination.CpuSerial = source.CpuSerial;
				destination.DateM = source.Date;
				destination.DateSabt = source.DateSabt;
				destination.Description = source.Description;
				destination.HddSerial = source.HddSerial;
				destination.Id2 = source.Id2;
				destination.TafsilGuid = source.TafsilGuid;
				destination.CashierGuid = source.UserGuid;
				destination.MoeinGuid = source.MoeinGuid;
				destination.Ip = source.Ip;
				destination.LkSerial = source.LkSerial;
				destination.HostRefrenced = source.HostRefrenced;
				destination.SanadNo = source.SanadNo;
				destination.SanadSt = source.SanadSt;
				destination.SumNaghd = source.SumNaghd;
				destination.SumHavale = source.SumBank;
				destination.SumChequeSh = source.SumCheck;
				destination.SumEnteghal = source.SumEnteghal;
				destination.AfterAccount = source.AfterAccount;
				destination.BeforeAccount = source.BeforeAccount;
				destination.Status = source.Status;
				destination.DependencyType = source.DependencyType;
				destination.DeliveryId = source.DeliveryId;
				destination.DeliveryMessage = source.DeliveryMessage;
				destination.DeliveryShortMessage = source.DeliveryShortMessage;
				destination.DeliveryDate = source.DeliveryDate;
				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				destination.IsTemp = source.IsTemp;
				destination.ServerStatus = source.ServerStatus;
				destination.PaymentMethod = source.PaymentMethod;
				destination.TransferDate = source.TransferDate;
				// StatusId is cast explicitly to int for the report model.
				destination.StatusId = (int)source.StatusId;
				// Only items of type Pos are totalled. For example, Pos items priced 100 and 50
				// plus another item priced 200 give 150. A null item collection short-circuits the
				// chain to 0.
				destination.SumBankPos = source.ReceptionHavaleItem?.Where(q => q.Type == ENHavaleType.Pos)
					.Sum(q => q.Price) ?? 0;
				// If the tafsil or cashier navigation item is null, the group falls back to
				// Guid.Empty and the cashier name stays null.
				destination.TafsilGroupGuid = source.TafsilItem?.TafsilGroupGuid ?? Guid.Empty;
				destination.CashierName = source.CashierItem?.Name;

				return destination;
			}
			catch (OperationCanceledException)
			{
				throw;
			}
			catch (Exception exception)
			{
				if (exception.Message.Contains("Operation cancelled by user.") ||
				    exception.Message.Contains("Invalid operation. The connection is closed."))
				{
					throw new OperationCanceledException();
				}

				WebErrorLog.Instance.StartLog(exception, "", nameof(MapAsync),
					@"Persistence\Repositories\Accounting\Khazane\Reception\ReceptionPersistenceRepositoryBase.cs");
				throw;
			}
		}

		/// <summary>
		/// Same as the overloads above, but each entity is mapped to a report model through the
		/// report MapAsync.
		/// </summary>
		public Task<List<ReceptionReportBusiness>> MapListAsync(string contextGuid,
			IEnumerable<Reception> source,
			List<ReceptionReportBusiness> destination = null,
			string tranName = "",
			CancellationToken token = default(CancellationToken))
		{
			return source.MapListAsync(contextGuid, this, destination, tranName, 20);
		}
	}
}
