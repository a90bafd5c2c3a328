/*
 * Parses a dotted SQL Server version string with System.Version and maps its major number to a
 * release year and a display name. The constructor stores the parts once. Name and
 * SqlServerVersion recompute their result from Major, Minor and MajorRevision on every read.
 */
using System;
using Serilog;

namespace JallaLio.AssistanceClasses
{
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

        public SqlVersion(string _version)
        {

            // For "14.0.3048.4", Major is 14, Minor 0 and Revision 4. MajorRevision and
            // MinorRevision are the high and low 16 bits of Revision, here 0 and 4. If parsing
            // fails, the error is logged, FullVersion keeps the raw string and the numeric parts
            // stay 0.
            try
            {
                FullVersion = _version;

                var version = new Version(FullVersion);
                Minor = version.Minor;
                Major = version.Major;
                Revision = version.Revision;
                MajorRevision = version.MajorRevision;
                MinorRevision = version.MinorRevision;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

        }

        private string GetVersionName()
        {
            try
            {
                switch (Major)
                {
                    case 8: return "SQL Server 2000";
                    case 9: return "SQL Server 2005";
                    case 10 when Minor < 5: return "SQL Server 2008";
                    case 10: return "SQL Server 2008 R2";
                    case 11: return "SQL Server 2012";
                    case 12: return "SQL Server 2014";
                    case 13: return "SQL Server 2016";
                    // Major 14 with Minor 0 and MajorRevision below 9 is named 2017. Other 14.x
                    // values, and every major not listed (including 0 after a failed parse), fall
                    // to the 2019 RC name.
                    case 14 when Minor == 0 && MajorRevision < 9: return "SQL Server 2017";
                    case 14: return "SQL Server 2019 RC";
                    default: return "SQL Server 2019 RC";
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            return "";
        }

        private int GetSqlVersion()
        {
            try
            {
                // This is the same mapping as GetVersionName, but returned as a year. Major 10
                // yields 2008 whatever the minor, so 10.50 gives 2008 here while its name is 2008
                // R2. Any unlisted major gives 2019.
                switch (Major)
                {
                    case 8: return 2000;
                    case 9: return 2005;
                    case 10: return 2008;
                    case 11: return 2012;
                    case 12: return 2014;
                    case 13: return 2016;
                    case 14 when Minor == 0 && MajorRevision < 9: return 2017;
                    case 14: return 2019;
                    default: return 2019;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            return 0;
        }
    }
}
