/*
 * Extends the Stimulsoft report class, nesting a private partial class that holds only an empty
 * constructor.
 */
using System.Windows.Forms;





using Stimulsoft.Report;
using PrintV6;




namespace PrintV6
{
    public partial class StiReport : Stimulsoft.Report.StiReport
    {
        private partial class SqlQueryUpdated
        {
            /// <summary>
            /// Creating an instance runs no setup code.
            /// </summary>
            public SqlQueryUpdated()
            {
            }
        }
    }
}
