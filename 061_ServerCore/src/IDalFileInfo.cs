/*
 * Declares storage and upkeep of WebFileInfo records and their physical files. Saves and deletes
 * take batches. Reads go by source and modification time, by customer, product or product group
 * Guid, or by hash-id partition, and most reads take a loadFileContents flag. Creation, commit
 * from FileCommitRequestEventArgs and link generation each default tryCount to 10. The
 * parameterless CRC, temp and URL tasks act across all stored files.
 */
namespace Server.Core;

using PacketParser.Entities;
using PacketParser.EventArgs;

public interface IDalFileInfo
{

    Task<List<SaveResponse>> SaveAsync(short DepId, List<WebFileInfo> lst, ENSource? Source, CancellationToken token, short tryCount = 10);
    /// <summary>
    /// Accepts a nullable list and returns a nullable WebFileInfo list inside its result.
    /// </summary>
    Task<BusinessLayer.ReturnedSaveFuncInfoWithValue<List<WebFileInfo>?>> DeleteFromServerAsync(List<WebFileInfo>? lst, short DepId, short tryCount = 10);

    Task<List<WebFileInfo>?> GetAllAsync(short DepId, ENSource Source, DateTime Modified, CancellationToken cancellationToken,
        bool loadFileContents);


    /// <summary>
    /// Content may be null, and the string carried in the result may also be null.
    /// </summary>
    Task<BusinessLayer.ReturnedSaveFuncInfoWithValue<string?>> FileCreateAsync(FileManagement_Parts Part, ENSource source, string FileName, byte[]? Content,
        short DepId, short tryCount = 10);
    Task<WebFileInfo?> CommitAsync(FileCommitRequestEventArgs e, short tryCount = 10);
    Task<List<WebFileInfo>?> GetCustomerPicsAsync(short DepId, Guid CustomerTafsilGuid, DateTime Modified, CancellationToken cancellationToken, bool loadFileContents);
    Task<List<WebFileInfo>?> GetProductPicsAsync(short DepId, Guid productGuid, CancellationToken cancellationToken, bool loadFileContents);
    Task<List<WebFileInfo>?> GetProductGroupPicsAsync(short DepId, Guid productGuid, CancellationToken cancellationToken, bool loadFileContents);
    Task<string?> GenerateNewLinkAsync(short depId, FileManagement_Parts Part, string FileName, short tryCount = 10);
    Task UpdateAllFilesCrcAsync();
    Task<BusinessLayer.ReturnedSaveFuncInfo> DeleteTempsAsync();
    /// <summary>
    /// Takes int partitions, matching the List&lt;int&gt; that GetPartitionsAsync returns.
    /// </summary>
    Task<List<WebFileInfo>?> GetAllAsync(short DepId, long HashId, int Partition, CancellationToken cancellationToken, bool loadFileContents);
    Task<List<int>> GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken);
    Task FillUrlAsync();
    Task<string?> SavePhysicalFileForNewClientsAsync(short depId, WebFileInfo item);
}
