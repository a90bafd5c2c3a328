using AccountingDal.Access.Interfaces;
using AccountingDal.SqlServerMaliYearClass;
using AccountingUi.UC;
using EntityCache.Business.Crm;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.Crm.CallerId
{
    /// <summary>
    /// خطوط تماس: every calling line of the caller-ID unit, active or not, for the financial year the main window has
    /// open.
    /// </summary>
    public class frmCallingLineMain : ListWindowBase
    {
        public string Version { get; }
        public SqlMaliYears MaliYear { get; }
        public IMenuAccess Access { get; }

        public frmCallingLineMain(string contextGuid, string version, SqlMaliYears maliYear, IMenuAccess access)
            : base(contextGuid, "خطوط تماس")
        {
            Version = version;
            MaliYear = maliYear;
            Access = access;
        }

        protected override async Task<IList> ReadAsync()
            => (await CallingLineBusiness.GetAllAsync(ContextGuid, "", default, null))?.ToList();
    }
}
