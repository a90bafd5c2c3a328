namespace FormCustom.ServiceManagement
{
    /// <summary>State of a Windows service as <see cref="NssmServiceManager.CheckService"/> reports it.</summary>
    public enum ServiceStatus
    {
        یافت_نشد,
        در_حال_شروع,
        در_حال_اجرا,
        درحال_ازسرگیری,
        درحال_توقف,
        متوقف_شده,
        در_حال_توقف,
        توقف_شده,
        // The name frmLockSetting asks with.
        NotInstalled = یافت_نشد
    }
}
