using System.Threading.Tasks;
using System.Windows.Forms;

namespace PrintV6
{
    /// <summary>
    /// The desktop's report printing. Once a fiscal year is open, the year choice, FiscalYearHolder
    /// and MaliYearManager call InitAsync with the window that opened it, without waiting for it:
    /// it makes the report folder that the report layouts are written to and loaded from.
    /// </summary>
    public partial class ReportGenerator
    {
        public static Task InitAsync(Form owner)
        {
            return Task.Run(() => ReportPath.Create());
        }
    }
}
