/*
 * Converts ticket part rows between the database entity TicketPart and the business object
 * TicketPartBusiness, on top of PersistenceSyncRepository, and adds no query methods of its own. A
 * private nested mapper copies the same field set in both directions, and one instance serves the
 * base class as both MapFromDatabase and MapToDatabase. Dispose runs once, guarded by IsDisposed:
 * it nulls the mapper and disposes the base.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Business.Tickets;
using EntityCache.Core;
using EntityCache.Core.Repository.Tickets;
using PacketParser.BusinessLayer;
using Serilog;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog.Enrichers;
using PacketParser.Mapping;
using System.Threading;
using System.Runtime.CompilerServices;
using Microsoft.EntityFrameworkCore;
using Microsoft.VisualBasic;
using PacketParser.Entities.Contexts;
using JallaLio.Entities.Tickets;
using JallaLio.Model;



namespace JallaLio.Persistence.Repositories.Tickets
{
	internal class TicketPartPersistenceRepository: PersistenceSyncRepository<TicketPartBusiness, TicketPart>, ITicketPartRepository
	{
		#region Mappers

		/// <summary>
		/// This single mapper covers both directions. After Dispose it is null, and so are both
		/// mapping properties.
		/// </summary>
		private mapper Mapper { get; set; } = new mapper();
		private class mapper: IItemAsyncMapper<TicketPartBusiness, TicketPart>, IItemAsyncMapper<TicketPart, TicketPartBusiness>
		{

			#region API mapping
			/// <summary>
			/// A null source yields null regardless of the destination argument. A supplied
			/// destination is overwritten in place; otherwise a new TicketPart is created.
			/// ContextGuid is not copied to the entity.
			/// </summary>
			public Task<TicketPart> MapAsync(string contextGuid, TicketPartBusiness source, TicketPart destination = null, string tranName = "", CancellationToken token = new CancellationToken())
			{
				using var procMonitor = new JaegerMonitor();
				try
				{
					if ((source) == null)
					{
						destination = null;
						return Task.FromResult<TicketPart>(destination);
					}

					if (destination == null)
						destination = new TicketPart();

					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.Name = source.Name;
					destination.ParentGuid = source.ParentGuid;
					destination.Desc = source.Desc;
					destination.Status = source.Status;
					destination.Index = source.Index;
					destination.ServerStatus = source.ServerStatus;
					destination.DeliveryDate = source.DeliveryDate;
					destination.DeliveryId = source.DeliveryId;
					destination.DeliveryMessage = source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage;
					destination.HostRefrenced = source.HostRefrenced;
				}
				catch (Exception ex)
				{
					// Logging happens here, and throw; keeps the original exception and stack
					// trace for the caller.
					Log.Error(ex, string.Empty);
					throw;
				}

				return Task.FromResult<TicketPart>(destination);
			}
			/// <summary>
			/// This is the reverse direction. Name, ParentGuid, Status and Index are copied
			/// together with the delivery fields.
			/// </summary>
			public Task<TicketPartBusiness> MapAsync(string contextGuid, TicketPart source, TicketPartBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
			{
				using var procMonitor = new JaegerMonitor();

				try
				{
					if ((source) == null)
					{
						destination = null;
						return Task.FromResult<TicketPartBusiness>(destination);
					}

					// The constructor already receives contextGuid. The explicit assignment below
					// also rebinds a destination supplied by the caller to the current context.
					if (destination == null)
						destination = new TicketPartBusiness(contextGuid);
                    
                    destination.ContextGuid = contextGuid;
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.Name = source.Name;
					destination.ParentGuid = source.ParentGuid;
					destination.Desc = source.Desc;
					destination.Status = source.Status;
					destination.Index = source.Index;
					destination.ServerStatus = source.ServerStatus;
					destination.DeliveryDate = source.DeliveryDate;
					destination.DeliveryId = source.DeliveryId;
					destination.DeliveryMessage = source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage;
					destination.HostRefrenced = source.HostRefrenced;
				}
				catch (Exception ex)
				{
					Log.Error(ex, string.Empty);
					throw;
				}

				return Task.FromResult<TicketPartBusiness>(destination);
			}
			#endregion

			public Task<List<TicketPart>> MapListAsync(string contextGuid, IEnumerable<TicketPartBusiness> source, List<TicketPart> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
			{
                // The per-item work is delegated to this mapper via MapperUtilities. The token
                // parameter is not forwarded.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
			}
			public Task<List<TicketPartBusiness>> MapListAsync(string contextGuid, IEnumerable<TicketPart> source, List<TicketPartBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
			{
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
			}
		}
		#endregion

		#region Init

		public TicketPartPersistenceRepository(ContextHolder db): base(db)
		{
		}

		public override bool HasStatus => true;
        public override bool HasModified => true;

		#endregion

		#region IDisposable Support
		public bool IsDisposed { get; private set; } = false;

		/// <summary>
		/// Only the first call does any work. Failures from base.Dispose are logged and not
		/// rethrown.
		/// </summary>
		public override void Dispose ()
		{
			try{
				if ( IsDisposed )
					return;

				// The flag is set first, so a nested Dispose call stops at the guard.
				IsDisposed = true;

				Mapper = null;

				base.Dispose();
				}
			catch( Exception exp ) {
				Serilog.Log.Error( exp, "" );
				}
		}
        #endregion

		/// <summary>
		/// Both overrides expose the same nested mapper instance, which becomes null once the
		/// repository is disposed.
		/// </summary>
		public override IItemAsyncMapper<TicketPart, TicketPartBusiness> MapFromDatabase => this.Mapper;
		public override IItemAsyncMapper<TicketPartBusiness, TicketPart> MapToDatabase => this.Mapper;
    }
}
