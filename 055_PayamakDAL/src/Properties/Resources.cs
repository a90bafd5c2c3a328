namespace PayamakDAL.Properties
{
    /// <summary>
    /// The SMS database's setup scripts that InternalRunScript runs, read by name from the assembly's
    /// resources. No .resx is in the tree: until the scripts are added, reading one throws and the run
    /// reports it.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("PayamakDAL.Properties.Resources", typeof(Resources).Assembly);

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string Create_Tables => ResourceManager.GetString("Create_Tables", Culture);
        internal static string Create_Views => ResourceManager.GetString("Create_Views", Culture);
        internal static string Create_StoresProcedures => ResourceManager.GetString("Create_StoresProcedures", Culture);
        internal static string Create_Functions => ResourceManager.GetString("Create_Functions", Culture);
        internal static string Insert_Database_Data => ResourceManager.GetString("Insert_Database_Data", Culture);
        internal static string SMSStatuse => ResourceManager.GetString("SMSStatuse", Culture);
    }
}
