/*
 * Report row for a HesabGroup, with code, name, type and status.
 */
using System;

namespace EntityCache.Business.Accounting.Coding.ReportsT
{
    public class HesabGroupReportBusiness
    {
        public Guid Guid { get; set; }
        public int Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Stored as a string, unlike the Guid-typed Guid property.
        /// </summary>
        public string TypeGuid { get; set; }        
        public string TypeName { get; set; }
        public bool Status { get; set; }
    }
}
