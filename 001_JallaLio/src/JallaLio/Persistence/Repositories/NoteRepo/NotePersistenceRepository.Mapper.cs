/*
 * Two MapAsync overloads copy a note field by field between its database row (Note) and its
 * business object (NoteBusiness). The overloads differ only in the type of their source parameter.
 * Each one fills a destination that was passed in, or creates one when none is given, and returns
 * the result as an already completed task. A null source gives null in either direction. Any
 * exception raised while copying is logged through Serilog and rethrown unchanged, so callers
 * still receive the original failure.
 */
using EntityCache.Business.Accounting.Note;
using JallaLio.Entities.Accounting.Note;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Note;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories.NoteRepo;

/// <summary>
/// Repository for notes. Unlike the ticket mappers, these do not open a trace scope.
/// </summary>
internal class NotePersistenceRepository : PersistenceSyncRepository<NoteBusiness, Note>, INoteRepository, IEditableDelivery
{
	#region classes

	/// <summary>
	/// One nested class implements both mapping directions, so a single instance serves row reads
	/// and row writes.
	/// </summary>
	private class mapper : IItemAsyncMapper<NoteBusiness, Note>, IItemAsyncMapper<Note, NoteBusiness>
	{
		/// <summary>
		/// Business object to row. A passed-in row is overwritten in place, field by field; a new
		/// Note is created only when destination is null.
		/// </summary>
		public Task<Note> MapAsync(string contextGuid, NoteBusiness? source, Note? destination = null, string tranName = "", CancellationToken token = default)
		{
			try
			{
				if (source is null)
				{
					// Setting destination to null before returning makes a null source give null,
					// even when the caller passed in a destination.
					destination = null;
					return Task.FromResult(destination);
				}

				// The business-to-row direction also copies PirorityName and StatusName. The
				// row-to-business direction below does not read them back.
				destination ??= new Note();

				// Guid is copied as well, so mapping onto an existing row replaces that row's key
				// with the business object's Guid.
				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				destination.Title = source.Title;
				destination.Text = source.Text;
				destination.DateM = source.DateM;
				destination.DateSarResidM = source.DateSarResidM;
				destination.Pirority = source.Pirority;
				destination.Status = source.Status;
				destination.CashierGuid = source.CashierGuid;
				destination.GroupGuid = source.GroupGuid;
				destination.DisplayState = source.DisplayState;
				destination.EntityGuid = source.EntityGuid;
				destination.EntityType = source.EntityType;
				destination.PirorityName = source.PirorityName;
				destination.StatusName = source.StatusName;
				destination.ServerStatus = source.ServerStatus;
				destination.DeliveryDate = source.DeliveryDate;
				destination.DeliveryId = source.DeliveryId;
				destination.DeliveryMessage = source.DeliveryMessage;
				destination.DeliveryShortMessage = source.DeliveryShortMessage;
				destination.HostRefrenced = source.HostRefrenced;
			}
			catch (Exception ex)
			{
				// The empty message template records only the exception itself, and throw; keeps
				// the original stack trace for the caller.
				Log.Error(ex, "");
				throw;
			}

			return Task.FromResult(destination);

		}

		/// <summary>
		/// Row to business object. A null row gives a null result.
		/// </summary>
		public Task<NoteBusiness> MapAsync(string contextGuid, Note? source, NoteBusiness? destination = null, string tranName = "", CancellationToken token = default)
		{
			try
			{
				if (source is null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				destination ??= new NoteBusiness(contextGuid);

				// ContextGuid is assigned even on a reused destination, so the result always
				// carries this call's contextGuid.
				destination.ContextGuid = contextGuid;
				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				destination.Title = source.Title;
				destination.Text = source.Text;
				destination.DateM = source.DateM;
                destination.DateSarResidM = source.DateSarResidM;
				destination.Pirority = source.Pirority;
				destination.Status = source.Status;
                destination.CashierGuid = source.CashierGuid;
                destination.GroupGuid = source.GroupGuid;
                destination.DisplayState = source.DisplayState;
                destination.EntityGuid = source.EntityGuid;
                destination.EntityType = source.EntityType;
                // An object filled from the database is marked as Loaded, so it does not count as
                // a pending change. The business-to-row direction sets no such flag.
                destination.ChangeStatus = EntityChangeSt.None;
                destination.ServerStatus = source.ServerStatus;
				destination.DeliveryDate = source.DeliveryDate;
				destination.DeliveryId = source.DeliveryId;
				destination.DeliveryMessage = source.DeliveryMessage;
				destination.DeliveryShortMessage = source.DeliveryShortMessage;
				destination.HostRefrenced = source.HostRefrenced;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}

			return Task.FromResult(destination);
		}
	}

	#endregion
}
