/*
 * Stores order headers of type OrderAbad together with their AbadDet detail rows, converting
 * between business objects and database entities with the nested two-way mapper. A read finds one
 * header by detail guid and order type, maps it and attaches every detail row whose MasterGuid
 * equals the header's Guid. Saves and removals require a transaction name, work on the header in
 * that transaction's context and hand the detail rows to a detail repository built on the same
 * context holder. Errors in saves and removals are logged and collected into the returned result
 * instead of being thrown.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business.OrderDepot;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories
{
	
	internal class OrderAbadPersistanceRepository :PersistenceRepository<OrderAbadBusiness, OrderAbad>,IOrderAbadRepository
	{
		#region implement

		public override bool HasStatus => true;

		public override bool HasModified => true;
		
		public bool IsDisposed { get; private set; }

		public override IItemAsyncMapper<OrderAbad, OrderAbadBusiness> MapFromDatabase => Mapper;
		
		public override IItemAsyncMapper<OrderAbadBusiness, OrderAbad> MapToDatabase => Mapper;


        #endregion

        #region private properties

        /// <summary>
        /// Built from the same ContextHolder as this repository, so detail writes for a given
        /// transaction name reach the same context as the header.
        /// </summary>
        private AbadDetPersistanceRepository _detRepo;

		/// <summary>
		/// One instance serves both mapping directions; Dispose sets it to null, after which
		/// MapFromDatabase and MapToDatabase also return null.
		/// </summary>
		private mapper Mapper { get; set; } = new ();

		#endregion
		#region constructor

	public OrderAbadPersistanceRepository(ContextHolder db) : base(db)
		{
			_detRepo = new AbadDetPersistanceRepository(db);
		}

        #endregion
        #region public

        /// <summary>
        /// Returns null when no header matches both DetailGuid and OrderType; otherwise returns the
        /// mapped header with its detail rows already loaded into memory.
        /// </summary>
        public async Task<OrderAbadBusiness> GetAsync(Guid DetailGuid,Document OrderType,CancellationToken token,string tranName)
        {
			using var monitor = new JaegerMonitor();

			var contextBase = await dbContext.GetContextAsync(tranName);

			var context = (Acc_ModelContext)contextBase;

            try
            {

				var addOrder = await context.OrderAbads.FirstOrDefaultAsync(p => p.DetailGuid == DetailGuid && p.OrderType == OrderType,token);

                if (addOrder == null)
                {
					return null;
                }

				var order = await MapFromDatabase.MapAsync(ContextGuid, addOrder,null,tranName,token);

				// This query is deferred, so Any and ToList below each run against the database.
				var dets = context.AbadDets.Where(q => q.MasterGuid == addOrder.Guid);

				if (dets != null && dets.Any())
				{

                    order.AddRangeToDetList(dets.ToList());
				}


				return order;

			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
			finally
			{
				// A context obtained for a named transaction is left open for the caller; only a
				// context for an empty name belongs to this call and is released here.
				if (string.IsNullOrEmpty(tranName))
				{
					await context.DisposeAsync();
				}
			}
		
        }



        /// <summary>
        /// The header is found by RefrencedGuid, not by its own Guid, and a missing header yields
        /// an empty result. Removals are only staged in the context and nothing here saves them.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid OrderGuid, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
				throw new ArgumentNullException("tranName");
			}

            using var monitor = new JaegerMonitor();
			var ret = new ReturnedSaveFuncInfo();
			try
            {
				
			var context = await dbContext.GetContextAsync(tranName);

			var dbcontext = (Acc_ModelContext)context;


			var order = await dbcontext.OrderAbads.FirstOrDefaultAsync(w => w.RefrencedGuid == OrderGuid,token);



				if (order == null)
				{
					return ret;
				}


				// Details go first, keyed by the header's own Guid, which is the MasterGuid the
				// detail rows carry.
				ret.AddReturnedValue(await _detRepo.RemoveAsync(order.Guid, tryCount, token, tranName));
				
				dbcontext.OrderAbads.Remove(order);


			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				// The exception is stored in the result, so callers must check the returned info
				// instead of relying on a throw.
				ret.AddReturnedValue(ex);
			}
			return ret;
        }
        

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(OrderAbadBusiness item, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
				throw new ArgumentNullException("tranName");
			}

			using var monitor = new JaegerMonitor();


			var res = new ReturnedSaveFuncInfo();
			try
            {
				var addOrderNewContext = await dbContext.GetContextAsync(tranName);

				var dbcontext = (Acc_ModelContext)addOrderNewContext;

				var addOrderEntity = await MapToDatabase.MapAsync(ContextGuid, item, default, tranName, token);

				// add to database
				res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(addOrderEntity, addOrderEntity.Guid));

				// If writing the header failed, the detail rows are not touched, so no details are
				// saved for a header that was not stored.
				if (res.HasError)
				{
					return res;
				}

				// A null ListAbad is passed on as null rather than an empty list; the detail rows
				// are linked to the header through item.Guid.
				res.AddReturnedValue(await _detRepo.SaveAsync(item.ListAbad?.ToList(), item.Guid, tryCount, token, tranName));

            }
            catch (Exception x)
            {
				Log.Error(x, "");
				res.AddReturnedValue(x);
            }
			return res;
        }

        /// <summary>
        /// Repeated calls return at once; any exception from the base disposal is logged and
        /// swallowed.
        /// </summary>
        public override void Dispose()
        {
			try
			{
				if (IsDisposed)
				{
					return;
				}

				IsDisposed = true;
				Mapper = null;
				base.Dispose();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
        }

        
        #endregion

        /// <summary>
        /// Both directions copy the same six fields, and a null source maps to null without
        /// creating a destination.
        /// </summary>
        private class mapper : IItemAsyncMapper<OrderAbadBusiness, OrderAbad>, IItemAsyncMapper<OrderAbad, OrderAbadBusiness>
		{
			public Task<OrderAbad> MapAsync(string contextGuid, OrderAbadBusiness source, OrderAbad destination = default, string tranName = "", CancellationToken token = default)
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
						destination = new OrderAbad();
					}


					destination.OrderType = source.OrderType;
					destination.DetailGuid = source.DetailGuid;
					destination.RefrencedGuid = source.RefrencedGuid;
					destination.ShapeInfo = source.ShapeInfo;
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;

				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
					throw;
				}
				return Task.FromResult(destination);
			}

			public Task<OrderAbadBusiness> MapAsync(string contextGuid, OrderAbad source, OrderAbadBusiness destination = default, string tranName = "", CancellationToken token = default)
			{
				using var monitor = new JaegerMonitor();

				try
				{

					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}
					if (destination == null)
					{
						destination = new OrderAbadBusiness(contextGuid);
					}

					// ContextGuid is overwritten even when the caller supplies an existing
					// destination, so the object always carries the context it was read for.
					destination.ContextGuid = contextGuid;
					destination.OrderType = source.OrderType;
					destination.DetailGuid = source.DetailGuid;
					destination.RefrencedGuid = source.RefrencedGuid;
					destination.ShapeInfo = source.ShapeInfo;
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;

				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
					throw;
				}
				return Task.FromResult(destination);
			}

			public Task<List<OrderAbad>> MapListAsync(string contextGuid, IEnumerable<OrderAbadBusiness> source, List<OrderAbad> destination = null, string tranName = "", CancellationToken token = default)
			{
				// List mapping runs each item through this mapper's single-item overloads by way
				// of MapperUtilities.
				return MapperUtilities.MapListAsync(source, contextGuid, this,destination, tranName);
			}

			public Task<List<OrderAbadBusiness>> MapListAsync(string contextGuid, IEnumerable<OrderAbad> source, List<OrderAbadBusiness> destination = null, string tranName = "", CancellationToken token = default)
			{
				return MapperUtilities.MapListAsync(source, contextGuid, this,destination, tranName);
			}
		}
	}

}
