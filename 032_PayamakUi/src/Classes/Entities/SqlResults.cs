/*
 * Carries one contextGuid string, set to an empty string until assigned.
 */
using System.Data.Common;
using PayamakDAL;
using Serilog;

namespace PayamakUi.Classes.Entities
{
    public class SqlResults
    {
        public string contextGuid { get; set; } = "";
    }

}
