/*
 * Connects the Scale_DateSH_H database entity to its Scale_DateSH_HBusiness counterpart on top of
 * the generic PersistenceRepository base. One nested mapper instance is handed to the base through
 * both MapFromDatabase and MapToDatabase, so the same object converts in both directions. Each
 * single-item MapAsync copies the five fields by plain assignment. The list overloads pass the
 * work to MapperUtilities.MapListAsync. Dispose clears the mapper before disposing the base, so
 * both mapping properties return null afterwards.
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
	/// This class adds only mapping, the two control-column flags and disposal; all other
	/// repository behaviour comes from the base class.
	/// </summary>
	internal class Scale_DateSH_HPersistenceRepository : PersistenceRepository<Scale_DateSH_HBusiness, Scale_DateSH_H>, IScale_DateSH_HRepository
	{

		#region MapFromDatabase
		/// <summary>
		/// Map from Scale_DateSH_H
		/// </summary>
		public override IItemAsyncMapper<Scale_DateSH_H, Scale_DateSH_HBusiness> MapFromDatabase => Mapper;
		/// <summary>
		/// Map to Scale_DateSH_H
		/// </summary>
		public override IItemAsyncMapper<Scale_DateSH_HBusiness, Scale_DateSH_H> MapToDatabase => Mapper;
		#endregion

		#region HasControlColumn
		/// <summary>
		/// Both flags are true, telling the base class that this table carries the status and
		/// modified control columns.
		/// </summary>
		public override bool HasStatus => true;
		public override bool HasModified => true;
		#endregion

		#region Properties
		/// <summary>
		/// A single mapper is created with the repository, and the private setter leaves Dispose as
		/// the only place that replaces it.
		/// </summary>
		private mapper Mapper { get; set; } = new mapper();
		#endregion

		/// <summary>
		/// The ContextHolder goes straight to the base class, and no other setup happens here.
		/// </summary>
		public Scale_DateSH_HPersistenceRepository(ContextHolder db)
			: base(db)
		{
		}

		#region Dispose
		/// <summary>
		/// IsDisposed is set before any cleanup, so a second call returns at once even if the first
		/// one failed partway.
		/// </summary>
		public bool IsDisposed { get; private set; }
		public override void Dispose()
		{
			try
			{
				if (IsDisposed)
					return;

				IsDisposed = true;

				Mapper = null;

				base.Dispose();
			}
			catch (System.Exception ex)
			{
				// Any failure during disposal is logged under the "Dispose" label and is not
				// rethrown.
				WebErrorLog.Instance.StartLog(ex, "", "Dispose");
			}
		}
		#endregion

		#region Mapping
		/// <summary>
		/// One class implements both directions, so the repository needs only this single instance.
		/// </summary>
		private class mapper : IItemAsyncMapper<Scale_DateSH_H, Scale_DateSH_HBusiness>, IItemAsyncMapper<Scale_DateSH_HBusiness, Scale_DateSH_H>
		{
			#region MapAsync
			/// <summary>
			/// A null source gives a completed task holding null. When a destination is passed in,
			/// its fields are overwritten and that same instance is returned; otherwise a new
			/// business object is built with contextGuid.
			/// </summary>
			public Task<Scale_DateSH_HBusiness> MapAsync(
				string contextGuid,
				Scale_DateSH_H source,
				Scale_DateSH_HBusiness destination = null,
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
						destination = new Scale_DateSH_HBusiness(contextGuid);
					}

					// Only these five fields are written, so any other property of a supplied
					// destination keeps its earlier value.
					destination.FactorNumber = source.FactorNumber;
					destination.UpdateDate = source.UpdateDate;
					destination.BatchGuid = source.BatchGuid;
					destination.ScaleGuid = source.ScaleGuid;
					destination.Guid = source.Guid;

				}
				catch (OperationCanceledException)
				{
					// Cancellation is rethrown unchanged, so it is not logged.
					throw;
				}
				catch (System.Exception ex)
				{
					// An error whose message contains either text is turned into a plain
					// OperationCanceledException, which drops the original exception and skips the
					// log. Any other error is logged and rethrown with `throw;`, which keeps its
					// stack trace.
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

				// The result is wrapped in an already completed task, because no step here awaits
				// anything.
				return Task.FromResult(destination);
			}

			/// <summary>
			/// This is the reverse direction. A new entity is created without a context guid, while
			/// the null rules match the method above.
			/// </summary>
			public Task<Scale_DateSH_H> MapAsync(
				string contextGuid,
				Scale_DateSH_HBusiness source,
				Scale_DateSH_H destination = null,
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
						destination = new Scale_DateSH_H();
					}

					destination.FactorNumber = source.FactorNumber;
					destination.UpdateDate = source.UpdateDate;
					destination.BatchGuid = source.BatchGuid;
					destination.ScaleGuid = source.ScaleGuid;
					destination.Guid = source.Guid;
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
			public Task<List<Scale_DateSH_HBusiness>> MapListAsync(
			string contextGuid,
			IEnumerable<Scale_DateSH_H> source,
			List<Scale_DateSH_HBusiness> destination = null,
			string tranName = "",
			CancellationToken token = default)
			{
				// The cast to the entity-to-business interface picks the direction, since the
				// class implements both. The short value 20 is passed through as given.
				return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<Scale_DateSH_H, Scale_DateSH_HBusiness>)this, destination, tranName,(short)20);
			}

			public Task<List<Scale_DateSH_H>> MapListAsync(
				string contextGuid,
				IEnumerable<Scale_DateSH_HBusiness> source,
				List<Scale_DateSH_H> destination = null,
				string tranName = "",
				CancellationToken token = default)
			{
				// Same delegation for the business-to-entity direction.
				return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<Scale_DateSH_HBusiness, Scale_DateSH_H>)this, destination, tranName, (short)20);
			}
			#endregion
		}
		#endregion

	}
}
