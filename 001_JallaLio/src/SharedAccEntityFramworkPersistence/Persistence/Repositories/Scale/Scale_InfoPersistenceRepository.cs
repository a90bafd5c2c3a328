/*
 * Connects the Scale_Info database entity to Scale_InfoBusiness on top of the generic
 * PersistenceRepository base. A single nested mapper is exposed as both MapFromDatabase and
 * MapToDatabase and copies the listed fields directly in each direction. The list overloads
 * delegate to MapperUtilities.MapListAsync. Dispose clears the mapper and disposes the base, but
 * unlike simple log-and-swallow handling it lets cancellations escape.
 */
using JallaLio;
using JallaLio.Persistence;
using EntityCache.Business.Scale;
using EntityCache.Core.Repository.Scale;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Scale;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
	/// <summary>
	/// Mapping, the control-column flags and disposal are the only members added here; the rest of
	/// the repository comes from the base class.
	/// </summary>
	internal class Scale_InfoPersistenceRepository : PersistenceRepository<Scale_InfoBusiness, Scale_Info>, IScale_InfoRepository
	{

		#region MapFromDatabase
		/// <summary>
		/// Map from Scale_Info
		/// </summary>
		public override IItemAsyncMapper<Scale_Info, Scale_InfoBusiness> MapFromDatabase => Mapper;
		/// <summary>
		/// Map to Scale_Info
		/// </summary>
		public override IItemAsyncMapper<Scale_InfoBusiness, Scale_Info> MapToDatabase => Mapper;
		#endregion

		#region HasControlColumn
		/// <summary>
		/// Both flags are true, telling the base class that this table has status and modified
		/// control columns.
		/// </summary>
		public override bool HasStatus => true;
		public override bool HasModified => true;
		#endregion

		#region Properties
		/// <summary>
		/// The mapper lives as long as the repository, and only Dispose replaces it, setting it to
		/// null.
		/// </summary>
		private mapper Mapper { get; set; } = new mapper();
		#endregion

		/// <summary>
		/// Construction only forwards the context holder to the base.
		/// </summary>
		public Scale_InfoPersistenceRepository(ContextHolder db)
			: base(db)
		{
		}

		#region Dispose
		/// <summary>
		/// IsDisposed is publicly readable and privately set, and it is raised before cleanup so
		/// later calls return immediately.
		/// </summary>
		public bool IsDisposed { get; private set; }
		public override void Dispose()
		{
			try
			{
				if (IsDisposed)
					return;

				IsDisposed = true;

				// From here on, both mapping properties return null.
				Mapper = null;

				base.Dispose();
			}
			catch (OperationCanceledException)
			{
				// An OperationCanceledException from base.Dispose propagates to the caller instead
				// of being logged.
				throw;
			}
			catch (System.Exception ex)
			{
				// Messages about a user cancellation or a closed connection are also rethrown as
				// OperationCanceledException. Every other failure is only logged with the
				// "Dispose" label and is not rethrown.
				if (ex.Message.Contains("Operation cancelled by user.")
					|| ex.Message.Contains("Invalid operation. The connection is closed."))
				{
					throw new OperationCanceledException();
				}
				else
				{
					WebErrorLog.Instance.StartLog(ex, "", "Dispose");
				}
			}
		}
		#endregion

		#region Mapping
		/// <summary>
		/// Both directions live in one class, so the repository shares a single instance for
		/// reading and writing.
		/// </summary>
		private class mapper : IItemAsyncMapper<Scale_Info, Scale_InfoBusiness>, IItemAsyncMapper<Scale_InfoBusiness, Scale_Info>
		{
			#region MapAsync
			/// <summary>
			/// A null source yields null. A missing destination is created with contextGuid, and a
			/// supplied one is overwritten in place and returned.
			/// </summary>
			public Task<Scale_InfoBusiness> MapAsync(
				string contextGuid,
				Scale_Info source,
				Scale_InfoBusiness destination = null,
				string tranName = "",
				CancellationToken token = default)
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
						destination = new Scale_InfoBusiness(contextGuid);
					}

					// Only the assigned properties change, so anything else on a reused
					// destination object is left as it was.
					destination.ScaleGuid = source.ScaleGuid;
					destination.PortNumber = source.PortNumber;
					destination.TimerInterval = source.TimerInterval;
					destination.Name = source.Name;
					destination.ScaleGuid = source.ScaleGuid;
					destination.Deleted = source.Deleted;
					destination.IP = source.IP;
					destination.EndMessage = source.EndMessage;
					destination.ShopName = source.ShopName;
					destination.AccountingMemory = source.AccountingMemory;
					destination.AccountingDivision = source.AccountingDivision;
					destination.AccountingIP = source.AccountingIP;
					destination.MNGLock = source.MNGLock;
					destination.FactorNumber = source.FactorNumber;
					destination.ConnectionType = source.ConnectionType;
					destination.Model = source.Model;
					destination.Serial = source.Serial;
					destination.Description = source.Description;
					destination.AccountingDate = source.AccountingDate;
					destination.Guid = source.Guid;
					destination.AccountingID = source.AccountingID;

				}
				catch (OperationCanceledException)
				{
					// Cancellation goes out unchanged and unlogged.
					throw;
				}
				catch (System.Exception ex)
				{
					// The two message texts turn the error into a fresh OperationCanceledException
					// without logging it. Any other error is logged and then rethrown.
					if (ex.Message.Contains("Operation cancelled by user.")
						|| ex.Message.Contains("Invalid operation. The connection is closed."))
					{
						throw new OperationCanceledException();
					}
					else
					{
						WebErrorLog.Instance.StartLog(ex);
						throw;
					}
				}

				return Task.FromResult(destination);
			}

			/// <summary>
			/// The business-to-entity direction builds a new Scale_Info when no destination is
			/// given. The null rules are the same as in the other direction.
			/// </summary>
			public Task<Scale_Info> MapAsync(
				string contextGuid,
				Scale_InfoBusiness source,
				Scale_Info destination = null,
				string tranName = "",
				CancellationToken token = default)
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
						destination = new Scale_Info();
					}

					// This list of assignments mirrors the entity-to-business method, so a change
					// to one list needs the same change in the other.
					destination.ScaleGuid = source.ScaleGuid;
					destination.PortNumber = source.PortNumber;
					destination.TimerInterval = source.TimerInterval;
					destination.Name = source.Name;
					destination.ScaleGuid = source.ScaleGuid;
					destination.Deleted = source.Deleted;
					destination.IP = source.IP;
					destination.EndMessage = source.EndMessage;
					destination.ShopName = source.ShopName;
					destination.AccountingMemory = source.AccountingMemory;
					destination.AccountingDivision = source.AccountingDivision;
					destination.AccountingIP = source.AccountingIP;
					destination.MNGLock = source.MNGLock;
					destination.FactorNumber = source.FactorNumber;
					destination.ConnectionType = source.ConnectionType;
					destination.Model = source.Model;
					destination.Serial = source.Serial;
					destination.Description = source.Description;
					destination.AccountingDate = source.AccountingDate;
					destination.Guid = source.Guid;
					destination.AccountingID = source.AccountingID;
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (System.Exception ex)
				{
					if (ex.Message.Contains("Operation cancelled by user.")
						|| ex.Message.Contains("Invalid operation. The connection is closed."))
					{
						throw new OperationCanceledException();
					}
					else
					{
						WebErrorLog.Instance.StartLog(ex);
						throw;
					}
				}

				return Task.FromResult(destination);
			}
			#endregion

			#region MapListAsync
			public Task<List<Scale_InfoBusiness>> MapListAsync(
			string contextGuid,
			IEnumerable<Scale_Info> source,
			List<Scale_InfoBusiness> destination = null,
			string tranName = "",
			CancellationToken token = default)
			{
				// The cast selects the entity-to-business interface for the helper. The short
				// value 20 is forwarded as given.
				return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<Scale_Info, Scale_InfoBusiness>)this, destination, tranName,(short)20);
			}

			public Task<List<Scale_Info>> MapListAsync(
				string contextGuid,
				IEnumerable<Scale_InfoBusiness> source,
				List<Scale_Info> destination = null,
				string tranName = "",
				CancellationToken token = default)
			{
				// Same delegation for converting a list of business objects back to entities.
				return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<Scale_InfoBusiness, Scale_Info>)this, destination, tranName, (short)20);
			}
			#endregion
		}
		#endregion

	}
}
