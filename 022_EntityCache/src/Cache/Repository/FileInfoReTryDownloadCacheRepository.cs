/*
 * Serves retry-download file records through the generic CacheRepository base. GetFilesByPartAsync
 * is the one query with cache logic. It filters the base GetAllAsync list by part, and only if
 * nothing matches does it ask the database and hand each row to TimingCache. The site and Android
 * lookups all call it for the Website or Slider part and then pick files by a fragment of the file
 * name. GetAsync and GetAllForDownloadAsync forward straight to the wrapped repository. Every
 * public query checks IsDisposed first.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace EntityCache.Cache.Repository
{
    /// <summary>
    /// The HasStatus and HasModified overrides both return true. The base class reads them.
    /// </summary>
    public class FileInfoReTryDownloadCacheRepository : CacheRepository<FileInfoReTryDownloadBusiness>, IFileInfoReTryDownloadRepository
    {
        #region Properties
        IFileInfoReTryDownloadRepository dbRepository;
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// The parameter is typed as IRepository but is cast to IFileInfoReTryDownloadRepository.
        /// Passing any other implementation throws InvalidCastException, after the base constructor
        /// has already run.
        /// </summary>
        public FileInfoReTryDownloadCacheRepository(IRepository<FileInfoReTryDownloadBusiness> dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            this.dbRepository = (IFileInfoReTryDownloadRepository)dbRepository;
            TimingCache = new TimingCache<Guid, FileInfoReTryDownloadBusiness>(ContextGuid, Mapper, CachingTime);
        }
        protected override TimingCache<Guid, FileInfoReTryDownloadBusiness> TimingCache { get; set; }
        #endregion
        #region Methods
        /// <summary>
        /// Cache first, database second: one matching cached item is enough to skip the database.
        /// </summary>
        public async Task<List<FileInfoReTryDownloadBusiness>> GetFilesByPartAsync(FileManagement_Parts part, CancellationToken token, string tranName)
        {


            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // The JaegerMonitor is disposed when the using block ends, so its span covers the
            // awaited calls and any exception path.
            using (var monitor = new JaegerMonitor("GetFilesByPartAsync"))
            {
                try
                {
                    var lst = await GetAllAsync(token, tranName);
                    var result = lst.Where(x => x.Part == part).ToList();

                    // If the base list holds some but not all files of the part, only those are
                    // returned. For example, with 2 of 5 Slider files in the list, the result has
                    // 2 items and the database is not queried.
                    if (result.Any())
                        return result;

                    // This goes through the base DbRepository property, cast to the file-specific
                    // interface, rather than through the dbRepository field.
                    var res = await ((IFileInfoReTryDownloadRepository)DbRepository).GetFilesByPartAsync(part, token, tranName);
                    // A null result from the database is returned as null, and nothing is passed
                    // to TimingCache.
                    if (res != null)
                        foreach (var item in res)
                        {
                            // Each fetched row goes to TimingCache under its own Guid, one awaited
                            // call at a time.
                            await TimingCache.UpdateTimeAsync(item.Guid, item);
                        }

                    return res;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }
        public Task<FileInfoReTryDownloadBusiness> GetAsync(string name, string subDirectory, FileManagement_Parts part, CancellationToken token, string tranNme)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // The part narrows the lookup along with the name and subdirectory. Here the parameter
            // is spelled tranNme, but it is passed on like tranName.
            return dbRepository.GetAsync(name, subDirectory, part, token, tranNme);
        }

        public Task<List<FileInfoReTryDownloadBusiness>> GetAllForDownloadAsync(short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // The tryCount is passed through unchanged, and the wrapped repository decides how it
            // limits the list.
            return dbRepository.GetAllForDownloadAsync(tryCount, token, tranName);
        }

        public async Task<FileInfoReTryDownloadBusiness> GetIconSiteUrlAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using (var monitor = new JaegerMonitor("GetIconSiteUrlAsync"))
            {
                try
                {
                    var result = await GetFilesByPartAsync(FileManagement_Parts.Website, token, tranName);
                    // string.Contains is ordinal and case-sensitive, so a name like "FAVICON.ico"
                    // does not match. The first match in list order wins, and the result is null
                    // when none matches.
                    return result.FirstOrDefault(x => x.FileName.Contains("favicon"));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }
        public async Task<FileInfoReTryDownloadBusiness> GetLogoSiteUrlAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using (var monitor = new JaegerMonitor("GetLogoSiteUrlAsync"))
            {
                try
                {
                    var result = await GetFilesByPartAsync(FileManagement_Parts.Website, token, tranName);
                    // Matches only the lowercase "logo". A file named "Logo.png" is found by
                    // GetLogoAndroidUrlAsync but not here.
                    return result.FirstOrDefault(x => x.FileName.Contains("logo"));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        public async Task<FileInfoReTryDownloadBusiness> GetBannerSiteUrlAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            var result = await GetFilesByPartAsync(FileManagement_Parts.Website, token, tranName);
            // Same selection as FirstOrDefault with a predicate: the first Website file whose name
            // contains lowercase "banner", or null.
            return result.Where(x => x.FileName.Contains("banner")).FirstOrDefault();
        }

        public Task<List<FileInfoReTryDownloadBusiness>> GetListSliderSiteAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // Returns the whole Slider list unfiltered, with the same cache-then-database
            // behaviour.
            return GetFilesByPartAsync(FileManagement_Parts.Slider, token, tranName);
        }

        public async Task<FileInfoReTryDownloadBusiness> GetIconAndroidUrlAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            var result = await GetFilesByPartAsync(FileManagement_Parts.Website, token, tranName);
            // Uses the same Website part and "favicon" match as GetIconSiteUrlAsync, so both
            // return the same record.
            return result.FirstOrDefault(x => x.FileName.Contains("favicon"));
        }


        public async Task<FileInfoReTryDownloadBusiness> GetLogoAndroidUrlAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            var result = await GetFilesByPartAsync(FileManagement_Parts.Website, token, tranName);
            // Capital "Logo" with a case-sensitive Contains: "Logo.png" matches, but "logo.png"
            // does not.
            return result.Where(x => x.FileName.Contains("Logo")).FirstOrDefault();
        }

        public async Task<List<FileInfoReTryDownloadBusiness>> GetBannerAndroidUrlAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            var result = await GetFilesByPartAsync(FileManagement_Parts.Website, token, tranName);
            // Returns every Website file with "banner" in its name, or an empty list when none
            // match.
            return result.Where(x => x.FileName.Contains("banner")).ToList();
        }

        public Task<List<FileInfoReTryDownloadBusiness>> GetListSliderAndroidAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // Identical to GetListSliderSiteAsync: the Slider part with no name filter.
            return GetFilesByPartAsync(FileManagement_Parts.Slider, token, tranName);
        }

        public override IItemAsyncMapper<FileInfoReTryDownloadBusiness, FileInfoReTryDownloadBusiness> Mapper => FileInfoMapper.Instance;

        #endregion

        public override void Dispose()
        {

            try
            {
                if (IsDisposed)
                    return;



                // Cleared before base.Dispose, so the field is released even if the base call
                // throws.
                dbRepository = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                // Logged with an empty message, then rethrown with the original stack preserved.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
