/*
 * Converts gift records between the database entity and the business object, for a repository
 * built on PersistenceSyncRepository. A single private mapper instance serves both directions
 * through MapFromDatabase and MapToDatabase. The entity keeps the detail list and metadata as JSON
 * strings, and the business side holds them as typed objects. Dispose is guarded by a flag, so
 * only the first call clears the mapper and disposes the base.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Gift;
using EntityCache.Core.Repository.Accounting.Gift;
using Newtonsoft.Json.Linq;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Gift;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Gift
{
    internal class GiftPersistanceRepository : PersistenceSyncRepository<GiftBusiness, Entities.Accounting.Gift.Gift>, IGiftRepository
    {
        /// <summary>
        /// Set on the first Dispose call, so later calls return before touching Mapper or the base
        /// again.
        /// </summary>
        private bool _isDisposed = false;


        /// <summary>
        /// Both overrides return the same object, because the nested mapper implements both
        /// IItemAsyncMapper directions.
        /// </summary>
        public override IItemAsyncMapper<Entities.Accounting.Gift.Gift, GiftBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<GiftBusiness, Entities.Accounting.Gift.Gift> MapToDatabase => Mapper;

        /// <summary>
        /// These overrides are set to true, which matches the Status and Modified values the mapper
        /// copies in each direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        private mapper Mapper { get; set; } = new mapper();

        public GiftPersistanceRepository(ContextHolder db) : base(db)
        {
        }

        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;
                // After disposal, MapFromDatabase and MapToDatabase both return null.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                // An exception from base.Dispose is logged here and not rethrown.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private class mapper : IItemAsyncMapper<Entities.Accounting.Gift.Gift, GiftBusiness>,
            IItemAsyncMapper<GiftBusiness, Entities.Accounting.Gift.Gift>
        {
            /// <summary>
            /// A null source gives a null result. A destination passed in is updated in place, and
            /// its ContextGuid is overwritten with the given one.
            /// </summary>
            public async Task<GiftBusiness> MapAsync(string contextGuid, Entities.Accounting.Gift.Gift source, GiftBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new GiftBusiness(contextGuid); 
                    }
				    destination.ContextGuid = contextGuid;
					destination.Status = source.Status;
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					// The business property Titel is filled from the entity's Title.
					destination.Titel = source.Title;
					destination.Discription = source.Discription;
					destination.Type = source.Type;
					// If DetailList is null or empty, no detail items are added. Otherwise the
					// JSON is parsed into GiftDetailBusiness items and passed to
					// AddRangeToDetailListAsync with the caller's token.
					if (!string.IsNullOrEmpty(source.DetailList))
					{
        	           var data = source.DetailList.FromJson<List<GiftDetailBusiness>>();
					   await destination.AddRangeToDetailListAsync(data, token).ConfigureAwait(false); 
                    }
					// Empty metadata leaves destination.MetaData as it was.
					if (!string.IsNullOrEmpty(source?.MetaData))
					{
        				destination.MetaData = source.MetaData.FromJson<GiftMetaData>(); 
					}
				    return destination;
				}
				catch(Exception ex)
				{
				    WebErrorLog.Instance.StartLog(ex);
				    throw;
				}
			}
			/// <summary>
			/// Works synchronously and returns through Task.FromResult. DetailList and MetaData are
			/// written back as JSON strings with ToStringJson.
			/// </summary>
			public Task<Entities.Accounting.Gift.Gift> MapAsync(string contextGuid, GiftBusiness source, Entities.Accounting.Gift.Gift destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null)
					{ 
					    destination = null; return Task.FromResult(destination); 
					}
                    if (destination == null) 
                    {
                        destination = new Entities.Accounting.Gift.Gift(); 
                    }
					destination.Status = source.Status;
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.Title = source.Titel;
					destination.Discription = source.Discription;
					destination.Type = source.Type;
					destination.DetailList = source.DetailList.ToStringJson();
					destination.MetaData = source.MetaData.ToStringJson();
				    return Task.FromResult(destination);
				}
				catch(Exception ex)
				{
				    WebErrorLog.Instance.StartLog(ex);
				    throw;
				}
			}

            /// <summary>
            /// Both list overloads hand each item to this same mapper through
            /// MapperUtilities.MapListAsync.
            /// </summary>
            public Task<List<GiftBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.Gift.Gift> source, List<GiftBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            public Task<List<Entities.Accounting.Gift.Gift>> MapListAsync(string contextGuid, IEnumerable<GiftBusiness> source, List<Entities.Accounting.Gift.Gift> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

		}
    }
}
