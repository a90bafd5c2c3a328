/*
 * Keeps lock data as JSON files in one folder and funnels every read and write through a single
 * process-wide semaphore, so two callers in this process never touch the files at once. ReadAsync
 * turns a missing or blank file into the type's default, and WriteAsync writes a .tmp sibling
 * before moving it over the target. Each public Get and Set holds the semaphore only for its own
 * call. CleanActivationCodesAsync and SetSerialNumberAsync read, change and write a record as two
 * separate calls, so the lock is not held between the read and the write.
 */
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.LkService;

namespace FenviRel.Business
{
    /// <summary>
    /// The store of the lock information on this machine: the lock serial, the licence record the
    /// vendor's web service last gave (WebLkInfo) and one LockInformation per package. Each is a
    /// JSON file in one folder: FENVIREL_LOCK_STORE when set, else LockStore beside the program.
    /// A package never written reads as a fresh LockInformation; the licence record reads as null
    /// until one is set.
    /// </summary>
    public static class EnvironmentBusiness
    {
        /// <summary>
        /// Count 1 and maximum 1 make this a mutual-exclusion lock; being a SemaphoreSlim, it
        /// orders callers inside this process only, not other processes sharing the folder.
        /// </summary>
        private static readonly SemaphoreSlim _lock = new SemaphoreSlim(1, 1);

