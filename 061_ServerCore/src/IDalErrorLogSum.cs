/*
 * Declares WebErrorLogSum reads: a list filtered by date range, sources, state, HasList, Top and
 * HashList, a load by int id, and a per-TafsilGuid query of WebLastErrorReportCrm entries.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities.CRM;
namespace Server.Core
{

    public interface IDalErrorLogSum
    {
        Task<IEnumerable<WebErrorLogSum>> GetAllAsync(short DepId, DateTime Min, DateTime Max, List<ENSource> Sources, short State, bool HasList, short Top, string HashList, CancellationToken cancellationToken);
        Task<WebErrorLogSum?> LoadDataAsync(short Depid, int id);

        Task<ReturnedSaveFuncInfoWithValue<List<WebLastErrorReportCrm>>?> GetDataAsync(Guid tafsilGuid, int counts, DateTime PassedDate);
    }

}
