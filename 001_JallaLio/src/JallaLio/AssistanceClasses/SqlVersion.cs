/*
 * Parses a SQL Server version string with System.Version and exposes its parts. From the major
 * number, and for major 14 also the minor number and MajorRevision, it derives a product name and
 * a release year. If parsing fails, the error is logged and every number stays 0.
 */
using PacketParser.Entities;

namespace JallaLio.AssistanceClasses
{
    using System;

    public class SqlVersion
    {
        public string FullVersion { get; private set; }
        public string Name => GetVersionName();
        public int SqlServerVersion => GetSqlVersion();
        public int Minor { get; private set; }
        public int Major { get; private set; }
        public int Revision { get; private set; }
        public short MajorRevision { get; private set; }
        public short MinorRevision { get; private set; }
        public int Build { get; private set; }


        public SqlVersion(string _version)
        {
            try
            {
                FullVersion = _version;
                // Version requires two to four dot-separated numbers. For example, "14.0.3045.24"
                // gives Major 14, Minor 0, Build 3045 and Revision 24. With only two parts, Build
                // and Revision are -1.
                var ver = new Version(FullVersion);
                Minor = ver.Minor;
                Major = ver.Major;
                Revision = ver.Revision;
                MajorRevision = ver.MajorRevision;
                // MajorRevision is the high 16 bits of Revision and MinorRevision is the low 16
                // bits, so Revision 24 gives 0 and 24.
                MinorRevision = ver.MinorRevision;
                Build = ver.Build;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Any major number not listed, including 0 after a failed parse, falls to the default
        /// name.
        /// </summary>
        private string GetVersionName()
        {
            try
            {
                switch (Major)
                {
                    case 8:
                        return "SQL Server 2000";

                    case 9:
                        return "SQL Server 2005";

                    case 10:
                        // Minor 50, as in 10.50.x, is 5 or more and gives R2, while 10.0.x gives
                        // 2008.
                        return Minor < 5 ? "SQL Server 2008" : "SQL Server 2008 R2";

                    case 11:
                        return "SQL Server 2012";

                    case 12:
                        return "SQL Server 2014";

                    case 13:
                        return "SQL Server 2016";

                    case 14:
                        // MajorRevision is below 9 whenever Revision is below 589,824 (9 ×
                        // 65,536), so 14.0 builds with ordinary revisions name 2017.
                        return Minor == 0 && MajorRevision < 9 ? "SQL Server 2017" : "SQL Server 2019 RC";

                    default:
                        return "SQL Server 2019 RC";
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }

            return "";
        }

        /// <summary>
        /// Uses the same case split as GetVersionName but returns the year, with 2019 for unknown
        /// majors and for major 14 outside the 2017 rule.
        /// </summary>
        private int GetSqlVersion()
        {
            try
            {
                switch (Major)
                {
                    case 8:
                        return 2000;

                    case 9:
                        return 2005;

                    case 10:
                        return 2008;

                    case 11:
                        return 2012;

                    case 12:
                        return 2014;

                    case 13:
                        return 2016;

                    case 14:
                        return Minor == 0 && MajorRevision < 9 ? 2017 : 2019;

                    default:
                        return 2019;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }

            return 0;
        }
    }
}
