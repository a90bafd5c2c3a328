/*
 * Holds a generated version and an optional compatible range, and checks them into a
 * ReturnedSaveFuncInfo. Every check runs, so errors add up instead of stopping at the first
 * failure. The range setters store "0.0.0" as null, so that value means no bound and the range
 * checks skip it.
 */
using PacketParser.Entities;
using System;
using System.Threading.Tasks;

namespace PacketParser.BusinessLayer.Models
{
    public class ApplicationVersions
    {
        private string _minVersion;
        private string _maxVersion;
        public string GeneratedVersion { get; set; }
        public string MinimumCompatibleVersion { get { return _minVersion; } set { _minVersion = value == "0.0.0" ? null : value; } }
        public string MaximumCompatibleVersion { get { return _maxVersion; } set { _maxVersion = value == "0.0.0" ? null : value; } }

        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // The generated version is required, and Version.TryParse needs two to four
                // numeric components, so "1" or "1.x" is reported.
                if (string.IsNullOrEmpty(GeneratedVersion) || !Version.TryParse(GeneratedVersion, out _))
                    await res.AddErrorAsync("نسخه تولید شده معتبر نمی باشد \r\n " + GeneratedVersion).ConfigureAwait(false);

                if (!string.IsNullOrEmpty(MinimumCompatibleVersion) && !Version.TryParse(MinimumCompatibleVersion, out _))
                    await res.AddErrorAsync("حداقل نسخه قابل استفاده معتبر نمی باشد \r\n " + MinimumCompatibleVersion).ConfigureAwait(false);

                if (!string.IsNullOrEmpty(MaximumCompatibleVersion) && !Version.TryParse(MaximumCompatibleVersion, out _))
                    await res.AddErrorAsync("حداکثر نسخه قابل استفاده معتبر نمی باشد \r\n " + MaximumCompatibleVersion).ConfigureAwait(false);

                // Versions compare component by component, so a minimum of "1.10" against a
                // maximum of "1.9" is an error because 10 > 9. If a bound failed TryParse above,
                // Version.Parse throws here and the general catch records the exception.
                if (!string.IsNullOrWhiteSpace(MinimumCompatibleVersion) && !string.IsNullOrWhiteSpace(MaximumCompatibleVersion))
                {
                    Version minVer = Version.Parse(MinimumCompatibleVersion);
                    Version maxVer = Version.Parse(MaximumCompatibleVersion);
                    if (minVer > maxVer)
                    {
                        await res.AddErrorAsync("حداقل نسخه قابل استفاده نمی تواند از حداکثر آن بیشتر باشد \r\n حداقل نسخه: " + MinimumCompatibleVersion + " \r\n حداکثر نسخه: " + MaximumCompatibleVersion).ConfigureAwait(false);
                    }
                }
            }
            catch (OperationCanceledException) { res.AddErrorTokenIsCancelled(); }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }
    }
}
