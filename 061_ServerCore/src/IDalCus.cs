/*
 * Declares access to WebCus records per department. It covers two batch saves, lookups by int id,
 * Guid or user name with optional mobile, email and status, reads by modification time, partition
 * or name and family, a count, a search with filter and order dictionaries, and a uniqueness check
 * answered as a CusTmpCmtRsp.
 */
namespace Server.Core
{
    public interface IDalCus
    {


        /// <summary>
        /// Takes the department and hash context from a ConnectionData rather than as separate
        /// arguments, and takes no token.
        /// </summary>
        Task<List<PacketParser.EventArgs.SaveResponse>> SaveAsync(string sender, PacketParser.Entities.ConnectionData connection, IEnumerable<WebCus> lst);

        Task<List<PacketParser.EventArgs.SaveResponse>> SaveAsync(string sender, short depId, long hashId, IEnumerable<WebCus> lst, PacketParser.Entities.ENSource source, CancellationToken token);
        Task<WebCus?> LoadDataAsync(short depId, int id);
        Task<WebCus?> LoadDataAsync(short depId, Guid guid);
        Task<WebCus?> LoadDataAsync(short depId, string userName, string mobileNumber = "", string email = "", bool? status = default);
        Task<List<WebCus>?> GetAllAsync(short depId, DateTime modified, CancellationToken cancellationToken);
        Task<List<WebCus>?> GetAllAsync(short depId, long hashId, int partition, CancellationToken cancellationToken);
        /// <summary>
        /// Returns int partition numbers wrapped in a ReturnedSaveFuncInfoWithValue. These match
        /// the int partition that GetAllAsync takes.
        /// </summary>
        Task<BusinessLayer.ReturnedSaveFuncInfoWithValue<List<int>>> GetPartitionsAsync(short depId, long hashId, CancellationToken cancellationToken);
        Task<PacketParser.Entities.CusTmpCmtRsp> IsUniqueAsync(string user, string mobile, string email, short depId);
        Task<int> CountAsync(short depId, CancellationToken cancellationToken);
        Task<WebCus?> GetAsync(short depId, Guid guid);
        Task<List<WebCus>?> SearchAsync(short depId, CancellationToken token, Dictionary<string, string>? filters, Dictionary<string, string>? orderBy);
        Task<List<WebCus>?> GetAllAsync(short depId, string name, string family, CancellationToken token);
    }

}
