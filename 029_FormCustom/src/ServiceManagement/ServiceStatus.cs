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
        NotInstalled = یافت_نشد,
        // The lock service as LockServiceManager reports it: installed and running here, or used
        // from another machine (the saved lock setting is a client's).
        InstallAndStart = 8,
        Client = 9
    }
}
