using PayamakSettings.DalnenorSettings;

namespace PayamakSettings
{
    /// <summary>
    /// Sound file path and play flag for each alert: send, receive, incoming call and delivery.
    /// </summary>
    public class Sound
    {
        public static string PathSend
        {
            // Gives "" when the row is missing or the database is marked unreachable.
            get { return ReadSettings.GetValue("PS1"); }
            set { ReadSettings.SetValue("PS1", value); }
        }
        public static bool IsPlaySend
        {
            // Defaults to true, so each alert plays unless it is turned off.
            get { return ReadSettings.GetBoolValue("PS2", true); }
            set { ReadSettings.SetValue("PS2", value.ToString()); }
        }

        public static string PathRecieve
        {
            get { return ReadSettings.GetValue("PR1"); }
            set { ReadSettings.SetValue("PR1", value); }
        }
        public static bool IsPlayRecieve
        {
            get { return ReadSettings.GetBoolValue("PR2", true); }
            set { ReadSettings.SetValue("PR2", value.ToString()); }
        }


        public static string PathCall
        {
            get { return ReadSettings.GetValue("PC1"); }
            set { ReadSettings.SetValue("PC1", value); }
        }
        public static bool IsPlayCall
        {
            get { return ReadSettings.GetBoolValue("PC2", true); }
            set { ReadSettings.SetValue("PC2", value.ToString()); }
        }

        public static string PathDelivery
        {
            get { return ReadSettings.GetValue("PD1"); }
            set { ReadSettings.SetValue("PD1", value); }
        }
        public static bool IsPlaydelivery
        {
            get { return ReadSettings.GetBoolValue("PD2", true); }
            set { ReadSettings.SetValue("PD2", value.ToString()); }
        }
    }
}
