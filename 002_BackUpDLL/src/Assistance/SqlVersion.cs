/*
 * Parses a SQL Server version string such as "14.0.1000.169" into its numeric parts. It maps the
 * major number to a release name and a year, using the minor and major revision as well for major
 * 14. Both mappings are recomputed on every property read. Parsing failures are logged instead of
 * thrown.
 */
using Serilog;
using System;

namespace BackUpDLL.Assistance
{
    public class SqlVersion
    {
        public string FullVersion { get; private set; }
        public string Name => GetVersionName();
        public int SqlServerVersion => GetSqlVersion();
        public int Minor { get; private set; }
        public int Major { get; private set; }
        public int Revision { get; private set; }
        public Int16 MajorRevision { get; private set; }
        public Int16 MinorRevision { get; private set; }
        /// <summary>
        /// FullVersion is set before parsing, so it keeps the raw text even when System.Version
        /// rejects it. In that case Major stays 0, and both mappings fall to their default branch.
        /// </summary>
        public SqlVersion(string _version) 
        {
            try
            {
                FullVersion = _version;
                var version = new Version(FullVersion);
                Minor = version.Minor;
                Major = version.Major;
                Revision = version.Revision;
                // MajorRevision and MinorRevision are the high and low 16 bits of Revision. A
                // three-part string has Revision -1, which gives MajorRevision -1.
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
                    case 8:
                        return "SQL Server 2000";
                    case 9:
                        return "SQL Server 2005";
                    case 10:
                        return Minor >= 5 ? "SQL Server 2008 R2" : "SQL Server 2008";
                    case 11:
                        return "SQL Server 2012";
                    case 12:
                        return "SQL Server 2014";
                    case 13:
                        return "SQL Server 2016";
                    case 14:
                        // Example: "14.0.1000.169" has Minor 0 and Revision 169, so MajorRevision
                        // is 169 >> 16 = 0. That is below 9 and yields "SQL Server 2017". Any
                        // Minor above 0 yields the 2019 name.
                        return (Minor > 0 ? "SQL Server 2019 RC" : (MajorRevision < 9 ? "SQL Server 2017" : "SQL Server 2019 RC"));
                    default:
                        return "SQL Server 2019 RC"; // code to be compatible with new versions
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
                        // This mirrors GetVersionName, so the two stay consistent only if they are
                        // edited together. Unlike the name mapping, major 10 gives 2008 whatever
                        // the Minor value is.
                        return (Minor > 0 ? 2019 : (MajorRevision < 9 ? 2017 : 2019));
                    default:
                        return 2019; // code to be compatible with new versions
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
