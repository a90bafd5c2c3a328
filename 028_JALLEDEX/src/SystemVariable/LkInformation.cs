/*
 * Keeps an instance of this class in a machine-wide setting. SetValue turns the whole object into
 * JSON, encrypts it and stores it in a machine-level environment variable. The static GetValue
 * reads that variable back, decrypts it and builds a new instance from the JSON. Both methods log
 * any exception and rethrow it.
 */
using System;
using System.Web;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using System.Data.Common;
using System.Windows.Forms;

namespace JALLEDEX.SystemVariable
{
    public class LkInformation
    {
        /// <summary>
        /// Name of the machine-level environment variable that SetValue writes and GetValue reads.
        /// </summary>
        private static readonly string _key = "DaldaRo";

        /// <summary>
        /// The only property, so it is all that the stored JSON carries.
        /// </summary>
        public DateTime X12Mx { get; set; }

        /// <summary>
        /// ایجاد پارامتر سیستمی
        /// </summary>
        public void SetValue()
        {
            try
            {
                var value = Encryption.EncryptData(Json.ToStringJson(this), "ENCRYPTION_KEY_PLACEHOLDER");
                // Writing a machine-level variable usually needs administrative rights; without
                // them this call throws and the catch logs and rethrows.
                System.Environment.SetEnvironmentVariable(_key, value, EnvironmentVariableTarget.Machine);
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                throw;
            }
        }

        /// <summary>
        /// بازگشت مقدار پارامتر سیستمی
        /// </summary>
        public static LkInformation GetValue()
        {
            try
            {
                string retVal =
                    System.Environment.GetEnvironmentVariable(_key,EnvironmentVariableTarget.Machine);
                // A missing or empty variable yields null instead of an exception, so callers must
                // check for null.
                if (string.IsNullOrEmpty(retVal))
                    return null;
                retVal = Encryption.DecryptString(retVal);
                if (string.IsNullOrEmpty(retVal))
                    return null;
                return Json.FromJson<LkInformation>(retVal);
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                throw;
            }
        }
    }
}
