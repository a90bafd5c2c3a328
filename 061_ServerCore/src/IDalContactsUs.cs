/*
 * Declares WebContactUs storage per department: a batch save whose token comes before the source,
 * a nullable lookup by int Id, and a read by modification time.
 */
namespace Server.Core
{
    public interface IDalContactsUs
    {
        Task<List<PacketParser.EventArgs.SaveResponse>> SaveAsync(short depId, List<WebContactUs> lst, CancellationToken token, PacketParser.Entities.ENSource source);
        Task<WebContactUs?> LoadDataAsync(short depId, int Id);
        Task<List<WebContactUs>> GetAllAsync(short depId, DateTime Modified, CancellationToken cancellationToken);
    }
}
