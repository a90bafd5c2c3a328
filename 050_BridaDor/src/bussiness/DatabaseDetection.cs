/*
 * Pulls the database name out of a SQL Server error saying a transaction could not begin because
 * the database is in bypass recovery mode. The constructor runs the match immediately and leaves
 * the result in DatabaseName.
 */
using PacketParser.Entities;
using System;
using System.Text.RegularExpressions;

namespace BridaDor.bussiness
{
    internal class DatabaseDetection
    {
        public string DatabaseName { get; internal set; } = "";
        
        public DatabaseDetection(string exceptionMessage)
        {
            this.exceptionMessage = exceptionMessage;
            GetAssemblyInfo();
        }
        void GetAssemblyInfo()
        {
            using var l4 = new JaegerMonitor();
            // i records the last step reached, so the log entry shows where a failure happened; a
            // null message throws in Matches and leaves DatabaseName empty.
            int i = 0;

            try
            {
                Regex re = new Regex(_regexAssebly, RegexOptions.IgnoreCase);
                i = 1;
                MatchCollection lst = re.Matches(exceptionMessage);
                i = 2;
                if (lst.Count > 0)
                {
                    Match m = lst[0];
                    i = 3;
                    DatabaseName = m.Groups["DataBaseName"].Value;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("line={0}", i));
            }

        }



        /// <summary>
        /// The quote characters sit inside the group, so for "...database 'Acc1' because..."
        /// DatabaseName becomes 'Acc1' with its quotes.
        /// </summary>
        static string _regexAssebly = "Could not run BEGIN TRANSACTION in database\\s(?<DataBaseName>[\"']+\\w+[\"']+)\\sbecause the database is in bypass recovery mode";
        string exceptionMessage;
    }
}
