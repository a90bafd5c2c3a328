/*
 * Carries the settings handed to an initializer: context identifiers, executable version,
 * connection string, owning form, chosen MaliYear, and the web-service user name and password. It
 * has no logic or checks, and every property is plainly settable.
 */
using FormCustom.Cache;
using System.Data.SqlClient;

namespace AccountingDal.Interfaces
{
    public class InitializerObject
    {
        public string ContextGuid { get; set; }
        public string ContextGuidVersion5 { get; set; }
        public string ExeVersion { get; set; }
        public string ConnectionString { get; set; }
        public CacheBaseForm Owner { get; set; }
        public SqlServerMaliYearClass.SqlMaliYears MaliYear { get; set; }
        public string WebServiceUserName { get; set; }
        public string WebServicePassword { get; set; }
    }


}
