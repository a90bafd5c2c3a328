/*
 * Declares asynchronous database maintenance operations: schema, constraint and column updates,
 * cache initialization, and moving data from a version 5 database to version 6. Each operation
 * reports its outcome as a ReturnedSaveFuncInfo instead of returning data directly.
 */
using EntityCache;
using EntityCache.Interfaces.Sync;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System.Threading.Tasks;

namespace AccountingDal.Interfaces
{
    public interface IBazsazi : IHasContext
    {
        Task<ReturnedSaveFuncInfo> UpdateDatabaseSchemaAsync(bool showUi, bool checkForMoghayerat, bool fillKardex,
            EnSystem system,
            bool checkCrcBeforeExecution);
       Task<ReturnedSaveFuncInfo> UpdateDatabaseConstraintsAsync(bool checkCrcBeforeExecution);
        Task<ReturnedSaveFuncInfo> UpdateDatabaseColumnsAsync(bool checkCrcBeforeExecution);

        /// <summary>
        /// This is the only method whose result wraps a value, a ClsCache, alongside the save info.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<ClsCache>> InitCacheAsync(string contextGuid, string connectionString, bool autoConnectToServer,
            CacheBaseForm owner, IUserInterfaceAggregator aggregator);


        /// <summary>
        /// Takes the version 5 context guid rather than a connection string, unlike the check and
        /// cleanup methods below.
        /// </summary>
        Task<ReturnedSaveFuncInfo> TransferDataFromV5ToV6Async(string contextGuidVersion5, CacheBaseForm owner, TransferSqquestAggregator aggregator);

        Task<ReturnedSaveFuncInfo> CheckVersion5VersionIsValidAsync(string connectionString);

        Task<ReturnedSaveFuncInfo> RemoveAccFileInfoTableOnOldV5DatabasesIfExistsAsync(string connectionString);

        Task<ReturnedSaveFuncInfo> FillDataAfterTransferAsync(string connection);

        Task<ReturnedSaveFuncInfo> FendadorBeforeCacheInitAsync(string connection, bool checkCrcBeforeExecution);

        Task<ReturnedSaveFuncInfo> RemoveSanadKharjShodeAsync(string connectionString);
    }
}
