using FormCustom.LockService.Class;

namespace FormCustom
{
    /// <summary>
    /// What the program keeps of the licence on this machine, for the logs, error texts and the
    /// server login that name the lock (AccLogger, clsData, the main window, the attendance aggregators).
    /// </summary>
    public static class RegistryManager
    {
        /// <summary>
        /// The lock serial the activation stored with the lock settings (LockClientSetting); 0 when none
        /// is stored or the settings cannot be read.
        /// </summary>
        public static long GetLkSerial() => LockClientSetting.GetSetting()?.LkSerial ?? 0;
    }
}
