// The resource class of the caller-ID program (its .resx is not in the tree). It reads the embedded set
// Modem.Properties.Resources (the project file embeds FormCustom's empty set under that name), so a missing text
// reads as null.
namespace Modem.Properties
{
    internal static class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("Modem.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// The help text written beside the program as Modem_Helper.txt (the patterns' key names).
        /// </summary>
        internal static string Modem_Helper => ResourceManager.GetString("Modem_Helper", Culture);
    }
}
