/*
 * Binds the index base repository to IxProductAllFields rows by naming the Acc_IxProductAllFields
 * table and supplying a mapper that copies EntityGuid and WordId from an IndexEntityBusiness into
 * an IxProductAllFields. Saving and the shared context come from the base class. This class adds
 * only the mapper and its own disposal, which drops the mapper and then disposes the base.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core.Repository.Indexes;
using JallaLio.Entities.Indexes;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories.Indexes
{
	public class IxProductAllFielsPersistenceRepository : IxPersistenceRepository<IxProductAllFields>,
		IIxProductAllFieldsRepository
	{


		/// <summary>
		/// Kept apart from the base class's private flag; it guards this class's Dispose so the
		/// mapper is cleared only once.
		/// </summary>
		private bool _isDisposed;

		/// <summary>
		/// Returned by MapperToDatabase; it is null after Dispose, so MapperToDatabase returns null
		/// from then on.
		/// </summary>
		private mapper Mapper { get; set; }= new mapper();
	    	
		public IxProductAllFielsPersistenceRepository(ContextHolder dbContext) 
			: base(dbContext)
		{
			
		}

		protected override string TableName => "Acc_IxProductAllFields";
		protected override IItemAsyncMapper<IndexEntityBusiness, IxProductAllFields> MapperToDatabase => Mapper;

		
	    private class mapper : IItemAsyncMapper<IndexEntityBusiness, IxProductAllFields>
	    {
	        public Task<IxProductAllFields> MapAsync(string contextGuid, IndexEntityBusiness source, IxProductAllFields destination = null, string tranName = "", CancellationToken token = new CancellationToken())
	        {
	            using JaegerMonitor monitor = new JaegerMonitor();
	            try
	            {
	                // A null source gives a null result; otherwise a destination that is passed in
	                // is filled in place, or a new row is created, and only EntityGuid and WordId
	                // are set.
	                if (source == null)
	                {
	                    destination = null;
	                    return Task.FromResult(destination);
	                }

	                if (destination == null)
	                {
	                    destination = new IxProductAllFields();
	                }

	                destination.EntityGuid = source.EntityGuid;

	                destination.WordId = source.WordId;
	                
	            }
	            catch (OperationCanceledException) { throw; }
	            catch (Exception ex)
	            {
	                // Matching messages become OperationCanceledException; other errors are logged
	                // and rethrown.
	                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
	                {
	                    throw new OperationCanceledException();
	                }
	                WebErrorLog.Instance.StartLog(ex);
	                throw;
	            }
	            return Task.FromResult(destination);
	        }
	        public Task<List<IxProductAllFields>> MapListAsync(string contextGuid, IEnumerable<IndexEntityBusiness> source, List<IxProductAllFields> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
	        {
	            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
	        }
	    }


	    		
	    public override void Dispose()
	    {
	        try
	        {
	            if (_isDisposed) return;
	            _isDisposed = true;

	            // Exceptions from base.Dispose are also caught and logged here, so Dispose itself
	            // does not throw.
	            Mapper = null;
	            base.Dispose();
	        }
	        catch (Exception ex)
	        {
	            WebErrorLog.Instance.StartLog(ex);
	        }
	    }
	}
}
