/*
 * Sums CRC-32 checksums of SQL script resources embedded in the executing assembly, selecting
 * which scripts to include by the requested cache configs and source. The public CheckCrc picks
 * resource names by substring and adds up the per-resource values from the private overload,
 * returning the total or an error in the result.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using EntityCache.Business;
using PacketParser.Utilities;

namespace JallaLio
{
    public class ResourceComparison
    {

        /// <summary>
        /// Each substring must match exactly one manifest name; otherwise Single throws, the error
        /// is added to ret, and value stays at its default.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<long> CheckCrc(IEnumerable<EnCacheConfig> configs, ENSource source)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<long>();
            try
            {
                var stw = Stopwatch.StartNew();
                // The sum is kept in a long, so adding several 32-bit checksums cannot wrap; for
                // example, 4,000,000,000 + 3,000,000,000 gives 7,000,000,000.
                var totalcrc = 0L;
                var resources = Assembly.GetExecutingAssembly().GetManifestResourceNames()?.ToList();
                if (resources.Count <= 0)
                {
                    return ret;
                }

                if (configs.Any(x => x == EnCacheConfig.Accounting))
                {
                    totalcrc += CheckCrc(resources.Single(q => q.Contains("Acc_sp")));
                    totalcrc += CheckCrc(resources.Single(q => q.Contains("FixAccountingData")));
                    // An Acc source adds one drop-constraint script, while any other source adds
                    // two different scripts instead.
                    if (source == ENSource.Acc)
                    {
                        totalcrc += CheckCrc(resources.Single(q => q.Contains("DropConstraintForClientsOfAccounting")));
                    }
                    else
                    {
                        totalcrc += CheckCrc(resources.Single(q => q.Contains("FendadorFuctions_Baje")));
                        totalcrc += CheckCrc(resources.Single(q => q.Contains("DropConstraintForClientsOfSignalR")));
                    }
                }
                if (configs.Any(x => x == EnCacheConfig.Averiage))
                {
                    totalcrc += CheckCrc(resources.Single(q => q.Contains("Advertise_sp")));

                }
                if (configs.Any(x => x == EnCacheConfig.Global))
                {
                    totalcrc += CheckCrc(resources.Single(q => q.Contains("Global_sp")));
                }
                if (configs.Any(x => x == EnCacheConfig.Attendance))
                {
                    totalcrc += CheckCrc(resources.Single(q => q.Contains("Attendance_sp")));
                }

                ret.value = totalcrc;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }

            return ret;
        }

        /// <summary>
        /// Reads the whole resource into memory and returns its CRC-32 widened to long. A missing
        /// resource, or any failure, yields 0, which leaves the total unchanged.
        /// </summary>
        private static long CheckCrc(string sourceName)
        {
            long res = 0;
            try
            {
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(sourceName))
                {
                    if (stream == null)
                    {
                        return res;
                    }

                    using (var memory = new MemoryStream())
                    {
                        stream.CopyTo(memory);
                        res = Force.Crc32.Crc32Algorithm.Compute(memory.ToArray());
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }

            return res;
        }
    }
}
