namespace PayamakSettings.DalnenorSettings
{
    /// <summary>
    /// The settings DataSet ReadSettings caches: PayamakDAL's DSSMS, whose one built table is the SMS
    /// database's SMS_ApplicationSetting.
    /// </summary>
    public class DSSet : PayamakDAL.DSSMS
    {
    }
}
