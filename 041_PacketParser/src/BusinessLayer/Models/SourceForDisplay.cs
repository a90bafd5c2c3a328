/*
 * Wraps an ENSource with its translated display text. GetDepartmentDefaultItems supplies the
 * default set of sources as ready-made display items for a picker list.
 */
using System.Collections.Generic;
using System.Linq;
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models
{
    public class SourceForDisplay
    {
        public ENSource Source { get; private set; }

        public string SourceString { get { return Utilities.GetTranslate(Utilities.GetDisplay(Source)); } }

        public SourceForDisplay(ENSource source)
        {
            Source = source;
        }

        /// <summary>
        /// Builds a new list on each call from thirteen fixed ENSource values, including None, in
        /// the order written. Every call returns new instances, so the caller may edit its list
        /// freely.
        /// </summary>
        public static List<SourceForDisplay> GetDepartmentDefaultItems()
        {
            return new ENSource[]
                       {
                           ENSource.None,
                           ENSource.Accounting,
                           ENSource.TimeAttendance,
                           ENSource.WebService,
                           ENSource.TaxService,
                           ENSource.NPBackupService,
                           ENSource.Baje,
                           ENSource.WebsiteWordPress,
                           ENSource.RestApi,
                           ENSource.RestApiAtt,
                           ENSource.AccountingPortal,
                           ENSource.AttendanceWebsite,
                           ENSource.Android_HesabYar
                       }.Select(x => new SourceForDisplay(x)).ToList();
        }
    }
}
