/*
 * Stores and loads report generator detail rows through a generic master repository. A private
 * two-way mapper copies fields between the business object and the database entity. The two
 * overridden mapper properties hand the base class one shared mapper instance for both directions.
 * Dispose clears that instance, so after disposal both properties return null.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Persistence.Repository;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser.DataAccess;
using PacketParser.Enums;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories.Accounting;

internal class ReportGeneratorDetPersistenceRepository : PersistenceMasterRepository<ReportGeneratorDetBusiness,
        ReportGeneratorDet>,
    IReportGeneratorDetRepository
{
    #region Properties

    public bool IsDisposed { get; private set; }

    private mapper Mapper { get; set; } = new();

    #endregion

    #region Methods

    public ReportGeneratorDetPersistenceRepository(ContextHolder db) : base(db)
    {
    }

    /// <summary>
    /// Dispose does nothing on a repeat call and never throws to its caller, because any exception
    /// is logged and swallowed here.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (IsDisposed)
                return;
            // The flag is set before base.Dispose runs, so a second call still returns early even
            // if the base disposal throws on the first call.
            IsDisposed = true;
            Mapper = null;
            base.Dispose();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    #region Mappers

    /// <summary>
    /// The mapper implements both mapping directions so that one object can serve both
    /// MapFromDatabase and MapToDatabase. It has no fields, so sharing it carries no state between
    /// calls.
    /// </summary>
    private class mapper : IItemAsyncMapper<ReportGeneratorDetBusiness, ReportGeneratorDet>,
        IItemAsyncMapper<ReportGeneratorDet, ReportGeneratorDetBusiness>
    {
        public Task<ReportGeneratorDet> MapAsync(string contextGuid,
            ReportGeneratorDetBusiness source,
            ReportGeneratorDet destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task whose result is null, not an exception. Any
                // destination the caller passed in is discarded.
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A destination supplied by the caller is reused rather than replaced. Members not
                // assigned below therefore keep whatever values they already had.
                destination ??= new ReportGeneratorDet();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ParameterName = source.ParameterName;
                destination.OrderIndex = source.OrderIndex;
                destination.Status = source.Status;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination)!;
        }

        public Task<ReportGeneratorDetBusiness> MapAsync(string contextGuid,
            ReportGeneratorDet source,
            ReportGeneratorDetBusiness destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // ContextGuid is set again on the next line. This gives a destination supplied by
                // the caller the current context too, not only a newly constructed one.
                destination ??= new ReportGeneratorDetBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ParameterName = source.ParameterName;
                destination.OrderIndex = source.OrderIndex;
                destination.Status = source.Status;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination)!;
        }

        public Task<List<ReportGeneratorDet>> MapListAsync(string contextGuid,
            IEnumerable<ReportGeneratorDetBusiness> source,
            List<ReportGeneratorDet> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            // The whole sequence is passed to the list extension together with this mapper, which
            // converts the elements one by one.
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }

        public Task<List<ReportGeneratorDetBusiness>> MapListAsync(string contextGuid,
            IEnumerable<ReportGeneratorDet> source,
            List<ReportGeneratorDetBusiness> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            return source
                .MapListAsync(contextGuid, this, destination, tranName, 20);
        }
    }

    #endregion

    /// <summary>
    /// Both properties return the same Mapper field, so after Dispose sets it to null they return
    /// null.
    /// </summary>
    public override IItemAsyncMapper<ReportGeneratorDet, ReportGeneratorDetBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<ReportGeneratorDetBusiness, ReportGeneratorDet> MapToDatabase => Mapper;

    #endregion
}
