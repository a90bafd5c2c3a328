/*
 * Holds one error report as a flat record: where it happened (class, function, place, stack
 * traces), which machine, user and address raised it, when it happened, whether it was fatal, and
 * which versions were running. Every property is mapped as a SQLite column except Status.
 */
using System;
using System.ComponentModel;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using SQLite;

namespace EntityCache.Entities
{
	public class Error : IErrorHandler
	{
		public string AndroidIme { get; set; }

		public string ClassName { get; set; }

		public string CpuSerial { get; set; }

		public DateTime Date { get; set; }

		public string Description { get; set; }

		public string ExceptionError { get; set; }

		public string ExceptionMessage { get; set; }

		public PlaceError ExceptionPlace { get; set; }

		public string ExceptionType { get; set; }

		public bool Fatal { get; set; }

		public string FuncName { get; set; }

		public int GroupingID { get; set; }

		public Guid Guid { get; set; }

		public DateTime Modified { get; set; }

		public string HardSerial { get; set; }

		public long LKSerial { get; set; }

		public int RefrencedID { get; set; }

		public string ScreenShot { get; set; }

		public ENSource Source { get; set; }

		public string StackTrace { get; set; }
        public string FlowStackTrace { get; set; }

        public string Time { get; set; }

		public short UserAccId { get; set; }

		public string Version { get; set; }

		public string Ip { get; set; }

		public string Path { get; set; }

		public string LoggerVersion { get; set; }

        /// <summary>
        /// [Ignore] keeps Status out of the SQLite table, so it is never stored, and every row
        /// loaded back has false here.
        /// </summary>
        [Ignore]
        public bool Status { get; set; }

		public string Username { get; set; }

        /// <summary>
        /// The compiler fills memberName, sourceFilePath and sourceLineNumber from the call site
        /// when callers omit them. Passing values explicitly replaces that call-site information.
        /// </summary>
        public void StartLog(Exception ex, string description = "", [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
				[System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
				[System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0
				)
        {
            // The monitor is disposed when the block exits, whether or not the catch ran.
            using (var jaeger = new JaegerMonitor())
            {
                try
                {
                    throw new NotImplementedException();
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
            }
        }

    }
}
