/*
 * Reads and deletes the VisitorAdv rows that link a visitor Guid to an advertisement Guid,
 * converting between those database rows and VisitorAdvBusiness objects. GetAllAsync gets a
 * context for the transaction name, filters rows by visitor, loads them into a list and maps them
 * through the nested mapper. RemoveByVisitorGuidAsync loads a visitor's rows with GetAllAsync and
 * passes their Guids to the base DeleteRangeAsync. One mapper instance serves both mapping
 * directions and is dropped on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Core.Repository.Advertise;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using EntityCache.Business.Advertise;



namespace JallaLio.Persistence.Repositories.Advertise
{
	internal class VisitorAdvPersistanceRepository : PersistenceRepository<VisitorAdvBusiness, VisitorAdv>, IVisitorAdvRepository
	{
		

		#region Property
		public override bool HasStatus => true;     

		public override bool HasModified => true;


		public bool IsDisposed { get; private set; }



		private mapper Mapper { get; set; } = new mapper();
		#endregion

		#region Contructor and Destructor


		internal VisitorAdvPersistanceRepository(ContextHolder db) : base(db)
		{

		}
		public Task<ReturnedSaveFuncInfo> RemoveByVisitorGuidAsync(Guid visitorGuid, short tryCount, string tranName) => RemoveByVisitorGuidAsync(visitorGuid, tranName);
		public async Task<ReturnedSaveFuncInfo> RemoveByVisitorGuidAsync(Guid visitorGuid, string tranName)
		{
			// A null or empty transaction name throws before any read or delete happens.
			if (string.IsNullOrEmpty(tranName))
			{
				throw new ArgumentNullException(nameof(tranName));
			}

			ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
			using JaegerMonitor monitor = new JaegerMonitor();

			try
			{
				// Because tranName is non-empty here, GetAllAsync leaves the transaction's context
				// open for the delete that follows.
				var b = await GetAllAsync(visitorGuid, tranName);
				// Only the Guids of the loaded rows are passed on, so the delete works by key.
				await DeleteRangeAsync(b.Select(q => q.Guid), default, tranName);
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex, "", "RemoveByVisitorGuidAsync");
				// Failures are logged and recorded in the result instead of being rethrown, so
				// callers must inspect the returned info.
				ret.AddReturnedValue(ex);
			}
			return ret;
		}

		public async Task<IEnumerable<VisitorAdvBusiness>> GetAllAsync(Guid visitorGuid, string tranName)
		{
            BaseModelContext CurrentContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            // The cast runs outside the try block, so a context of another type throws without
            // being logged or disposed.
            Adv_ModelContext tempDb = (Adv_ModelContext)CurrentContext;
			using var monitor = new JaegerMonitor();
			try
			{

				// If the VisitorAdv set is null, both the query and the materialized list are
				// null, and that null is passed to the mapper.
				var query = tempDb.VisitorAdv?.Where(q => q.VisitorGuid == visitorGuid);


				var persistanceResult = query?.ToList();
				return await MapFromDatabase.MapListAsync(ContextGuid, persistanceResult);
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex, "", "GetAllAsync");
				throw;
			}
			finally
			{
				// With no transaction name, this call owns the context and disposes it. With a
				// name, the context stays open for the caller's transaction.
				if (string.IsNullOrEmpty(tranName))
				{
					await tempDb.DisposeAsync("GetAllAsync").ConfigureAwait(false);
				}
			}
		}
        #endregion

        #region Method

        public override void Dispose()
		{
			try
			{
				// Repeated calls return early, so base.Dispose runs at most once.
				if (IsDisposed)
					return;

				IsDisposed = true;
				// Dispose local variable(s)
				Mapper = null;


				base.Dispose();


			}
			catch (Exception ex)
			{

				WebErrorLog.Instance.StartLog(ex, "", "Dispose");
			}
		}

		/// <summary>
		/// Both directions return the same mapper, so both are null after Dispose.
		/// </summary>
		public override IItemAsyncMapper<VisitorAdv, VisitorAdvBusiness> MapFromDatabase => Mapper;
		public override IItemAsyncMapper<VisitorAdvBusiness, VisitorAdv> MapToDatabase => Mapper;

		#endregion

		#region Class
		private class mapper : IItemAsyncMapper<VisitorAdvBusiness, VisitorAdv>, IItemAsyncMapper<VisitorAdv, VisitorAdvBusiness>
		{

			public Task<VisitorAdv> MapAsync(string contextGuid, VisitorAdvBusiness source, VisitorAdv destination = null, string tranName = "", System.Threading.CancellationToken token = default)
			{
				using JaegerMonitor monitor = new JaegerMonitor();
				try
				{
					// A null source maps to null rather than to an empty entity.
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}

					if (destination == null)
					{
						// Without a supplied destination, a new entity is created. Otherwise the
						// caller's instance is overwritten in place.
						destination = new VisitorAdv();
					}


					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.VisitorGuid = source.VisitorGuid;
					destination.AdvGuid = source.AdvGuid;

				}

				catch (Exception ex)
				{

					WebErrorLog.Instance.StartLog(ex, "", "MapAsync");
					throw;
				}

				return Task.FromResult(destination);
			}
			public Task<VisitorAdvBusiness> MapAsync(string contextGuid, VisitorAdv source, VisitorAdvBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
			{
				using JaegerMonitor monitor = new JaegerMonitor();
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}

					if (destination == null)
					{
						destination = new VisitorAdvBusiness(contextGuid);
					}
					// ContextGuid is also set on a supplied destination, so reused objects adopt
					// the current context.
					destination.ContextGuid = contextGuid;
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.VisitorGuid = source.VisitorGuid;
					destination.AdvGuid = source.AdvGuid;

				}

				catch (Exception ex)
				{

					WebErrorLog.Instance.StartLog(ex, "", "MapAsync");
					throw;
				}

				return Task.FromResult(destination);
			}
			public Task<List<VisitorAdv>> MapListAsync(string contextGuid, IEnumerable<VisitorAdvBusiness> source, List<VisitorAdv> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
			{

				// List mapping delegates to MapperUtilities, passing this instance as the per-item
				// mapper.
				return MapperUtilities.MapListAsync<VisitorAdvBusiness, VisitorAdv>(source, contextGuid, this, destination, tranName, 20);
			}
			public Task<List<VisitorAdvBusiness>> MapListAsync(string contextGuid, IEnumerable<VisitorAdv> source, List<VisitorAdvBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
			{
				return MapperUtilities.MapListAsync<VisitorAdv, VisitorAdvBusiness>(source, contextGuid, this, destination, tranName, 20);
			}

		}
		#endregion
	}
}
