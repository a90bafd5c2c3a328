/*
 * Converts ticket detail rows between the database entity TicketDet and the business object
 * TicketDetBusiness, on top of PersistenceSyncRepository. A private nested mapper copies one fixed
 * field set in each direction, and the same instance is handed to the base class as both
 * MapFromDatabase and MapToDatabase. RemoveAllAsync runs a stored procedure on the context for the
 * given transaction name. GetAllByTicketAsync loads the detail rows whose MasterGuid matches a
 * ticket and maps them to business objects. Dispose releases the mapper once, guarded by
 * IsDisposed, and then disposes the base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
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
	internal class TicketDetPersistenceRepository: PersistenceSyncRepository<TicketDetBusiness, TicketDet>, ITicketDetRepository
	{
		#region Mappers

		/// <summary>
		/// One mapper instance serves both directions; Dispose sets it to null, so MapFromDatabase
		/// and MapToDatabase return null afterwards.
		/// </summary>
		private mapper Mapper { get; set; } = new mapper();
		private class mapper: IItemAsyncMapper<TicketDetBusiness, TicketDet>, IItemAsyncMapper<TicketDet, TicketDetBusiness>
		{

			#region API mapping
			/// <summary>
			/// A null source returns null even when a destination was passed in. Otherwise the
			/// given destination is overwritten in place, or a new entity is created. ContextGuid
			/// is not carried onto the entity.
			/// </summary>
			public Task<TicketDet> MapAsync(string contextGuid, TicketDetBusiness source, TicketDet destination = null, string tranName = "", CancellationToken token = new CancellationToken())
			{
				try
				{
					if ((source) == null)
					{
						destination = null;
						return Task.FromResult<TicketDet>(destination);
					}

					if (destination == null)
						destination = new TicketDet();

					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.Seen = source.Seen;
					destination.MasterGuid = source.MasterGuid;
					destination.InsertDate = source.InsertDate;
					destination.Destination = source.Destination;
					destination.DateM = source.DateM;
					destination.SourceType = source.SourceType;
					destination.Source = source.Source;
					destination.SourceName = source.SourceName;
					destination.Desc = source.Desc;
					destination.NextDateM = source.NextDateM;
					destination.DestinationType = source.DestinationType;
					destination.ServerStatus = source.ServerStatus;
					destination.DeliveryDate = source.DeliveryDate;
					destination.DeliveryId = source.DeliveryId;
					destination.DeliveryMessage = source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage;
					destination.HostRefrenced = source.HostRefrenced;
				}
				catch (Exception ex)
				{
					// Logs and rethrows with throw; so the caller still sees the original
					// exception and stack trace.
					Log.Error(ex, string.Empty);
					throw;
				}

				return Task.FromResult<TicketDet>(destination);
			}
			/// <summary>
			/// This is the reverse of the mapping above. It copies the same fields, plus the
			/// context the business object belongs to.
			/// </summary>
			public Task<TicketDetBusiness> MapAsync(string contextGuid, TicketDet source, TicketDetBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
			{
				using var procMonitor = new JaegerMonitor();

				try
				{
					if ((source) == null)
					{
						destination = null;
						return Task.FromResult<TicketDetBusiness>(destination);
					}

					// A new business object gets contextGuid from its constructor. The assignment
					// below also rebinds a caller-supplied destination to the current context.
					if (destination == null)
						destination = new TicketDetBusiness(contextGuid);
                    
                    destination.ContextGuid = contextGuid;
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.Seen = source.Seen;
					destination.MasterGuid = source.MasterGuid;
					destination.InsertDate = source.InsertDate;
					destination.Destination = source.Destination;
					destination.DateM = source.DateM;
					destination.SourceType = source.SourceType;
					destination.Source = source.Source;
					destination.SourceName = source.SourceName;
					destination.Desc = source.Desc;
					destination.NextDateM = source.NextDateM;
					destination.DestinationType = source.DestinationType;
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

				return Task.FromResult<TicketDetBusiness>(destination);
			}
			#endregion

			public Task<List<TicketDet>> MapListAsync(string contextGuid, IEnumerable<TicketDetBusiness> source, List<TicketDet> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
			{
                // Each item is mapped through this same instance. The cancellation token is not
                // passed on to MapperUtilities.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
			}
			public Task<List<TicketDetBusiness>> MapListAsync(string contextGuid, IEnumerable<TicketDet> source, List<TicketDetBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
			{
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
			}
		}
		#endregion

		#region Init

		public TicketDetPersistenceRepository(ContextHolder db): base(db)
		{
		}

		public override bool HasStatus => true;
        public override bool HasModified => true;

		#endregion

		#region ClearFunc
		/// <summary>
		/// Runs sp_Acc_TicketDet_Clear with no parameters, inside the transaction named by
		/// tranName, and records the procedure's result in the returned ReturnedSaveFuncInfo.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> RemoveAllAsync(short tryCount, CancellationToken token, string tranName)
		{
			using var procMonitor = new JaegerMonitor("RemoveAllAsync", "TicketDetPersistenceRepository.GetAllByTicketAsync");

			Global_ModelContext context = (Global_ModelContext)await dbContext.GetContextAsync(tranName);

			ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

			try
			{
					ret.AddReturnedValue(
						await context
							.ExecuteNoneQueryAsync("sp_Acc_TicketDet_Clear", null, tranName, token));
			}
			catch (ThreadAbortException)
			{
				throw;
			}
			catch (Exception ex)
			{
				Log.Error(ex, string.Empty);
				throw;
			}
			return ret;
		}
		#endregion

		#region GetFunc

		/// <summary>
		/// Returns the business objects for every detail row of one ticket. A row is included when
		/// its MasterGuid equals ticketGuid.
		/// </summary>
		public async Task<IEnumerable<TicketDetBusiness>> GetAllByTicketAsync(Guid ticketGuid, CancellationToken token, string tranName)
		{
			using var procMonitor = new JaegerMonitor("GetAllByTicketAsync", "TicketDetPersistenceRepository.GetAllByTicketAsync");

            Global_ModelContext context = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
			try
			{
				// The filter runs on the context's TicketDet set and is materialised synchronously
				// with ToList. If that set is null, the null-conditional leaves model null, and
				// the list mapper receives null.
				List<TicketDet> model =  context.TicketDet?.Where(x => x.MasterGuid == ticketGuid).ToList();

                // The repository's own ContextGuid is used, so every returned business object
                // belongs to this repository's context.
                return await MapFromDatabase.MapListAsync(ContextGuid, model, tranName: tranName, token: token);
			}
			catch (ThreadAbortException)
			{
				throw;
			}
			catch (Exception ex)
			{
				Log.Error(ex, string.Empty);
				throw;
			}
			finally
			{
				// The context is disposed only when no transaction name was given. A named
				// transaction's context stays open for later calls that use the same name.
				if (string.IsNullOrEmpty(tranName))
					await context.DisposeAsync();
			}
		}
		#endregion

		#region IDisposable Support
		public bool IsDisposed { get; private set; } = false;

		/// <summary>
		/// Repeated calls are no-ops. An exception from base.Dispose is logged and swallowed, not
		/// rethrown.
		/// </summary>
		public override void Dispose ()
		{
			try{
				if ( IsDisposed )
					return;

				// The flag is set before any cleanup, so a re-entrant call returns at the guard
				// above.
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
		/// Both properties return the same mapper object, which is null once Dispose has run.
		/// </summary>
		public override IItemAsyncMapper<TicketDet, TicketDetBusiness> MapFromDatabase => this.Mapper;
		public override IItemAsyncMapper<TicketDetBusiness, TicketDet> MapToDatabase => this.Mapper;
    }
}
