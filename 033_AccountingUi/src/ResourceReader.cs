namespace AccountingUi
{
    /// <summary>
    /// The named message texts that the settings pages log with (frm29_LockServiceSetting), read from the
    /// assembly's resources by their names; a name the resources do not hold reads as the name itself.
    /// </summary>
    internal static class ResourceReader
    {
        private static string Get(string name)
            => Properties.Resources.ResourceManager.GetString(name, Properties.Resources.Culture) ?? name;

        public static string FormCustom_SystemError_ => Get(nameof(FormCustom_SystemError_));

        public static string FormAccounting_SystemError_ => Get(nameof(FormAccounting_SystemError_));

        public static string clsMessage_Operation_Faild => Get(nameof(clsMessage_Operation_Faild));
    }
}
