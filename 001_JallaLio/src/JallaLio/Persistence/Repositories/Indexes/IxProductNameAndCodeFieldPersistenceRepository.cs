/*
 * Supplies the IxProductNameAndCodeField variant of the index repository. It reports
 * Acc_IxProductNameAndCodeField as its table name and provides a nested mapper that builds or
 * fills an IxProductNameAndCodeField from an IndexEntityBusiness by copying EntityGuid and WordId.
 * All saving and context access come from the base class. Disposal clears the mapper first and
 * then runs the base disposal, which releases the context holder.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Indexes;
using EntityCache.Business;
using EntityCache.Core.Repository.Indexes;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories.Indexes
{

    public class IxProductNameAndCodeFieldPersistenceRepository : IxPersistenceRepository<IxProductNameAndCodeField>,
    	IIxProductNameAndCodeFieldRepository
    {


    	/// <summary>
    	/// Guards this class's Dispose and is independent of the base class's private flag with the
    	/// same name.
    	/// </summary>
    	private bool _isDisposed;

    	/// <summary>
    	/// The instance behind MapperToDatabase; set to null by Dispose, so MapperToDatabase
    	/// returns null afterwards.
    	/// </summary>
    	private mapper Mapper { get; set; }= new mapper();
        	
    	public IxProductNameAndCodeFieldPersistenceRepository(ContextHolder dbContext) 
    		: base(dbContext)
    	{
    		
    	}

    	protected override string TableName => "Acc_IxProductNameAndCodeField";
    	protected override IItemAsyncMapper<IndexEntityBusiness, IxProductNameAndCodeField> MapperToDatabase => Mapper;

    	
        private class mapper : IItemAsyncMapper<IndexEntityBusiness, IxProductNameAndCodeField>
        {
            public Task<IxProductNameAndCodeField> MapAsync(string contextGuid, IndexEntityBusiness source, IxProductNameAndCodeField destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                using JaegerMonitor monitor = new JaegerMonitor();
                try
                {
                    // A null source yields null even when a destination is supplied; otherwise the
                    // supplied destination is reused or a new row is created, and only EntityGuid
                    // and WordId are written.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        destination = new IxProductNameAndCodeField();
                    }

                    destination.EntityGuid = source.EntityGuid;

                    destination.WordId = source.WordId;

                    
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // These two messages are treated as cancellation and rethrown as
                    // OperationCanceledException; other exceptions are logged and rethrown
                    // unchanged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<List<IxProductNameAndCodeField>> MapListAsync(string contextGuid, IEnumerable<IndexEntityBusiness> source, List<IxProductNameAndCodeField> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                // Runs MapAsync per item through MapperUtilities; the cancellation token passed
                // here is not forwarded.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        		
        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                // Runs at most once because of the flag above; the mapper is cleared before
                // base.Dispose, and any exception is logged rather than thrown.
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
