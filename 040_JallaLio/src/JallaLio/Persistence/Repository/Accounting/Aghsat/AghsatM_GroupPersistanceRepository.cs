/*
 * Converts between AghsatM_GroupBusiness objects and AghsatM_Group entities and hands that
 * conversion to the generic PersistenceRepository base. A single private mapper object implements
 * both directions, so MapFromDatabase and MapToDatabase return the same instance. Dispose clears
 * that shared mapper, after which both properties return null. The repository also overrides
 * HasStatus and HasModified to return true.
 */
using JallaLio.Entities.Accounting.Aghsat;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Core.Repository.Accounting.Aghsat;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repository.Accounting.Aghsat;

internal class AghsatM_GroupPersistanceRepository : PersistenceRepository<AghsatM_GroupBusiness, Entities.Accounting.Aghsat.AghsatM_Group>,
IAghsatM_GroupRepository
{


    #region mapper


    /// <summary>
    /// The mapper holds no state of its own, so one instance serves every conversion in both
    /// directions.
    /// </summary>
    private mapper Mapper { get; set; } = new mapper();


    private class mapper : IItemAsyncMapper<AghsatM_GroupBusiness, Entities.Accounting.Aghsat.AghsatM_Group>, IItemAsyncMapper<Entities.Accounting.Aghsat.AghsatM_Group, AghsatM_GroupBusiness>
    {
        #region AghsatM_GroupBusiness -> AghsatM_Group




        /// <summary>
        /// Copies Guid, Sum, Count and Modified onto the destination, creating a new entity when
        /// none is passed. A null source returns null even if a destination was supplied. The
        /// method finishes synchronously and wraps its result in a completed task.
        /// </summary>
        public Task<Entities.Accounting.Aghsat.AghsatM_Group> MapAsync(string contextGuid, AghsatM_GroupBusiness source, Entities.Accounting.Aghsat.AghsatM_Group destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {

                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination ??= new Entities.Accounting.Aghsat.AghsatM_Group();



                destination.Guid = source.Guid;
                destination.Sum = source.Sum;
                destination.Count = source.Count;
                destination.Modified = source.Modified;
            }
            catch (Exception exc)
            {
                Serilog.Log.Error(exc, "");
                // The exception is logged and then rethrown, so callers still see the failure.
                throw;
            }

            return Task.FromResult(destination);
        }

        #endregion
        #region AghsatM_Group -> AghsatM_GroupBusiness



        public Task<AghsatM_GroupBusiness> MapAsync(string contextGuid, Entities.Accounting.Aghsat.AghsatM_Group source, AghsatM_GroupBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {

                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // The new business object receives contextGuid through its constructor.
                destination ??= new AghsatM_GroupBusiness(contextGuid);


                // This is set again so that a reused destination also takes the caller's context.
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Sum = source.Sum;
                destination.Count = source.Count;
                destination.Modified = source.Modified;
            }
            catch (Exception exc)
            {
                Serilog.Log.Error(exc, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        #endregion

        #region map list


        public Task<List<Entities.Accounting.Aghsat.AghsatM_Group>> MapListAsync(string contextGuid, IEnumerable<AghsatM_GroupBusiness> source, List<Entities.Accounting.Aghsat.AghsatM_Group> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Hands this mapper to the shared list extension and passes the remaining arguments
            // through unchanged.
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }



        public Task<List<AghsatM_GroupBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.Aghsat.AghsatM_Group> source, List<AghsatM_GroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }

        #endregion

    }
    #endregion


    public AghsatM_GroupPersistanceRepository(ContextHolder db) : base(db)
    {
    }


    public bool IsDisposed { get; private set; } = false;
    public override bool HasStatus
    {
        get
        {
            return true;
        }
    }
    public override bool HasModified
    {
        get
        {
            return true;
        }
    }

    public override void Dispose()
    {
        try
        {
            // Makes repeated Dispose calls do nothing.
            if (IsDisposed)
                return;


            // The flag is set before the mapper is cleared and before base.Dispose runs, so a
            // second call returns early even if the first one failed partway.
            IsDisposed = true;

            Mapper = null;

            base.Dispose();
        }
        catch (Exception exc)
        {
            // Errors are logged and swallowed, so Dispose never throws to its caller.
            Serilog.Log.Error(exc, "");
        }
    }

    /// <summary>
    /// Returns the shared mapper, which is null once Dispose has run.
    /// </summary>
    public override IItemAsyncMapper<Entities.Accounting.Aghsat.AghsatM_Group, AghsatM_GroupBusiness> MapFromDatabase
    {
        get
        {
            return this.Mapper;
        }
    }

    public override IItemAsyncMapper<AghsatM_GroupBusiness, Entities.Accounting.Aghsat.AghsatM_Group> MapToDatabase
    {
        get
        {
            return this.Mapper;
        }
    }

}
