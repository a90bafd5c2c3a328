/*
 * Returns the FixDatabase script text from the project's resources.
 */
using AccountingDal.Properties;

namespace AccountingDal.PelroTec
{
    public static class Scripts
    {
        public static string GetFixDatabaseScript()
        {
            return Resources.FixDatabase;
        }

    }
}
