/*
 * Persists attendance leave records between the business model AttPersonLeaveBusiness and the
 * database entity AttPersonLeave, on top of the shared sync repository base. A single nested
 * mapper object converts in both directions and is exposed through both MapFromDatabase and
 * MapToDatabase. GetAllNotSentAsync opens a context, possibly inside a named transaction, and
 * collects the Guids of rows still waiting to reach the server. It closes that context itself only
 * when no transaction name was given.
 */
using EntityCache.Business.Attendance;
using EntityCache.Core.Repository.Attendance;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Attendance;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using ServerStatus = PacketParser.Entities.ServerStatusForClient;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Attendance
{
	internal class AttPersonLeavePersistanceRepository : JallaLio.Persistence.PersistenceSyncRepository<AttPersonLeaveBusiness, AttPersonLeave>, IAttPersonLeaveRepository
	{

		#region Ctor
		/// <summary>
		/// Set by Dispose so that a second call returns at once; IsDisposed reports true if either
		/// this flag or the base flag is set.
		/// </summary>
		bool _isDisposed;
		#endregion

		#region Properties
		/// <summary>
		/// Dispose sets this to null, so both map properties return null after disposal.
		/// </summary>
		private mapper Mapper { get; set; } = new mapper();
		public override IItemAsyncMapper<AttPersonLeave, AttPersonLeaveBusiness> MapFromDatabase
		{
			get { return Mapper; }
		}
		public override IItemAsyncMapper<AttPersonLeaveBusiness, AttPersonLeave> MapToDatabase
		{
			get { return Mapper; }
		}
		/// <summary>
		/// Both flags are fixed at true; the entity carries ServerStatus and Modified fields, which
		/// the mapper copies in both directions.
		/// </summary>
		public override bool HasStatus
		{
			get { return true; }
		}
		public override bool HasModified
		{
			get { return true; }
		}
		public bool IsDisposed { get { return base.IsDisposed || _isDisposed; } }



		#endregion

		#region Ctor
		public AttPersonLeavePersistanceRepository(JallaLio.ContextHolder dbContext) : base(dbContext)
		{
		}
		#endregion
		/// <summary>
		/// The flag is set before base.Dispose runs, so a throwing base dispose is not retried on a
		/// later call. Any exception is logged and swallowed, not rethrown.
		/// </summary>
		public override void Dispose()
		{
			try
			{
				if (_isDisposed == true) return;
				_isDisposed = true;
				Mapper = null;
				base.Dispose();
			}
			catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
		}
		/// <summary>
		/// Returns the Guids of rows not yet sent, or null when none match. Callers must check for
		/// null rather than for an empty list.
		/// </summary>
		public async override Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
		{
			token.ThrowIfCancellationRequested();

			using (new JaegerMonitor())

			{

				// With a non-empty tranName the context belongs to the caller's transaction, which
				// is why the finally block leaves it open in that case.
				var context = (Att_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);

				try
				{
					// Rows whose status is New, CanceledBefore or Failure all count as not sent.
					// For example, three rows with New, Failure and any other status yield two
					// Guids.
					var list = context.AttPersonLeaves.Where(x => x.ServerStatus == ServerStatus.New || x.ServerStatus == ServerStatus.CanceledBefore || x.ServerStatus == ServerStatus.Failure)?.ToList();
					if (list?.Count <= 0) return null;
					return list?.Select(q => q.Guid)?.ToList();

				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{

					// These two messages are treated as cancellation, so a closed connection
					// surfaces to callers the same way as a cancelled token. Any other error is
					// logged and rethrown unchanged.
					if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
					{
						throw new OperationCanceledException();
					}
					WebErrorLog.Instance.StartLog(ex);
					throw;
				}
				finally
				{
					if (String.IsNullOrEmpty(tranName))
					{
						await context.DisposeAsync(nameof(GetAllNotSentAsync)).ConfigureAwait(false);
					}
				}
			}
		}

		#region Class Methods

		#endregion

		#region Mapper
		/// <summary>
		/// Implements both mapping interfaces, so one instance handles business-to-database and
		/// database-to-business conversion.
		/// </summary>
		private class mapper : IItemAsyncMapper<AttPersonLeaveBusiness, AttPersonLeave>, IItemAsyncMapper<AttPersonLeave, AttPersonLeaveBusiness>
		{
			/// <summary>
			/// A null source gives a null result. A supplied destination is overwritten field by
			/// field; otherwise a new entity is created. The work is synchronous and wrapped in a
			/// completed task.
			/// </summary>
			public Task<AttPersonLeave> MapAsync(string contextGuid, AttPersonLeaveBusiness source, AttPersonLeave destination = null, string tranName = "", CancellationToken token = default)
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
						destination = new AttPersonLeave();
					}

					destination.Guid = source.Guid;
					destination.PersonGuid = source.PersonGuid;
					destination.LeaveStatus = source.LeaveStatus;
					destination.DateFrom = source.DateFrom;
					destination.DateTo = source.DateTo;
					destination.Reason = source.Reason;
					destination.Type = source.Type;
					destination.ManagerDate = source.ManagerDate;
					destination.ManagerMessage = source.ManagerMessage;
					destination.Modified = source.Modified;
					destination.Kind = source.Kind;
					destination.RequestDate = source.RequestDate;
					destination.DeliveryDate = source.DeliveryDate;
					destination.DeliveryId = source.DeliveryId;
					destination.DeliveryMessage = source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage;
					destination.ServerStatus = source.ServerStatus;
					destination.HostRefrenced = source.HostRefrenced;
					destination.Quiddity = source.Quiddity;
					return Task.FromResult(destination);
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
					if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
					{
						throw new OperationCanceledException();
					}
					WebErrorLog.Instance.StartLog(ex);
					throw;
				}
			}

			/// <summary>
			/// Besides copying the same fields, this sets ContextGuid on the destination, so a
			/// reused business object is rebound to the calling context.
			/// </summary>
			public Task<AttPersonLeaveBusiness> MapAsync(string contextGuid, AttPersonLeave source, AttPersonLeaveBusiness destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}
					if (destination == null) destination = new AttPersonLeaveBusiness(contextGuid);
					destination.ContextGuid = contextGuid;
					destination.Guid = source.Guid;
					destination.PersonGuid = source.PersonGuid;
					destination.LeaveStatus = source.LeaveStatus;
					destination.DateFrom = source.DateFrom;
					destination.DateTo = source.DateTo;
					destination.Reason = source.Reason;
					destination.Type = source.Type;
					destination.ManagerDate = source.ManagerDate;
					destination.ManagerMessage = source.ManagerMessage;
					destination.Modified = source.Modified;
					destination.Kind = source.Kind;
					destination.RequestDate = source.RequestDate;
					destination.DeliveryDate = source.DeliveryDate;
					destination.DeliveryId = source.DeliveryId;
					destination.DeliveryMessage = source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage;
					destination.ServerStatus = source.ServerStatus;
					destination.HostRefrenced = source.HostRefrenced;
					destination.Quiddity = source.Quiddity;

					return Task.FromResult(destination);
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
					if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
					{
						throw new OperationCanceledException();
					}
					WebErrorLog.Instance.StartLog(ex);
					throw;
				}
			}
			/// <summary>
			/// List mapping is delegated to MapperUtilities, which uses this mapper for each item
			/// with at most 20 mapping tasks at a time.
			/// </summary>
			public Task<List<AttPersonLeave>> MapListAsync(string contextGuid, IEnumerable<AttPersonLeaveBusiness> source, List<AttPersonLeave> destination = null, string tranName = "", CancellationToken token = default)
			{
				// Note: Increase NumberOfMap in case of needmore tasks
				return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
			}
			/// <summary>
			/// Same delegation as the other list overload, in the database-to-business direction,
			/// with the same limit of 20 tasks.
			/// </summary>
			public Task<List<AttPersonLeaveBusiness>> MapListAsync(string contextGuid, IEnumerable<AttPersonLeave> source, List<AttPersonLeaveBusiness> destination = null, string tranName = "", CancellationToken token = default)
			{
				// Note: Increase NumberOfMap in case of needmore tasks
				return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
			}
		}

		#endregion
	}
}
