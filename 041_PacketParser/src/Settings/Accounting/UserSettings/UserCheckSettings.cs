/*
 * Per-user cheque options held as plain properties. Each DefaultValue attribute here matches its
 * initializer, and the flags without one start false.
 */
using System.ComponentModel;
namespace PacketParser.Settings.Accounting.UserSettings
{
    public class UserCheckSettings
    {
        [DefaultValue(true)]
        public bool DisplayONLoad { set; get; } = true;
        [DefaultValue(7)]
        public int DaysCount { set; get; } = 7;
        [DefaultValue(true)]
        public bool DontDisplayIfEmpty { set; get; } = true;
        public bool CanPardakhtOutOfDasteCheck { set; get; }
        [DefaultValue(true)]
        public bool PrintVagozari { set; get; } = true;
        public bool CheckBedehiTalabStartEnable { set; get; }
        [DefaultValue(true)]
        public bool AghsatM_Round { set; get; } = true;
        public bool AghsatM_Reception { set; get; }
        public bool AghsatM_Sanad { set; get; }
        /// <summary>
        /// متن ارسال واریز بانکی حساب
        /// </summary>
        public string DarVajhe { set; get; } = "";
    }
}
