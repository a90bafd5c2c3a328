/*
 * Computes one checksum over embedded manifest resources chosen by cache configuration and source.
 * The public CheckCrc finds resource names by substring for each requested EnCacheConfig, hashes
 * each with the private overload, and adds the CRC32 values into a long. Failures are logged to
 * WebErrorLog, and the public method also records them on its result.
 */
using Force.Crc32;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace JallaLio
{
    public class ResourceComparison
    {
        /// <summary>
        /// Stores the sum in result.value. If the assembly has no manifest resources, it returns
        /// before any value is set.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<long> CheckCrc(IEnumerable<EnCacheConfig> configs, ENSource source)
        {

            var result = new ReturnedSaveFuncInfoWithValue<long>();
            try
            {
                Stopwatch.StartNew();
                long sumCrc =0;
                var allManifestResourceNames = Assembly.GetExecutingAssembly().GetManifestResourceNames().ToList();
                if (allManifestResourceNames.Count <= 0)
                {
                    return result;
                }
                // Any is used, so a repeated config adds its resources only once. Each distinct
                // requested config adds its own blocks to the same sum.
                if (configs.Any(x => x == EnCacheConfig.Accounting))
                {
                    // Single throws when no name, or more than one, contains the substring. The
                    // catch then logs the error, and the result carries the exception instead of a
                    // sum.
                    sumCrc += CheckCrc(allManifestResourceNames.Single(q => q.Contains("Acc_sp"))) ;
                    sumCrc += CheckCrc(allManifestResourceNames.Single(q => q.Contains("FixAccountingData")));

                    if (source == ENSource.BriritecWebserver)
                    {
                        sumCrc += CheckCrc(allManifestResourceNames.Single(q => q.Contains("DropConstraintForClientsOfAccounting")));
                    }
                    else
                    {
                        // For example, Accounting with any source other than BriritecWebserver
                        // adds four CRCs: Acc_sp, FixAccountingData, FendadorFuctions_Baje and
                        // DropConstraintForClientsOfSignalR.
                        sumCrc += CheckCrc(allManifestResourceNames.Single(q => q.Contains("FendadorFuctions_Baje")));
                        sumCrc += CheckCrc(allManifestResourceNames.Single(q => q.Contains("DropConstraintForClientsOfSignalR")));
                    }
                }

                if (configs.Any(x => x == EnCacheConfig.Advertise))
                {
                    sumCrc+= CheckCrc(allManifestResourceNames.Single(q => q.Contains("Advertise_sp")));
                }

                if (configs.Any(x => x == EnCacheConfig.Global))
                {
                    sumCrc += CheckCrc(allManifestResourceNames.Single(q => q.Contains("Global_sp")));
                    sumCrc += CheckCrc(allManifestResourceNames.Single(q => q.Contains("FileInfo_sp")));
                }
                
                if (configs.Any(x => x == EnCacheConfig.Attendance))
                {
                    sumCrc += CheckCrc(allManifestResourceNames.Single(q => q.Contains("Attendance_sp")));
                }

                result.value = sumCrc;

            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                result.AddReturnedValue(e);
            }

            return result;

        }

        /// <summary>
        /// Returns the CRC32 of a resource's bytes as a long, or 0 if the stream is missing or
        /// reading throws. A 0 then adds nothing to the caller's sum.
        /// </summary>
        private static long CheckCrc(string sourceName)
        {
            long crc32 = 0;
            try
            {
                var currentAssembly = Assembly.GetExecutingAssembly();
                using (var source = currentAssembly.GetManifestResourceStream(sourceName))
                {
                    if (null == source)
                    {
                        return 0;
                    }
                    var buffer = new byte[source.Length];
                    var read = 0;
                    // Read may return fewer bytes than asked, so the loop fills the remaining
                    // space. It stops early at end of stream, leaving unread bytes as zeros.
                    while (read < buffer.Length)
                    {
                        var count = source.Read(buffer, read, buffer.Length - read);
                        if (count <= 0) break;
                        read += count;
                    }

                    crc32 = Crc32Algorithm.Compute(buffer);
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }

            return crc32;
        }
    }
}
