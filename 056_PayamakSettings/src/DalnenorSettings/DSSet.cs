using System.Data;

namespace PayamakSettings.DalnenorSettings
{
    /// <summary>
    /// The settings DataSet ReadSettings caches: the SMS database's SMS_ApplicationSetting table, the same
    /// typed table as PayamakDAL's DSSMS.
    /// </summary>
    public class DSSet : DataSet
    {
        public DSSet()
        {
            Tables.Add(new PayamakDAL.DSSMS.SMS_ApplicationSettingDataTable());
        }

        public PayamakDAL.DSSMS.SMS_ApplicationSettingDataTable SMS_ApplicationSetting =>
            (PayamakDAL.DSSMS.SMS_ApplicationSettingDataTable)Tables["SMS_ApplicationSetting"];
    }
}