        public static string StoreDirectory
        {
            get
            {
                // Evaluated on every access, so the variable is read again each time and a change
                // takes effect on the next file operation.
                var dir = Environment.GetEnvironmentVariable("FENVIREL_LOCK_STORE");
                if (string.IsNullOrWhiteSpace(dir))
                    dir = Path.Combine(AppContext.BaseDirectory, "LockStore");
                // Does nothing when the folder already exists; creating it here lets every read,
                // write and GetFiles below assume the path is there.
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        private static string LkSerialPath => Path.Combine(StoreDirectory, "LkSerial.json");
        private static string LkInfoPath => Path.Combine(StoreDirectory, "LkInfo.json");
        /// <summary>
        /// The file name carries the enum value's name; GetStoredPackages parses it back from this
        /// exact pattern, so the two must change together.
        /// </summary>
        private static string LockInformationPath(Package package) => Path.Combine(StoreDirectory, $"LockInformation.{package}.json");

        private static async Task<T> ReadAsync<T>(string path, CancellationToken token)
        {
            if (!File.Exists(path))
                return default;
            var text = await File.ReadAllTextAsync(path, token).ConfigureAwait(false);
            // A missing or blank file gives default(T): 0 for the serial, null for the record
            // types.
            return string.IsNullOrWhiteSpace(text) ? default : JsonConvert.DeserializeObject<T>(text);
        }

        private static async Task WriteAsync<T>(string path, T value, CancellationToken token)
        {
            var temp = path + ".tmp";
            await File.WriteAllTextAsync(temp, JsonConvert.SerializeObject(value, Formatting.Indented), token).ConfigureAwait(false);
            // The overwriting move replaces the old file in one step, so a failed write leaves the
            // previous file intact and a reader never parses a half-written one.
            File.Move(temp, path, true);
        }

        private static async Task<T> LockedAsync<T>(Func<Task<T>> action, CancellationToken token)
        {
            // If the token is cancelled while waiting, WaitAsync throws before the try, so Release
            // is never called for a lock that was not taken.
            await _lock.WaitAsync(token).ConfigureAwait(false);
            try
            {
                return await action().ConfigureAwait(false);
            }
            finally
            {
                // Released in finally so a throwing read or write does not leave the semaphore
                // held and block every later call.
                _lock.Release();
            }
        }

        public static Task<long> GetLkSerialAsync(CancellationToken token = default)
        {
            return LockedAsync(() => ReadAsync<long>(LkSerialPath, token), token);
        }

        public static Task SetLkSerialAsync(long value, CancellationToken token = default)
        {
            return LockedAsync(async () => { await WriteAsync(LkSerialPath, value, token).ConfigureAwait(false); return true; }, token);
        }

        public static async Task<LockInformation> GetLockInformationAsync(Package package, CancellationToken token = default)
        {
            // The fallback is applied after the lock is released and is not written to disk; it is
            // stored only when a caller passes it to SetLockInformationAsync.
            return await LockedAsync(() => ReadAsync<LockInformation>(LockInformationPath(package), token), token).ConfigureAwait(false)
                ?? new LockInformation();
        }

        public static Task SetLockInformationAsync(LockInformation lockInformation, Package package, CancellationToken token = default)
        {
            if (lockInformation == null)
                throw new ArgumentNullException(nameof(lockInformation));
            return LockedAsync(async () => { await WriteAsync(LockInformationPath(package), lockInformation, token).ConfigureAwait(false); return true; }, token);
        }

        /// <summary>
        /// The packages that have a stored LockInformation.
        /// </summary>
        public static IEnumerable<Package> GetStoredPackages()
        {
            // Runs lazily and without the semaphore, so the folder is listed when the caller
            // starts enumerating, not when this method is called.
            foreach (var file in Directory.GetFiles(StoreDirectory, "LockInformation.*.json"))
            {
                // For example, LockInformation.X.json loses .json and then the prefix, leaving X;
                // names that are not Package members fail TryParse and are skipped.
                var name = Path.GetFileNameWithoutExtension(file).Substring("LockInformation.".Length);
                if (Enum.TryParse(name, out Package package))
                    yield return package;
            }
        }

        public static Task<WebLkInfo> GetLkInfoAsync()
        {
            return LockedAsync(() => ReadAsync<WebLkInfo>(LkInfoPath, CancellationToken.None), CancellationToken.None);
        }

        public static void SetLkInfo(WebLkInfo lk)
        {
            // Blocks the calling thread until the delete or write finishes; GetResult rethrows the
            // original exception rather than an AggregateException.
            LockedAsync(async () =>
            {
                // Null deletes the file so later GetLkInfoAsync calls read null again; File.Delete
                // does not throw when the file is already absent.
                if (lk == null)
                    File.Delete(LkInfoPath);
                else
                    await WriteAsync(LkInfoPath, lk, CancellationToken.None).ConfigureAwait(false);
                return true;
            }, CancellationToken.None).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Empties every activation code of the package's record (an expired or refused licence).
        /// </summary>
        public static async Task CleanActivationCodesAsync(Package package, CancellationToken token = default)
        {
            // The record read here may be a fresh LockInformation, in which case the write below
            // creates the package's file with all codes empty.
            var lkInfo = await GetLockInformationAsync(package, token).ConfigureAwait(false);
            lkInfo.AccountingActivationCode = "";
            lkInfo.TolidActivationCode = "";
            lkInfo.BarcodeActivationCode = "";
            lkInfo.ScaleActivationCode = "";
            lkInfo.CallerIdActivationCode = "";
            lkInfo.SpecialActivationCode = "";
            lkInfo.HoghoghActivationCode = "";
            lkInfo.ProductDepot_PishraftehActivationCode = "";
            lkInfo.ProductSerialActivationCode = "";
            lkInfo.TaxActivationCode = "";
            lkInfo.AghsatActivationCode = "";
            lkInfo.Cheque_KhazaneActivationCode = "";
            lkInfo.MultiCurrencyActivationCode = "";
            lkInfo.VoiceCallActivationCode = "";
            lkInfo.ServiceActivationCode = "";
            lkInfo.CustomerClubActivationCode = "";
            lkInfo.FileInfoArchiveActivationCode = "";
            await SetLockInformationAsync(lkInfo, package, token).ConfigureAwait(false);
        }

        /// <summary>
        /// The lock serial of one package's record (SetLkSerialAsync keeps the machine's serial).
        /// </summary>
        public static async Task SetSerialNumberAsync(long value, Package package, CancellationToken token = default)
        {
            var lkInfo = await GetLockInformationAsync(package, token).ConfigureAwait(false);
            lkInfo.LkSerial = value;
            await SetLockInformationAsync(lkInfo, package, token).ConfigureAwait(false);
        }
    }
}
